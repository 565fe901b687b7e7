/*
 * Declares six serializable enums: item types, target-hit types, weapon packs, weapon components,
 * a get/set choice and upgrade types.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum TypeOfItem{
	Weapon,Attachment,ShootingRange,Skin,Pack,Destructable,Icon,Bundle,Camouflage,StoreItem,UpgradeAttachment,AttributeUpgrade,NoType,Consumable,Licence,WeaponCollection
}
[System.Serializable]
public enum TypeOfTargetHit{
	Normal,Headshot,Bullseye,Destructable,SideShow,Civilian
}

[System.Serializable]
public enum WeaponPack{
	/// <summary>
	/// Length has the value 6, which is the count of the members before it.
	/// </summary>
	None,Standard,Allied,Swat,Axis,Spetsnaz,Length

}

[System.Serializable]
public enum WeaponComponent{
	Barrel,Trigger,Safety
}

[System.Serializable]
public enum operation{
	Get,Set
}

[System.Serializable]
public enum UpgradeType{
	notApplicable,
	RailMount,
	RailMountPoint,
	BarrelMountPoint,
	StockMountPoint,
	SideMountPoint,
	ScopeMountPoint,
	ForegripMountPoint,
	
	/// <summary>
	/// The blank lines only group the names, and the values keep counting across them, so
	/// RateOfFire is 8.
	/// </summary>
	RateOfFire,
	AmmoCapacity,
	ReloadSpeed,
	SightingSpeed,
	ActionSpeed,
	HoldBreath,
	Accuracy,
	
	AmmunitionType,
	HeavyBarrel,
	Licence,
	Mastery,
	
	WarsawAttachment
}
