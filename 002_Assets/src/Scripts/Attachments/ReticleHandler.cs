using UnityEngine;

// A reflex sight's reticle: it keeps the reticle colour the player has chosen.
[System.Serializable]
public class ReticleHandler : MonoBehaviour
{
	public virtual void Update()
	{
		Renderer reticleRenderer = GetComponent<Renderer>();
		if (reticleRenderer && reticleRenderer.sharedMaterial) reticleRenderer.sharedMaterial.color = GlobalControl.RETICLECOLOUR;
	}
}
