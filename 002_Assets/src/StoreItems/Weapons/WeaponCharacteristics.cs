/*
 * Plain data for a gun's figures. WeaponCharacteristics gathers physical and handling numbers
 * together with its Ammunition and BaseWeaponStats. CharacteristicInfo pairs a stat's name with
 * its current and maximum value, and AdditionalMaterialInfo lists a weapon's extra material names
 * and shaders. The constructors copy their arguments and check or derive nothing.
 */
using UnityEngine;

[System.Serializable]
public class WeaponCharacteristics
{
	public float barrelLength;
	public Ammunition ammunition;
	public float rpm;
	public float weight;
	public float muzzleVelocity;
	public float capacity;
	public float reloadTime;
	public ReloadStyle reloadStyle;
	public StabilizeMethod stabilizeMethod;
	public ReceiverType receiverType;
	public BaseWeaponStats baseWeaponStats;
	public float actionTime;
	public float sightingTime;
	public float effectiveRange;

	/// <summary>
	/// Leaves every number at zero and leaves ammunition and baseWeaponStats null until they are
	/// set.
	/// </summary>
	public WeaponCharacteristics()
	{
	}

	public WeaponCharacteristics(float barrelLength, Ammunition ammunition, float rpm, float weight, float muzzleVelocity, float capacity, float reloadTime, ReloadStyle reloadStyle, StabilizeMethod stabilizeMethod, ReceiverType receiverType, BaseWeaponStats baseWeaponStats, float actionTime, float sightingTime, float effectiveRange)
	{
		this.barrelLength = barrelLength;
		this.ammunition = ammunition;
		this.rpm = rpm;
		this.weight = weight;
		this.muzzleVelocity = muzzleVelocity;
		this.capacity = capacity;
		this.reloadTime = reloadTime;
		this.reloadStyle = reloadStyle;
		this.stabilizeMethod = stabilizeMethod;
		this.receiverType = receiverType;
		this.baseWeaponStats = baseWeaponStats;
		this.actionTime = actionTime;
		this.sightingTime = sightingTime;
		this.effectiveRange = effectiveRange;
	}
}

[System.Serializable]
public class Ammunition
{
	public AmmoTypes ammoType;
	public float range;
	public float projectileWeight;
	public float diameter;
	public float chargeMass;
	public float recoil;

	/// <summary>
	/// Declaring this constructor removes the parameterless one, so an Ammunition can only be built
	/// with all six values; CharacteristicInfo and AdditionalMaterialInfo work the same way.
	/// </summary>
	public Ammunition(AmmoTypes ammoType, float range, float projectileWeight, float diameter, float chargeMass, float recoil)
	{
		this.ammoType = ammoType;
		this.range = range;
		this.projectileWeight = projectileWeight;
		this.diameter = diameter;
		this.chargeMass = chargeMass;
		this.recoil = recoil;
	}
}

[System.Serializable]
public class BaseWeaponStats
{
	public float damage;
	public float accuracy;
	public float stability;
	public float capacity;
	public float operationSpeed;
	public float damagePerSecond;
}

[System.Serializable]
public class CharacteristicInfo
{
	public string name;
	public int currentValue;
	public int maxValue;

	/// <summary>
	/// Nothing here keeps currentValue within 0..maxValue; both are stored exactly as given.
	/// </summary>
	public CharacteristicInfo(string name, int currentValue, int maxValue)
	{
		this.name = name;
		this.currentValue = currentValue;
		this.maxValue = maxValue;
	}
}

[System.Serializable]
public class AdditionalMaterialInfo
{
	public string weaponName;
	public string[] materialName;
	public string[] materialShader;

	public AdditionalMaterialInfo(string weaponName, string[] materialName, string[] materialShader)
	{
		this.weaponName = weaponName;
		this.materialName = materialName;
		this.materialShader = materialShader;
	}
}
