/*
 * Handles the store side of GlobalControl and the weapon-stat side. A purchase goes through
 * PurchaseTransactionItem, which refuses it, registers a gift directly, or hands it to
 * PurchaseHandler after waiting up to ten seconds for purchasing setup. Ownership is saved and
 * replayed through an "IP" plus short-name flag in ObscuredPrefs. Stats live in parallel static
 * arrays indexed by weapon, with one extra slot at index WEAPONS.Length for the comparison weapon.
 * ResetStatsValues clears a slot, attachments and saved config refill its bonuses, and
 * CalculateWeaponStats turns those bonuses into normalised stats through CalculateCharacteristic.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic; //For list!
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using JsonFx.Json;


public partial class GlobalControl : MonoBehaviour
{
    /// <summary>
    /// Coroutine that decides how a purchase starts. Packs whose first item is hidden are refused
    /// with a popup, and gifts skip the store. Otherwise PurchaseHandler.PurchaseItem runs as its
    /// own coroutine once purchasing is set up and the network is reachable. If setup is missing,
    /// it retries setup and polls it.
    /// </summary>
    public virtual IEnumerator PurchaseTransactionItem(TransactionItem item)
    {
        // Only items[0] is checked, so a pack needs at least one entry in items before it reaches
        // this test.
        if (item.productType == CurrencyType.Pack && !item.items[0].itemVisible)
        {
            menuInterface.ShowRangeTutorialPopup(false, "Purchase unavailable, it would be cheaper to buy the rest of this pack individually.", new Vector3(499.9769f,0,0), true, false, false, menuInterface.HideTutorialPopups);
            yield break;
        }

        // Gifts bypass the store sound, the setup check and the network check, and are unlocked at
        // once through the normal, non-restoring registration path.
        if (item.productType == CurrencyType.Gift)
        {
            RegisterTransactionItem(item);
            yield break;
        }

        AudioHandler.PlayUISound(AudioHandler.aUIEnterStore);
        // Setup is checked before reachability, so a missing network is reported in both branches
        // without starting any purchase.
        bool purchaseIsSetup = CheckPurchaseSetup();
        if (purchaseIsSetup)
        {
            Debug.Log(" Purchasing is set up");
            if (NetworkTest.IsReachable)
                StartCoroutine(PurchaseHandler.selfReference.PurchaseItem(item));
            else
                menuInterface.ShowRangeTutorialPopup(false, "No Network Connection available.", new Vector3(499.9769f, 0, 0), true, false, false, menuInterface.HideTutorialPopups);
        }
        else
        {
            Debug.Log(" Purchasing isn't ready yet, Let's try setup again?");
            if (NetworkTest.IsReachable)
            {
                PurchaseHandler.selfReference.RetryPurchasingSetup();
                // waitTime is an int compared against 10.0f, so the loop runs at most ten
                // one-second polls. The popup counts down: waitTime 0 shows "Please Wait 10
                // Seconds", and waitTime 9 shows 1.
                int waitTime = 0;

                while (waitTime < 10.0f)
                {
                    menuInterface.ShowRangeTutorialPopup(false, "Connecting to servers,\nPlease Wait " + (10 - waitTime) + " Seconds", new Vector3(499.9769f, 0, 0), true, false, false, menuInterface.HideTutorialPopups);
                    yield return new WaitForSeconds(1);
                    // The flag is read right after each one-second wait, so a successful setup is
                    // noticed at most about a second late. On success the coroutine waits one more
                    // second, starts the purchase, hides the popups and breaks out, so the failure
                    // message below is never shown.
                    if (PurchaseHandler.selfReference.productInfoSuccessful == true)
                    {
                        menuInterface.ShowRangeTutorialPopup(false, "Purchasing is ready, trying again now", new Vector3(499.9769f, 0, 0), true, false, false, menuInterface.HideTutorialPopups);
                        yield return new WaitForSeconds(1);
                        StartCoroutine(PurchaseHandler.selfReference.PurchaseItem(item));
                        menuInterface.HideTutorialPopups();
                        yield break;
                    }
                    waitTime++;
                }

                // Reached only after all ten polls have passed without success; the flag is tested
                // once more before the failure popup is shown.
                if (PurchaseHandler.selfReference.productInfoSuccessful == false)
                    menuInterface.ShowRangeTutorialPopup(false, "Purchasing has failed to initilise, please try again", new Vector3(499.9769f, 0, 0), true, false, false, menuInterface.HideTutorialPopups);
            }
            else
                menuInterface.ShowRangeTutorialPopup(false, "No Network Connection available.", new Vector3(499.9769f, 0, 0), true, false, false, menuInterface.HideTutorialPopups);
        }
 
    }

    /// <summary>
    /// Only writes a debug log when debugDisplay is set; it changes no state.
    /// </summary>
    public virtual void RegisterPurchase(StoreItem storeItem)
    {
        if (debugDisplay == true)
            Debug.Log("registering Purchase of " + storeItem.nameOfItem + " and ID of " + storeItem.productID + " saleStatus is " + storeItem.onSale);
    }

    /// <summary>
    /// The one-argument form treats the call as a normal registration, not a restore.
    /// </summary>
    public virtual void RegisterTransactionItem(TransactionItem item)
    {
        RegisterTransactionItem(item, true);
    }

    /// <summary>
    /// While MenuInterface.restoringInProgress is set, isNotRestoring is forced to false. The
    /// confirmation close and the pack-availability check are also skipped, so a restore pass
    /// causes none of those per-item UI effects.
    /// </summary>
    public virtual void RegisterTransactionItem(TransactionItem item, bool isNotRestoring)
    {
        //Unlock our stuffs
        if (item != null)
        {
            if (MenuInterface.restoringInProgress == false)
            {
                UnlockIncludedProducts(item, isNotRestoring);
                menuInterface.PurchaseConfirmationClose();
                PackHandler.CheckPackAvailability();
            }
            else
                UnlockIncludedProducts(item, false);
        }
        else
            Debug.Log(" No iem found ");
    }

    /// <summary>
    /// Writes the ownership flag that RestoreTransactionItem reads back; both must build the key as
    /// "IP" plus productShortName. A price of zero leaves ads in place, and so does a missing
    /// AdManager.instance.
    /// </summary>
    public virtual void StoreTransactionItem(TransactionItem item)
    {
        ObscuredPrefs.SetBool("IP" + item.productShortName, true);

        //Destroy ads upon ANY purchase.
        if (item.productPrice > 0 && AdManager.instance)
            AdManager.instance.DestroyAds();
    }

    /// <summary>
    /// Replays unlocks for every transaction item that has a stored flag, then checks pack
    /// availability once after the whole loop rather than per item.
    /// </summary>
    public virtual void RestoreTransactionItems()
    {
        foreach (TransactionItem item in transactionItems)
        {
            RestoreTransactionItem(item);
        }
        PackHandler.CheckPackAvailability();
    }

    /// <summary>
    /// Unlocks the included products only when the saved flag reads true; items never stored are
    /// left locked.
    /// </summary>
    public virtual bool RestoreTransactionItem(TransactionItem item)
    {
        //Restoring (Unlocking) our stuffs
        bool value = true;
        if (ObscuredPrefs.GetBool("IP" + item.productShortName) == value)
        {
            UnlockIncludedProducts(item);
        }
        return false;
    }

    /// <summary>
    /// Copies the first store item's display and short names into every store item of each non-pack
    /// transaction item, items[0] included. Packs keep their own names, and the basic pack is
    /// skipped by reference.
    /// </summary>
    public virtual void LinkItemsToWeapons()
    {
        foreach (TransactionItem item in transactionItems) // Go through all transaction items bundle (so all packs)
        {
            if (item == transactionItem_basicPack) continue; // Skip the basic pack

            int j = 0;
            StoreItem[] items = item.items; // Each pack bundle is an array of StoreItems
            while (j < items.Length)
            {
                // The product-type test does not change inside the inner loop, so a pack's items
                // are walked but never written.
                if (item.productType != CurrencyType.Pack) // We ignore packs where the transactionItem and bundle
                                                           // are linked through the pack itself and where the storeItems
                                                           // are the weapons in the pack
                {
                    items[j].bundledWeaponDisplayName = item.items[0].nameOfItem;
                    items[j].bundledWeaponShortName = item.items[0].shortNameOfItem;
                }
                j++;
            }
        }
    }

    //Function for converting seconds into readable format
    public static string GetHourMinuteFromSeconds(int sec)
    {
        // Only the Hours and Minutes components of the TimeSpan are used, so whole days and
        // leftover seconds are dropped. For example, 3725 gives "1h 2m", 59 gives "0m", and 90000
        // (one day and one hour) gives "1h 0m".
        TimeSpan t = TimeSpan.FromSeconds(sec);
        int hours = t.Hours;
        int min = t.Minutes;

        string answer = string.Empty;
        // The hours part is omitted when it is zero, but minutes are always written, even as "0m".
        if (hours > 0)
            answer = hours + "h ";

        answer = answer + min + "m";
        return answer;
    }

    //Share Shot method
    public virtual void SaveShotPath(string myPath)
    {
        // The shot path is kept in plain PlayerPrefs under "ShotPath", separate from the obscured
        // purchase flags.
        PlayerPrefs.SetString("ShotPath", myPath);
    }

    public virtual string GetShotPath()
    {
        string k = string.Empty;
        // Returns the empty string when no path has been saved yet.
        if (PlayerPrefs.HasKey("ShotPath"))
            k = PlayerPrefs.GetString("ShotPath");
        return k;
    }
    // Circular reference between AmmoTypes and AudioClips meant this had to go in Globals
    public static string GetShellToUse(AmmoTypes ammoType)
    {
        // Maps each ammo type to a shell name; the first matching branch wins. Several calibres
        // share a shell: 7.62x54, .303 British and .338 LM all use "Ammo_30-06", and 7.62x39 uses
        // "Ammo_762x51". The 12-gauge entry is spelled "Ammo_12G_RED". Any unlisted type returns
        // null, so callers must handle a null name.
        string useGun = null;
        if (ammoType == AmmoTypes.Ammo_9x19)
            useGun = "Ammo_9x19";
        else if (ammoType == AmmoTypes.Ammo_22LR)
            useGun = "Ammo_22LR";
        else if (ammoType == AmmoTypes.Ammo_30_06 || ammoType == AmmoTypes.Ammo_762x54 || ammoType == AmmoTypes.Ammo_303British || ammoType == AmmoTypes.Ammo_338LM)
            useGun = "Ammo_30-06";
        else if (ammoType == AmmoTypes.Ammo_38SW)
            useGun = "Ammo_38SW";
        else if (ammoType == AmmoTypes.Ammo_38SW_Magnum || ammoType == AmmoTypes.Ammo_50Cal)
            useGun = "Ammo_38SW_Magnum";
        else if (ammoType == AmmoTypes.Ammo_45ACP)
            useGun = "Ammo_45ACP";
        else if (ammoType == AmmoTypes.Ammo_45ACP_Super)
            useGun = "Ammo_45ACP_Super";
        else if (ammoType == AmmoTypes.Ammo_50Cal)
            useGun = "Ammo_50Cal";
        else if (ammoType == AmmoTypes.Ammo_57x28)
            useGun = "Ammo_57x28";
        else if (ammoType == AmmoTypes.Ammo_556x45)
            useGun = "Ammo_556x45";
        else if (ammoType == AmmoTypes.Ammo_762x25)
            useGun = "Ammo_762x25";
        else if (ammoType == AmmoTypes.Ammo_762x33)
            useGun = "Ammo_762x33";
        else if (ammoType == AmmoTypes.Ammo_762x51 || ammoType == AmmoTypes.Ammo_762x39)
            useGun = "Ammo_762x51";
        else if (ammoType == AmmoTypes.Ammo_765x17)
            useGun = "Ammo_765x17";
        else if (ammoType == AmmoTypes.Ammo_12G_Red)
            useGun = "Ammo_12G_RED";
        else if (ammoType == AmmoTypes.Ammo_792x33)
            useGun = "Ammo_792x33";
        else if (ammoType == AmmoTypes.Ammo_9x39)
            useGun = "Ammo_9x39";

        return useGun;
    }

    /// <summary>
    /// Gives each free pack's items a tutorialStepHold value: -1 for the freePack0 notification
    /// items, and 1, 4 and 5 for packs one to three.
    /// </summary>
    public virtual void HoldTutorialItems()
    {
        foreach (StoreItem item in itemNotification_freePack0)
            item.tutorialStepHold = -1; // Hold back until we see the store for the first time.

        foreach (StoreItem item in freePack1.items)
            item.tutorialStepHold = 1;

        foreach (StoreItem item in freePack2.items)
            item.tutorialStepHold = 4;

        foreach (StoreItem item in freePack3.items)
            item.tutorialStepHold = 5;
    }

    //Checks for Weapon-specific restricted attachments and locks the productID accordingly
    public virtual void LockProductIDs()
    {
        // Covers indices 0 to WEAPONS.Length - 1 only, never the comparison slot.
        for (int weaponID = 0; weaponID < GlobalControl.WEAPONS.Length; weaponID++)
        {
            LockProductID(weaponID);
        }
    }

    /// <summary>
    /// Alternate weapons are skipped. For any other weapon, each attachment index listed in
    /// WEAPONINATTACHMENTCOMPATIBILITY gets itemPurchaseStatus for this weapon set to -9. A null
    /// entry leaves all attachments untouched.
    /// </summary>
    public virtual void LockProductID(int weaponID)
    {
        if (WEAPONS[weaponID].isAlternate)
            return;

        int[] compatibilityMatrix = null;
        compatibilityMatrix = WEAPONINATTACHMENTCOMPATIBILITY[weaponID];

        if (compatibilityMatrix != null)
        {
            for (int i = 0; i < compatibilityMatrix.Length; i++)
            {
                int attachmentIndex = compatibilityMatrix[i];
                ATTACHMENTS[attachmentIndex].itemPurchaseStatus[weaponID] = -9;
            }
        }
    }

    //Calculates Attachment Bonus and Absolute values (e.g. magazine attachment is absolute whereas LaserBonus is a Percentage)
    public virtual void InitialiseCharactericStats(bool calcBaseStats)
    {
        // For every weapon, this floors the multiplier arrays at 1, applies built-in stabiliser
        // bonuses and the shotgun penalty, then computes the stats and the capability. With
        // calcBaseStats it also snapshots base stats. The negated >= form also replaces NaN,
        // because NaN >= 1.0f is false.
        for (int p = 0; p < GlobalControl.WEAPONS.Length; p++)
        {
            bool isAlternate = WEAPONS[p].isAlternate;
            // Alternate weapons take their base stats from sourceWeapon's index. Those arrays are
            // read as they stand at this point in the loop, so a source with a lower index has
            // already been recalculated in this pass and one with a higher index has not.
            int sourceID = WEAPONS[p].weaponID;
            if (isAlternate)
                sourceID = WEAPONS[p].sourceWeapon.weaponID;

            // The current attachment list is cleared on every iteration.
            CURRENTATTACHMENTS = new UnityScript.Lang.Array();
            if (!(RELOADSPEEDMULTIPLIER[p] >= 1.0f))
                RELOADSPEEDMULTIPLIER[p] = 1.0f;

            if (!(SIGHTINGSPEEDMULTIPLIER[p] >= 1.0f))
                SIGHTINGSPEEDMULTIPLIER[p] = 1.0f;

            if (!(ACTIONSPEEDMULTIPLIER[p] >= 1.0f))
                ACTIONSPEEDMULTIPLIER[p] = 1.0f;

            if (!(AMMUNITIONDAMAGEBONUS[p] >= 1.0f))
                AMMUNITIONDAMAGEBONUS[p] = 1.0f;

            if (!(TRAININGSTABILITYBONUS[p] >= 1.0f))
                TRAININGSTABILITYBONUS[p] = 1.0f;

            WeaponCharacteristics characteristics = WEAPONS[p].characteristics;

            StabilizeMethod stability = characteristics.stabilizeMethod;
            // These bonuses are only ever set here, never cleared. A weapon with no matching
            // stabilise method keeps whatever grip and stock values its slot already holds.
            if (stability == StabilizeMethod.Foregrip)
                GRIPSTABILITYBONUS[p] = defaultGripStabilityBonus;
            else if (stability == StabilizeMethod.Stock)
                STOCKSTABILITYBONUS[p] = defaultStockStabilityBonus;
            else if (stability == StabilizeMethod.Both)
            {
                STOCKSTABILITYBONUS[p] = defaultStockStabilityBonus;
                GRIPSTABILITYBONUS[p] = defaultGripStabilityBonus;
            }

            AmmoTypes ammoType = characteristics.ammunition.ammoType;
            // The 12-gauge penalty grows with barrel length: a barrelLength of 20 gives 20 × 0.35
            // = 7, which is later subtracted in the accuracy sum.
            if (ammoType == AmmoTypes.Ammo_12G_Red)
                AMMUNITIONTYPEACCURACYPENALTY[p] = characteristics.barrelLength * 0.35f;

            // CalculateCapability must follow CalculateWeaponStats, because it reads the
            // DAMAGEPERSECOND, CAPACITY and OPERATIONSPEED values just written for this index.
            CalculateWeaponStats(p);
            CalculateCapability(p);

            if (calcBaseStats)
                PopulateBaseWeaponStats(sourceID, p);
        }
    }

    /// <summary>
    /// Builds a fresh BaseWeaponStats from the arrays at calculateIndex and attaches it to the
    /// weapon at weaponIndex. The two indices differ for alternate weapons.
    /// </summary>
    public virtual void PopulateBaseWeaponStats(int calculateIndex, int weaponIndex)
    {
        BaseWeaponStats stats = new BaseWeaponStats();
        stats.damage = DAMAGE[calculateIndex];
        stats.stability = STABILITY[calculateIndex];
        stats.accuracy = ACCURACY[calculateIndex];
        stats.capacity = CAPACITY[calculateIndex];
        stats.operationSpeed = OPERATIONSPEED[calculateIndex];
        stats.damagePerSecond = DAMAGEPERSECOND[calculateIndex];
        WEAPONS[weaponIndex].characteristics.baseWeaponStats = stats;
    }

    public virtual void CalculateCapability(int index)
    {
        // Worked example: DPS 0.5, capacity 0.4 and speed 0.2 give 0.5 × 0.4 × 0.2 × 10 = 0.4, and
        // a reload time of 2 gives 0.2. A positive product over a zero reload time becomes
        // infinity, which clamps to 1.
        CAPABILITY[index] = Mathf.Clamp01((DAMAGEPERSECOND[index] * CAPACITY[index] * OPERATIONSPEED[index] * 10) / WEAPONS[index].characteristics.reloadTime);
    }

    ///Function to calculate the stats from the arrays
    public virtual void CalculateWeaponStats(int i) //Populates from the characteristic arrays
    {
        // For the comparison slot, when COMPARISONWEAPON is null, the multiplier stays at 1.
        float weaponStatMultiplier = 1.0f; //Stat multiplier for weapons. Idea is to make certain weapons easier/harder
        if (i < WEAPONS.Length)
            weaponStatMultiplier = WEAPONS[i].statMultiplier;
        else if (COMPARISONWEAPON != null) // Only scale comparisonWeapon by the same factor as the weapon being compared
            weaponStatMultiplier = COMPARISONWEAPON.statMultiplier;

        // All six stats are scaled by the same multiplier, so the capability derived from them
        // afterwards carries it too.
        DAMAGE[i] = CalculateCharacteristic(CharacteristicType.Damage, i) * weaponStatMultiplier;
        STABILITY[i] = CalculateCharacteristic(CharacteristicType.Stability, i) * weaponStatMultiplier;
        ACCURACY[i] = CalculateCharacteristic(CharacteristicType.Accuracy, i) * weaponStatMultiplier;
        CAPACITY[i] = CalculateCharacteristic(CharacteristicType.Capacity, i) * weaponStatMultiplier;
        OPERATIONSPEED[i] = CalculateCharacteristic(CharacteristicType.OperationSpeed, i) * weaponStatMultiplier;
        DAMAGEPERSECOND[i] = CalculateCharacteristic(CharacteristicType.DamagePerSecond, i) * weaponStatMultiplier;
    }

    //Calculate formula given the characteristic type.
    public virtual float CalculateCharacteristic(CharacteristicType characteristicType, int weaponID)
    {
        Weapon w = null;
        WeaponCharacteristics c = null;

        // Index WEAPONS.Length selects COMPARISONWEAPON, which must be set before this slot is
        // calculated.
        if (weaponID == WEAPONS.Length)
            w = COMPARISONWEAPON;
        else
            w = WEAPONS[weaponID];

        c = w.characteristics;

        Ammunition a = c.ammunition;

        // This momentum-like product feeds both the Damage and DamagePerSecond formulas.
        float energyCalc = c.muzzleVelocity * a.projectileWeight; //W = J/s (Work - energy dissapated by moving, and the work done, is also expressed as Muzzle Energy)

        float powderMass;
        float powderVelocity;
        float stabilizationTerm;
        float result;

        switch (characteristicType)
        {
            case CharacteristicType.Damage:
                // Damage scales with log10 of the diameter, so a diameter of 1 gives zero damage
                // and anything below 1 gives a negative value. Example: energy 1000, diameter 10
                // and bonus 1, with a MAXDAMAGE of 10, give 1000 × 1 × 1 / 1000 = 1.
                result = energyCalc * Mathf.Log(a.diameter, 10) * AMMUNITIONDAMAGEBONUS[weaponID] / (MAXDAMAGE * 100);
                break;
            // Bipod and grip do not stack; only the larger counts. Stock and suppressor bonuses
            // are added on top.
            case CharacteristicType.Stability:
                // Sum of stability bonuses
                float barrelStabilityBonus = Mathf.Max(BIPODSTABILITYBONUS[weaponID], GRIPSTABILITYBONUS[weaponID]) + STOCKSTABILITYBONUS[weaponID] + SUPPRESSORSTABILITYBONUS[weaponID];

                //Class stability bonus
                float classStabilityBonus = 0;

                WeaponType weaponType = w.weaponType;
                if (weaponType == WeaponType.Pistol)
                    classStabilityBonus = 0.1f;
                else if (weaponType == WeaponType.Rifle)
                    classStabilityBonus = 0.3f;
                else if (weaponType == WeaponType.Assault)
                    classStabilityBonus = 0.4f;

                // Adds the projectile's momentum to the constant times the charge mass. Dividing
                // by 1000 times the weapon weight then turns this into a recoil-like velocity.
                powderMass = (a.projectileWeight * c.muzzleVelocity) + (POWDERESCAPEVELOCITYCONSTANT * a.chargeMass); //Pg (Gunpowder velocity constant)
                powderVelocity = (powderMass) / (1000 * c.weight);

                //Stabilization Term
                stabilizationTerm = ((c.weight + HEAVYBARRELSTABILITYBONUS[weaponID]) * Mathf.Pow(powderVelocity, 2) / (2 * GRAVITATIONALCONSTANT));

                //f = 1 / (n * 12/L), where n is the R/min.
                result = 1 / (((stabilizationTerm) * 12) / (TRAININGSTABILITYBONUS[weaponID] + barrelStabilityBonus)) + classStabilityBonus;
                // Algebraically this is (training + barrel bonus) / (12 × stabilizationTerm), plus
                // the class bonus. If that bonus sum is 0 and the term is positive, the inner
                // division gives infinity, the reciprocal gives 0, and only the class bonus
                // remains.
                break;
            case CharacteristicType.Accuracy:
                float barrelLengthAccuracyBonus = 0;

                WeaponType weaponTypeAccuracy = w.weaponType;

                if (weaponTypeAccuracy == WeaponType.Pistol)
                    barrelLengthAccuracyBonus = 5;

                // Adds a flat 5 for pistols, the training, scope, ammo and laser bonuses, the raw
                // barrel length and the barrel-length bonus, subtracts the ammo-type penalty, and
                // divides the total by MAXACCURACY.
                result = ((barrelLengthAccuracyBonus) + TRAININGACCURACYBONUS[weaponID] + SCOPEACCURACYBONUS[weaponID] + AMMUNTIONACCURACYBONUS[weaponID] + LASERACCURACYBONUS[weaponID] - AMMUNITIONTYPEACCURACYPENALTY[weaponID] + (c.barrelLength) + BARRELLENGTHACCURACYBONUS[weaponID]) / MAXACCURACY;
                break;
            case CharacteristicType.Capacity:
                // A magazine attachment only helps when its capacity exceeds the base capacity.
                // After a reset NEWMAGAZINECAPACITY is 0, so the base capacity is used.
                result = Mathf.Max(NEWMAGAZINECAPACITY[weaponID], c.capacity) / MAXCAPACITY;
                break;
            case CharacteristicType.OperationSpeed:
                // Example: reload 2, sighting 0.5 and action 0.3 with all multipliers at 1 give
                // 0.56 / 2.8 = 0.2. A reload multiplier of 2 gives 0.56 / 1.8 ≈ 0.311. The
                // multipliers are kept at or above 1, so they can only shorten these times.
                result = 0.56f / ((c.reloadTime / RELOADSPEEDMULTIPLIER[weaponID]) + (c.sightingTime / SIGHTINGSPEEDMULTIPLIER[weaponID]) + (c.actionTime / ACTIONSPEEDMULTIPLIER[weaponID]));
                break;
            case CharacteristicType.DamagePerSecond:
                // Launcher and melee bonuses are added to the ammo energy term before the sum is
                // scaled by rounds per second (rpm / 60) and normalised by MAXDAMAGEPERSECOND ×
                // 100.
                result = (LAUNCHERDAMAGEBONUS[weaponID] + MELEEDAMAGEBONUS[weaponID] + (energyCalc * Mathf.Log(a.diameter, 10) * AMMUNITIONDAMAGEBONUS[weaponID])) * ((c.rpm / 60)) / (MAXDAMAGEPERSECOND * 100);
                break;
            default:
                result = 0;
                break;
        }

        return result;
    }

    //Copy stats from one array index to the other - for prototyping
    public static void CopyStatsValues(int weaponID)
    {
        // The one-argument form copies the weapon's slot into the comparison slot.
        CopyStatsValues(weaponID, false);
    }

    public static void CopyStatsValues(int weaponID, bool restoreStats)
    {
        // By default the weapon's slot is copied into the comparison slot at WEAPONS.Length;
        // restoreStats reverses the direction. Each array copied here must therefore have
        // WEAPONS.Length + 1 entries.
        int receiver = GlobalControl.WEAPONS.Length;
        int provider = weaponID;

        if (restoreStats)
        {
            if (debugDisplay)
                Debug.Log(" Restoring Stats from cache");
            receiver = weaponID;
            provider = GlobalControl.WEAPONS.Length;
        }

        // COMPARISONWEAPON becomes this weapon in both directions, so later calculations on the
        // comparison slot use this weapon's characteristics.
        COMPARISONWEAPON = GlobalControl.WEAPONS[weaponID];

        DAMAGE[receiver] = DAMAGE[provider];
        STABILITY[receiver] = STABILITY[provider];
        ACCURACY[receiver] = ACCURACY[provider];
        CAPACITY[receiver] = CAPACITY[provider];
        OPERATIONSPEED[receiver] = OPERATIONSPEED[provider];
        DAMAGEPERSECOND[receiver] = DAMAGEPERSECOND[provider];

        GRIPSTABILITYBONUS[receiver] = GRIPSTABILITYBONUS[provider];
        BIPODSTABILITYBONUS[receiver] = BIPODSTABILITYBONUS[provider];
        STOCKSTABILITYBONUS[receiver] = STOCKSTABILITYBONUS[provider];
        HEAVYBARRELSTABILITYBONUS[receiver] = HEAVYBARRELSTABILITYBONUS[provider];
        LAUNCHERDAMAGEBONUS[receiver] = LAUNCHERDAMAGEBONUS[provider];
        MELEEDAMAGEBONUS[receiver] = MELEEDAMAGEBONUS[provider];
        BARRELLENGTHACCURACYBONUS[receiver] = BARRELLENGTHACCURACYBONUS[provider];
        NEWMAGAZINECAPACITY[receiver] = NEWMAGAZINECAPACITY[provider];

        TRAININGACCURACYBONUS[receiver] = TRAININGACCURACYBONUS[provider];
        AMMUNTIONACCURACYBONUS[receiver] = AMMUNTIONACCURACYBONUS[provider];
        AMMUNITIONDAMAGEBONUS[receiver] = AMMUNITIONDAMAGEBONUS[provider];
        SUPPRESSORSTABILITYBONUS[receiver] = SUPPRESSORSTABILITYBONUS[provider];
        TRAININGSTABILITYBONUS[receiver] = TRAININGSTABILITYBONUS[provider];

        RELOADSPEEDMULTIPLIER[receiver] = RELOADSPEEDMULTIPLIER[provider];
        SIGHTINGSPEEDMULTIPLIER[receiver] = SIGHTINGSPEEDMULTIPLIER[provider];
        ACTIONSPEEDMULTIPLIER[receiver] = ACTIONSPEEDMULTIPLIER[provider];

        FLASHLIGHTACCURACYBONUS[receiver] = FLASHLIGHTACCURACYBONUS[provider];
        SCOPEACCURACYBONUS[receiver] = SCOPEACCURACYBONUS[provider];
        LASERACCURACYBONUS[receiver] = LASERACCURACYBONUS[provider];

        AMMUNITIONTYPEACCURACYPENALTY[receiver] = AMMUNITIONTYPEACCURACYPENALTY[provider]; ;
    }

    //Reset stats values preped to the next weapon
    public virtual void ResetStatsValues(int weaponID)
    {
        // Zeroes the stats and the additive bonuses, but sets the multiplicative terms to 1 so
        // they stay neutral. A speed multiplier of 0 would divide a time by zero and drive
        // OperationSpeed to 0, and a training stability of 0 with no other bonus would leave
        // Stability at just the class bonus.
        if (debugDisplay)
            Debug.Log("resetting Stats Values for " + weaponID);
        DAMAGE[weaponID] = 0;
        STABILITY[weaponID] = 0;
        ACCURACY[weaponID] = 0;
        CAPACITY[weaponID] = 0;
        OPERATIONSPEED[weaponID] = 0;
        DAMAGEPERSECOND[weaponID] = 0;

        GRIPSTABILITYBONUS[weaponID] = 0;
        BIPODSTABILITYBONUS[weaponID] = 0;
        STOCKSTABILITYBONUS[weaponID] = 0;
        HEAVYBARRELSTABILITYBONUS[weaponID] = 0;
        LAUNCHERDAMAGEBONUS[weaponID] = 0;
        MELEEDAMAGEBONUS[weaponID] = 0;
        BARRELLENGTHACCURACYBONUS[weaponID] = 0;
        NEWMAGAZINECAPACITY[weaponID] = 0;

        TRAININGACCURACYBONUS[weaponID] = 0;
        AMMUNTIONACCURACYBONUS[weaponID] = 0;
        AMMUNITIONDAMAGEBONUS[weaponID] = 1.0f;
        SUPPRESSORSTABILITYBONUS[weaponID] = 0;

        RELOADSPEEDMULTIPLIER[weaponID] = 1.0f;
        SIGHTINGSPEEDMULTIPLIER[weaponID] = 1.0f;
        ACTIONSPEEDMULTIPLIER[weaponID] = 1.0f;

        TRAININGSTABILITYBONUS[weaponID] = 1.0f;

        FLASHLIGHTACCURACYBONUS[weaponID] = 0;
        SCOPEACCURACYBONUS[weaponID] = 0;
        LASERACCURACYBONUS[weaponID] = 0;

        // Built-in stabiliser bonuses are reapplied after the reset, so a bare weapon still keeps
        // what its own frame provides.
        Weapon w = null;

        if (weaponID == WEAPONS.Length)
            w = COMPARISONWEAPON;
        else
            w = WEAPONS[weaponID];

        StabilizeMethod stability = w.characteristics.stabilizeMethod;
        if (stability == StabilizeMethod.Foregrip)
            GRIPSTABILITYBONUS[weaponID] = defaultGripStabilityBonus;
        else if (stability == StabilizeMethod.Stock)
            STOCKSTABILITYBONUS[weaponID] = defaultStockStabilityBonus;
        else if (stability == StabilizeMethod.Both)
        {
            STOCKSTABILITYBONUS[weaponID] = defaultStockStabilityBonus;
            GRIPSTABILITYBONUS[weaponID] = defaultGripStabilityBonus;
        }
    }

    //Gathers the previous equip config and leaves it here for getting pasted in the next gun
    public static void SaveExistingConfig(Weapon newWeapon)
    {
        // Looks for a saved "Config_" plus short-name file under the save prefix and falls back to
        // the weapon's defaultConfig. The result is parked in previousConfig, which
        // RecalculateStatsFromArrays uses once when asked to and then clears.
        string _weaponConfig = "Config_" + newWeapon.shortNameOfItem;
        if (File.Exists(StorageManager.GetSaveLocationPrefix() + _weaponConfig))
        {
            if (debugDisplay)
                Debug.Log(" Saving Previously Found Config called " + StorageManager.GetSaveLocationPrefix() + _weaponConfig);
            previousConfig = StorageManager.loadConfig(_weaponConfig);
        }
        else
        {
            if (debugDisplay)
                Debug.Log(" Saving Default Config");
            previousConfig = newWeapon.defaultConfig;
        }
    }

    //Reset weapon stats to hopefully faciliate certain loadouts
    public static void ResetLoanedWeaponStats(int weaponID)
    {
        // Resets the slot and empties the attachment and upgrade lists, so the rebuild adds no
        // attachments and applies only previousConfig. SaveExistingConfig therefore has to run
        // first for any config to be used.
        SELFREFERENCE.ResetStatsValues(weaponID);
        CURRENTATTACHMENTS = new UnityScript.Lang.Array();
        CURRENTUPGRADES = new UnityScript.Lang.Array();
        SELFREFERENCE.RecalculateStatsFromArrays(weaponID, true);
    }

    /// <summary>
    /// The one-argument form rebuilds from the storage manager's current config instead of
    /// previousConfig.
    /// </summary>
    public virtual void RecalculateStatsFromArrays(int weaponID)
    {
        RecalculateStatsFromArrays(weaponID, false);
    }

    //Recreate the stats from all saved attachments, including the drag-and-drop objects and the upgrades.
    public virtual void RecalculateStatsFromArrays(int weaponID, bool usePreviousConfig)
    {
        if (debugDisplay)
            Debug.Log("repopulating from arrays with weaponID : " + weaponID);

        // The reset has to come first, because each step after it writes into the slot:
        // attachments set bonuses, then config values overwrite the ammo and speed terms, and only
        // then are the stats computed once.
        ResetStatsValues(weaponID);

        Attachment att = null;
        foreach (object att_loopVariable in CURRENTATTACHMENTS)
        {
            att = ((Attachment)(att_loopVariable));
            // Passing false defers recalculation so that a whole list of attachments costs one
            // CalculateWeaponStats call.
            AddAttachmentBonus(att, weaponID, false);
        }

        StorageManager.WeaponConfig _weaponConfig = null;

        if (usePreviousConfig)
            _weaponConfig = previousConfig;
        else
            _weaponConfig = storageManager.weaponConfig;

        // The storageManager test uses Unity's object-to-bool conversion, so a destroyed manager
        // also skips the config.
        if (storageManager && _weaponConfig != null)
        {
            // Config values replace the reset defaults outright rather than multiplying them; for
            // example, a saved reloadSpeedMultiplier of 1.5 simply becomes the multiplier.
            AMMUNITIONDAMAGEBONUS[weaponID] = GetAmmoTypeByName(_weaponConfig.ammunitionUpgrade).adjustmentAmount;
            RELOADSPEEDMULTIPLIER[weaponID] = _weaponConfig.reloadSpeedMultiplier;
            SIGHTINGSPEEDMULTIPLIER[weaponID] = _weaponConfig.sightingSpeedMultiplier;
            ACTIONSPEEDMULTIPLIER[weaponID] = _weaponConfig.actionSpeedMultiplier;
            TRAININGACCURACYBONUS[weaponID] = _weaponConfig.accuracyMultiplier;
            TRAININGSTABILITYBONUS[weaponID] = _weaponConfig.holdBreathMultiplier;
        }
        else if (debugDisplay)
            Debug.Log(" No Config To reset from");

        // Clearing previousConfig here means a stashed config is applied once and not on later
        // rebuilds.
        if (usePreviousConfig)
            previousConfig = null;

        CalculateWeaponStats(weaponID);
    }

    /// <summary>
    /// The two-argument form recalculates the stats immediately after adding the bonus.
    /// </summary>
    public virtual void AddAttachmentBonus(Attachment attachment, int weaponID)
    {
        AddAttachmentBonus(attachment, weaponID, true);
    }

    public virtual void AddAttachmentBonus(Attachment attachment, int weaponID, bool calculateAfter)
    {
        Weapon w = null;

        if (weaponID == WEAPONS.Length)
            w = COMPARISONWEAPON;
        else
            w = WEAPONS[weaponID];

        // The primary attachment type is put first in the list of types, ahead of the additional
        // types, so a single loop handles both.
        UnityScript.Lang.Array typeArray = ((UnityScript.Lang.Array)(attachment.additionalTypes));
        typeArray.Unshift(attachment.attachmentType);
        AttachmentType[] attachmentTypes = ((AttachmentType[])(typeArray.ToBuiltin(typeof(AttachmentType))));

        for (int j = 0; j < attachmentTypes.Length; j++)
        {
            AttachmentType attType = attachmentTypes[j];

            // Each type assigns its bonus rather than adding to it, so two scopes on one weapon
            // leave only the last one's value.
            if (attType == AttachmentType.SniperScope || attType == AttachmentType.Scope || attType == AttachmentType.ReflexScope)
                SCOPEACCURACYBONUS[weaponID] = 5 + (Mathf.Clamp(attachment.magnification * 3, 0, 50));
            else if (attType == AttachmentType.Flashlight)
                FLASHLIGHTACCURACYBONUS[weaponID] = defaultFlashLightAccuracyBonus;
            else if (attType == AttachmentType.Laser)
                LASERACCURACYBONUS[weaponID] = defaultLaserAccuracyBonus;
            else if (attType == AttachmentType.Bipod)
                BIPODSTABILITYBONUS[weaponID] = defaultBipodStabilityBonus;
            else if (attType == AttachmentType.Grip)
                GRIPSTABILITYBONUS[weaponID] = defaultGripStabilityBonus;
            else if (attType == AttachmentType.Stock)
                STOCKSTABILITYBONUS[weaponID] = defaultStockStabilityBonus;
            else if (attType == AttachmentType.Suppressor)
                SUPPRESSORSTABILITYBONUS[weaponID] = defaultSuppressorStabilityBonus;
            else if (attType == AttachmentType.Magazine)
            {
                // A Native magazine adds its magnification to the base capacity; any other
                // magazine replaces it. With a base of 15 and a magnification of 10, Native gives
                // 25. The other gives 10, which the Capacity formula's max then turns back into
                // 15.
                if (attachment.additionalTypes[0] == AttachmentType.Native)
                    NEWMAGAZINECAPACITY[weaponID] = w.characteristics.capacity + attachment.magnification;
                else
                    NEWMAGAZINECAPACITY[weaponID] = attachment.magnification;
            }
            else if (attType == AttachmentType.Launcher)
                LAUNCHERDAMAGEBONUS[weaponID] = defaultLauncherDamageBonus;
            else if (attType == AttachmentType.Bayonet)
                MELEEDAMAGEBONUS[weaponID] = defaultBayonetDamageBonus;
        }

        // With false, the caller is expected to run CalculateWeaponStats later, as
        // RecalculateStatsFromArrays does.
        if (calculateAfter)
            CalculateWeaponStats(weaponID);
    }

    /// <summary>
    /// The two-argument form forwards to the three-argument overload with true as the last
    /// argument.
    /// </summary>
    public virtual void AddAttributeBonus(AttributeUpgrade attributeUpgrade, int weaponID)
    {
        AddAttributeBonus(attributeUpgrade, weaponID, true);
    }
}
