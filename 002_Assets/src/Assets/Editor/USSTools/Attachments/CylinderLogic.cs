/*
 * Turns swipes and device shakes into revolver cylinder motion and reloading, working only through
 * the sibling weapon, sim and shell managers found in Awake. A vertical swipe picks a spin
 * direction from the active view side and starts SpinCylinder, which rotates the cylinder
 * transform a full 360 degrees over several frames and then unlocks input. Reloading is a chain of
 * calls: HandleLatch opens the cylinder and turns on shake polling, FixedUpdate starts
 * ReloadCylinder on a strong shake or an R key release, and ReloadComplete refreshes ammo and
 * chamber states and closes the cylinder.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CylinderLogic : MonoBehaviour {
	public bool simControls;
	public CylinderProperties _cylinder;
	public bool cylinderOpen = false;
	public bool pollForShake;
	public float deviceAcceleration;

	public int cylinderSpinSpeed = 16;
	public SimWeaponManager managerWeapon;
	public SimManager managerSim;
	public SimShellManager managerShells;
	public bool doSpin;
	public float rotationLeft = 360;
	public bool invertSpin;
	private float newRotation;

	/// <summary>
	/// Only a GameObject tagged "LocalControl" fetches its managers here; any other object keeps
	/// the references set in the inspector. SimWeaponManager must sit on the same object, because
	/// _cylinder is read from it on the next lines.
	/// </summary>
	public void Awake() {
		if(gameObject.tag == "LocalControl") {
			simControls = true;
			managerWeapon = gameObject.GetComponent(typeof(SimWeaponManager)) as SimWeaponManager;
			managerSim = gameObject.GetComponent(typeof(SimManager)) as SimManager;
			managerShells = gameObject.GetComponent(typeof(SimShellManager)) as SimShellManager;
			_cylinder = managerWeapon.cylinderProperties;
		}
	}

	//
	//Crank logic
	//This is the new way of handling the revolver... It's a little convoluted
	//but works great
	//
	public void HandleCylinder() {
		//Check for down/up
		Direction direction = Direction.None;
		if(managerSim.TestForSwipe(0.25f, Direction.Down)) direction = Direction.Down;
		else if(managerSim.TestForSwipe(0.25f, Direction.Up)) direction = Direction.Up;

		if(direction != Direction.None) {
			// Input stays locked from here until SpinCylinder finishes, so a second swipe can't
			// restart the spin partway.
			managerSim.LockInputUntilRelease();
			managerSim.LockInput(true);

			//Play sound
			managerWeapon.TriggerMagazineSound(MagazineSound.MagBump);

			//Figure inversion of cylinder
			if(managerSim.GetActiveViewSide() == Direction.Right) {
				// With the right view side active, down spins forward and up spins inverted; any
				// other side swaps the two.
				if(direction == Direction.Down) invertSpin = false;
				else invertSpin = true;
			} else {
				if(direction == Direction.Down) invertSpin = true;
				else invertSpin = false;
			}

			//Spin
			rotationLeft = 360;
			// If a spin is already running, the new coroutine exits at once, but the running one
			// picks up the refilled 360 degrees and the new invertSpin on its next frame.
			StartCoroutine(SpinCylinder());
		}
	}

	/// <summary>
	/// The doSpin flag lets only one spin loop run per instance. Each frame turns the cylinder by
	/// increment times cylinderSpinSpeed times the frame time, which keeps the speed independent of
	/// frame rate.
	/// </summary>
	public IEnumerator SpinCylinder() {
		//Only 1 coroutine running in instance
		if(doSpin) yield break;
		doSpin = true;
		newRotation = (_cylinder.increment * cylinderSpinSpeed * Time.deltaTime);

		//Do the spin as long as we need it
		while(doSpin) {
			if(rotationLeft > 0) {
				//Subtract spin
				newRotation = Mathf.Min(_cylinder.increment * cylinderSpinSpeed * Time.deltaTime, rotationLeft);
				rotationLeft -= newRotation;

				//Rotate
				if(invertSpin) _cylinder.cylinder.Rotate(-newRotation,0,0);
				else _cylinder.cylinder.Rotate(newRotation,0,0);
				
				//Wait for next frame
				yield return null;
			} else {
				// The spin ends here, not in HandleCylinder, so unlocking input waits for the full
				// turn.
				doSpin = false;
				managerSim.LockInput(false);
				yield return null;
			}
		}
	}

	public void IncrementCylinder() {
	}

	//
	//Handle cylinder latch for reload
	//
	public IEnumerator HandleLatch() {
		// The cylinderOpen check makes a second call while the cylinder is open do nothing. Shake
		// polling starts only after the open animation (request 0) has finished.
		if(!cylinderOpen) {
			cylinderOpen = true;

			//Open for user
			managerWeapon.RequestReloadAnimation(0);
			yield return StartCoroutine(managerSim.AnimationWait(SimWeaponManager.WEAPON));
			deviceAcceleration = 0;
			pollForShake = true;
		}
	}

	/// <summary>
	/// Plays reload animations 1 and 2 one after the other, each waiting for the weapon animation,
	/// and only then commits the reload.
	/// </summary>
	public IEnumerator ReloadCylinder() {
		managerWeapon.RequestReloadAnimation(1);
		yield return StartCoroutine(managerSim.AnimationWait(SimWeaponManager.WEAPON));

		managerWeapon.RequestReloadAnimation(2);
		yield return StartCoroutine(managerSim.AnimationWait(SimWeaponManager.WEAPON));

		ReloadComplete();
	}

	/// <summary>
	/// The ammo is synced from the current magazine before chamber states are reset, so the
	/// chambers reflect the new load.
	/// </summary>
	public void ReloadComplete() {
		//Go through loaded ammo and make the revolver chambers up-to-date
		managerWeapon.SetAmmoFromCurrentMag();
		_cylinder.ResetChamberStates();
		cylinderOpen = false;
		managerSim.LockInput(false);
	}

	/// <summary>
	/// A shake magnitude of 2.2 or more, or an R key release, starts the reload. pollForShake is
	/// cleared first, so one reload runs per opening.
	/// </summary>
	public void FixedUpdate() {
		if(pollForShake) {
			Vector3 accelerations = Input.acceleration;
			float alpha = 0.10f;
			float deviceAcceleration_x = accelerations.x * alpha + deviceAcceleration * (1.0f - alpha);
			Vector3 newAccelerations = new Vector3(accelerations.x - deviceAcceleration_x, accelerations.y - deviceAcceleration_x, accelerations.z - deviceAcceleration_x);
			
			if(newAccelerations.magnitude >= 2.2f || Input.GetKeyUp(KeyCode.R)) { if(cylinderOpen && pollForShake) {
					pollForShake = false;
					StartCoroutine(ReloadCylinder());
				}
			}
		}
	}
}
