/*
 * Opens, closes and fills the menu's popup panels by PanelType. GetPopup maps a type to its panel.
 * HandlePopUp activates the panel and brings it in, or starts its dismiss. OnTransitionEndDelegate
 * deactivates a panel once a dismiss transition ends. The dialogue popup's buttons carry a method
 * name in Data, which RedirectDialoguePopup sends as a message after closing. Queued unlock
 * notifications are shown one at a time.
 */
using System;
using System.Collections;
using UnityEngine;

// The menu's popups: dialogue, tutorial, downloading, notification and purchase confirmation.
public partial class MenuInterface : UnityEngine.MonoBehaviour
{
	private float restoreTimer;
	private float restoreMaxTimer;

	public virtual UIBistateInteractivePanel GetPopup (PanelType popupType){
		switch(popupType){
		case PanelType.Dialogue: return dpwPopup;
		case PanelType.DealerPurchase: return dealerPurchPopup;
		case PanelType.AttachPurchase: return attachPurchPopup;
		case PanelType.RangeTutorial: return rangeTutorialPopup;
		case PanelType.RangeTutorialThin: return rangeTutorialPopupThin;
		case PanelType.GenericOptions: return genericOptionsPopup;
		case PanelType.SimWeapons: return purchaseWeaponSimConfirmation;
		case PanelType.DownloadingPopup: return downloadingPopup;
		default: return null;
		}
	}

	public virtual void HandlePopUp (PanelType popupType, bool popupActive){
		UIBistateInteractivePanel popup = GetPopup(popupType);
		// Types with no panel, such as TabBar, do nothing here.
		if(!popup) return;
		if(popupActive){
			// An open popup is left alone, so a second open does not replay its bring-in or change
			// activePopUp.
			if(popup.gameObject.activeSelf) return;
			activePopUp = popupType;
			GlobalControl.popUpActive = true;
			popup.gameObject.SetActive(true);
			popup.BringIn();
		}
		else if(popup.gameObject.activeSelf){
			popup.Dismiss();
		}
	}

	public virtual void OnTransitionEndDelegate (EZTransition transition){
		// Every type is checked against the ending transition. popUpActive is cleared only if the
		// closed panel was the last one opened, so dismissing an older popup leaves the flag set.
		foreach(PanelType popupType in System.Enum.GetValues(typeof(PanelType))){
			UIBistateInteractivePanel popup = GetPopup(popupType);
			if(popup && (popup.GetTransition("Dismiss Forward") == transition || popup.GetTransition("Dismiss Back") == transition)){
				popup.gameObject.SetActive(false);
				if(activePopUp == popupType) GlobalControl.popUpActive = false;
			}
		}
	}

	public virtual void ShowDialoguePopup (string characterName, string text, string title, string instruction, bool showPurchase, string firstButton, string firstMethod, string secondButton, string secondMethod, string image){
		dpwName.Text = characterName;
		dpwText.Text = text;
		dpwTitleText.Text = title;
		dpwInstText.Text = instruction;
		dpwPurchaseObject.SetActive(showPurchase);
		// With a second label, button 0 hides and buttons 1 and 2 show with both actions.
		// Otherwise only button 0 shows. Label OKAY with an empty second label gives one OKAY
		// button.
		bool twoButtons = secondButton != string.Empty;
		dpwButtons[0].gameObject.SetActive(!twoButtons);
		dpwButtons[1].gameObject.SetActive(twoButtons);
		dpwButtons[2].gameObject.SetActive(twoButtons);
		dpwButtons[0].Text = firstButton;
		dpwButtons[0].Data = firstMethod;
		dpwButtons[1].Text = firstButton;
		dpwButtons[1].Data = firstMethod;
		dpwButtons[2].Text = secondButton;
		dpwButtons[2].Data = secondMethod;
		if(image != string.Empty) LoadDialogueImage(image);
		// Opened after the texts and buttons are set, so the popup comes in already filled.
		HandlePopUp(PanelType.Dialogue, true);
	}

	public virtual void RedirectDialoguePopup (IUIObject obj){
		// The popup starts closing first. A non-empty method name in the button's Data is then
		// sent as a message to the components on this GameObject.
		HandlePopUp(PanelType.Dialogue, false);
		string method = obj.Data as string;
		if(!string.IsNullOrEmpty(method))
			SendMessage(method);
	}

	/// <summary>
	/// Deactivates the dialogue panel and clears popUpActive at once, without the activePopUp check
	/// that OnTransitionEndDelegate makes.
	/// </summary>
	public virtual void DpwPopupClosed (EZTransition transition){
		dpwPopup.gameObject.SetActive(false);
		GlobalControl.popUpActive = false;
	}

	public virtual void LoadDialogueImage (string image){
		// Loads from the Characters folder of Resources; a name with no texture there leaves
		// mainTexture null.
		characterMaterial.mainTexture = (Texture)Resources.Load("Characters/" + image, typeof(Texture2D));
	}

	public virtual void ShowRangeTutorialPopup (string text, Vector3 position, bool darken, bool showButton, bool pointRight, bool pointDown){
		ShowTutorialPopup(PanelType.RangeTutorial, rangeTutorialPopupHandler, text, position);
	}

