using UnityEngine;

// The range's first person controls: how they are driven (screen, thumbstick, tilt, gun selection) and the reticle they
// put on the menu's UI, which goes with them.
[System.Serializable]
public class FirstPersonControls : MonoBehaviour
{
	public static ControlType controlType;
	public GameObject reticle;

	public virtual void Awake()
	{
		reticle = (GameObject)Instantiate(Resources.Load("Interface/RangeReticle"));
		reticle.transform.parent = GameObject.Find("UI-Master").transform;
	}

	public virtual void OnDestroy()
	{
		Destroy(reticle);
	}
}
