/*
 * Holds one store pack: its names, the weapons, ranges, attachments and store items it contains,
 * its price, whether it has been purchased, a description, a path and a list index.
 */
using System;


[Serializable]
public struct GunPack
{
	public string nameOfItem;
	
	public string shortNameOfItem;
	
	public Weapon[] containedWeapons;
	
	public ShootingRange[] containedRanges;
	
	public Attachment[] containedAttachments;
	
	public StoreItem[] containedStoreItems;
	
	public int priceOfItem;
	
	public bool itemPurchased;
	
	public string descriptionOfItem;
	
	public string packPath;
	
	public int listIndex;
	
	public GunPack (string nameOfItem, string shortNameOfItem, Weapon[] containedWeapons, ShootingRange[] containedRanges, Attachment[] containedAttachments, StoreItem[] containedStoreItems, int priceOfItem, bool itemPurchased, string descriptionOfItem, string packPath, int listIndex)
	{
		// Assigning default first gives every field a value, as a struct constructor must; a null
		// array argument leaves that field null.
		this = default(GunPack);
		this.nameOfItem = nameOfItem;
		this.shortNameOfItem = shortNameOfItem;
		if (containedWeapons != null)
			this.containedWeapons = containedWeapons;
		if (containedRanges != null)
			this.containedRanges = containedRanges;
		if (containedAttachments != null)
			this.containedAttachments = containedAttachments;
		if (containedStoreItems != null)
			this.containedStoreItems = containedStoreItems;
		this.priceOfItem = priceOfItem;
		this.itemPurchased = itemPurchased;
		this.descriptionOfItem = descriptionOfItem;
		this.packPath = packPath;
		this.listIndex = listIndex;
	}
} 
