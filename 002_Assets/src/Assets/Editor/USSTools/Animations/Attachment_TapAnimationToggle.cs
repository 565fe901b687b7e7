/*
 * Plays a named clip on an attachment's animation forwards or backwards on a single tap, following
 * the parent's deployed state. InitAttachment must run first: it resolves the parent
 * Attachment_BaseLogic and, when sim controls are used, the scene's SimManager, the loaded
 * attachment's Animation and optionally a new hinge parent. HandleRelease then starts
 * ToggleAnimation, which locks input until the clip finishes.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Attachment_TapAnimationToggle : MonoBehaviour {
	private Animation myAnimation;
	public AudioClip toggleSound;
	public bool nativeAttachment;
	public bool parentObject = true;
	public bool findAnimation = true;
	public string toggleAnimation;

	private SimManager simManager;
	private SimWeaponManager weaponManager;
	private Attachment_BaseLogic baseLogic;
	private bool isInitDone = false;

	public void InitAttachment() {
		//Avoid running again
		if(isInitDone) {
			return;
		}

		//Determine if we need to init base on position of gameObject
		baseLogic = gameObject.transform.parent.GetComponent(typeof(Attachment_BaseLogic)) as Attachment_BaseLogic;
		if(baseLogic.useSimControls) {
			GameObject LocalControl = GameObject.FindWithTag("LocalControl");
			simManager = LocalControl.GetComponent(typeof(SimManager)) as SimManager;
			weaponManager = LocalControl.GetComponent(typeof(SimWeaponManager)) as SimWeaponManager;

			GameObject o = gameObject.transform.parent.Find(baseLogic.attachmentToLoad).gameObject;
			myAnimation = o.GetComponent<Animation>();
			// With findAnimation set, the inspector clip name is replaced by the Animation's
			// default clip name.
			if(findAnimation) toggleAnimation = myAnimation.clip.name;
			if(parentObject) {
				Transform newParent = baseLogic.gameObject.transform.Find(baseLogic.attachmentToLoad + "/Z_Hinge");
				// If no Z_Hinge child exists under the loaded attachment, the object keeps its
				// current parent.
				if(newParent) gameObject.transform.parent = newParent;
			}
		}

		//Rename the attachment for easier targeting
		gameObject.name = "C_Attachment";
		isInitDone = true;
	}

	public void HandleRelease() {
		// Only a tap count of exactly 1 starts the toggle.
		if(simManager.GetTapCount() == 1) StartCoroutine(ToggleAnimation());
	}

	public IEnumerator ToggleAnimation() {
		simManager.LockInput(true);
		baseLogic.OnDeploy();
		// isDeployed is read after OnDeploy runs; when true the clip is rewound and played
		// forward, otherwise playback starts at the clip's end with speed -1 so it runs in
		// reverse.
		if(baseLogic.isDeployed) {
			myAnimation.Rewind(toggleAnimation);
			myAnimation[toggleAnimation].speed = 1;
		} else {
			myAnimation[toggleAnimation].time = myAnimation[toggleAnimation].length;
			myAnimation[toggleAnimation].speed = -1;
		}

		simManager.PlaySound(toggleSound);
		myAnimation.Play(toggleAnimation);

		// Input stays locked until SimManager.AnimationWait on the animated object completes.
		yield return StartCoroutine(simManager.AnimationWait(myAnimation.gameObject));

		simManager.LockInput(false);
	}
}
