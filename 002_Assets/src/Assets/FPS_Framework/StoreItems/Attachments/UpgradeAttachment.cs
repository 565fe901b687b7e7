/*
 * A store item describing a rail upgrade, which can carry an embedded attachment. The full
 * constructor copies the given values onto the inherited StoreItem fields and its own, and tags
 * the item as TypeOfItem.UpgradeAttachment.
 */
using UnityEngine;
[System.Serializable]
public class UpgradeAttachment : StoreItem
{
	public UpgradeType upgradeType;
	public int numberOfRails;
	public string[] railNames;
	public string packPath = "pRail";
	public int upgradeID;
	public Attachment embeddedAttachment;


    /// <summary>
    /// Leaves every field at its initializer; typeOfItem is not set here.
    /// </summary>
    public UpgradeAttachment() { }
    public UpgradeAttachment(string nameOfItem,string shortNameOfItem,int priceOfItem,int coinPriceOfItem,int[] itemPurchaseStatus,UpgradeType upgradeType,string[] railNames,int upgradeID,string descriptionOfItem,int productID, CurrencyType transactionCurrency,int listIndex,Attachment embeddedAttachment){
        this.nameOfItem=nameOfItem;
        this.shortNameOfItem=shortNameOfItem;
		this.priceOfItem=priceOfItem;
		this.coinPriceOfItem=coinPriceOfItem;
		this.itemPurchaseStatus = itemPurchaseStatus;
		this.upgradeType=upgradeType;
		this.railNames=railNames;
		// numberOfRails follows railNames, so a null or empty array gives 0 and three names give
		// 3.
		if (this.railNames != null && this.railNames.Length > 0) {
			numberOfRails = this.railNames.Length;
		} else {
			numberOfRails =0;
		}
		// Sets the same value as the field initializer.
		packPath="pRail";
        this.upgradeID = upgradeID;
        this.listIndex = listIndex;
        this.productID = productID;
		this.descriptionOfItem=descriptionOfItem;
        this.transactionCurrency = transactionCurrency;
		this.embeddedAttachment = embeddedAttachment;
		typeOfItem = TypeOfItem.UpgradeAttachment;
	}
}
