/*
 * Answers whether the player owns store items, attachments, ammunition and ladder weapons, using
 * static state held in GlobalControl. CheckOwnership is the core test; GetAmmoTypeOwnership builds
 * on it and remembers the matched item for GetAmmoItem. SetRequiredAttachmentArrays fills the
 * cached scope, launcher, flashlight and ammo lists. It must run before GetRequiredAttachments,
 * GetRequiredAmmo or GetAmmoTypeOwnership, which otherwise see null.
 */
using System;
using UnityEngine;


[Serializable]
public class ItemOwnership
{
	[NonSerialized]
	private static AttributeUpgrade[] requiredAmmo;
	
	[NonSerialized]
	private static Attachment[] requiredScopes;
	
	[NonSerialized]
	private static Attachment[] requiredLaunchers;
	
	[NonSerialized]
	private static Attachment[] requiredFlashlight;
	
	[NonSerialized]
	private static Attachment requiredItem_Attachment;
	
	[NonSerialized]
	private static AttributeUpgrade requiredItem_Ammo;
	
	public static bool CheckOwnership (int productID)
	{
		// The as cast yields null for an entry that is not a StoreItem, and the overload below
		// reports that as not owned.
		return CheckOwnership (GlobalControl.productList[productID] as StoreItem);
	}
	
	public static bool CheckOwnership (StoreItem storeItem)
	{
		if (GlobalControl.ALLITEMSDEBUG)
			return true;
		else if (storeItem == null)
        {
			Debug.Log (" Checking ownership of something that wasn't found");
			return false;
		}
		// Non-weapon items are judged against the active weapon, whose ID selects the row of
		// upgrade ownership levels.
		var num = 0;
		if (storeItem.typeOfItem != TypeOfItem.Weapon)
			num = GlobalControl.GetActiveWeaponID ();
		var flag = false;
		var typeOfItem = storeItem.typeOfItem;
		switch (typeOfItem)
        {
		case TypeOfItem.Weapon:
		case TypeOfItem.WeaponCollection:
            {
			    var weapon = storeItem as Weapon;
			    flag = weapon.itemPurchased;
			    break;
		    }
		// Native attachments and camouflage number 0 count as owned without purchase. Other
		// attachment kinds are owned once bought, or while the active weapon is an alternate.
		case TypeOfItem.Attachment:
		case TypeOfItem.Camouflage:
		case TypeOfItem.UpgradeAttachment:
            {
			    var isFree = false;
			    if (typeOfItem == TypeOfItem.Attachment)
                {
				    var attachment = storeItem as Attachment;
				    if (attachment.attachmentType == AttachmentType.Native)
                    {
					    isFree = true;
				    }
			    }
			    else if (typeOfItem == TypeOfItem.Camouflage)
                {
				    var camouflage = storeItem as Camouflage;
				    if (camouflage.camoNumber == 0)
                    {
					    isFree = true;
				    }
			    }
			    if (isFree)
                {
				    flag = true;
			    }
			    else if (storeItem.itemPurchased || GlobalControl.ACTIVEWEAPON.isAlternate)
                {
				    flag = true;
			    }
			    break;
		    }
		case TypeOfItem.AttributeUpgrade:
            {
			var attributeUpgrade = storeItem as AttributeUpgrade;
			var array = GlobalControl.ATTRIBUTEUPGRADEOWNERSHIP[num];
			var num2 = array[attributeUpgrade.bundleID];
			// The stored level for this bundle on the active weapon must reach the upgrade's
			// level: a stored level of 2 owns upgrades of level 1 and 2 but not 3.
			if (num2 >= attributeUpgrade.upgradeLevel)
                {
				flag = true;
			    }
			break;
		    }
		}
		// Item types not handled above return false.
		return flag;
	}
	
	public static void SetRequiredAttachmentArrays ()
	{
		requiredAmmo = GlobalControl.upgradeGroup_Ammunition;
		requiredScopes = Array.FindAll (GlobalControl.ATTACHMENTS, a => a.attachmentType == AttachmentType.Scope);
		requiredLaunchers = Array.FindAll (GlobalControl.ATTACHMENTS, a => a.attachmentType == AttachmentType.Launcher);
		requiredFlashlight = Array.FindAll (GlobalControl.ATTACHMENTS, a => a.attachmentType == AttachmentType.Flashlight);
	}
	
	public static Attachment[] GetRequiredAttachments (AttachmentType attachmentType)
	{
		Attachment[] result = null;
		var attachmentType2 = attachmentType;
		switch (attachmentType2)
        {
		case AttachmentType.Scope:
			result = requiredScopes;
			break;
		case AttachmentType.Launcher:
			result = requiredLaunchers;
			break;
		case AttachmentType.Flashlight:
			result = requiredFlashlight;
			break;
		}
		// Types other than scope, launcher and flashlight return null.
		return result;
	}
	
	public static AttributeUpgrade[] GetRequiredAmmo ()
	{
		return requiredAmmo;
	}
	
	public static bool GetAttachmentTypeOwnership (AttachmentType attachmentType)
	{
		return false;
	}
	
	public static bool GetPackWeaponOwnership ()
	{
		return GetPackWeaponOwnership (GlobalControl.CURRENTACTIVELADDER);
	}
	
	public static bool GetPackWeaponOwnership (Ladder ladder)
	{
		var flag = false;
		var weaponType = GetWeaponType (ladder);
		Weapon[] packWeapons = null;
		packWeapons = PackHandler.GetPackWeapons (ladder.ladderPack);
		Weapon up;
		var num = 0;
		var array = packWeapons;
		for (int num2 = array.Length; num < num2; num++)
		{
			up = array[num];
			// Returns true as soon as one purchased weapon in the ladder's pack matches the
			// ladder's weapon type; WeaponType.Any accepts every weapon.
			if (weaponType == WeaponType.Any || up.weaponType == weaponType)
            {
				if (up.itemPurchased)
                {
					flag = true;
					break;
				}
			}
		}
		return flag;
	}
	
	public static WeaponType GetWeaponType (Ladder ladder)
	{
		// The type comes from the first space-separated word of the ladder's name, not from
		// Ladder.weaponType. "SMG Ladder 3" gives SMG, and an unknown first word gives Any.
		var array = ladder.ladderName.Split (" "[0]);
		var result = default(WeaponType);
		var text = array[0];
		switch (text)
        {
		case "Pistol":
			result = WeaponType.Pistol;
			break;
		case "SMG":
			result = WeaponType.SMG;
			break;
		case "Assault":
			result = WeaponType.Assault;
			break;
		case "Rifle":
			result = WeaponType.Rifle;
			break;
		case "Shotgun":
			result = WeaponType.Shotgun;
			break;
		default:
			result = WeaponType.Any;
			break;
		}
		return result;
	}
	
	public static Attachment GetAttachmentItem ()
	{
		return requiredItem_Attachment;
	}
	
	public static bool GetAmmoTypeOwnership (string ammoName)
	{
		var flag = false;
		var array = requiredAmmo;
		AttributeUpgrade up;
		var num = 0;
		var array2 = array;
		for (int num2 = array2.Length; num < num2; num++)
		{
			up = array2[num];
			// The search stops at the first name match, and the item is remembered only if it is
			// owned. When this call finds no owned match, GetAmmoItem still returns the owned
			// match from an earlier call.
			if (ammoName == up.shortNameOfItem)
            {
				if (CheckOwnership (up))
                {
					requiredItem_Ammo = up;
					flag = true;
				}
				break;
			}
		}
		return flag;
	}
	
	public static AttributeUpgrade GetAmmoItem ()
	{
		return requiredItem_Ammo;
	}
} 
