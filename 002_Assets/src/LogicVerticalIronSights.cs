/*
 * Flips a weapon's rear and front iron sights between a rest angle and a raised angle on each
 * press. Start reads the rest angles from the sight objects and the raised angles from separate
 * marker objects, and enables the toggle when at least one sight has both. HandleDown is an
 * iterator, so its body runs only when started as a coroutine. It turns the rear sight first, then
 * the front, and changes only the local x angle.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class LogicVerticalIronSights : MonoBehaviour
{
	private SimWeaponManager controller_weaponManager;
	private SimManager controller_simManager;
	private Transform ironSights;
	private Vector3 SightsUpRot;
	private Vector3 sightsResetRot;
	private Transform frontSights;
	private Vector3 frontSightsUpRot;
	private Vector3 frontSightsResetRot;
	private bool sightsAreVertical;
	private bool sightsAreAnimating;
	private float threshold;
	private float rotateSpeed;
	private bool hasFrontSights;
	private bool hasRearSights;
	private bool setupSuccessful;
	
	public LogicVerticalIronSights () {
		// threshold is in degrees; rotateSpeed scales elapsed seconds into the lerp fraction.
		threshold = 0.025f;
		rotateSpeed = 3f;
	}
	
	public virtual void Start () {
		controller_weaponManager = (SimWeaponManager) gameObject.GetComponent(typeof(SimWeaponManager));
		controller_simManager = (SimManager) gameObject.GetComponent(typeof(SimManager));
		
		GameObject rearSight = GameObject.Find("Z_IronSight");
		if (((bool) rearSight)) {
			ironSights = rearSight.transform;
			GameObject rearSightUp = GameObject.Find("Z_IronSightUpRot");
			if (((bool) rearSightUp)) {
				SightsUpRot = rearSightUp.transform.localEulerAngles;
			}
			// A rear sight counts only when its raised-angle marker was also found; otherwise
			// SightsUpRot stays zero and the rear sight is never animated.
			if (((bool) rearSightUp)) {
				hasRearSights = true;
			}
			// The angle at startup is taken as the rest angle to return to.
			sightsResetRot = ironSights.localEulerAngles;
		}
		
		GameObject frontSight = GameObject.Find("Z_FrontSight");
		if (((bool) frontSight)) {
			frontSights = frontSight.transform;
			GameObject frontSightUp = GameObject.Find("Z_FrontSightUpRot");
			if (((bool) frontSightUp)) {
				frontSightsUpRot = frontSightUp.transform.localEulerAngles;
			}
			if (((bool) frontSight) && ((bool) frontSightUp)) {
				hasFrontSights = true;
			}
			frontSightsResetRot = frontSights.localEulerAngles;
		}
		// setupSuccessful stays false when neither sight is complete, which makes HandleDown do
		// nothing.
		if (!hasFrontSights && !hasRearSights) {
			return;
		}
		setupSuccessful = true;
	}
	
	public virtual IEnumerator HandleDown () {
		if (sightsAreAnimating || !setupSuccessful) {
			yield break;
		}
		controller_simManager.LockInputUntilRelease();
		sightsAreAnimating = true;
		// The lerp fraction is (now minus startTime) times 3, so each sight reaches its target
		// about a third of a second after it starts, and LerpAngle clamps the fraction at 1.
		float startTime = Time.time;
		if (sightsAreVertical) {
			if (hasRearSights) {
				// DeltaAngle compares across the 0/360 wrap, so a reading of 359.99 against a
				// target of 0 counts as 0.01 degrees off.
				while (Mathf.Abs(Mathf.DeltaAngle(ironSights.localEulerAngles.x, sightsResetRot.x)) > threshold) {
					Vector3 temp = ironSights.localEulerAngles;
					temp.x = Mathf.LerpAngle(SightsUpRot.x, sightsResetRot.x, (Time.time - startTime) * rotateSpeed);
					ironSights.localEulerAngles = temp;
					yield return null;
				}
				// The loop can stop up to threshold short of the target, so the angle is snapped
				// to the exact value.
				Vector3 temp2 = ironSights.localEulerAngles;
				temp2.x = sightsResetRot.x;
				ironSights.localEulerAngles = temp2;
				// Restarting the clock lets the front sight's lerp begin at fraction 0 after the
				// rear sight finishes.
				startTime = Time.time;
			}
			if (hasFrontSights) {
				while (Mathf.Abs(Mathf.DeltaAngle(frontSights.localEulerAngles.x, frontSightsResetRot.x)) > threshold) {
					Vector3 temp3 = frontSights.localEulerAngles;
					temp3.x = Mathf.LerpAngle(frontSightsUpRot.x, frontSightsResetRot.x, (Time.time - startTime) * rotateSpeed);
					frontSights.localEulerAngles = temp3;
					yield return null;
				}
				Vector3 temp4 = frontSights.localEulerAngles;
				temp4.x = frontSightsResetRot.x;
				frontSights.localEulerAngles = temp4;
			}
			sightsAreVertical = false;
		} else {
			// Raising mirrors lowering, with the rest and raised angles swapped.
			if (hasRearSights) {
				while (Mathf.Abs(Mathf.DeltaAngle(ironSights.localEulerAngles.x, SightsUpRot.x)) > threshold) {
					Vector3 temp5 = ironSights.localEulerAngles;
					temp5.x = Mathf.LerpAngle(sightsResetRot.x, SightsUpRot.x, (Time.time - startTime) * rotateSpeed);
					ironSights.localEulerAngles = temp5;
					yield return null;
				}
				Vector3 temp6 = ironSights.localEulerAngles;
				temp6.x = SightsUpRot.x;
				ironSights.localEulerAngles = temp6;
				startTime = Time.time;
			}
			if (hasFrontSights) {
				while (Mathf.Abs(Mathf.DeltaAngle(frontSights.localEulerAngles.x, frontSightsUpRot.x)) > threshold) {
					Vector3 temp7 = frontSights.localEulerAngles;
					temp7.x = Mathf.LerpAngle(frontSightsResetRot.x, frontSightsUpRot.x, (Time.time - startTime) * rotateSpeed);
					frontSights.localEulerAngles = temp7;
					yield return null;
				}
				Vector3 temp8 = frontSights.localEulerAngles;
				temp8.x = frontSightsUpRot.x;
				frontSights.localEulerAngles = temp8;
			}
			sightsAreVertical = true;
		}
		sightsAreAnimating = false;
	}
}
