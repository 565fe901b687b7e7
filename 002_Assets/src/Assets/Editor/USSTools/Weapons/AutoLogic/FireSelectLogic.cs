/*
 * Binds fire-mode child transforms under a Z_FMRoot object to the fire select states and cycles
 * through those states. Start takes the fire select properties from a RangeGunHandler in range
 * mode or from the SimWeaponManager on the same object otherwise, then scans Z_FMRoot's children:
 * the lever child is kept, and each other child's name picks a FireModes value whose states get it
 * as their transNode. ToggleFireMode applies the next state to the range handler or to the
 * receiver and slide, and moves the lever onto the state's node.
 */
using UnityEngine;

[System.Serializable]
public class FireSelectLogic : MonoBehaviour {
	public bool rangeMode;
	public RangeGunHandler rangeHandler;
	public SimWeaponManager weaponManager;
	public SimManager simManager;
	public ReceiverProperties _receiver;
	public SlideSpecific _slide;
	public SafetyProperties _safety;
	public FireSelectProperties _fireSelect;
	private Transform fireModeLever;

	public void Start() {
		//Get vars for later
		if(rangeMode) {
			_fireSelect = rangeHandler.fireSelectProps;
		} else {
			weaponManager = gameObject.GetComponent(typeof(SimWeaponManager)) as SimWeaponManager;
			simManager = gameObject.GetComponent(typeof(SimManager)) as SimManager;
			_receiver = weaponManager.receiverProperties;
			_slide = weaponManager.slideClass;
			_safety = weaponManager.safetyProperties;
			_fireSelect = weaponManager.fireSelectProps;
		}
		
		//Access just the fire mode mode object
		GameObject FMRootObject = GameObject.Find("Z_FMRoot");
		if(FMRootObject) {
			Transform children = FMRootObject.transform;
			foreach(Transform fmChild in children ) {
				string name = fmChild.name;
		
				//Check for handle
				if(name == "Z_FMSwitch" || name == "Z_FMLever" || name == "Z_FireModeSwitch") {
					fireModeLever = fmChild;
					continue;
				}else{
					//Setup stuff based on name
					//hard...coded... I'm so sorry Unity :/
					FireModes fireMode = default(FireModes);
					string index = fmChild.name;
					bool isTrue = true;
					// Comparing true with Contains is a plain containment check; the first match
					// in the order Full, Semi, Safe, Burst wins, so "SemiSafe" maps to Semi, and a
					// name with none of these keeps default(FireModes).
					if(isTrue == index.Contains("Full")) fireMode = FireModes.Full;
					else if(isTrue == index.Contains("Semi")) fireMode = FireModes.Semi;
					else if(isTrue == index.Contains("Safe")) fireMode = FireModes.Safe;
					else if(isTrue == index.Contains("Burst")) fireMode = FireModes.Burst;

					//Replace the transform in the safety list
					for(int i = 0; i < _fireSelect.selectFireStates.Length; i++) {
						// Every state with the matching mode gets this transform, and a later
						// child with the same mode overwrites an earlier one.
						if(fireMode == _fireSelect.selectFireStates[i].fireMode) {
							_fireSelect.selectFireStates[i].transNode = fmChild;
						}
					}
				}
			}
		}
	}

	public void ToggleFireMode() {
		if(!rangeMode) {
			simManager.LockInputUntilRelease();
			simManager.PlaySound(_fireSelect.toggleSound);
		}

		//Change the fire state
		FireSelectState newState = _fireSelect.selectFireStates[_fireSelect.GetNewIndex()];
		if(rangeMode) {
			rangeHandler.fireMode = newState.fireMode;
		} else {
			_slide.locked = newState.locksSlide;
			_receiver.fireMode = newState.fireMode;
		}

		// A state without a transNode changes the mode but leaves the lever where it is.
		if(newState.transNode) {
			//Translate the mode setter
			fireModeLever.position = newState.transNode.position;
			fireModeLever.rotation = newState.transNode.rotation;
		}
	}
}
