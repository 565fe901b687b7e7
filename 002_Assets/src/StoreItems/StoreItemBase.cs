/*
 * The common record for anything the store sells: names, money and coin prices, description, list
 * position, purchase status, product ID and transaction currency. Field initializers make a new
 * item visible, with typeOfItem set to StoreItem. The ten-argument constructor overwrites ten
 * fields and leaves itemPurchased, onSale, isCollection, tutorialStepHold and the bundled-weapon
 * names at their defaults.
 */
using UnityEngine;

[System.Serializable]
public class StoreItem
{
	public string nameOfItem;
	public string shortNameOfItem;
	public TypeOfItem typeOfItem = TypeOfItem.StoreItem;
	public int priceOfItem;
	public int coinPriceOfItem;
	public string descriptionOfItem;
	public int listIndex;
	public int[] itemPurchaseStatus;
	public int productID;
	public CurrencyType transactionCurrency;
	public bool itemPurchased;
	public bool itemVisible = true;
	public bool onSale;
	public bool isCollection;
	public int tutorialStepHold;
	public string bundledWeaponDisplayName;
	public string bundledWeaponShortName;

	public StoreItem()
	{
	}

	public StoreItem(string nameOfItem, TypeOfItem typeOfItem, int priceOfItem, int coinPriceOfItem, string descriptionOfItem, string shortNameOfItem, int listIndex, int[] itemPurchaseStatus, int productID, CurrencyType transactionCurrency)
	{
		this.nameOfItem = nameOfItem;
		this.typeOfItem = typeOfItem;
		this.priceOfItem = priceOfItem;
		this.coinPriceOfItem = coinPriceOfItem;
		this.descriptionOfItem = descriptionOfItem;
		this.shortNameOfItem = shortNameOfItem;
		this.listIndex = listIndex;
		this.itemPurchaseStatus = itemPurchaseStatus;
		this.productID = productID;
		this.transactionCurrency = transactionCurrency;
	}
}
