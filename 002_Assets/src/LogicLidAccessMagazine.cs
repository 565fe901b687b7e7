/*
 * Gates magazine access behind a top lid that opens and closes on swipes. Start checks whether a
 * lid exists, HandleDown starts an open or close coroutine depending on the current state, and
 * HandleRelease unlocks the input the coroutines locked.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class LogicLidAccessMagazine : MonoBehaviour
{
	private SimWeaponManager controller_weaponManager;
	private SimManager controller_simManager;
	private LogicMagazine controller_magazine;
	
	private bool lidAnimating;
	private bool lidOpen;
	private float swipeResistance;
	private GameObject lid;
	
	public LogicLidAccessMagazine () {
		swipeResistance = 0.25f; 
	}
	
	public virtual void Start () {
		controller_weaponManager = (SimWeaponManager) gameObject.GetComponent(typeof(SimWeaponManager));
		controller_simManager = (SimManager) gameObject.GetComponent(typeof(SimManager));
		controller_magazine = (LogicMagazine) gameObject.GetComponent(typeof(LogicMagazine));
		
		lid = GameObject.Find("Z_TopLidRoot");
		// With a lid, C_Lid is reparented under the lid root so it moves with it, and magazine
		// access starts off; without a lid, access is allowed.
		if (((bool) lid)) {
			GameObject mag = GameObject.Find("C_Lid");
			if (((bool) mag)) {
				mag.transform.parent = lid.transform;
			}
			controller_magazine.SetMagazineAccess(false);
		} else {
			Debug.LogWarning("TopLidRoot Not Found");
			controller_magazine.SetMagazineAccess(true);
		}
	}
	
	public virtual void HandleDown () {
		if (lidAnimating) {
			return;
		}
		// An Up swipe opens the lid and a Down swipe closes it.
		Direction dir = Direction.Up;
		if (lidOpen) {
			dir = Direction.Down;
		}
		if (controller_simManager.TestForSwipe(swipeResistance, dir)) {
			if (!lidOpen) {
				StartCoroutine(OpenLid());
			} else {
				StartCoroutine(CloseLid());
			}
		}
	}
	
	public virtual void HandleRelease () {
		controller_simManager.LockInput(false);
	}
	
	public virtual IEnumerator OpenLid () {
		controller_simManager.LockInputUntilRelease();
		// lidAnimating stays true across the yield, so HandleDown ignores presses until the
		// animation finishes, and lidOpen flips only afterwards.
		lidAnimating = true;
		yield return StartCoroutine(controller_weaponManager.PlayLidOpenAnimation());
		lidOpen = true;
		lidAnimating = false;
	}
	
	public virtual IEnumerator CloseLid () {
		controller_simManager.LockInputUntilRelease();
		lidAnimating = true;
		yield return StartCoroutine(controller_weaponManager.PlayLidCloseAnimation());
		lidOpen = false;
		lidAnimating = false;
	}
}
