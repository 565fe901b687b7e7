/*
 * On Awake, it reads the global render quality and, when desiredLevel is at least that value,
 * either destroys the object, deactivates it, or hides its renderer.
 */
using UnityEngine;

[System.Serializable]
public class PerformanceGimper : MonoBehaviour
{
	int deviceLevel = 3;

	public int desiredLevel		= 20;
	public GimpAction actionToTake;

	public virtual void Awake ()
	{
		deviceLevel = GlobalControl.RENDERQUALITY;
		Gimp();
	}

	public virtual void Gimp ()
	{
		if (desiredLevel >= deviceLevel)
		{
			if (actionToTake == GimpAction.destroy)
				Destroy(gameObject);
				
			if (actionToTake == GimpAction.disable)
				gameObject.SetActive(false);
				
			// If there is no Renderer, the whole object is deactivated instead.
			if (actionToTake == GimpAction.deactivateRenderer)
				if (GetComponent<Renderer>())
					GetComponent<Renderer>().enabled = false;
				else
					gameObject.SetActive(false);
		}
	}

	public virtual void Main ()
	{
	}
}
