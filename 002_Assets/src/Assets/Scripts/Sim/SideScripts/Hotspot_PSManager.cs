/*
 * Spawns and plays the weapon's muzzle flash particle effects. Awake scans the direct children of
 * PS_Root and, for PS_Muzzle, loads a flash prefab sized by game mode and the active weapon's
 * charge mass, then makes it the default active muzzle. UpdateSuppressor swaps the active muzzle
 * between that flash and a suppressed one spawned under PE_MuzzleSuppressed. EmitMuzzle plays
 * whichever is active, but plays nothing in Range mode while a suppressor is attached. Awake must
 * run first so that detaching can fall back to psMuzzle.
 */
using UnityEngine;

[System.Serializable]
public class SimPSManager : MonoBehaviour
{
	private ParticleSystem psMuzzle;	// The particle systems on the weapon.
	private ParticleSystem psChamber;
	private ParticleSystem psChamberToggled;
	private ParticleSystem psActiveMuzzle;	// Set to the particle system that we're currently using for muzzle flashes.

	private bool suppressorAttached;
	private bool disableSuppressorInRage;		// Used by the Range to skip the flash while a suppressor is attached.

	public virtual void  Awake ()
	{
		Transform tObject = GameObject.Find ("PS_Root").transform;
		GameObject resultObject = null;

		foreach (Transform t in tObject) {
			string name = t.gameObject.name;

			if (name == "PS_Muzzle") {
				string particlePath = null;

				// Standard simulator or range menu.
				// Load the smaller particle for light charges.
				if (GlobalControl.CURRENTGAMEMODE == GameMode.Menu || GlobalControl.CURRENTGAMEMODE == GameMode.Simulator) {
					particlePath = "Particles/";
					// Simulator and menu use two sizes: a charge mass of 1.4 gives Small, and 1.5
					// gives Large.
					if (GlobalControl.ACTIVEWEAPON.characteristics.ammunition.chargeMass <= 1.4f)
						particlePath += "PS_Muzzle_Small";
					else particlePath += "PS_Muzzle_Large";
				} else {
					// Any mode other than Menu or Simulator is treated as the Range, which arms
					// the skip in EmitMuzzle. Here there are three sizes: 0.8 gives Small, 1.2
					// gives Medium, and 2.0 gives Large.
					disableSuppressorInRage = true;
					particlePath = "Particles/RangeMuzzles/";
					if (GlobalControl.ACTIVEWEAPON.characteristics.ammunition.chargeMass <= 0.8f)
						particlePath += "PS_Muzzle_Range_Small";
					else if (GlobalControl.ACTIVEWEAPON.characteristics.ammunition.chargeMass <= 1.8f)
						particlePath += "PS_Muzzle_Range_Medium";
					else particlePath += "PS_Muzzle_Range_Large";
				}

				resultObject = (GameObject)Instantiate(Resources.Load (particlePath));
				resultObject.transform.position = t.position;
				// Parenting to the PS_Muzzle child keeps the flash following the muzzle point as
				// the weapon moves.
				resultObject.transform.parent = t;
				psMuzzle = (ParticleSystem) resultObject.GetComponent(typeof(ParticleSystem));
				// The flash is stopped right after spawning so it shows only when EmitMuzzle plays
				// it.
				psMuzzle.Stop ();
				psActiveMuzzle = psMuzzle;
			} else if (name == "PE_Ejection") {
				continue;
			} else if (name == "PE_EjectionToggled") {
			}
		}
	}

	public virtual void  UpdateSuppressor (bool attaching)
	{
		suppressorAttached = attaching;

		if (suppressorAttached) {
			// Each attach spawns a new suppressed flash. If PE_MuzzleSuppressed is absent, the
			// active muzzle becomes null and EmitMuzzle shows nothing.
			GameObject resultObject = GameObject.Find ("PE_MuzzleSuppressed");

			if (resultObject) {
				GameObject muzzleObject = (GameObject)Instantiate(Resources.Load ("Particles/PS_Muzzle_Suppressed"));
				muzzleObject.transform.position = resultObject.transform.position;
				muzzleObject.transform.parent = resultObject.transform;
				psActiveMuzzle = (ParticleSystem) muzzleObject.GetComponent(typeof(ParticleSystem));
				psActiveMuzzle.Stop ();
			} else psActiveMuzzle = null;
		} else psActiveMuzzle = psMuzzle;		
	}

	public virtual void  EmitMuzzle ()
	{
		// In Range mode, a suppressed weapon shows no flash at all.
		if (suppressorAttached && disableSuppressorInRage)
			return;

		if (psActiveMuzzle)
			psActiveMuzzle.Play (true);
	}

	public virtual void  EmitEjection ()
	{
		if (psChamber)
			psChamber.Play (true);
	}
}
