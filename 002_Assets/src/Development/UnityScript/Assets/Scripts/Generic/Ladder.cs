/*
 * Describes one ladder: its name, short name, weapon type, pack number, ladder number, reward and
 * prize values, night event indices, many minimum and maximum setting pairs and a list of events.
 * The constructor copies each argument into the field of the same name, in order. ItemOwnership
 * reads ladderName to derive a weapon type and passes ladderPack to PackHandler.GetPackWeapons to
 * find the pack's weapons.
 */
using System;


[Serializable]
public class Ladder
{
	/// <summary>
	/// ItemOwnership.GetWeaponType parses only the first space-separated word. Pistol, SMG,
	/// Assault, Rifle or Shotgun give that specific type, and any other word gives Any.
	/// </summary>
	public string ladderName;
	
	public string ladderNameShort;
	
	/// <summary>
	/// GetWeaponType does not read this field; the type it returns comes from ladderName.
	/// </summary>
	public WeaponType weaponType;
	
	/// <summary>
	/// Pack number that PackHandler.GetPackWeapons turns into the weapons checked by
	/// GetPackWeaponOwnership.
	/// </summary>
	public int ladderPack;
	
	public int ladderNumber;
	
	/// <summary>
	/// The fields from here to ladderMaxZLength come in Min/Max pairs, and nothing in this class
	/// checks that a minimum is not above its maximum.
	/// </summary>
	public int ladderMinReward;
	
	public int ladderMaxReward;
	
	public int ladderPrizePool;
	
	/// <summary>
	/// Arrays are stored by reference, so later changes to the caller's array show through this
	/// ladder; ladderEvents is stored the same way.
	/// </summary>
	public int[] ladderNightEvents;
	
	public int ladderMinTargets;
	
	public int ladderMaxTargets;
	
	public int ladderMinLength;
	
	public int ladderMaxLength;
	
	public int ladderMinOffset;
	
	public int ladderMaxOffset;
	
	public float ladderMinUptime;
	
	public float ladderMaxUptime;
	
	public float ladderMinMoving;
	
	public float ladderMaxMoving;
	
	public float ladderMinSpeed;
	
	public float ladderMaxSpeed;
	
	public float ladderMinHPTargets;
	
	public float ladderMaxHPTargets;
	
	public int ladderMinHP;
	
	public int ladderMaxHP;
	
	public int ladderMinMetal;
	
	public int ladderMaxMetal;
	
	public int ladderMinCivs;
	
	public int ladderMaxCivs;
	
	public int ladderMinHostages;
	
	public int ladderMaxHostages;
	
	public int ladderMinMulti;
	
	public int ladderMaxMulti;
	
	public int ladderMinShooty;
	
	public int ladderMaxShooty;
	
	public int ladderMinMixed;
	
	public int ladderMaxMixed;
	
	public int ladderMinZCount;
	
	public int ladderMaxZCount;
	
	public float ladderMinZSpeed;
	
	public float ladderMaxZSpeed;
	
	public float ladderMinZSpawnTime;
	
	public float ladderMaxZSpawnTime;
	
	public float ladderMinZLength;
	
	public float ladderMaxZLength;
	
	public LadderEvent[] ladderEvents;
	
	/// <summary>
	/// Every value is stored exactly as given, with no range or order check, and the arguments
	/// follow the same order as the fields above.
	/// </summary>
	public Ladder (string ladderName, string ladderNameShort, WeaponType weaponType, int ladderPack, int ladderNumber, int ladderMinReward, int ladderMaxReward, int ladderPrizePool, int[] ladderNightEvents, int ladderMinTargets, int ladderMaxTargets, int ladderMinLength, int ladderMaxLength, int ladderMinOffset, int ladderMaxOffset, float ladderMinUptime, float ladderMaxUptime, float ladderMinMoving, float ladderMaxMoving, float ladderMinSpeed, float ladderMaxSpeed, float ladderMinHPTargets, float ladderMaxHPTargets, int ladderMinHP, int ladderMaxHP, int ladderMinMetal, int ladderMaxMetal, int ladderMinCivs, int ladderMaxCivs, int ladderMinHostages, int ladderMaxHostages, int ladderMinMulti, int ladderMaxMulti, int ladderMinShooty, int ladderMaxShooty, int ladderMinMixed, int ladderMaxMixed, int ladderMinZCount, int ladderMaxZCount, float ladderMinZSpeed, float ladderMaxZSpeed, float ladderMinZSpawnTime, float ladderMaxZSpawnTime, float ladderMinZLength, float ladderMaxZLength, LadderEvent[] ladderEvents)
	{
		this.ladderName = ladderName;
		this.ladderNameShort = ladderNameShort;
		this.weaponType = weaponType;
		this.ladderPack = ladderPack;
		this.ladderNumber = ladderNumber;
		this.ladderMinReward = ladderMinReward;
		this.ladderMaxReward = ladderMaxReward;
		this.ladderPrizePool = ladderPrizePool;
		this.ladderNightEvents = ladderNightEvents;
		this.ladderMinTargets = ladderMinTargets;
		this.ladderMaxTargets = ladderMaxTargets;
		this.ladderMinLength = ladderMinLength;
		this.ladderMaxLength = ladderMaxLength;
		this.ladderMinOffset = ladderMinOffset;
		this.ladderMaxOffset = ladderMaxOffset;
		this.ladderMinUptime = ladderMinUptime;
		this.ladderMaxUptime = ladderMaxUptime;
		this.ladderMinMoving = ladderMinMoving;
		this.ladderMaxMoving = ladderMaxMoving;
		this.ladderMinSpeed = ladderMinSpeed;
		this.ladderMaxSpeed = ladderMaxSpeed;
		this.ladderMinHPTargets = ladderMinHPTargets;
		this.ladderMaxHPTargets = ladderMaxHPTargets;
		this.ladderMinHP = ladderMinHP;
		this.ladderMaxHP = ladderMaxHP;
		this.ladderMinMetal = ladderMinMetal;
		this.ladderMaxMetal = ladderMaxMetal;
		this.ladderMinCivs = ladderMinCivs;
		this.ladderMaxCivs = ladderMaxCivs;
		this.ladderMinHostages = ladderMinHostages;
		this.ladderMaxHostages = ladderMaxHostages;
		this.ladderMinMulti = ladderMinMulti;
		this.ladderMaxMulti = ladderMaxMulti;
		this.ladderMinShooty = ladderMinShooty;
		this.ladderMaxShooty = ladderMaxShooty;
		this.ladderMinMixed = ladderMinMixed;
		this.ladderMaxMixed = ladderMaxMixed;
		this.ladderMinZCount = ladderMinZCount;
		this.ladderMaxZCount = ladderMaxZCount;
		this.ladderMinZSpeed = ladderMinZSpeed;
		this.ladderMaxZSpeed = ladderMaxZSpeed;
		this.ladderMinZSpawnTime = ladderMinZSpawnTime;
		this.ladderMaxZSpawnTime = ladderMaxZSpawnTime;
		this.ladderMinZLength = ladderMinZLength;
		this.ladderMaxZLength = ladderMaxZLength;
		this.ladderEvents = ladderEvents;
	}
} 
