/*
 * Sets the dealer screen's texts, prices and panels from a weapon and its prices, and wires the
 * two buy buttons to the DealerManager. The manager is found once and cached for later calls. The
 * buy and equip panels are shown in opposite states. The stats toggle flips dealerStatsIsOpen,
 * which GetDealerStatState reports.
 */
using System;
using System.Collections;
using UnityEngine;

// The dealer's UI: the weapon in focus, its prices, the buy and equip buttons, the stats panels and the sorting tabs.
public partial class MenuInterface : UnityEngine.MonoBehaviour
{
	public virtual void DealerUpdatePurchaceDelegate (bool hookButtons){
		// The scene is searched only while the field is empty.
		if(!dealerManager)
			dealerManager = (DealerManager)FindObjectOfType(typeof(DealerManager));
		// With no manager found, the buttons are cleared even when hooking was asked for, so a
		// press calls nothing.
		if(hookButtons && dealerManager){
			dealerPurchCashBtn.SetValueChangedDelegate(dealerManager.BuyWeaponWithCash);
			dealerPurchCoinsBtn.SetValueChangedDelegate(dealerManager.BuyWeaponWithCoins);
		}
		else{
			dealerPurchCashBtn.SetValueChangedDelegate(null);
			dealerPurchCoinsBtn.SetValueChangedDelegate(null);
		}
	}

	/// <summary>
	/// On the first run the gift panel takes the buy panel's place; otherwise the buy panel shows
	/// and the gift panel hides.
	/// </summary>
	public virtual void SetDealerPurchaseOptionsForTutorial (bool firstRun){
		dealerGiftRoot.SetActive(firstRun);
		dealerButtonPanel.SetActive(!firstRun);
	}

	/// <summary>
	/// The equip button reads EQUIPPED for the equipped weapon and EQUIP otherwise.
	/// </summary>
	public virtual void DealerUpdatePurchEquipButton (bool showBuyButtons, bool isEquipped){
		dealerButtonPanel.SetActive(showBuyButtons);
		dealerEquipRoot.SetActive(!showBuyButtons);
		dealerPurchBtn.Text = isEquipped ? "EQUIPPED" : "EQUIP";
	}

	public virtual void DealerUpdatePurchaseData (Weapon weapon){
		dealerGunDescription.Text = weapon.descriptionOfItem;
		// A purchased weapon shows its equip panel; an unpurchased one shows its buy panel.
		dealerButtonPanel.SetActive(!weapon.itemPurchased);
		dealerEquipRoot.SetActive(weapon.itemPurchased);
	}

	public virtual void DealerUpdatePurchasePrice (int cashPrice, int coinPrice, string description){
		dealerCashCost.Text = cashPrice.ToString();
		dealerCoinsCost.Text = coinPrice.ToString();
		dealerPurchCash.Text = cashPrice.ToString();
		dealerPurchCoins.Text = coinPrice.ToString();
		// A price root shows only for a price above zero, and the "or" text only when both prices
		// are. Cash 500 with coins 0 shows the cash price alone.
		dealerCashRoot.SetActive(cashPrice > 0);
		dealerCoinRoot.SetActive(coinPrice > 0);
		dealerOrText.SetActive(cashPrice > 0 && coinPrice > 0);
		dealerStatsDesc.Text = description;
	}

	public virtual void DealerUpdatePopupName (string weaponName){
		dealerWeaponNamePopupA.Text = weaponName;
	}

	public virtual void DealerUpdateInfo (WeaponCase weaponCase){
		dealerWeaponNameStrip.Text = weaponCase.myWeapon.nameOfItem;
		dealerWeaponNameType.Text = weaponCase.myWeapon.weaponType.ToString();
	}

	public virtual void HandleDealerNew (bool isNew){
		dealerNewButton.SetActive(isNew);
	}

	public virtual bool GetDealerStatState (){
		return dealerStatsIsOpen;
	}

	public virtual void DealerOpenStats (){
		// Each call toggles the state; the arrow turns to 180 degrees while the panels are open
		// and back to 0 when they close.
		dealerStatsIsOpen = !dealerStatsIsOpen;
		if(dealerStatsIsOpen){
			dealerStatPanelLeft.BringIn();
			dealerStatPanelRight.BringIn();
			dealerTextObject.Text = "HIDE";
		}
		else{
			dealerStatPanelLeft.Dismiss();
			dealerStatPanelRight.Dismiss();
			dealerTextObject.Text = "STATS";
		}
		dealerStatOpenArrow.localEulerAngles = new Vector3(0, 0, dealerStatsIsOpen ? 180 : 0);
	}

	public virtual void SetDealerTabBarState (SortingType sorting){
		// State 1 lights the tab matching the sorting, and 0 clears the other.
		dealerPackSortingBtn.SetState(sorting == SortingType.Pack ? 1 : 0);
		dealerCategorySortingBtn.SetState(sorting == SortingType.Category ? 1 : 0);
	}
}
