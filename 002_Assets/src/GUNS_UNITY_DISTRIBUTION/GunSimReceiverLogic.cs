/*
 * Runs one trigger pull of a simulated gun and picks the firing routine by the receiver type of
 * the weapon manager on the same GameObject. Start caches that manager's receiver, slide, safety
 * and cylinder objects, so it must run before any firing call. Each routine checks the chamber,
 * hammer or slide state, plays the sound and animation, updates the shared state objects, and
 * locks or unlocks input on the sim manager. On full auto, the open-bolt and closed-bolt routines
 * call HandleFiring again for as long as triggerHeldDown stays true.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GunSimReceiverLogic : MonoBehaviour {
		/// <summary>
		/// Seconds between shots, computed in Start from the weapon's rpm.
		/// </summary>
		float rateOfFire;
		SimWeaponManager controller_weaponManager;
		SimManager controller_simManager;
		ReceiverProperties _receiver;
		SlideSpecific _slide;
		SafetyProperties _safety;
		CylinderProperties _cylinder;
		/// <summary>
		/// Shots counted by CheckIfWeaponCanFire in burst mode; HandleRelease sets it back to zero.
		/// </summary>
		int burstCount;
		/// <summary>
		/// When true, CheckIfWeaponCanFire treats Full as Burst.
		/// </summary>
		public bool burstToggleEnabled;
		bool triggerHeldDown;
		/// <summary>
		/// Set while FlagDelay is waiting, so a second release does not start a second delay.
		/// </summary>
		public bool waitingForDelay;

	public virtual void  Start (){
			// get the tracker class
			controller_weaponManager = (SimWeaponManager) gameObject.GetComponent(typeof(SimWeaponManager));
			controller_simManager = (SimManager) gameObject.GetComponent(typeof(SimManager));
			// receiver holds basic intel on receiver.
			_receiver = controller_weaponManager.receiverProperties;
			_slide = controller_weaponManager.slideClass;
			_safety = controller_weaponManager.safetyProperties;
			_cylinder = controller_weaponManager.cylinderProperties;


			// 600 rpm gives 1 / (600 / 60) = 0.1 seconds per shot. A value of zero or below is
			// left unconverted.
			rateOfFire = GlobalControl.ACTIVEWEAPON.characteristics.rpm;
			if (rateOfFire > 0)
				rateOfFire = 1 / (rateOfFire / 60);
	}
		
		
		
	/// <summary>
	/// Fires as a single press, with the trigger not held.
	/// </summary>
	public virtual IEnumerator  HandleFiring (){
		return HandleFiring(false);
	}
	
	public virtual void SetTriggerHeldDown(bool heldDown){
		triggerHeldDown = heldDown;
	}
	
		
	/// <summary>
	/// Sets isFiring at once. If the safety is on or the fire mode is Safe, nothing else happens.
	/// </summary>
	public virtual IEnumerator  HandleFiring (bool triggerHeld){ 
		controller_weaponManager.isFiring = true;
		triggerHeldDown = triggerHeld;
		// check firing restrictions
		if (!_safety.safetyEngaged && _receiver.fireMode != FireModes.Safe){

			// Only the closed-bolt routine is waited on. The others run as separate coroutines, so
			// this one ends before they finish.
			switch(_receiver.receiverType){
					case ReceiverType.OpenBolt:
						StartCoroutine(HandleOpenBoltReceiver());
						;break;
					case ReceiverType.ClosedBolt:
						yield return StartCoroutine(HandleClosedBoltReceiver());
						;break;
					// Full mode runs the open-bolt routine and any other mode runs the closed-bolt
					// routine.
					case ReceiverType.FG42:
						HandleFG42Receiver();
						if (_receiver.fireMode != FireModes.Full){ 
							StartCoroutine(HandleClosedBoltReceiver());
						} else {
							StartCoroutine(HandleOpenBoltReceiver());
						}
						;break;
					case ReceiverType.Pistol:
						StartCoroutine(HandlePistolLogic());
						;break;
					case ReceiverType.Revolver:
						StartCoroutine(HandleRevolverLogic());
						;break;
					case ReceiverType.BoltActionRifle:
						StartCoroutine(FireBoltActionRifle());
						;break;
					case ReceiverType.SingleShot:
						StartCoroutine(FireSingleShot());
						;break;
					}
		}
	}

		/// <summary>
		/// Ends the trigger press: the next press starts a new burst, and isFiring clears after a
		/// short delay.
		/// </summary>
		public virtual void HandleRelease(){
			burstCount = 0;
			StartCoroutine(FlagDelay());
		}


	/// <summary>
	/// Clears isFiring 0.4 seconds after release. Calls made while a delay is already pending do
	/// nothing.
	/// </summary>
	public virtual IEnumerator  FlagDelay (){
			if (!waitingForDelay){
				waitingForDelay = true;	
				yield return new WaitForSeconds(.4f);
				controller_weaponManager.isFiring = false;
				waitingForDelay = false;
				}
		}
		
		
	/// <summary>
	/// Runs only while the slide is Extended, that is, with the bolt held back. It fires straight
	/// from the ammo count and does not check the chamber state.
	/// </summary>
	public virtual IEnumerator  HandleOpenBoltReceiver (){
			// timing can be tricky on this one
		if (_slide.position == SlidePosition.Extended){ 
			FireAnimation animationToPlay;
			controller_simManager.LockInput(true);
			// An open weapon or an empty count goes to the dry-fire branch.
			if (controller_weaponManager.GetAmmo() > 0  && !controller_weaponManager.weaponIsOpen){

					if (_receiver.fireMode == FireModes.Semi)  
						controller_simManager.LockInputUntilRelease();
					// decrement round counter
					controller_weaponManager.SetAmmo(controller_weaponManager.GetAmmo() - 1);
					// play a sound
					_receiver.chamberState = ChamberState.Fired;
					StartCoroutine(controller_weaponManager.PlayFireSound());

					// The shot that empties the weapon lets the slide go forward and unlocked, and
					// plays EmptyFire in place of Fire.
					if (controller_weaponManager.GetAmmo() == 0) {
						animationToPlay = FireAnimation.EmptyFire;
						// slide release
						_slide.position = SlidePosition.Returned;
						
						_slide.slideLocked = false;
						controller_weaponManager.PlaySlideSound();
					} else { 
						animationToPlay = FireAnimation.Fire;
					}
					// play fire animation
					controller_weaponManager.PlayFireAnimation(animationToPlay);

			} else {
				// Dry fire still sends the slide forward, through its logic controller when one
				// exists, or by animating and setting the position here.
				DontFire();
				
				if ( _slide.logicController ){
					_slide.logicController.ForceSlidePosition(SlidePosition.Returned);
					controller_weaponManager.PlaySlideSound();
				} else {
					controller_weaponManager.PlayFireAnimation(FireAnimation.DryFire);
					_slide.position = SlidePosition.Returned;
					_slide.slideLocked = false;
					yield return StartCoroutine(controller_simManager.AnimationWait(SimWeaponManager.WEAPON));
					controller_weaponManager.PlaySlideSound();
					if (_slide.logicController) _slide.logicController.HandleSlideRelease();
					
				}			

			}

			// The rate-of-fire wait also follows a dry fire, so input stays locked for one cycle
			// in both cases.
			yield return new WaitForSeconds(rateOfFire);
			controller_simManager.LockInput(false);
			// Keeps full-auto fire going until SetTriggerHeldDown(false) or HandleFiring(false)
			// clears the flag.
			if (triggerHeldDown == true && _receiver.fireMode == FireModes.Full){
				StartCoroutine(HandleFiring(true));
			}
		}
	} 
		
		
		
		
		
	
	
	/// <summary>
	/// CheckIfWeaponCanFire decides whether a shot happens and marks the chamber as Fired.
	/// </summary>
	public virtual IEnumerator  HandleClosedBoltReceiver (){
		FireReturn fired = CheckIfWeaponCanFire();
		if (fired == FireReturn.Fired){ 
			controller_simManager.LockInput(true);
			bool lastFire = false;
			FireAnimation animationToPlay;
			
			// A zero ammo count here means the chambered round was the last one. This case is only
			// used when the receiver has an empty-fire animation.
			if (_receiver.hasEmptyFire){
				if (controller_weaponManager.GetAmmo() == 0){
					lastFire = true;
					animationToPlay = FireAnimation.EmptyFire;
				} else {
					animationToPlay = FireAnimation.Fire;
				}
			} else {
				animationToPlay = FireAnimation.Fire;
			}
			
			controller_weaponManager.PlayFireAnimation(animationToPlay);
			StartCoroutine(controller_weaponManager.PlayFireSound());

			// On the last shot, plays the empty sound and an optional magazine-eject sound, then
			// waits for the whole animation rather than the rate of fire.
			if (lastFire){
				
				if (controller_weaponManager.fireSounds.emptyFireSound)
					controller_simManager.PlaySound(controller_weaponManager.fireSounds.emptyFireSound);
			
				if (_receiver.ejectsMagazineOnLastRound){
					if (controller_weaponManager.magazineAutoEject){
						Debug.Log(" last shot registered on special weapon");
						controller_simManager.PlaySound(controller_weaponManager.magazineAutoEject);
					}
				}

				yield return StartCoroutine(controller_simManager.AnimationWait(SimWeaponManager.WEAPON));
				gameObject.BroadcastMessage("DisplayStripper", SendMessageOptions.DontRequireReceiver);
			} else {
				// A normal shot keeps input locked for one rate-of-fire period.
				yield return new WaitForSeconds(rateOfFire);
			}
			controller_simManager.LockInput(false);
			if (triggerHeldDown == true && _receiver.fireMode == FireModes.Full){
				StartCoroutine(HandleFiring(true));
			}
		} else if (fired == FireReturn.DidNotFire){
			if (controller_weaponManager.fireSounds.emptyFireSound)
				controller_simManager.PlaySound(controller_weaponManager.fireSounds.emptyFireSound);
			controller_simManager.LockInputUntilRelease();
			_receiver.isFeeding = false;
			DontFire();
		}
	}
	
	public virtual void  HandleFG42Receiver (){
		if (_slide.position == SlidePosition.Extended && _receiver.fireMode == FireModes.Full){
			_receiver.fireMode = FireModes.Full;
		} else if (_slide.position == SlidePosition.Returned && _receiver.fireMode == FireModes.Semi){
			_receiver.fireMode = FireModes.Semi;
		}
	}

	/// <summary>
	/// Input locks until release, so each press gives at most one revolver shot.
	/// </summary>
	public virtual IEnumerator  HandleRevolverLogic (){
			controller_simManager.LockInputUntilRelease();
			bool hammerSet = false;
			
			// A hammer that is Down counts as ready to fire. A double-action hammer is forced Down
			// and given one frame before firing.
			if (controller_weaponManager.hammerClass.hammerState == HingeState.Down){
				hammerSet = true;
			} else if (controller_weaponManager.hammerClass.doubleAction) {
					controller_weaponManager.hammerClass.logicController.ForceHammerState(HingeState.Down);
					yield return null;
					hammerSet = true;
				}
			// After the shot or the click, the cylinder moves to the next chamber once the
			// rate-of-fire delay has passed.
			if (hammerSet){
				if ( _cylinder.GetActiveChamberState() == ChamberState.Loaded){
					_cylinder.SetActiveChamberState(ChamberState.Fired);
					StartCoroutine(controller_weaponManager.PlayFireSound());
					controller_weaponManager.PlayFireAnimation(FireAnimation.Fire);
				} else {
					controller_simManager.PlaySound(controller_weaponManager.fireSounds.empty);
					if (controller_weaponManager.hammerClass.logicController) controller_weaponManager.hammerClass.logicController.ForceHammerState(HingeState.Up);
				}
				yield return new WaitForSeconds(rateOfFire);
				_cylinder.IncrementCylinder();
				_cylinder.SetCylinderRotation();
			}
	}


	/// <summary>
	/// Fires only when the slide is not locked back.
	/// </summary>
	public virtual IEnumerator  HandlePistolLogic (){

		bool canFire = false;
		// A hammer that is Up blocks a single-action pistol. A double-action pistol pulls its
		// hammer Down first.
		if (_slide.position != SlidePosition.Extended){
			if (controller_weaponManager.hammerClass.hammerState == HingeState.Down){
				canFire = true;
			} else if (controller_weaponManager.hammerClass.doubleAction){
				controller_weaponManager.hammerClass.logicController.ForceHammerState(HingeState.Down);
				yield return null;
				canFire = true;
			}
		}
		// pistol hammer unsafety
		if (controller_weaponManager.hammerClass.doubleAction || controller_weaponManager.hammerClass.hammerState == HingeState.Down){
			// The last round is found by a zero ammo count after the shot. The slide then locks
			// back Extended with the release engaged and feeding stopped.
			if (canFire){ 
				FireReturn fired = CheckIfWeaponCanFire();
				if (fired == FireReturn.Fired){
					FireAnimation animationToPlay;
					// play sound
					StartCoroutine(controller_weaponManager.PlayFireSound());
					// check ammo
					if (controller_weaponManager.GetAmmo() == 0){
						animationToPlay = FireAnimation.EmptyFire;
						// if the hammer on release thats part of the slide, send message
						if (_slide.logicController){
							_slide.logicController.HandleSlideRelease();
						} else {
							_slide.releaseEngaged = true;
						}
						_receiver.isFeeding = false;
						_receiver.roundFed = false;
						_slide.boltCycled = true;
						_slide.position = SlidePosition.Extended;
					} else {
						animationToPlay = FireAnimation.Fire;
					}
					// fire
					controller_weaponManager.PlayFireAnimation(animationToPlay);
				} else if (fired == FireReturn.DidNotFire){
					DontFire();
					// After a misfire the hammer goes back Up, but only while the slide release is
					// not engaged.
					if (controller_weaponManager.hammerClass.logicController && !_slide.releaseEngaged) controller_weaponManager.hammerClass.logicController.ForceHammerState(HingeState.Up);
				}
			}
		}
	}

	/// <summary>
	/// Fires only with the bolt lever Down and the bolt Returned. Input stays locked until the fire
	/// animation ends.
	/// </summary>
	public virtual IEnumerator  FireBoltActionRifle (){
		controller_simManager.LockInputUntilRelease();
		if (_slide.leverState == HingeState.Down && _slide.position == SlidePosition.Returned ){
			FireReturn didFire = CheckIfWeaponCanFire();
			if (didFire == FireReturn.Fired) {
				controller_simManager.LockInput(true);
				// play gunshot
				StartCoroutine(controller_weaponManager.PlayFireSound());
				controller_weaponManager.PlayFireAnimation(FireAnimation.Fire);
				controller_weaponManager.MuzzleFlash();
				yield return StartCoroutine(controller_simManager.AnimationWait(SimWeaponManager.WEAPON)); 
				controller_simManager.LockInput(false);
			} else if (didFire == FireReturn.DidNotFire){
				DontFire();
			}
			

		}
	}

				
	/// <summary>
	/// The chamber must be Loaded and the weapon closed. The fire mode then decides the result, and
	/// any mode that fires marks the chamber as Fired.
	/// </summary>
	public virtual FireReturn CheckIfWeaponCanFire (){
		FireReturn _didFire = default(FireReturn);
		if (_receiver.chamberState != ChamberState.Loaded){
			_didFire = FireReturn.DidNotFire;
			if (GlobalControl.debugDisplay) Debug.Log(" Weapon isn't chambered "+ _didFire);
		} else if (controller_weaponManager.weaponIsOpen){
			_didFire = FireReturn.DidNotFire;
		 	if (GlobalControl.debugDisplay) Debug.Log(" Weapon is Open "+ _didFire);				
		} else {
			FireModes _fireMode = _receiver.fireMode;
			// The toggle changes only this local copy, so the receiver's stored fire mode stays
			// Full.
			if (burstToggleEnabled && _fireMode == FireModes.Full) _fireMode = FireModes.Burst;
			switch(_fireMode){
				case FireModes.Safe:
					_didFire = FireReturn.DidNotFire;
					if (GlobalControl.debugDisplay) Debug.Log(" Weapon is Safe "+ _didFire);	
					break;
				case FireModes.Burst:
					// have burst limit? increment that;
					burstCount ++;
					// burstCount goes up on every check. With a burstLimit of 3, checks 1 to 3
					// fire and check 4 locks input until release.
					if (burstCount > _receiver.burstLimit){
						controller_simManager.LockInputUntilRelease();
						_didFire = FireReturn.DidNotFire;
						if (GlobalControl.debugDisplay) Debug.Log(" Weapon exhausted Burst limit "+ _didFire);	
						break;
					} 
					_receiver.chamberState = ChamberState.Fired;
					_didFire = FireReturn.Fired;
					break;
				// None acts like Semi: one shot per press.
				case FireModes.None:
				case FireModes.Semi:
					controller_simManager.LockInputUntilRelease();
					_receiver.chamberState = ChamberState.Fired;
					_didFire = FireReturn.Fired;
					break;
				case FireModes.Full:
					_receiver.chamberState = ChamberState.Fired;
					_didFire = FireReturn.Fired;
					break;
			}
		}
		return _didFire;

	}
	
	// fire, only when slide is closed;
	public virtual IEnumerator  FireSingleShot (){
		// Needs the slide Returned and a loaded chamber. Anything else dry-fires.
		if (_slide.position == SlidePosition.Returned && _receiver.chamberState == ChamberState.Loaded){
			controller_simManager.LockInput(true);
			// play animation
			controller_weaponManager.PlayFireAnimation(FireAnimation.Fire);
			// play sound
			StartCoroutine(controller_weaponManager.PlayFireSound());
			_receiver.chamberState = ChamberState.Fired;
			// allow for animation to play before releasing weapon to fire
			yield return StartCoroutine(controller_simManager.AnimationWait(SimWeaponManager.WEAPON));
			controller_simManager.LockInput(false); 
		} else {
			DontFire();
		}
	}
	
		
		
		/// <summary>
		/// Shared by all routines for a failed shot: plays the empty sound and blocks input until
		/// the trigger is released.
		/// </summary>
		public virtual void  DontFire (){
			controller_simManager.LockInputUntilRelease();
			controller_simManager.PlaySound(controller_weaponManager.fireSounds.empty);
		}
		
		
	
	

}
