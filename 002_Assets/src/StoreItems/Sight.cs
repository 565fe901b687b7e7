/*
 * An attachment that also records a reticle index. Its full constructor runs the empty Attachment
 * constructor implicitly, then makes the same assignments as the full Attachment constructor one
 * by one, adds reticleIndex and tags the item as TypeOfItem.Attachment.
 */
using UnityEngine;
[System.Serializable]
public class Sight:Attachment
{
    public int reticleIndex;
    public Sight()
    {
    }
	
	public Sight(string nameOfItem, string shortNameOfItem, AttachmentType attachmentType, AttachmentType[] data_additionalTypes, int priceOfItem, int coinPriceOfItem, int[] itemPurchaseStatus, string descriptionOfItem, string packPath, bool canToggleOperation, float magnification, float[] magnificationLevels, bool infrontOnly, float railOffset, int attachmentID,int productID, CurrencyType transactionCurrency, int listIndex,int reticleIndex)
    {
        this.nameOfItem = nameOfItem;
        this.shortNameOfItem = shortNameOfItem;
        this.attachmentType = attachmentType;
        // As in Attachment, the allocated array is replaced by the passed one, and a null
        // data_additionalTypes throws when Length is read.
        additionalTypes = new AttachmentType[data_additionalTypes.Length];
        additionalTypes = data_additionalTypes;
        this.priceOfItem = priceOfItem;
        this.coinPriceOfItem = coinPriceOfItem;
        this.itemPurchaseStatus = itemPurchaseStatus;
        this.descriptionOfItem = descriptionOfItem;
        this.packPath = packPath;
        this.canToggleOperation = canToggleOperation;
        this.magnification = magnification;
        this.magnificationLevels = magnificationLevels;
        this.infrontOnly = infrontOnly;
        this.railOffset = railOffset;
        this.attachmentID = attachmentID;
        this.productID = productID;
        this.transactionCurrency = transactionCurrency;
        this.listIndex = listIndex;
        this.reticleIndex = reticleIndex;
        // A sight gets the same tag as any plain attachment, so only its runtime type tells them
        // apart.
        typeOfItem = TypeOfItem.Attachment;
    }
}
