using UnityEngine;

// The range's first person controls: how they are driven (screen, thumbstick, tilt, gun selection) and the reticle.
[System.Serializable]
public class FirstPersonControls : MonoBehaviour
{
	public static ControlType controlType;
	public GameObject reticle;

	public virtual void Awake()
	{
		if (!reticle && transform.Find("Reticle")) reticle = transform.Find("Reticle").gameObject;
	}
}
