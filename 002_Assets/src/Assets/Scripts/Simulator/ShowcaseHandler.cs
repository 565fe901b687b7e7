using UnityEngine;

// The showcase around the simulator's gun: it holds the showcase mode (lobby, simulator, animated, photo), the mode to
// go back to, and whether the simulator tracks idle time to start the animated showcase. The gun's touch colliders are
// live in the simulator mode only.
[System.Serializable]
public class ShowcaseHandler : MonoBehaviour
{
	public bool isTakingScreenShot;
	private ShowcaseMode previousMode = ShowcaseMode.Lobby;
	private bool trackingTime = true;
	private SimManager simHandler;

	public virtual void ChangeShowcaseMode(ShowcaseMode newMode)
	{
		if (GlobalControl.SHOWCASEMODE != newMode) previousMode = GlobalControl.SHOWCASEMODE;
		GlobalControl.SHOWCASEMODE = newMode;
		if (simHandler)
		{
			simHandler.EnableSimTriggers(newMode == ShowcaseMode.Simulator);
			simHandler.SetCameraLocks();
		}
	}

	public virtual void ReturnToPreviousMode()
	{
		ChangeShowcaseMode(previousMode);
	}

	public virtual void LinkSimHandler(SimManager newHandler)
	{
		simHandler = newHandler;
		simHandler.SetTimeTracker(trackingTime);
	}

	public virtual void SetTimeTracker(bool trackSimTime)
	{
		trackingTime = trackSimTime;
		if (simHandler) simHandler.SetTimeTracker(trackSimTime);
	}

	public virtual bool IsShowcaseTrackingTime()
	{
		return trackingTime;
	}

	public virtual void SetShowcaseSceneActive(bool active)
	{
		foreach (Transform child in transform) child.gameObject.SetActive(active);
	}

	public virtual void DestroyShowcaseHandler()
	{
		GlobalControl.SHOWCASEMODE = ShowcaseMode.NoShowcase;
		Destroy(gameObject);
	}
}
