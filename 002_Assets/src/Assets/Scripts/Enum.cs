using System.Collections.Generic;

// The dealer's lists of weapon kinds: its packs, its categories, and the kinds of the weapons on sale.
public class Enum
{
	public static WeaponType[] GetWeaponPacks()
	{
		return new WeaponType[] { WeaponType.Standard, WeaponType.Allied, WeaponType.Axis, WeaponType.Spetsnaz, WeaponType.Swat };
	}

	public static WeaponType[] GetWeaponCategories()
	{
		return new WeaponType[] { WeaponType.SMG, WeaponType.Pistol, WeaponType.Shotgun, WeaponType.Assault, WeaponType.Rifle };
	}

	public static WeaponType[] GetCurrentlyUsedWeaponTypes()
	{
		List<WeaponType> used = new List<WeaponType>();
		foreach (Weapon weapon in GlobalControl.AVAILABLEWEAPONS)
		{
			if (!used.Contains(weapon.weaponType)) used.Add(weapon.weaponType);
		}
		return used.ToArray();
	}
}
