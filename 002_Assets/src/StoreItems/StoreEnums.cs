/*
 * Enumerations for the store and its catalogue: currencies (with sale versions of prize money and
 * coins), attachment kinds and how they mount, weapon and case categories, ammunition calibres,
 * reload, stabilizing and receiver kinds, the stats that are shown, corner ribbons, and how gun
 * lists are sorted and which guns they include.
 */
using UnityEngine;

[System.Serializable]
public enum CurrencyType{
	PrizeMoney,Coins,Items,Pack,Gift,SALE_PrizeMoney,SALE_Coins
}
[System.Serializable]
public enum AttachmentType{
	/// <summary>
	/// notApplicable is the first entry, so an AttachmentType field that was never set holds it.
	/// </summary>
	notApplicable,Native,IronSights,ReflexScope,Scope,SniperScope,NightVisionScope,Laser,Flashlight,Grip,Bipod,Handle,Launcher,Bayonet,Suppressor,Barrel,Magazine,Stock
}
[System.Serializable]
public enum AttachmentConnectionType{
	None,Native,Picatinny,Barrel,Stock,Magazine,Upgrade
}
[System.Serializable]
public enum WeaponType{
	Any,Standard,Pistol,SMG,PDW,Shotgun,Assault,Battle,Rifle,Heavy,Allied,Axis,Spetsnaz,Swat,ComingSoon
}
[System.Serializable]
public enum CaseType{
	Pistol,SMG,Rifle,Sniper
}
[System.Serializable]
public enum AmmoTypes{
	Ammo_9x19,Ammo_556x45,Ammo_762x39,Ammo_762x51,Ammo_762x54,Ammo_762x25,Ammo_762x33,Ammo_792x33,Ammo_765x17,Ammo_57x28,Ammo_9x39,Ammo_22LR,Ammo_303British,Ammo_30_06,Ammo_338LM,Ammo_38SW,Ammo_38SW_Magnum,Ammo_45ACP,Ammo_45ACP_Super,Ammo_50Cal,Ammo_12G_Red
}
[System.Serializable]
public enum ReloadStyle{
	Magazine,Individual
}
[System.Serializable]
public enum StabilizeMethod{
	None,Stock,Foregrip,Both
}
[System.Serializable]
public enum ReceiverType{
	ClosedBolt,OpenBolt,Pistol,Revolver,BoltActionRifle,SingleShot,FG42
}
[System.Serializable]
public enum CharacteristicType{
	/// <summary>
	/// One entry per field of BaseWeaponStats, in the same order.
	/// </summary>
	Damage,Accuracy,Stability,Capacity,OperationSpeed,DamagePerSecond
}
[System.Serializable]
public enum CornerRibbon{
	New,Gift
}
[System.Serializable]
public enum SortingType{
	None,Pack,Category,Combined
}
[System.Serializable]
public enum GunListType{
	Owned,Unowned,Combined
}