	public virtual void ShowRangeTutorialPopup (bool thinPopup, string text, Vector3 position, bool showButton, bool pointRight, bool pointDown, CompilerGenerated.xi onPress){
		if(thinPopup)
			ShowTutorialPopup(PanelType.RangeTutorialThin, rangeTutorialPopupHandlerThin, text, position);
		else
			ShowTutorialPopup(PanelType.RangeTutorial, rangeTutorialPopupHandler, text, position);
	}

	public virtual void ShowRangeTutorialPopupThin (string text, Vector3 position, bool showButton, bool pointRight, bool pointDown, Boo.Lang.ICallable onPress){
		ShowTutorialPopup(PanelType.RangeTutorialThin, rangeTutorialPopupHandlerThin, text, position);
	}

	/// <summary>
	/// The position and text are applied before opening. If the panel is already open, HandlePopUp
	/// leaves it in place, but the new text and position still take effect.
	/// </summary>
	private void ShowTutorialPopup (PanelType popupType, TutorialPopupHandler handler, string text, Vector3 position){
		UIBistateInteractivePanel popup = GetPopup(popupType);
		popup.transform.position = position;
		handler.SetPopup(text);
		HandlePopUp(popupType, true);
	}

	public virtual void HideTutorialPopups (){
		// A panel that is not open is skipped by HandlePopUp.
		HandlePopUp(PanelType.RangeTutorial, false);
		HandlePopUp(PanelType.RangeTutorialThin, false);
	}

	public virtual void ShowDownloadingPopup (string message){
		downloadingPopup.transform.position = downloadingPopupPosition;
		downloadingPopupHandler.SetPopup(message);
		HandlePopUp(PanelType.DownloadingPopup, true);
	}

	public virtual void HideDownloadingPopup (){
		HandlePopUp(PanelType.DownloadingPopup, false);
	}

	public virtual void TutorialStartFromDialogue (){
		tutorialHandler.CheckActivation();
	}

	public virtual void TutorialEndFromDialogue (){
		HideTutorialPopups();
	}

	public virtual void ShowComingSoonMessage (){
		ShowDialoguePopup(GlobalControl.SHOPGIRLNAME, "These weapons are coming soon.", "COMING SOON", "Press OKAY to continue", false, "OKAY", string.Empty, string.Empty, string.Empty, "shopgirl");
	}

	// What a button that the demo build disables does when pressed (DemoDisable points it here).
	public virtual void DemoDisabled (){
		ShowDialoguePopup(GlobalControl.SHOPGIRLNAME, "This is not available in the demo.", "DEMO", "Press OKAY to continue", false, "OKAY", string.Empty, string.Empty, string.Empty, "shopgirl");
	}

	public virtual void SetReflectionWarning (){
		reflectionWarning.Hide(false);
	}

	public virtual void RestoreCompleted (RestoreStatus status){
		// Reports the restored count in the wide tutorial popup, then leaves the generic options.
		ShowRangeTutorialPopup(false, "Restoring purchases has timed out.\n" + purchasesRestored + " purchases restored.", new Vector3(499.9769f, 0, 0), true, false, false, HideTutorialPopups);
		ExitGenericOptions();
	}

	// After a purchase: the confirmation goes, and with it the dealer takes the purchase in.
	public virtual void PurchaseConfirmationClose (){
		// While either purchase popup is open, this overload only dismisses it. Only when neither
		// is open does it start the dealer's PurchaseClose; the transition overload starts it
		// after a dismiss ends.
		if(dealerPurchPopup.gameObject.activeSelf || purchaseWeaponSimConfirmation.gameObject.activeSelf){
			HandlePopUp(PanelType.DealerPurchase, false);
			HandlePopUp(PanelType.SimWeapons, false);
		}
		else if(dealerManager)
			StartCoroutine(dealerManager.PurchaseClose());
	}

	public virtual void PurchaseConfirmationClose (EZTransition transition){
		// The shared transition handling runs first, so the closed panel is deactivated and
		// popUpActive updated before PurchaseClose starts.
		OnTransitionEndDelegate(transition);
		if(dealerManager)
			StartCoroutine(dealerManager.PurchaseClose());
	}

	public virtual IEnumerator BringInUnlockNotification (StoreItem item){
		notificationActive = true;
		// Runs until the queue is empty, so items queued while one is showing are shown too. Each
		// is read from the front, shown for MESSAGEWAITTIME seconds, then removed.
		// notificationActive stays true until the end.
		while(GlobalControl.queuedNotifications.length > 0){
			notificationItem = (StoreItem)GlobalControl.queuedNotifications[0];
			unlockNotificationPopup.gameObject.SetActive(true);
			unlockNotificationPopup.BringIn();
			unlockNotifcationDarken.BringIn();
			yield return new WaitForSeconds(GlobalControl.MESSAGEWAITTIME);
			unlockNotifcationDarken.Dismiss();
			unlockNotificationPopup.Dismiss();
			GlobalControl.queuedNotifications.RemoveAt(0);
		}
		notificationActive = false;
	}
}
