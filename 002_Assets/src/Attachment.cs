/*
 * A store item describing a weapon attachment: main and extra attachment types, asset pack path,
 * whether its operation can be toggled, magnification values, placement flag and rail offset. The
 * full constructor fills the inherited StoreItem fields and its own and sets typeOfItem to
 * Attachment; the empty one leaves every field at its default.
 */
using UnityEngine;
[System.Serializable]
public class Attachment:StoreItem
{
		
        public AttachmentType attachmentType;
		public AttachmentType[] additionalTypes;
		public string packPath;
		public bool canToggleOperation;
		public float magnification;
		public float[] magnificationLevels;
		public bool infrontOnly=false;
		public float railOffset;
		public int attachmentID;

    public Attachment() { }
    public Attachment(string nameOfItem,string shortNameOfItem,AttachmentType attachmentType,AttachmentType[] data_additionalTypes,int priceOfItem,int coinPriceOfItem,int[] itemPurchaseStatus,string descriptionOfItem,string packPath,bool canToggleOperation,float magnification,float[] magnificationLevels,bool infrontOnly,float railOffset,int attachmentID,int productID, CurrencyType transactionCurrency, int listIndex)
        {
        this.nameOfItem = nameOfItem;
        this.shortNameOfItem=shortNameOfItem;
		this.attachmentType=attachmentType;
		// The new array is replaced at once by the passed one, so additionalTypes ends up
		// referencing the caller's array; a null data_additionalTypes throws here when Length is
		// read.
		additionalTypes = new AttachmentType[data_additionalTypes.Length];
		additionalTypes=data_additionalTypes;
		this.priceOfItem=priceOfItem;
		this.coinPriceOfItem=coinPriceOfItem;
		this.itemPurchaseStatus = itemPurchaseStatus;
		this.descriptionOfItem=descriptionOfItem;
		this.packPath=packPath;
		this.canToggleOperation = canToggleOperation;
		this.magnification = magnification;
		this.magnificationLevels=magnificationLevels;
		this.infrontOnly = infrontOnly;
		this.railOffset=railOffset;
		this.attachmentID = attachmentID;
        this.productID = productID;
        this.transactionCurrency = transactionCurrency;
        this.listIndex = listIndex;
        typeOfItem = TypeOfItem.Attachment;
    }
}
