/*
 * Opens, populates and dismisses the menu's store popups, and tears down the dealer scene when the
 * player leaves it. StartPurchaseSequence first picks a Resources icon path from the item's type,
 * then hides every popup and brings in the one selected by currentPopup, placing the icon when
 * needed; with popupActive false it only dismisses that popup. ResetDealerWorld fades out, clears
 * the dealer state and hands control to the Simulator showcase. ShowDealerStatusRepeats refreshes
 * the dealer description text once after a short delay.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class MenuInterface : MonoBehaviour
{
	public IEnumerator StartPurchaseSequence(PanelType currentPopup, bool popupActive, StoreItem item)
	{
		GlobalControl.popUpActive = popupActive;
		UIBistateInteractivePanel popupToLoad = null;
		UIBistateInteractivePanel secondPopupToLoad = null;
		bool loadImage = false;
		string imagePath = null;
		Transform imagePlacement = null;
		bool immediateDefault = false;
		if (popupActive)
		{
			activePopUp = currentPopup;
			if ((bool)showcaseHandler && GlobalControl.SHOWCASEMODE == ShowcaseMode.Animated) showcaseHandler.ReturnToPreviousMode();
		}
		TypeOfItem iType = item.typeOfItem;
		if (iType == TypeOfItem.UpgradeAttachment)
		{
			imagePath = "Icons/UpgradeRibbon/UpgradeIcon-" + item.shortNameOfItem;
			loadImage = true;
		}
		else if (iType == TypeOfItem.Attachment)
		{
			// Native magazines share one icon family per caliber, so their path is built from the
			// active weapon type instead of the item name.
			if (!item.shortNameOfItem.Contains("NativeMag"))
			{
				imagePath = "Icons/AttachmentRibbon/AttachmentIcon-" + item.shortNameOfItem;
				loadImage = true;
			}
			else
			{
				string weaponCaliber = null;
				WeaponType currentWeaponType = GlobalControl.ACTIVEWEAPON.weaponType;
				// Any weapon type not listed here leaves weaponCaliber null, which concatenates as
				// empty text.
				if (currentWeaponType == WeaponType.Assault || currentWeaponType == WeaponType.Heavy || currentWeaponType == WeaponType.Rifle || currentWeaponType == WeaponType.Battle)
					weaponCaliber = "556";
				else if (currentWeaponType == WeaponType.SMG || currentWeaponType == WeaponType.Pistol)
					weaponCaliber = "9x19";
				else if (currentWeaponType == WeaponType.Shotgun)
					weaponCaliber = "12G";
				// Splits on the character at index 8 of "NativeMag", which is 'g', and uses the
				// part after the first 'g': "NativeMag30" gives "NativeMa" and "30", ending the
				// path in "_30".
				string[] shortDetails = item.shortNameOfItem.Split((char)"NativeMag"[8]);
				imagePath = "Icons/AttachmentRibbon/AttachmentIcon-NativePlus_" + weaponCaliber + "_" + shortDetails[1];
				loadImage = true;
			}
		}
		else if (iType == TypeOfItem.AttributeUpgrade)
		{
			AttributeUpgrade aUp = item as AttributeUpgrade;
			if (aUp.upgradeType == UpgradeType.AmmunitionType)
			{
				imagePath = "Icons/UpgradeRibbon/UpgradeIcon-Ammo_" + item.shortNameOfItem;
				loadImage = true;
			}
		}
		// Upgrades mode never places an icon, whatever the item type.
		if (GlobalControl.CURRENTGAMEMODE == GameMode.Upgrades)
		{
			loadImage = false;
			immediateDefault = false;
		}
		if (popupActive)
		{
			dealerPurchPopup.gameObject.SetActive(false);
			dpwPurchaseObject.SetActive(false);
			dpwPopup.gameObject.SetActive(false);
			rangeTutorialPopup.gameObject.SetActive(false);
			rangeTutorialPopupThin.gameObject.SetActive(false);
			downloadingPopup.gameObject.SetActive(false);
			genericOptionsPopup.gameObject.SetActive(false);
		}
		if (currentPopup == PanelType.Dialogue) popupToLoad = dpwPopup;
		else if (currentPopup == PanelType.DealerPurchase) popupToLoad = dealerPurchPopup;
		else if (currentPopup == PanelType.AttachPurchase)
		{
			popupToLoad = attachPurchPopup;
			imagePlacement = attachImagePlacement;
		}
		else if (currentPopup == PanelType.RangeTutorial) popupToLoad = rangeTutorialPopup;
		else if (currentPopup == PanelType.RangeTutorialThin) popupToLoad = rangeTutorialPopupThin;
		else if (currentPopup == PanelType.GenericOptions) popupToLoad = genericOptionsPopup;
		else if (currentPopup == PanelType.TabBar) {}
		else if (currentPopup == PanelType.SimWeapons) popupToLoad = purchaseWeaponSimConfirmation;
		else if (currentPopup == PanelType.DownloadingPopup) popupToLoad = downloadingPopup;
		if (popupActive)
		{
			// If the target popup is already showing, the coroutine ends here without reloading or
			// bringing it in again.
			if (popupToLoad.gameObject.activeSelf) yield break;
			popupToLoad.gameObject.SetActive(true);
			// Waits one frame between activating the popup and placing the icon and calling
			// BringIn.
			yield return null;
			if (loadImage)
			{
				if (debugDisplay) Debug.Log("Loading Image");
				// Clears any icon left from an earlier purchase before adding the new one.
				foreach (Transform child in imagePlacement)
				{
					Destroy(child.gameObject);
				}
				GameObject immediateObject = (GameObject)Instantiate(Resources.Load(imagePath));
				immediateObject.transform.parent = imagePlacement;
				immediateObject.transform.localPosition = new Vector3(0, 0, 0);
				immediateObject.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
				// immediateDefault is false on every path through this method, so this block runs
				// whenever an icon is loaded.
				if (!immediateDefault)
				{
					// Hides every child of the icon prefab, then re-enables only the overlay that
					// fits the item: "Plus" for native magazines, "Ammo_Icon" for ammunition
					// upgrades.
					foreach (Transform child in immediateObject.transform)
					{
						child.gameObject.SetActive(false);
					}
					TypeOfItem iTypeImmediate = item.typeOfItem;
					if (iTypeImmediate == TypeOfItem.Attachment)
					{
						Attachment tempAtt = item as Attachment;
						if (tempAtt.attachmentType == AttachmentType.Magazine)
						{
							if (tempAtt.additionalTypes[0] == AttachmentType.Native)
							{
								Transform nativePlus = immediateObject.transform.Find("Plus");
								if ((bool)nativePlus) nativePlus.gameObject.SetActive(true);
							}
						}
					}
					else if (iTypeImmediate == TypeOfItem.AttributeUpgrade)
					{
						AttributeUpgrade aUpImmediate = item as AttributeUpgrade;
						if (aUpImmediate.upgradeType == UpgradeType.AmmunitionType)
						{
							immediateObject.transform.Find("Ammo_Icon").gameObject.SetActive(true);
						}
					}
				}
			}
			popupToLoad.BringIn();
			if (secondPopupToLoad != null) secondPopupToLoad.BringIn();
		}
		else
		{
			popupToLoad.Dismiss();
			if (secondPopupToLoad != null) secondPopupToLoad.Dismiss();
		}
	}

	/// <summary>
	/// Waits the full fade time before unloading, so the teardown happens behind the faded screen.
	/// </summary>
	public IEnumerator ResetDealerWorld()
	{
		FadeOut();
		yield return new WaitForSeconds(mainFadeTime);
		GlobalControl.SELFREFERENCE.UnloadCaseWeaponBundle();
		if (GlobalControl.SALEWEAPON != null) GlobalControl.SALEWEAPON = null;
		SetDealerTabBarState(SortingType.None);
		dealerManager.ExitDealer();
		AudioHandler.PlayBGM(AudioHandler.aBGMusic);
		if (debugDisplay) Debug.Log("Exiting the dealer now");
		if (GlobalControl.debugDisplay) Debug.Log("ExitDealer() - Player save removed here.");
		StartCoroutine(LaunchShowcase(GameMode.Simulator));
		// Waits one frame so objects destroyed above are actually gone before unused assets are
		// released.
		yield return null;
		Resources.UnloadUnusedAssets();
		// A pending dealer tutorial reward starts the tutorial only after the switch back to the
		// showcase has been started.
		if (GlobalControl.DEALERTUTORIALREWARDDUE) TutorialStartFromDialogue();
	}

	/// <summary>
	/// Runs once: after 0.6 seconds it copies the description of the case in focus, skipping the
	/// update if no dealerManager is set.
	/// </summary>
	public IEnumerator ShowDealerStatusRepeats()
	{
		yield return new WaitForSeconds(0.6f);
		if (dealerManager) dealerStatsDesc.Text = dealerManager.GetCaseInFocus().myDesc;
	}
}
