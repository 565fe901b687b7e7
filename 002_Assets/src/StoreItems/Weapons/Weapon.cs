/*
 * A store item that describes one gun: its ID, category, case, pack, asset path, ejection, default
 * attachment configuration, characteristics, materials and camouflage. Every constructor sets
 * typeOfItem to Weapon in place of StoreItem's default. The alternate-finish constructor chains to
 * the full one and takes category, case, pack path, ejection, currency and camouflage from the
 * source weapon. It then records the source, its material name and a stat multiplier, and marks
 * itself alternate; all other weapons keep a multiplier of 1.
 */
using UnityEngine;

[System.Serializable]
public class Weapon : StoreItem
{
	public int weaponID;
	public WeaponType weaponType;
	public CaseType caseType;
	public WeaponPack weaponPack;
	public string packPath;
	public EjectionProperty ejectionProperty;
	public StorageManager.WeaponConfig defaultConfig;
	public WeaponCharacteristics characteristics;
	public AdditionalMaterialInfo materialInfo;
	public int[] camouflageIndex;
	public int[] includedProductIDs;
	public bool isAlternate;
	public Weapon sourceWeapon;
	public string altMaterialname;
	public float statMultiplier = 1f;

	public Weapon()
	{
		typeOfItem = TypeOfItem.Weapon;
	}

	public Weapon(string nameOfItem, string shortNameOfItem, WeaponType weaponType, CaseType caseType, WeaponPack weaponPack, int priceOfItem, int coinPriceOfItem, bool itemPurchased, string descriptionOfItem, string packPath, EjectionProperty ejectionProperty, StorageManager.WeaponConfig defaultConfig, WeaponCharacteristics characteristics, int weaponID, int listIndex, int productID, CurrencyType transactionCurrency, int[] camouflageIndex, int[] includedProductIDs = null)
	{
		this.nameOfItem = nameOfItem;
		this.shortNameOfItem = shortNameOfItem;
		this.weaponType = weaponType;
		this.caseType = caseType;
		this.weaponPack = weaponPack;
		this.priceOfItem = priceOfItem;
		this.coinPriceOfItem = coinPriceOfItem;
		this.itemPurchased = itemPurchased;
		this.descriptionOfItem = descriptionOfItem;
		this.packPath = packPath;
		this.ejectionProperty = ejectionProperty;
		this.defaultConfig = defaultConfig;
		this.characteristics = characteristics;
		this.weaponID = weaponID;
		this.listIndex = listIndex;
		this.productID = productID;
		this.transactionCurrency = transactionCurrency;
		this.camouflageIndex = camouflageIndex;
		// Left null when the caller omits it, and the alternate constructor omits it.
		this.includedProductIDs = includedProductIDs;
		// Set here because this constructor does not chain to the parameterless one, so the
		// inherited StoreItem value would otherwise remain.
		typeOfItem = TypeOfItem.Weapon;
	}

	// An alternate finish of another weapon: it shares that weapon's kind, case, pack and mechanism.
	public Weapon(string nameOfItem, string shortNameOfItem, WeaponPack weaponPack, int priceOfItem, int coinPriceOfItem, bool itemPurchased, string descriptionOfItem, int weaponID, int listIndex, int productID, Weapon sourceWeapon, StorageManager.WeaponConfig defaultConfig, WeaponCharacteristics characteristics, string altMaterialname, float statMultiplier)
		: this(nameOfItem, shortNameOfItem, sourceWeapon.weaponType, sourceWeapon.caseType, weaponPack, priceOfItem, coinPriceOfItem, itemPurchased, descriptionOfItem, sourceWeapon.packPath, sourceWeapon.ejectionProperty, defaultConfig, characteristics, weaponID, listIndex, productID, sourceWeapon.transactionCurrency, sourceWeapon.camouflageIndex)
	{
		// sourceWeapon must not be null, because the chained call reads its fields before this
		// body runs and would throw first.
		this.sourceWeapon = sourceWeapon;
		this.altMaterialname = altMaterialname;
		this.statMultiplier = statMultiplier;
		isAlternate = true;
	}
}
