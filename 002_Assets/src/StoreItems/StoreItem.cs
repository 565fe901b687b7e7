/*
 * A purchasable product bundling an array of store items with its name, numeric price, currency
 * type, short name and preformatted price text. The constructor stores the item array by
 * reference.
 */
using UnityEngine;
[System.Serializable]
public class TransactionItem 
{
	public StoreItem[] items;
	public string productName;
	public float productPrice;
    public CurrencyType productType;
    public string productShortName;
    public string formattedPrice;
    public TransactionItem(StoreItem[] items, string productName, float productPrice, CurrencyType productType,string productShortName,string formattedPrice)
    {
		this.items = items;
		this.productName = productName;
        this.productPrice = productPrice;
        this.productType = productType;
        this.productShortName = productShortName;
        this.formattedPrice = formattedPrice;
	}
		
}
