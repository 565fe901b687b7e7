/*
 * Drives the magazine half of a weapon reload simulation. Start finds scene objects by name,
 * settles the magazine kind from the configured type and the names of child objects, and records
 * the rest position, the removal threshold and the release rotations. Each HandleDown call first
 * needs a swipe past a drag resistance, then hands the gesture to a handler for that kind, which
 * either moves the magazine or runs a reload coroutine, and finally classifies the position as
 * returned, moving or extended. HandleRelease then snaps the magazine back, or, when it is
 * extended, drops it, plays the reload animation and refills ammo. The static
 * SimManager.OFFSETDONE flag marks that a drag offset has been captured for the current gesture.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]public class LogicMagazine : MonoBehaviour {
	public ReloadProperties _reload;
	private SimManager simManager;
	private SimWeaponManager weaponManager;
	private MagazineType magazineType = MagazineType.Generic;
	/// <summary>
	/// Swipe direction that HandleMagazineResistance tests. Start sets it for each magazine kind,
	/// and for hinged magazines it is rewritten on every test.
	/// </summary>
	private Direction directionToTest = Direction.Down;
	/// <summary>
	/// Returned at rest, Moving between rest and threshold, Extended once past the threshold.
	/// HandleRelease drops and refills only from Extended.
	/// </summary>
	private SlidePosition magazineState = SlidePosition.Returned;
	/// <summary>
	/// Local direction of travel when the magazine is dropped.
	/// </summary>
	private Vector3 dropDirection;
	private Transform magazine;
	private Vector3 magazineResetPos;
	/// <summary>
	/// Gap between the magazine coordinate and the touch coordinate, captured when a gesture
	/// starts, so the magazine keeps its distance from the finger instead of jumping to it.
	/// </summary>
	private float magazineOffset;

	/// <summary>
	/// Local position past which a dragged magazine counts as removed.
	/// </summary>
	private Vector3 magazineThreshold;
	private float magazineDragResistance = .25f;
	private bool magazineResistanceCleared;
	/// <summary>
	/// Set on reaching Extended, so the MagIn sound plays only when the magazine returns after a
	/// full removal.
	/// </summary>
	private bool magazineCycled;
	private bool magazineAccessible = true;

	private bool hasMagDetachAnimation;
	private bool magazineDetached;

	private bool hasMagRelease;
	private Transform magRelease;
	private Quaternion magReleaseResetRot;
	private Quaternion magReleaseEngagedRot;
	
	private BoxCollider myCollider;

	/// <summary>
	/// Runs as a coroutine so that the stripper clip can be hidden one frame later, after the rest
	/// of setup.
	/// </summary>
	public virtual IEnumerator  Start (){
		simManager = gameObject.GetComponent(typeof(SimManager)) as SimManager;
		weaponManager = gameObject.GetComponent(typeof(SimWeaponManager)) as SimWeaponManager;
		myCollider = GameObject.Find("C_Magazine").GetComponent(typeof(BoxCollider)) as BoxCollider;
		_reload = weaponManager.reloadProperties;
		magazineType = _reload.magazineType;

		Transform magazineRoot = null;
		
		if(magazineType == MagazineType.Stripper){
			GameObject stripperClip = GameObject.Find("Z_Magazine");
			magazine = stripperClip.transform;
			myCollider.enabled = false;
			directionToTest = Direction.Down;
		}
		if(magazineType == MagazineType.Shotgun){
			directionToTest = Direction.Up;
			magazineRoot = GameObject.Find("C_Magazine").transform.parent = SimWeaponManager.WEAPON.transform;
			myCollider.enabled = false;
		}


		if(magazineType != MagazineType.Stripper){
			magazineRoot = GameObject.Find("Z_MagazineRoot").transform;
			gameObject.transform.parent = magazineRoot.transform;
			
			// Walks the direct children of the root. A Z_SideMagazine or Z_MagazineTop child
			// overrides the configured magazine type and the test direction.
			foreach(Transform magComponent in magazineRoot){
				switch(magComponent.name){
					case "Z_SideMagazine":
						magazineType = MagazineType.Side;
						directionToTest = Direction.Left;
						magazine = magComponent;
						magazineResetPos = magComponent.localPosition;
						GameObject.Find("C_Magazine").transform.parent = magazine;
						dropDirection = -Vector3.forward;
						break;
					case "Z_MagazineTop":
						magazineType = MagazineType.Top;
						directionToTest = Direction.Up;
						magazine = magComponent;
						magazineResetPos = magComponent.localPosition;
						GameObject.Find("C_Magazine").transform.parent = magazine;
						dropDirection = Vector3.down;
						break;
					case "Z_Mag":
					case "Z_Magazine": //Generic
						magazine = magComponent;
						magazineResetPos = magComponent.localPosition;
						dropDirection = Vector3.down;
						// A child whose name contains Stripper becomes the object that is moved,
						// and it switches the kind to Stripper.
						foreach(Transform magChild in magComponent){
							if(magChild.name.Contains("Stripper")){
								magazine = magChild;
								magazineType = MagazineType.Stripper;
							}
						}
						break;
					case "Z_MagThreshold":
					case "Z_MagazineThreshold":
						magazineThreshold = magComponent.localPosition;
						break;
					case "Z_MagazineRelease":
						hasMagRelease = true;
						magRelease = magComponent;
						magReleaseResetRot = magComponent.rotation;
						break;
					case "Z_MagazineReleaseRot":
						magReleaseEngagedRot = magComponent.rotation;
						break;
					default:
						break;
				}
			}
		}
		
		// DisplayStripper shows the clip again when it is needed.
		if(magazineType == MagazineType.Stripper){
			yield return null;
			magazine.gameObject.SetActive(false);
		}
		// Points the drop from the rest position toward the threshold. For example, rest (0,0,0)
		// and threshold (0,-1,1) give (0,-0.707,0.707).
		if(_reload.angleDropTowardThreshold)
			dropDirection	= -(magazineResetPos - magazineThreshold).normalized;
	}
	
	public virtual void HandleDown(){
		if(!magazineAccessible) return;
		// The detach animation plays only once per detachment because HandleDetachAnimation checks
		// magazineDetached.
		if(hasMagDetachAnimation) HandleDetachAnimation(true);
		if(!magazineResistanceCleared){
			HandleMagazineResistance();
		} else {
			switch(magazineType){
				case MagazineType.Generic:
					HandleBottomLoaded();
					break;
				case MagazineType.Side:
					HandleSideLoaded();
					break;
				case MagazineType.Stripper:
					StartCoroutine(HandleStripper());
					break;
				case MagazineType.Top:
					HandleTopLoaded();
					break;
				case MagazineType.Shotgun:
					StartCoroutine(HandleShotgunReload());
					break;
				case MagazineType.Hinged:
					HandleHingedReload();
					break;
			}
		}
		// Position classification applies only to the kinds that are dragged by hand.
		if(magazineType != MagazineType.Stripper &&
		   magazineType != MagazineType.Shotgun &&
		   magazineType != MagazineType.Hinged
		   ) EvaluateMagazinelocalPosition();
	}
	
	/// <summary>
	/// Sets magazineResistanceCleared once a swipe of magazineDragResistance is seen in
	/// directionToTest. Until then HandleDown does nothing else.
	/// </summary>
	public virtual void HandleMagazineResistance(){
	//Trigger Resistance
		if(magazineType == MagazineType.Hinged){
			if(magazineState == SlidePosition.Extended){
				directionToTest = _reload.resetDirection;
			} else
				directionToTest = _reload.ejectDirection;
		}
		switch(directionToTest){
			case Direction.Down:
			case Direction.Up:
				// Vertical directions use TestForSwipe, and horizontal ones use TestForSwipeZ.
				if(simManager.TestForSwipe(magazineDragResistance,directionToTest))
					magazineResistanceCleared = true;
				break;
			case Direction.Left:
			case Direction.Right:
				if(simManager.TestForSwipeZ(magazineDragResistance,directionToTest))
					magazineResistanceCleared = true;
				break;
		}
		
		if(magazineResistanceCleared){
			OnMagResistanceClear();
			// Recaching the hit point makes later drag offsets measure from where the resistance
			// cleared, not from where the touch began.
			simManager.RecacheInitialHitPoint();//Start Managing from Gun...
		}
	}

	/// <summary>
	/// Each cleared gesture toggles the hinge between open and closed and plays the tilt animation,
	/// with ejecting true when it opens. Clearing the resistance and OFFSETDONE means the next
	/// toggle needs a fresh swipe.
	/// </summary>
	public virtual void HandleHingedReload(){
		simManager.LockInput(true);
		bool ejecting = true;
		if(magazineState == SlidePosition.Extended){
			magazineState = SlidePosition.Returned;
			ejecting = false;
		}
		else
			magazineState = SlidePosition.Extended;
		weaponManager.PlayMagTiltAnimation(ejecting);
		magazineResistanceCleared = false;
		SimManager.OFFSETDONE = false;
		simManager.LockInput(false);
	}
	
	/// <summary>
	/// Each cleared gesture loads one shell: ammo goes up by one and the loading animation is
	/// awaited. When ammo reaches magazineCapacity (for example the fifth shell with capacity 5),
	/// the completion animation plays, loading mode ends, the input restriction is lifted and the
	/// collider is turned off.
	/// </summary>
	public virtual IEnumerator HandleShotgunReload(){
		simManager.LockInput(true);
		//Load Shell
		weaponManager.RequestReloadAnimation(1);
		weaponManager.SetAmmo(weaponManager.GetAmmo()+1);
		yield return StartCoroutine ( simManager.AnimationWait (SimWeaponManager.WEAPON));
		//If Ammo is same as capacity, complete the reload
		if(weaponManager.GetAmmo() >= weaponManager.magazineCapacity){
			//Play the Loading Complete Animation using Magazine Capacity
			weaponManager.RequestReloadAnimation(2);
			yield return StartCoroutine ( simManager.AnimationWait (SimWeaponManager.WEAPON));
			//Ok loading complete, reset SimManager & Magazine
			OnReloadComplete();
			weaponManager.ReleaseInputRestrict();
			myCollider.enabled = false;
		}
		simManager.LockInput(false);
	}

	/// <summary>
	/// For shotgun and stripper magazines, a request to enable the collider is honoured only when
	/// ammo is zero. For example, with 3 rounds left the collider stays off. Requests to disable it
	/// always pass through.
	/// </summary>
	public virtual void EnableSimTriggers(bool enableColldiers){
		//No Colliders but over ride for Shotgun or else we can never remove plastic parts
		if(magazineType == MagazineType.Shotgun || magazineType == MagazineType.Stripper){
			if(enableColldiers){
				if(weaponManager.GetAmmo() > 0){
					enableColldiers = false;
				} else
					enableColldiers = true;
			} 	
		}
		myCollider.enabled = enableColldiers;
	}
	
	/// <summary>
	/// The first call captures the offset between the magazine x and the initial hit z. Later calls
	/// set x to the offset plus the current hit z, never below the rest x. For example, rest 0,
	/// offset 0.2 and hit -0.5 give -0.3, which is clamped to 0.
	/// </summary>
	public virtual void HandleSideLoaded(){
		if(!SimManager.OFFSETDONE){
			SimManager.OFFSETDONE = true;
			magazineOffset = magazine.localPosition.x-simManager.GetInitialHitPoint().z;
			//after offset is set, magazine handlers check for it first
		} else {
			float magCheckZ = Mathf.Clamp (magazineOffset+simManager.GetTriggerHitPointZ(),magazineResetPos.x,float.PositiveInfinity);
			Vector3 magPosition = magazine.localPosition;
			magPosition.x = magCheckZ;
			magazine.localPosition = magPosition;
		}
		//Direction.Forward is "Left" in our case...
	}
	
	/// <summary>
	/// Same scheme as the side magazine on the y axis, clamped so the magazine never sits below its
	/// rest height.
	/// </summary>
	public virtual void HandleTopLoaded(){
		//Direction.Up
		if(!SimManager.OFFSETDONE){
			SimManager.OFFSETDONE = true;
			magazineOffset = magazine.localPosition.y-simManager.GetTriggerHitLocalPoint().y;
		} else {
			float magCheckY = Mathf.Clamp(magazineOffset+simManager.GetTriggerHitLocalPoint().y,magazineResetPos.y,float.PositiveInfinity);
			Vector3 magPosition = magazine.localPosition;
			magPosition.y = magCheckY;
			magazine.localPosition = magPosition;
		}
	}
	
	/// <summary>
	/// Clamped so the magazine never rises above its rest height. With angleDropTowardThreshold the
	/// whole local position is set along dropDirection. For example, magCheckY -0.4 places it 0.4
	/// units along dropDirection from the local origin.
	/// </summary>
	public virtual void HandleBottomLoaded(){
		//Direction.Down
		if(!SimManager.OFFSETDONE){
			SimManager.OFFSETDONE = true;
			magazineOffset = magazine.localPosition.y-simManager.GetTriggerHitLocalPoint().y;
		} else {
			float magCheckY = Mathf.Clamp(magazineOffset+simManager.GetTriggerHitLocalPoint().y,float.NegativeInfinity,magazineResetPos.y);
			if(!_reload.angleDropTowardThreshold){
				Vector3 magPosition = magazine.localPosition;
				magPosition.y = magCheckY;
				magazine.localPosition = magPosition;
			}
			else
				magazine.localPosition = dropDirection * -magCheckY;
		}
	}
	
	/// <summary>
	/// Input stays locked while the strip animation plays. Afterwards the clip is hidden, ammo is
	/// filled, completion is broadcast and the slide is unlocked.
	/// </summary>
	public virtual IEnumerator HandleStripper(){
		simManager.LockInput(true);
		Debug.Log("Reloading from Stripper Clip");
		weaponManager.PlayStripReload();
		yield return StartCoroutine ( simManager.AnimationWait (SimWeaponManager.WEAPON));
		magazine.gameObject.SetActive(false);
		weaponManager.SetAmmoFromCurrentMag();
		gameObject.BroadcastMessage("StripperReloadComplete",SendMessageOptions.DontRequireReceiver);
		myCollider.enabled = false;
		weaponManager.slideClass.slideLocked = false;
		gameObject.BroadcastMessage("OnReloadComplete",SendMessageOptions.DontRequireReceiver);
		simManager.LockInput(false);
	}
	
	/// <summary>
	/// A position approximately at rest counts as a return. A position past the threshold on the
	/// magazine's axis (side x greater, generic y lower, top y higher) counts as a removal.
	/// Anything else is Moving.
	/// </summary>
	public virtual void EvaluateMagazinelocalPosition(){
		//OK So check if magazine is reset or not
		if( (magazineType == MagazineType.Side && Mathf.Approximately(magazine.localPosition.x,magazineResetPos.x) )
		    || ((magazineType == MagazineType.Generic || magazineType == MagazineType.Top) 
		    && Mathf.Approximately(magazine.localPosition.y,magazineResetPos.y) ) ) {
				OnMagReturn();
			} else if( (magazineType == MagazineType.Side && magazine.localPosition.x > magazineThreshold.x)
		    || ((magazineType == MagazineType.Generic && magazine.localPosition.y < magazineThreshold.y)
		     || (magazineType == MagazineType.Top && magazine.localPosition.y > magazineThreshold.y))){
			//check if magazine has been ejected
				OnMagRemove();
			} else {
				magazineState = SlidePosition.Moving;
		}
	}
	
	/// <summary>
	/// Clears the gesture flags so the next drag must overcome the resistance again.
	/// </summary>
	public virtual IEnumerator HandleRelease(){
		magazineCycled = false;
		magazineResistanceCleared = false;
		switch(magazineType){
			case MagazineType.Hinged:
				// An open hinge ejects, reloads and refills. A closed one only resets the eject
				// animation.
				if(magazineState == SlidePosition.Extended){
					simManager.LockInput(true);
					weaponManager.PlayMagEjectAnimation();
					yield return StartCoroutine ( simManager.AnimationWait (SimWeaponManager.WEAPON));
					weaponManager.PlayReloadAnimation();
					yield return StartCoroutine ( simManager.AnimationWait (SimWeaponManager.WEAPON));
					weaponManager.SetAmmoFromCurrentMag();
					magazineState = SlidePosition.Returned;
					simManager.LockInput(false);
				} else {
					weaponManager.ResetEjectAnimation();
					magazineState = SlidePosition.Returned;
				}
				break;
			case MagazineType.Shotgun:
				break;
			default:
				//Top magazines move sideways while dropping, side and bottom magazines do not
				bool moveSideways = false;
				if(magazineType == MagazineType.Top) moveSideways = true;
				else if(magazineType == MagazineType.Side || magazineType == MagazineType.Generic) moveSideways = false;
				//Reset
				if(magazineState != SlidePosition.Extended){
					magazine.localPosition = magazineResetPos;
					magazineState = SlidePosition.Returned;
					if(hasMagDetachAnimation) HandleDetachAnimation(false);
				} else if(magazineState == SlidePosition.Extended){
					simManager.LockInput(true);
					
					Vector3 initialPos = magazine.localPosition;
					Vector3 initialRot = magazine.localEulerAngles;
					float t = 0;
					
					//Just to Compute Distance
					float dropDistance = Vector3.Distance(magazine.localPosition,magazine.InverseTransformPoint(magazine.position - dropDirection*4));
					while(t < 1)
					{
						// t grows by twice the frame time, so the drop takes about half a second.
						// Lerp clamps the last step where t passes 1.
						t+=Time.deltaTime*2;
						float yDist = Mathf.Lerp(initialPos.y,initialPos.y-dropDistance, t);
						magazine.localPosition = Vector3.Lerp(initialPos,initialPos + dropDirection * dropDistance,t);
						if(moveSideways){
							Vector3 magPosition = magazine.position;
							// 2/(1/t) equals 2t, so each frame shifts the magazine sideways in
							// world x while it tilts up to 35 degrees.
							magPosition.x = magazine.position.x + 2/(1/t);
							magazine.position = magPosition;
							Vector3 magEuler = magazine.localEulerAngles;
							magEuler.x = Mathf.LerpAngle(initialRot.x,initialRot.x + 35,t);
							magazine.localEulerAngles = magEuler;
						}
						yield return null;
					}
					//New System for Reloading magazine with Slide
					weaponManager.PlayReloadAnimation();
					yield return StartCoroutine ( simManager.AnimationWait (SimWeaponManager.WEAPON));
					weaponManager.SetAmmoFromCurrentMag();
					magazineState = SlidePosition.Returned;
					if(hasMagRelease) magRelease.rotation = magReleaseResetRot;
					//Ok loading complete, reset SimManager & Magazine
					if(GlobalControl.debugDisplay)Debug.Log("Broadcasting Onreloadcomplete");
					gameObject.BroadcastMessage("OnReloadComplete",SendMessageOptions.DontRequireReceiver);
					simManager.LockInput(false);
				}
				break;
			}
	}
	
	/// <summary>
	/// No MagOut sound for stripper or hinged magazines.
	/// </summary>
	public virtual void OnMagResistanceClear(){
		if(magazineType != MagazineType.Stripper && magazineType != MagazineType.Hinged)
		weaponManager.TriggerMagazineSound(MagazineSound.MagOut);
	}
	
	/// <summary>
	/// Acts only on the transition into Returned. MagIn sounds only if the magazine was fully
	/// removed first.
	/// </summary>
	public virtual void OnMagReturn(){
		//ok get back to our reset position i.e. we're returning
		if(magazineState != SlidePosition.Returned){
			magazineState = SlidePosition.Returned;
			if(hasMagRelease) magRelease.rotation = magReleaseResetRot;
			if(magazineCycled){
				magazineCycled = false;
				weaponManager.TriggerMagazineSound(MagazineSound.MagIn);
			}
		}
	}
	
	/// <summary>
	/// Acts only on the transition into Extended: it turns the release to its engaged rotation and
	/// marks the magazine as cycled.
	/// </summary>
	public virtual void OnMagRemove(){
		if(magazineState != SlidePosition.Extended){
			magazineState = SlidePosition.Extended;
			if(hasMagRelease) magRelease.rotation = magReleaseEngagedRot;
			if(!magazineCycled)
				magazineCycled = true;
		}
	}
	
	/// <summary>
	/// Locks the slide, waits for the weapon animation to stop, then shows the clip, enables its
	/// collider and plays the reload animation.
	/// </summary>
	public virtual IEnumerator DisplayStripper(){
		if(magazineType == MagazineType.Stripper){
			weaponManager.slideClass.slideLocked = true;			
			while(SimWeaponManager.WEAPON.GetComponent<Animation>().isPlaying) yield return null;
			myCollider.enabled = true;
			magazine.gameObject.SetActive(true);
			weaponManager.PlayReloadAnimation();
		}
	}
	
	/// <summary>
	/// Enters shotgun loading mode: it plays the start animation, limits input to the C_Magazine
	/// collider and enables that collider, so that HandleDown can load shells.
	/// </summary>
	public virtual void CheckForShotgunReload(){
		//new for Shotgun Reload
		if(magazineType == MagazineType.Shotgun){
			weaponManager.RequestReloadAnimation(0);
			//Drive the armature up, but don't actually hide the shotgunshell yet
			gameObject.BroadcastMessage("ToggleShotgunLoading",true,SendMessageOptions.DontRequireReceiver);
			weaponManager.RestrictInput("C_Magazine");
			myCollider.enabled = true;
		}
	}
	
	/// <summary>
	/// Reached both by broadcast and by a direct call from HandleShotgunReload. It ends shotgun
	/// loading mode and forgets the detachment.
	/// </summary>
	public virtual void OnReloadComplete(){
		if(magazineType == MagazineType.Shotgun)
			gameObject.BroadcastMessage("ToggleShotgunLoading",false,SendMessageOptions.DontRequireReceiver);
		if(hasMagDetachAnimation) magazineDetached = false;
	}
	
	/// <summary>
	/// While access is false, HandleDown returns at once.
	/// </summary>
	public virtual void SetMagazineAccess(bool access){
		magazineAccessible = access;
		//Pass This Directly to the WeaponManager
		weaponManager.weaponIsOpen = access;
	}
	
	public virtual void SetMagDetachState(bool state){
		if(GlobalControl.debugDisplay) Debug.LogWarning(" OK we have a magazine Detach Animation detected and registered ");
		hasMagDetachAnimation = state;
	}
	
	/// <summary>
	/// Plays the detach or reattach animation only when the requested state differs from
	/// magazineDetached.
	/// </summary>
	public virtual void HandleDetachAnimation(bool detach){
		if(detach){
			if(!magazineDetached){
				weaponManager.PlayMagDetachAnimation(true);
				magazineDetached = true;
			}
		} else{
			if(magazineDetached){
				weaponManager.PlayMagDetachAnimation(false);
				magazineDetached = false;
			}
		}
	}
	
	public virtual void Main(){
	}
}
