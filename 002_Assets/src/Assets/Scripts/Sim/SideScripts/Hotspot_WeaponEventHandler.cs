using UnityEngine;

[System.Serializable]
public class SimWeaponEventHandler : MonoBehaviour
{
	public SimWeaponManager managerSim;
	public RangeGunHandler managerRange;

	private bool useSimEvents;

	public virtual void  Awake ()
	{
		// If the simulator's local control object exists, assume that we're looking at it and pass events there rather than the range.
		GameObject goSim = GameObject.FindWithTag ("LocalControl");

		if (goSim) {
			managerSim = (SimWeaponManager) goSim.GetComponent (typeof(SimWeaponManager));
			useSimEvents = true;
		} else {
			useSimEvents = false;
			managerRange = (RangeGunHandler)GameObject.FindWithTag("Gun").GetComponent(typeof(RangeGunHandler));
		}
	}

	// Handle animation events for both the simulator manager and the range gun handler.

	//Ejection-related methods:
	public virtual void  RequestReloadSound (MagazineSound soundToTrigger)
	{
		if (useSimEvents)
			managerSim.TriggerMagazineSound (soundToTrigger);
		else managerRange.TriggerMagazineSound (soundToTrigger);
	}

	public virtual void  RequestSlideSound (SlidePosition soundToTrigger)
	{
		// Not handled by the Simulator
		if (useSimEvents)
			return;

		managerRange.RequestSlideSound (soundToTrigger);
	}

	public virtual void  FlashMuzzle ()
	{
		if (useSimEvents)
			managerSim.RequestMuzzleFlash ();
		else managerRange.RequestMuzzleFlash ();
	}

	public virtual void  EjectShell ()
	{
		if (useSimEvents)
			managerSim.RequestShellEjection ();
		else managerRange.RequestShellEjection ();
	}

	public virtual void  EjectEmptyShell ()
	{
		if (useSimEvents)
			managerSim.HandleShellEjection (ChamberState.Fired);
		else managerRange.RequestShellEjection ();
	}

	public virtual void  EjectThenChamber ()
	{
		if (useSimEvents)
			managerSim.HandleShellEjectionThenChamber ();
		else managerRange.RequestShellEjection ();
	}

	public virtual void  ChamberRound ()
	{
		if (useSimEvents)
			managerSim.ChamberRound ();
	}

	// Not supported by the Simulator.
	public virtual void  ResetAmmoBelt ()
	{
		if (!useSimEvents)
			managerRange.ResetAmmoBelt ();
	}

	public virtual void  PlayFireSound ()
	{
		if (useSimEvents) {
			StartCoroutine (managerSim.PlayFireSound ());
		}
		else managerRange.PlayFireSound ();
	}

	public virtual void  FireExtraRound ()
	{
		// Only handled by the Range.
		if (!useSimEvents) {
			managerRange.RaycastBullet ();
			managerRange.SubtractAmmo (1);
		}
	}
}
