/*
 * Defines a store item that raises one weapon attribute by a set amount, and a bundle that groups
 * such upgrades. The AttributeUpgrade constructor copies each argument into its own fields or
 * those of its StoreItem base, then tags the item's type. An UpgradeBundle keeps its upgrades with
 * a current level, an index reference and a ModMode.
 */
using UnityEngine;

[System.Serializable]
public class AttributeUpgrade : StoreItem
{
	public UpgradeType upgradeType;
	public int upgradeLevel;
	public float adjustmentAmount;
	public int bundleID;
	public string attributeName;

	public AttributeUpgrade(string nameOfItem, string shortNameOfItem, int priceOfItem, int coinPriceOfItem, UpgradeType upgradeType, int upgradeLevel, float adjustmentAmount, int bundleID, string descriptionOfItem, int productID, CurrencyType transactionCurrency, int listIndex, string attributeName)
	{
		this.nameOfItem = nameOfItem;
		this.shortNameOfItem = shortNameOfItem;
		this.priceOfItem = priceOfItem;
		this.coinPriceOfItem = coinPriceOfItem;
		this.upgradeType = upgradeType;
		this.upgradeLevel = upgradeLevel;
		this.adjustmentAmount = adjustmentAmount;
		this.bundleID = bundleID;
		this.descriptionOfItem = descriptionOfItem;
		this.productID = productID;
		this.transactionCurrency = transactionCurrency;
		this.listIndex = listIndex;
		this.attributeName = attributeName;
		// Set after the copies, so every instance reports the AttributeUpgrade type, whatever
		// arguments it was given.
		typeOfItem = TypeOfItem.AttributeUpgrade;
	}
}

[System.Serializable]
public class UpgradeBundle
{
	public string nameOfBundle;
	public string shortNameOfBundle;
	public AttributeUpgrade[] upgrades;
	public int indexReference;
	public int currentLevel;
	public ModMode modMode;

	public UpgradeBundle(string nameOfBundle, string shortNameOfBundle, AttributeUpgrade[] upgrades, int indexReference, int currentLevel, ModMode modMode)
	{
		this.nameOfBundle = nameOfBundle;
		this.shortNameOfBundle = shortNameOfBundle;
		// The array is stored by reference, so later changes through the caller's array show in
		// the bundle too.
		this.upgrades = upgrades;
		this.indexReference = indexReference;
		this.currentLevel = currentLevel;
		this.modMode = modMode;
	}
}
