/*
 * Holds fixed tables of loaner weapons and their attachment setups, picks one for a ladder run,
 * and swaps it in and out of the active weapon slot. Packs 0 and 1 share the default weapon and
 * config arrays, and pack 2 uses the allied ones. Each config sits at the same index as its
 * weapon, so a pack and a position together select both. InitLoanedWeapons sets the position in
 * one of three ways: a fixed 0, a day-seeded pick, or a separately set challenge weapon.
 * EquipLoanedWeapon remembers the current active weapon so that ResetLoanedWeapon can restore it,
 * and all of this state is static and shared.
 */
using System;
using UnityEngine;

[Serializable]
public class LoanedWeapon : MonoBehaviour
{
	[NonSerialized] public static bool loanedWeaponInit;
	/// <summary>
	/// Set by InitLoanedWeapons for Marksman, Daily and unmatched ladder names, and cleared for
	/// Challenge and by ResetLoanedWeapon.
	/// </summary>
	[NonSerialized] public static bool isUsingLoanedWeapon;
	
	/// <summary>
	/// One zero-length array, reused for every empty slot list in the config tables below.
	/// </summary>
	[NonSerialized] private static string[] emptyStringArray;
	
	
	/// <summary>
	/// Eight configs, each matching the entry at the same index in defaultLoanedWeapons; that index
	/// pairing is the only link between a config and its weapon.
	/// </summary>
	[NonSerialized] private static StorageManager.WeaponConfig[] defaultLoanedWeaponConfigs;
	[NonSerialized] private static StorageManager.WeaponConfig[] alliedLoanedWeaponConfigs;
	/// <summary>
	/// Indexed by pack, and entries 0 and 1 are the same array object, so a change made through one
	/// of those packs also shows through the other.
	/// </summary>
	[NonSerialized] private static StorageManager.WeaponConfig[][] loanedWeaponConfigs;
	[NonSerialized] private static Weapon[] defaultLoanedWeapons;
	[NonSerialized] private static Weapon[] alliedLoanedWeapons;
	/// <summary>
	/// Indexed by pack in the same way as loanedWeaponConfigs; each pack's weapon and config arrays
	/// must keep matching lengths for GetLoanedConfig to stay in range.
	/// </summary>
	[NonSerialized] private static Weapon[][] loanedWeapons;
	
	/// <summary>
	/// Sixteen sight names that RandomizeLoanedConfig draws from.
	/// </summary>
	[NonSerialized] private static string[] loanedSights;
	[NonSerialized] private static Weapon loanedWeapon;
	/// <summary>
	/// Index into the current pack's weapon and config arrays; it starts at 0 and the Challenge
	/// path leaves it unchanged.
	/// </summary>
	[NonSerialized] private static int loanedWeaponPos;
	/// <summary>
	/// One stored daily pick per pack, all 0 until RandomizeLoanedWeapons fills that pack's slot.
	/// </summary>
	[NonSerialized] private static int[] randomLoanedWeapons;
	/// <summary>
	/// The weapon that was active before EquipLoanedWeapon; ResetLoanedWeapon restores it.
	/// </summary>
	[NonSerialized] private static Weapon previousWeapon;
	[NonSerialized] private static Weapon challengeLoanedWeapon;
	
