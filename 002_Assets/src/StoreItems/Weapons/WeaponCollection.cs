/*
 * A Weapon marked as a collection. Its full constructor copies the names, case, pack, weapon type,
 * item type, purchase flag, description, pack path and product ID onto inherited fields and sets
 * isCollection.
 */
using UnityEngine;

[System.Serializable]
public class WeaponCollection:Weapon
{
    public WeaponCollection()
    {

    }
    public WeaponCollection(string nameOfItem, string shortNameOfItem, CaseType caseType, WeaponPack weaponPack, WeaponType weaponType,TypeOfItem typeOfItem , bool itemPurchased, string descriptionOfItem, string packPath, int productID)
    {
        this.nameOfItem = nameOfItem;
        this.shortNameOfItem = shortNameOfItem;
        this.caseType = caseType;
        this.weaponPack = weaponPack;
        this.weaponType = weaponType;
        // Unlike the other store constructors shown, the item type comes from the caller instead
        // of being fixed.
        this.typeOfItem = typeOfItem;
        this.priceOfItem = priceOfItem;
        this.coinPriceOfItem = coinPriceOfItem;
        this.itemPurchased = itemPurchased;
        this.descriptionOfItem = descriptionOfItem;
        this.packPath = packPath;
        this.productID = productID;
        isCollection = true;

    }
  
}
