/*
 * Drives a rail-mounted bipod from touch input. InitAttachment must run first: it finds the sim
 * managers, the bipod object, its animation clip and its hinge transforms, and reparents this
 * attachment under the hinge. HandleDown tests for a swipe and HandleRelease for a single tap.
 * When tapTriggersAnimation is true, a swipe rotates the hinge and a tap plays the deploy clip;
 * when it is false, a swipe plays the clip and taps are ignored. Both paths lock sim input while
 * they run and end by setting weapon stabilisation from isBipodOpen and isBipodCollapsed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Attachment_BipodControl : MonoBehaviour {
	
	private Attachment_BaseLogic baseLogic;
	
	public string bipodName;			//The bipod deploy animator object
	private GameObject bipod;
	public float swipeResistance;
	
	public AudioClip collapseSound;
	public AudioClip foldSound;
	
	public bool nativeAttachment;
	public Direction resetDirection = Direction.Right;
	public bool tapTriggersAnimation = true;
	/// <summary>
	/// RotateBipod advances the slerp by deltaTime times this rate, so 5 finishes the turn in about
	/// 0.2 seconds.
	/// </summary>
	private int rotateRate = 5;
	/// <summary>
	/// Set by RotateBipod so the release that ends that swipe is not also counted as a tap.
	/// </summary>
	private bool userSwiped;
	private Transform hinge;
	
	private string toggleAnimation;
	/// <summary>
	/// isBipodOpen tracks the deploy clip and isBipodCollapsed tracks the hinge; the weapon is
	/// stabilised only when the bipod is open and not collapsed.
	/// </summary>
	private bool isBipodOpen;
	private bool isBipodCollapsed = true;
	
	private SimManager simManager;
	private SimWeaponManager weaponManager;
	
	private Direction railDirection = Direction.Down;
	
	private Quaternion resetRotation;
	private Quaternion toggleRotation;
	
	private bool isInitDone;
	
	public virtual void InitAttachment(){
		
		// Running twice would append another random number to the bipod parent's name and search
		// for the hinge again.
		if (isInitDone) return;
		
		baseLogic = (Attachment_BaseLogic)gameObject.transform.parent.GetComponent(typeof(Attachment_BaseLogic));
		
		if (baseLogic.useSimControls){
			GameObject localControl = GameObject.FindWithTag("LocalControl");
			simManager = (SimManager)localControl.GetComponent(typeof(SimManager));
			weaponManager = (SimWeaponManager)localControl.GetComponent(typeof(SimWeaponManager));
		
			if(!nativeAttachment){
				//Find our bipod object
				bipod = (GameObject)GameObject.Find(transform.parent.gameObject.name + "/" + bipodName);
				
				//Get the active GUI functions
				SimGUIFunctions scripter;
				scripter = (SimGUIFunctions)simManager.gameObject.GetComponent(typeof(SimGUIFunctions));
				
				baseLogic = (Attachment_BaseLogic)gameObject.transform.parent.GetComponent(typeof(Attachment_BaseLogic));
				railDirection = baseLogic.GetRailDirection();
				
				//Append a random number to the bipod parent for dynamicly loaded weapons. This stops multiple bipodControl attachments from finding and using the
				//wrong weapon when the same weapon is loaded multiple times at once.
				bipod.transform.parent.name += UnityEngine.Random.Range(0, 9001);
				
			}else{
				bipod = (GameObject)GameObject.Find(bipodName);
				// A native bipod starts out stabilised.
				weaponManager.ToggleStabilised(true);
			}
			
			// The same clip name is used for both the forward and the reversed play in
			// ToggleBipodState.
			toggleAnimation = bipod.GetComponent<Animation>().clip.name;
	        
	        foreach (Transform tr in bipod.transform) {
	            if (tr.name == "Z_Hinge"){
	            	hinge = tr;
	            	resetRotation = tr.rotation;
	            	// Only direct children of the bipod are searched. Parenting to Z_Hinge makes
	            	// this attachment follow the hinge as it turns. resetRotation is the collapsed
	            	// pose, and Z_HingeUpRot supplies the raised pose.
	            	gameObject.transform.parent = tr;
	            }
	            
	            if (tr.name == "Z_HingeUpRot") toggleRotation = tr.rotation;
	            
	        }
		}
        
        gameObject.name = "C_Attachment";
        
        isInitDone = true;
        
	}
	
	public virtual IEnumerator HandleDown(){
		
		Direction swipeDirectionToTest = default(Direction);
		
		if(railDirection == Direction.Up){
			// While collapsed, the swipe must follow the rail side (a Right rail tests Left); once
			// raised, resetDirection is the swipe that folds it back.
			if (isBipodCollapsed) swipeDirectionToTest = Direction.Up;else swipeDirectionToTest = resetDirection;
		}else if (railDirection == Direction.Down){
			if (isBipodCollapsed) swipeDirectionToTest = Direction.Down;else swipeDirectionToTest = resetDirection;
		}else if (railDirection == Direction.Left){
			if (isBipodCollapsed) swipeDirectionToTest = Direction.Left;else swipeDirectionToTest = resetDirection;
		}else if (railDirection == Direction.Right){
			if (isBipodCollapsed) swipeDirectionToTest = Direction.Left;else swipeDirectionToTest = resetDirection;
		}
		
		if(simManager.TestForSwipe(swipeResistance, swipeDirectionToTest)){
			// In tap mode a swipe only rotates the hinge and waits for it to finish; otherwise the
			// swipe itself plays the deploy clip.
			if (tapTriggersAnimation) yield return StartCoroutine(RotateBipod());
			else StartCoroutine(ToggleBipodState());
		}
	}
	
	public virtual void HandleRelease(){
		
		// A single tap toggles the clip only in tap mode.
		if (userSwiped) userSwiped = false;
		else if (simManager.GetTapCount() == 1 && tapTriggersAnimation) StartCoroutine(ToggleBipodState());

	}
	
	public virtual void HandleStateChange(){
		
		if (isBipodOpen && !isBipodCollapsed) weaponManager.ToggleStabilised(true);
		else  weaponManager.ToggleStabilised(false);
		
	}

	public virtual IEnumerator ToggleBipodState(){
		
		simManager.LockInput(true);
		
		//Deploy the bipod
		if (!isBipodOpen){
			// Deploying plays from frame 0. Folding starts at the clip end with speed -1, so one
			// clip serves both ways.
			bipod.GetComponent<Animation>().Rewind(toggleAnimation);
			bipod.GetComponent<Animation>()[toggleAnimation].speed = 1;
		}else{
			bipod.GetComponent<Animation>()[toggleAnimation].time = bipod.GetComponent<Animation>()[toggleAnimation].length;
			bipod.GetComponent<Animation>()[toggleAnimation].speed = -1;
		}
		
		simManager.PlaySound(collapseSound);
		bipod.GetComponent<Animation>().Play(toggleAnimation);
		
		isBipodOpen = !isBipodOpen;
		
		// With no hinge rotation in this mode, the collapsed flag flips together with the open
		// flag, so HandleStateChange sees them agree.
		if(!tapTriggersAnimation) isBipodCollapsed = !isBipodCollapsed;
			
		// Input stays locked until the clip finishes.
		yield return StartCoroutine(simManager.AnimationWait(bipod));
		
		HandleStateChange();
		
		simManager.LockInput(false);
		
	}
	
	public virtual IEnumerator RotateBipod(){
		
		simManager.LockInput(true);
		
		simManager.RecacheInitialHitPoint();
		
		userSwiped = true;
		
		isBipodCollapsed = !isBipodCollapsed;

		Quaternion dest;
		
		if (isBipodCollapsed){
			dest = resetRotation;
		}
		else{
			dest = toggleRotation;
		}
		
		var currentRot = hinge.rotation;
		
		var time = 0.0f;
		
		simManager.PlaySound(foldSound);
		
		// Quaternion.Slerp clamps t to 1, so the last frame lands exactly on dest even when time
		// overshoots.
		while (time < 1){
			time += Time.deltaTime * rotateRate;
			hinge.rotation = Quaternion.Slerp(currentRot, dest, time);
			
			yield return null;
		}
		
		HandleStateChange();
		
		baseLogic.OnPositionChange();
		
		simManager.LockInput(false);		
		
	}
	
}