	/// <summary>
	/// Runs once before the class is first used, so the GlobalControl weapon references are
	/// captured at that moment and later reassignments of those fields do not reach these arrays.
	/// </summary>
	static LoanedWeapon() {
		emptyStringArray = (new string[0]);
		
		
		defaultLoanedWeaponConfigs = new[] {
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"A_Stock", "A_Barrel", "Z_Magazine", "A_PRail_Up", "A_PRail_Down"}, 
				new[] {"", "", "", "PST_RifleScope", ""}, 
				emptyStringArray, emptyStringArray, emptyStringArray, emptyStringArray, 
				"!A_AWSM_STOCK", "", "", 1f, 1f, 1f, 1f, 0, 1f),
			
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"A_Stock", "A_Barrel", "Z_Magazine", "A_UPRail1Up_1Scope"}, 
				new string[4], 
				new[] {"MP5Mount", ""}, 
				new[] {"Up_1Scope", "Up_2Grip"}, 
				emptyStringArray, emptyStringArray, 
				"A_MP5A3_STOCK", "", "", 1f, 1f, 1f, 1f, 0, 1f),
			
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"A_Stock", "A_Barrel", "Z_Magazine", "A_PRail_Up"},
				new string[4],
				new string[2],
				new[] {"Up_1RSide", "Up_2LSide"},
				emptyStringArray, emptyStringArray, 
				"", "", "", 1f, 1f, 1f, 1f, 0, 1f),
			
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"A_Stock", "A_Barrel", "Z_Magazine", "A_PRail_Up", "A_PRail_Down"}, 
				new string[5], 
				new string[2], 
				new[] {"Up_1RSide", "Up_2LSide"}, 
				emptyStringArray, emptyStringArray, 
				"!A_G36K_STOCK", "", "", 1f, 1f, 1f, 1f, 0, 1f),
			
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"", "A_Barrel", "Z_Magazine", "A_PRail_Up", "A_PRail_Left", "A_PRail_Right"}, 
				new string[6], 
				emptyStringArray, emptyStringArray, 
				emptyStringArray, emptyStringArray, 
				"", "", "", 1f, 1f, 1f, 1f, 0, 1f),
				
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"A_Stock", "A_Barrel", "Z_Magazine", "A_PRail_Up"},
				new[] {"", "", "XMagCompact", ""}, 
				new string[2], 
				new[] {"Up_1RSide", "Up_2LSide", "Up_3RSide"}, 
				emptyStringArray, emptyStringArray, 
				"A_M870_STOCK", "", "", 1f, 2f, 1f, 1f, 0, 1f),
				
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"A_Stock", "A_Barrel", "Z_Magazine", "A_PRail_Up"},
				new string[4],
				new string[3], 
				new[] {"Up_1Grip", "Up_2RSide", "Up_3LSide"}, 
				emptyStringArray, emptyStringArray, 
				"A_Striker_Stock", "", "", 1f, 1f, 1f, 1f, 1f, 0),
				
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"", "", "Z_Magazine", "A_UPRail1Up_1WarsawScope"},
				new[] {"", "", "NativeMag4", ""},
				new[] {"PSO1", "", "", ""},
				new[] {"Up_1WarsawScope", "Up_2Grip", "Up_3RSide", "Up_4LSide"},
				emptyStringArray, emptyStringArray,
				"", "", "", 1f, 1f, 1f, 1f, 0, 1f)
		};
		
		alliedLoanedWeaponConfigs = new[] {
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"", "A_Barrel", "Z_Magazine", "A_UPRail1Up_1Scope"}, 
				new[] {"", "", "", "PST_RifleScope"}, 
				new[] {"SideGarand", "", ""}, 
				new[] {"Up_1Scope", "Up_2Grip", "Up_3RSide"}, 
				emptyStringArray, emptyStringArray, 
				"", "", "", 1f, 1f, 1f, 1f, 0, 1f),
			
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"A_Stock", "A_Barrel", "Z_Magazine", "A_UPRail1Up_Scope"}, 
				new string[4], 
				new[] {"MP5Mount"}, 
				new[] {"Up_Scope"}, 
				emptyStringArray, emptyStringArray, 
				"A_M3_STOCK", "", "", 1f, 1f, 1f, 1f, 0, 1f),
			
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"", "A_Barrel", "Z_Magazine", "A_UPRail1Up_1Scope"}, 
				new string[4], 
				new[] {"SideGarand", "", ""}, 
				new[] {"Up_1Scope", "Up_2RSide", "Up_3Grip"}, 
				emptyStringArray, emptyStringArray, 
				"", "", "", 1f, 1f, 1f, 1f, 0, 1f),
			
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"", "A_Barrel", "", "A_UPRail1Up_1Scope"}, 
				new string[4], 
				new[] {"SideGarand", ""}, 
				new[] {"Up_1Scope", "Up_2Grip"}, 
				emptyStringArray, emptyStringArray, 
				"", "", "", 1f, 1f, 1f, 1f, 0, 1f),
				
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"", "A_Barrel", "Z_Magazine", "A_UPRail1Up_1Scope"}, 
				new string[4], 
				new[] {"MP5Mount", "", "", ""}, 
				new[] {"Up_1Scope", "Up_2Grip", "Up_3RSide", "Up_4LSide"}, 
				emptyStringArray, new[] {"A_M1918A2_Bipod"}, 
				"", "", "", 1f, 1f, 1f, 1f, 0, 1f),
			
			new StorageManager.WeaponConfig(false, GlobalControl.VERSIONREFERENCE, 
				new[] {"", "A_Barrel", "Z_Magazine", "A_UPRail1Up_1Scope"}, 
				new string[4], 
				new[] {"MP5Mount", "", "", ""}, 
				new[] {"Up_1Scope", "Up_2RSide", "Up_4RSide"}, 
				emptyStringArray, emptyStringArray, 
				"", "", "", 1f, 2f, 1f, 1f, 0, 1f)
			
		};
		
		loanedWeaponConfigs = new[] {defaultLoanedWeaponConfigs, defaultLoanedWeaponConfigs, alliedLoanedWeaponConfigs};
		
		defaultLoanedWeapons = new[] {
			GlobalControl.weapon_AWSM, GlobalControl.weapon_MP5A3, GlobalControl.weapon_TMP, GlobalControl.weapon_G36K, 
			GlobalControl.weapon_P90, GlobalControl.weapon_M870, GlobalControl.weapon_Striker, GlobalControl.weapon_Vintorez
		};
		
		alliedLoanedWeapons = new[] {
			GlobalControl.weapon_M1891, GlobalControl.weapon_M3, GlobalControl.weapon_PPSH41, GlobalControl.weapon_M1GARAND, 
			GlobalControl.weapon_M1918A2, GlobalControl.weapon_M1897
		};
		
		loanedWeapons = new[] {defaultLoanedWeapons, defaultLoanedWeapons, alliedLoanedWeapons};
		
		loanedSights = new[] {
			"ACOG", "Holographic", "AimReflex", "RailwayRDS", "ViperRDS", 
			"HoloCompact", "RedCompact", "RDS3x", "RDS15x", "2xHuntingRDS", 
			"5xTactical", "CompactVariable", "4xSpecter", "AimRangefinder", 
			"MiniRDS", "RifleSights"
		};
		
		randomLoanedWeapons = new int[loanedWeapons.Length];
	}
	
	public static void SetLoanedWeapon(int newLoanedWeapon, int pack) {
		loanedWeaponPos = newLoanedWeapon;
		// Throws if the position is out of range for the pack, for example 6 or 7 in pack 2, which
		// holds six weapons.
		loanedWeapon = loanedWeapons[pack][newLoanedWeapon];
	}
	
	public static Weapon GetLoanedWeapon() {
		return loanedWeapon == null ? null : loanedWeapon;
	}
	
	public static StorageManager.WeaponConfig GetLoanedConfig(int pack) {
		// Reads loanedWeaponPos as last set, so call SetLoanedWeapon with the same pack first;
		// with a different pack, the config can end up paired with another pack's weapon.
		return loanedWeaponConfigs[pack][loanedWeaponPos];
	}
	
	public static int GetLoanedWeaponPos() {
		return loanedWeaponPos;
	}
	
	public static void RandomizeLoanedConfig(int pack) {
		// Position 0 never gets a random sight and keeps its table config.
		if (loanedWeapon != null && loanedWeaponPos != 0) {
			int rndSight = UnityEngine.Random.Range(0, loanedSights.Length);
			// Overwrites the fourth rail attachment name in the shared static config, so the sight
			// stays until the next call replaces it, and for packs 0 and 1 it shows in both.
			loanedWeaponConfigs[pack][loanedWeaponPos].railAttachmentNames[3] = loanedSights[rndSight];
		}
	}
	
	public static void RandomizeLoanedWeapons(int day, int pack) {
		// Seeding with day plus pack size makes the pick repeat for the same day; for pack 2 on
		// day 10 the seed is 16. This reseeds Unity's global generator, so later Random calls
		// follow from this seed as well.
		UnityEngine.Random.seed = day + loanedWeapons[pack].Length;
		// Integer Range excludes the upper bound, so the result runs from 1 to Length minus 1 and
		// index 0 is never the daily weapon; for the six allied weapons that is 1 to 5.
		randomLoanedWeapons[pack] = UnityEngine.Random.Range(1, loanedWeapons[pack].Length);
	}
	
	public static void EquipLoanedWeapon() {
		// Order matters: the previous weapon must be captured before ACTIVEWEAPON is overwritten.
		SetPreviousWeapon(GlobalControl.ACTIVEWEAPON);
		GlobalControl.ACTIVEWEAPON = GetLoanedWeapon();
		GlobalControl.SaveExistingConfig(GlobalControl.ACTIVEWEAPON);
	}
	
	public static void ResetLoanedWeapon() {
		// Must run while the loaned weapon is still active, because its weaponID is read from
		// ACTIVEWEAPON before the previous weapon is put back.
		GlobalControl.ResetLoanedWeaponStats(GlobalControl.ACTIVEWEAPON.weaponID);
		GlobalControl.ACTIVEWEAPON = GetPreviousWeapon();
		isUsingLoanedWeapon = false;
	}
	
	public static void SetPreviousWeapon(Weapon newPreviousWeapon) {
		previousWeapon = newPreviousWeapon;
	}
	
	public static Weapon GetPreviousWeapon() {
		return previousWeapon == null ? null : previousWeapon;
	}
	
	public static void SetChallengeLoanedWeapon(Weapon newChallengeLoanedWeapon) {
		challengeLoanedWeapon = newChallengeLoanedWeapon;
	}
	
	public static Weapon GetChallengeLoanedWeapon() {
		return challengeLoanedWeapon == null ? null : challengeLoanedWeapon;
	}
	
	public static void InitLoanedWeapons(string ladderName, int ladderPack) {
		// Set first, so every case except Challenge leaves it true. That includes ladder names
		// matching no case, which keep whatever loanedWeapon was already set.
		isUsingLoanedWeapon = true;
		switch (ladderName) {
			case "Marksman":
				SetLoanedWeapon(0, ladderPack);
				break;
			case "Daily":
				// Uses the stored pick for this pack, which is 0 if RandomizeLoanedWeapons was
				// never called for it, and in that case RandomizeLoanedConfig skips the sight
				// change.
				SetLoanedWeapon(randomLoanedWeapons[ladderPack], ladderPack);
				RandomizeLoanedConfig(ladderPack);
				break;
			case "Challenge":
				isUsingLoanedWeapon = false;
				// Bypasses SetLoanedWeapon, so loanedWeaponPos keeps its earlier value and
				// GetLoanedConfig still returns the config for that older position.
				loanedWeapon = GetChallengeLoanedWeapon();
				break;
		}
	}
}
