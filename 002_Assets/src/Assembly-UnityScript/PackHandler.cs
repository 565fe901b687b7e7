/*
 * Static lookup tables and helpers that turn the active ladder pack, target types and character
 * names into Resources paths, weapon lists and audio clips. Most helpers read
 * GlobalControl.CURRENTACTIVELADDER.ladderPack and use it either as an index into the three-entry
 * range arrays or as a pack id for GetPackWeapons. Weapon lookups go from a WeaponType or ladder
 * to one of the GlobalControl weapon arrays and then through CheckWeaponArrayForOwnership, which
 * drops the collection entries once the collection is owned or hidden. CheckPackAvailability
 * counts owned weapons per pack and writes the result back into the matching WeaponCollection
 * flags and GlobalControl.ALLITEMSOWNED.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class PackHandler : MonoBehaviour {

/// <summary>
/// SpawnScene takes a parameter with the same name, so inside that method the parameter is used,
/// not this field.
/// </summary>
[NonSerialized]
private static MenuSceneHandler sceneHandler;
[NonSerialized]
public static int[] nightModeType = new int[] {0,0,1};
[NonSerialized]
public static string[] rangeLevels = new string[] {"00_ShootingAlley", "01_Default", "02_Allied"};
[NonSerialized]
public static WeaponPack[] weaponPacks = new WeaponPack[] {WeaponPack.Standard, WeaponPack.Standard, WeaponPack.Allied, WeaponPack.Swat};
[NonSerialized]
public static string[] rangePrefix = new string[] {"ShootingAlley", "Default", "Allied"};
[NonSerialized]
public static string[] rangeNames = new string[] {"Shooting Alley", "Warehouse", "Allied"};
[NonSerialized]
public static string[] targetNames = new string[] {"Clamp", "Terry", "Nigel"};
[NonSerialized]
public static DestructibleType[] destructionTargetTypes = new DestructibleType[] {DestructibleType.Apple, DestructibleType.Pumpkin, DestructibleType.Watermelon, DestructibleType.Pineapple, DestructibleType.BeerBottle};
[NonSerialized]
public static int[] rangeMaterials = new int[] {1,1,2};
/// <summary>
/// The order of availablePacks fixes the index CheckPackAvailability uses to pair each pack with an
/// entry of GlobalControl.WEAPONCOLLECTIONS, and its last entry is the pack GetLatestPackWeapons
/// loads.
/// </summary>
[NonSerialized]
//General variables for ranges ///
public static WeaponType[] availablePacks = new WeaponType[] {WeaponType.Allied, WeaponType.Axis, WeaponType.Spetsnaz, WeaponType.Swat};
[NonSerialized]
private static int[] default_ActionSequence = new int[] {5,10,15,20};
[NonSerialized]
private static int[] allied_ActionSequence = new int[] {9,14,17,20};
/// <summary>
/// Three entries, the same count as rangeLevels and rangePrefix; the first two ranges share the
/// default steps and the third uses the allied steps.
/// </summary>
[NonSerialized]
public static int[][] actionSequenceSteps = new int[][] {default_ActionSequence, default_ActionSequence, allied_ActionSequence};

[NonSerialized]
private static Vector4 defaultMarksmanBounds = new Vector4(-10f,8.25f,-5.5f,2f);
[NonSerialized]
private static Vector4 alliedMarksmanBounds = new Vector4(-12f,12.25f,-10.5f,8f);

/// <summary>
/// Like actionSequenceSteps, the first two entries share one set of bounds and the third has its
/// own.
/// </summary>
[NonSerialized]
private static Vector4[] packMarksmanBounds = new Vector4[] {defaultMarksmanBounds, defaultMarksmanBounds, alliedMarksmanBounds};

	//FUNCTIONS //

	//Spawn SCene that corresponds with currently selected range
public static void SpawnScene(LadderEvent range, MenuSceneHandler sceneHandler) {

	int ladder = GlobalControl.CURRENTACTIVELADDER.ladderPack;

	// The active pack is set to the first rangeLevels name whatever ladder is active, and the
	// delayed spawn always loads the shooting alley prefab; only the range's mode varies.
	GlobalControl.ACTIVEPACK = "00_ShootingAlley";

	sceneHandler.SpawnSceneDelay("Prefab_ShootingAlley", range.rangeMode);
}

public static string GetPrefabToSpawn(int pack, TargetType targetType) {

	string prefabToreturn = null;

	// Types not listed below return null. Default and Terrorist share the same Terry prefab.
	if(targetType==TargetType.Default) {prefabToreturn = "RangeTargets/Target_Default_Terry";}
	else if(targetType==TargetType.Terrorist) {prefabToreturn = "RangeTargets/Target_Default_Terry";}
	else if(targetType==TargetType.Precision) {prefabToreturn = "RangeTargets/"+"Target_Precision";}
	else if(targetType==TargetType.Nominated) {prefabToreturn = "RangeTargets/"+"Target_Nominated";}
	else if(targetType==TargetType.Zombie) {prefabToreturn = "RangeTargets/Target_Default_Zombie_"+Random.Range(1,4);}
	else if(targetType==TargetType.Zombie1) {prefabToreturn = "RangeTargets/Target_Default_Zombie_1";}
	else if(targetType==TargetType.Zombie2) {prefabToreturn = "RangeTargets/Target_Default_Zombie_2";}
	else if(targetType==TargetType.Zombie3) {prefabToreturn = "RangeTargets/Target_Default_Zombie_3";}
	else if(targetType==TargetType.Random) {
		prefabToreturn = "RangeTargets/"+"Target_Random";
	}
	else if(targetType==TargetType.Civilian) {prefabToreturn = "RangeTargets/Target_Default_Civilian";}
	else if(targetType==TargetType.Clamp) {prefabToreturn = "RangeTargets/"+"Target_Clamp";}
	else if(targetType==TargetType.Clamp2) {prefabToreturn = "RangeTargets/"+"Target_Clamp2";}
	return prefabToreturn;
}

public static string GetPrefabToSpawn(int pack, DestructibleType destructibleType) {

	string prefabToreturn = null;

	// Any destructible type not listed here gives null.
	if(destructibleType==DestructibleType.Apple) {prefabToreturn = "RangeTargets/Destruction/Destructible_Apple_Prefab";}
	else if(destructibleType==DestructibleType.BeerBottle) {prefabToreturn = "RangeTargets/Destruction/Destructible_BeerBottle_Prefab";}
	else if(destructibleType==DestructibleType.Pineapple) {prefabToreturn = "RangeTargets/Destruction/Destructible_Pineapple_Prefab";}
	else if(destructibleType==DestructibleType.Pumpkin) {prefabToreturn = "RangeTargets/Destruction/Destructible_Pumpkin_Prefab";}
	else if(destructibleType==DestructibleType.Watermelon) {prefabToreturn = "RangeTargets/Destruction/Destructible_Watermelon_Prefab";}
	

	return prefabToreturn;
}

public static Weapon[] GetPackWeapons() {

   return GetPackWeapons(GlobalControl.CURRENTACTIVELADDER.ladderPack);
}

public static Weapon[] GetPackWeapons(WeaponType type) {

   // Standard maps to 0 and any type without a case also stays 0. Id 1 is never produced here, but
   // GetPackWeapons(int) treats it like 0.
   int ladder = 0;

   switch(type) {
   	   	
   		case WeaponType.Standard:
   			ladder = 0;
   			break;

   		case WeaponType.Allied:
   			ladder = 2;
   			break;

   		case WeaponType.Axis:
   			ladder = 3;
   			break;

   		case WeaponType.Spetsnaz:
   			ladder = 4;
   			break;

   		case WeaponType.Swat:
   			ladder = 5;
   			break;
   		
   	}
   
   return GetPackWeapons(ladder);
}


public static Weapon[] GetPackWeapons(int packId) {

   Weapon[] weaponsToReturn = null;

   // Ids outside 0 to 5 leave the result null, and CheckWeaponArrayForOwnership then throws when
   // it reads weapons[0].
   switch (packId) {
   		
   		case 0:
   		case 1:
   			weaponsToReturn = GlobalControl.WEAPONS_STANDARD;
   		break;

   		case 2:
   			weaponsToReturn = GlobalControl.WEAPONS_ALLIED;
   		break;

   		case 3:
   			weaponsToReturn = GlobalControl.WEAPONS_AXIS;
   		break;

   		case 4:
   			weaponsToReturn = GlobalControl.WEAPONS_SPETSNAZ;
   		break;

   		case 5:
   			weaponsToReturn = GlobalControl.WEAPONS_SWAT;
   		break;
   		
   }

   weaponsToReturn = CheckWeaponArrayForOwnership(weaponsToReturn);

   return weaponsToReturn;
}

public static Weapon[] GetLatestPackWeapons() {

   // availablePacks ends with Swat, so this resolves to pack id 5 and GlobalControl.WEAPONS_SWAT.
   return GetPackWeapons(availablePacks[availablePacks.Length-1]);
}

public static Weapon[] CheckWeaponArrayForOwnership(Weapon[] weapons) {

	Weapon[] weaponsToReturn;

   	// The array must hold at least one entry. When the first entry is a collection that is bought
   	// or hidden, both the first and the last entries are removed, so the array then needs at least
   	// two entries or the second RemoveAt throws.
   	if(weapons[0].isCollection && (weapons[0].itemPurchased || !weapons[0].itemVisible)) {

   			// The copy to a List leaves the GlobalControl array itself untouched.
   			List<Weapon> weaponsList = new List<Weapon>(weapons);
	   		weaponsList.RemoveAt(0);
	   		weaponsList.RemoveAt(weaponsList.Count-1);
	   		weaponsToReturn = weaponsList.ToArray();
   	}
	else {
	   		weaponsToReturn = weapons;
	}

   	return weaponsToReturn;
}

public static AudioClip GetPackMusic() {

	AudioClip musicToReturn = null;
	int ladder = GlobalControl.CURRENTACTIVELADDER.ladderPack;

	// Ladders 0 and 1 use the shared default track. Other ladders build the path from rangePrefix,
	// e.g. ladder 2 gives "Audio/AlliedBGM". rangePrefix has only three entries, so ladders above
	// 2 go out of range.
	if(ladder == 0 || ladder == 1) { musicToReturn = Resources.Load("Audio/DefaultBGM", typeof(AudioClip)) as AudioClip;}
	else {musicToReturn = Resources.Load("Audio/"+rangePrefix[GlobalControl.CURRENTACTIVELADDER.ladderPack]+"BGM", typeof(AudioClip)) as AudioClip;}
	return musicToReturn;
}

public static AudioClip GetRangeMusic() {

	AudioClip musicToReturn = null;
	int ladder = GlobalControl.CURRENTACTIVELADDER.ladderPack;

	// Ladders 0 and 1 return null, so callers must allow for having no in-range music.
	if(ladder == 0 || ladder == 1) { }
	else {musicToReturn = Resources.Load("Audio/"+rangePrefix[GlobalControl.CURRENTACTIVELADDER.ladderPack]+"IRM", typeof(AudioClip)) as AudioClip;}
	return musicToReturn;
}

public static AudioClip GetRangeResultMusic() {

	AudioClip musicToReturn = null;
	int ladder = GlobalControl.CURRENTACTIVELADDER.ladderPack;

	if(ladder == 0 || ladder == 1) { musicToReturn = Resources.Load("Audio/DefaultRRM", typeof(AudioClip)) as AudioClip;}
	else {musicToReturn = Resources.Load("Audio/"+rangePrefix[GlobalControl.CURRENTACTIVELADDER.ladderPack]+"RRM", typeof(AudioClip)) as AudioClip;}
	return musicToReturn;
}

public static Texture2D GetCharacterTexture(string characterToLoad) {

	Texture2D textureToReturn;

	// Names are matched case-sensitively. "shopgirlallied" reuses the shopgirl texture, and any
	// unknown name falls back to the training master texture.
	switch(characterToLoad) {

		case "Marksman":
		case "marksman":
		textureToReturn = Resources.Load("Characters/Character_Marksman") as Texture2D;
		break;

		case "shopgirlallied":
		case "shopgirl":
		textureToReturn = Resources.Load("Characters/Character_Shopgirl") as Texture2D;
		break;

		case "mechanic":
		textureToReturn = Resources.Load("Characters/Character_Mechanic") as Texture2D;
		break;

		case "training":
		textureToReturn = Resources.Load("Characters/Character_Trainingmaster") as Texture2D;
		break;

		case "pilot":
		textureToReturn = Resources.Load("Characters/Character_Pilot") as Texture2D;
		break;

		case "AlliedGuy":
		textureToReturn = Resources.Load("Characters/Character_AlliedGuy") as Texture2D;
		break;

		default:
		textureToReturn = Resources.Load("Characters/Character_Trainingmaster") as Texture2D;
		break;

	}

	return textureToReturn;
}

public static AudioClip GetCharacterSound(string characterToLoad) {

	AudioClip clipToReturn;

	// GetCharacterSound has no "shopgirlallied" case, but the default gives the same Whoosh clip
	// as "shopgirl". AlliedGuy reuses the marksman clip.
	switch(characterToLoad) {

		case "Marksman":
		case "marksman":
		clipToReturn = Resources.Load("Audio/Character_Sniper") as AudioClip;
		break;

		case "shopgirl":
		clipToReturn = Resources.Load("RangeAudio/Whoosh") as AudioClip;
		break;

		case "mechanic":
		clipToReturn = Resources.Load("Audio/Character_Mechanic") as AudioClip;
		break;

		case "training":
		clipToReturn = Resources.Load("Audio/Character_Instructor") as AudioClip;
		break;

		case "pilot":
		clipToReturn = Resources.Load("Audio/Character_Helicopter") as AudioClip;
		break;

		case "AlliedGuy":
		clipToReturn = Resources.Load("Audio/Character_Sniper") as AudioClip;
		break;

		default:
		clipToReturn = Resources.Load("RangeAudio/Whoosh") as AudioClip;
		break;

	}

	return clipToReturn;
}

public static UnityEngine.Object GetLogoMaterial(string packPath) {

	return Resources.Load("StoreScene/PackLogo_"+packPath);
}

public static void CheckPackAvailability() {

	// Both counters are sized to availablePacks, so counts stay in the availablePacks order:
	// Allied, Axis, Spetsnaz, Swat.
	int[] amountMissing = new int[availablePacks.Length];
	int[] amountOwned = new int[availablePacks.Length];
	int packIndex = 0;
	Weapon[] weaponsInPack;

   for(int i = 0; i<availablePacks.Length;i++) {
	
	weaponsInPack = GetPackWeapons(availablePacks[i]);
	foreach(Weapon weapon in weaponsInPack) {

		// Collection entries are skipped, so only single weapons count. GetPackWeapons may already
		// have removed the collection entries.
		if(!weapon.isCollection) {
			if(weapon.itemPurchased) {amountOwned[packIndex] +=1;}
			else {amountMissing[packIndex] +=1;}
		}
	}

	if(GlobalControl.debugDisplay) {Debug.Log("pack "+packIndex+" Shows Amount Owned "+amountOwned[packIndex]+" || Amount unowned: "+amountMissing[packIndex]);}

	packIndex ++;
   }

   packIndex = 0;
   // Collections are matched to the counts by position, so WEAPONCOLLECTIONS must follow the
   // availablePacks order and hold no more than four entries, or packIndex runs past the counter
   // arrays.
   foreach(WeaponCollection weaponCollection in GlobalControl.WEAPONCOLLECTIONS) {
	
	// For example, a pack with five single weapons and three of them owned hides its collection
	// but does not mark it purchased. Owning all five does both.
	if(amountMissing[packIndex] == 0) {weaponCollection.itemPurchased = true;}

	if(amountOwned[packIndex] >= 3) {weaponCollection.itemVisible = false;}

	packIndex ++;
   }

   int purchasedAmount = 0;
   foreach(WeaponCollection weaponCollection in GlobalControl.WEAPONCOLLECTIONS) {
	
	if(weaponCollection.itemPurchased) {purchasedAmount +=1;}

   }

   // This only ever sets the flag to true; it is never cleared here.
   if(purchasedAmount == GlobalControl.WEAPONCOLLECTIONS.Length) {GlobalControl.ALLITEMSOWNED = true;}
}

public static string GetComingSoonMessage() {

   return "                                                    The new pack is Coming soon!";
}
}
