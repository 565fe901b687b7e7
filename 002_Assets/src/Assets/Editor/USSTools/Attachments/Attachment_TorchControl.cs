/*
 * Toggles a torch light object on and off when pressed, starting it switched off. As an
 * attachment, InitAttachment finds the controlling Attachment_BaseLogic on the parent or
 * grandparent and, in sim-control or preview mode, looks up the SimManager and, if unassigned, the
 * light by name under the loaded attachment. With attachmentBasedTorch false, Start does a simpler
 * setup instead. HandleDown then flips the light's active state.
 */
using UnityEngine;

[System.Serializable]
public class Attachment_TorchControl : MonoBehaviour {
	public AudioClip toggleSound;
	public GameObject torchLight;
	public string torchLightName;
	public bool initialised;
	public bool attachmentBasedTorch = true;
	private SimManager controller_simManager;
	private Attachment_BaseLogic controllerBaseLogic;
	private bool isInitDone = false;

	public void Start() {
		//If it's not an attachment... go ahead and init the torch
		if(!attachmentBasedTorch) InitCustomTorch();
	}

	public void InitAttachment() {
		//Avoid running again
		if(isInitDone) {
			return;
		}

		//Determine if we need to init base on position of gameObject
		controllerBaseLogic = gameObject.transform.parent.GetComponent(typeof(Attachment_BaseLogic)) as Attachment_BaseLogic;
		// Falls back one level up when the immediate parent has no Attachment_BaseLogic.
		if(controllerBaseLogic == null) {
			controllerBaseLogic = gameObject.transform.parent.parent.GetComponent(typeof(Attachment_BaseLogic)) as Attachment_BaseLogic;
		}
		if(controllerBaseLogic != null) {
			if(controllerBaseLogic.useSimControls || controllerBaseLogic.previewOnly) {
				controller_simManager = GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager)) as SimManager;
				
				//If torchLight is not assigned yet...
				if(torchLight == null) {
					// The path is "<attachmentToLoad>/<torchLightName>" relative to the base
					// logic's object.
					Transform torchChild = controllerBaseLogic.gameObject.transform.Find(controllerBaseLogic.attachmentToLoad + "/" + torchLightName);
					if(torchChild) torchLight = torchChild.gameObject;
				}
				DefaultOff();
			}
		}
		//Rename the attachment for easier targeting
		gameObject.name = "C_Attachment";
		// initialised is set even when no base logic was found on either level.
		initialised = true;
		isInitDone = true;
	}

	public void InitCustomTorch() {
		controller_simManager = GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager)) as SimManager;	
		DefaultOff();
		initialised = true;
	}

	public void DefaultOff() {
		// DefaultOff tolerates an unassigned light and does nothing then.
		if(torchLight) torchLight.SetActive(false);
	}

	public void HandleDown() {
		controller_simManager.LockInputUntilRelease();
		controller_simManager.PlaySound(toggleSound);
		// Flips relative to activeSelf, so each press alternates the light whatever its current
		// state.
		torchLight.SetActive(!torchLight.activeSelf);
	}
}
