/*
 * A store item for a camouflage, holding its texture, name and number. Store fields are copied
 * from a template StoreItem when one is given; with null they keep their defaults, and the type
 * tag is set either way.
 */
using UnityEngine;

[System.Serializable]
public class Camouflage : StoreItem
{
    public string camoTexture;
    public string camoName;
    public int camoNumber;
    public  Camouflage(string camoTexture,string camoName,int camoNumber,StoreItem storeItem){
        this.camoTexture=camoTexture;
        this.camoName = camoName;
        this.camoNumber = camoNumber;
        if (storeItem != null) {
            nameOfItem = storeItem.nameOfItem;
            priceOfItem = storeItem.priceOfItem;
            coinPriceOfItem = storeItem.coinPriceOfItem;
            descriptionOfItem = storeItem.descriptionOfItem;
            shortNameOfItem = storeItem.shortNameOfItem;
            listIndex = storeItem.listIndex;
            // The template's purchase-status array is shared by reference, not copied element by
            // element.
            itemPurchaseStatus = storeItem.itemPurchaseStatus;
            productID = storeItem.productID;
            transactionCurrency = storeItem.transactionCurrency;
        }
		typeOfItem = TypeOfItem.Camouflage;
    }
}
