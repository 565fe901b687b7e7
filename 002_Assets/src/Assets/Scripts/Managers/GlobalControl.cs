/*
 * Acts as the persistent game controller. Awake caches sibling components and builds the product
 * lookup keyed by product ID, and only the copy in the "Init" scene goes on to set locale, frame
 * rate and the loading GUI. Start, in that scene only, chooses a render quality, sorts weapons by
 * price, builds the name-keyed transaction table, then loads "Menu" through the LoadLevel
 * coroutine. Achievement counters live in fields mirrored to ObscuredPrefs, with UpdateAchievement
 * turning them into percentages. Asset bundles arrive through the Retrieved callbacks into fields
 * that LoadGunMesh reads and the Unload methods release.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using JSON = JsonFx.Json.JsonReader;

#pragma warning disable 109
#pragma warning disable 114
#pragma warning disable 219
#pragma warning disable 168

public partial class GlobalControl : MonoBehaviour
{
    /// <summary>
    /// Requires productID to map to a Weapon in productList, which BuildProductTable fills; for any
    /// other entry the as-cast gives null and reading weaponID throws.
    /// </summary>
    public virtual int GetWeaponIdForProductId(int productID)
    {
        return (productList[(object)productID] as Weapon).weaponID;
    }
    /// <summary>
    /// Indexes WEAPONS by position, so weaponId must be a valid index into that array, not a
    /// product ID; an out-of-range value throws IndexOutOfRangeException.
    /// </summary>
    public virtual int GetProductIdForWeaponId(int weaponId)
    {
        return WEAPONS[weaponId].productID;
    }
    public virtual TransactionItem GetTransactionItem(StoreItem storeItem)
    {
        return GetTransactionItem(storeItem.shortNameOfItem);
    }
    /// <summary>
    /// Tries two upper-cased keys: the name alone, then productNameModifier prefixed to it.
    /// BuildTransactionTable stores every key with the prefix, so the first lookup only hits when
    /// the caller already passed a prefixed name. Example: modifier "pre" and name "ak" try "AK"
    /// and then "PREAK". Returns null when neither key is in the table.
    /// </summary>
    public virtual TransactionItem GetTransactionItem(string name)
    {
        if (debugDisplay)
            MonoBehaviour.print(" Fetching " + name + " item with converted id " + name.ToUpper());
        TransactionItem transactionItem = null;
        // A missing key makes the Hashtable indexer return null; values that are not already
        // TransactionItem go through RuntimeServices.Coerce before the cast.
        object storedItem = transactionTable[(object)name.ToUpper()];
        if (!(storedItem is TransactionItem))
            storedItem = RuntimeServices.Coerce(storedItem, typeof(TransactionItem));
        transactionItem = (TransactionItem)storedItem;
        if (transactionItem != null)
            return transactionItem;
        if (debugDisplay)
            Debug.LogWarning(" No Item found without prefix, trying again modified with " + productNameModifier);
        object prefixedItem = transactionTable[productNameModifier.ToUpper() + name.ToUpper()];
        if (!(prefixedItem is TransactionItem))
            prefixedItem = RuntimeServices.Coerce(prefixedItem, typeof(TransactionItem));
        transactionItem = (TransactionItem)prefixedItem;
        if (transactionItem != null)
            return transactionItem;
        if (debugDisplay)
            Debug.LogWarning(" still no luck on id " + name + " using modified id " + productNameModifier.ToUpper() + name.ToUpper());
        return null;
    }
    /// <summary>
    /// Unity's overloaded == also treats a destroyed object as null, so the cached instance is
    /// looked up again after it is destroyed. Returns null when no GlobalControl exists in the
    /// loaded scenes.
    /// </summary>
    public static  GlobalControl GetInstance()
    {
        if ((((Object)_instance) == ((Object)null)))
            _instance = ((GlobalControl)(Object)GameObject.FindObjectOfType(typeof(GlobalControl)));
        return _instance;
    }
    public virtual void Awake()
    {
        // Resets time scale so a scaled or paused value left by an earlier scene does not carry
        // into this one.
        Time.timeScale = 1f;
        storageManager = (StorageManager)gameObject.GetComponent(typeof(StorageManager));
        // Needs a scene object named "UI-Master" carrying MenuInterface; if Find returns null,
        // GetComponent throws and the rest of Awake does not run.
        menuInterface = (MenuInterface)GameObject.Find("UI-Master").GetComponent(typeof(MenuInterface));
        SELFREFERENCE = this;
        // BuildNewArrayIds and BuildProductTable run in every scene, before the Init check below,
        // so the lookups are ready even in copies that return early.
        BuildNewArrayIds();
        BuildProductTable();
        // Only the copy in the "Init" scene continues; it alone becomes persistent through
        // DontDestroyOnLoad and does the one-time setup below.
        if (!((Application.loadedLevelName == "Init")))
            {
                return;
            }
        // Converting the value to its enum and calling ToString gives the enum member name, e.g.
        // SystemLanguage.English becomes "English".
        USER_LOCALE = System.Enum.ToObject(typeof(SystemLanguage), Application.systemLanguage).ToString();
        if (debugDisplay)
            Debug.Log("User Locale: " + USER_LOCALE);
        gameObject.AddComponent(typeof(PushNotificationsAndroid));
        DontDestroyOnLoad(transform.gameObject);
        Application.targetFrameRate = 60;
        CURRENTGAMEMODE = GameMode.Init;
        InitLoadingGUI();
        Server.Init();
        // Needs a child named "DebugText"; the on-screen text is visible only when debugDisplay is
        // set, and DebugAdd and DebugClear write to it.
        debugGUIText = (GUIText)transform.Find("DebugText").GetComponent(typeof(GUIText));
        ((Component)((GUIText)debugGUIText)).gameObject.SetActive(debugDisplay);
    }
    public virtual void TestCallback(AssetBundle newBundle)
    {
        Debug.Log("Does this bundle contains something? " + newBundle.Contains("Case_Pistol_Foam_M1911"));
    }
    public virtual IEnumerator Start()
    {
        // Mirrors the Awake check, so copies outside "Init" skip all startup work.
        if (!((Application.loadedLevelName == "Init")))
            {
                yield break;
            }
        AssignAdditionalInfo();
        STORAGEPREFIX_EDITOR = Application.dataPath + "/StoredData/";
        STORAGEPREFIX_DEVICE = Application.persistentDataPath + "/";
        int systemMemory = SystemInfo.systemMemorySize;
        if (debugDisplay)
            MonoBehaviour.print(" GPU device name is " + SystemInfo.graphicsDeviceName);
        // Picks a default quality only when no saved "RENDERQUALITY" key exists. Memory of 0 or
        // below gives 3; otherwise it drops to 1 for fewer than 2 processors or under 600 MB, and
        // keeps the current field value otherwise. Examples: 512 MB with 4 cores gives 1, 2048 MB
        // with 1 core gives 1, 2048 MB with 4 cores leaves it unchanged.
        if (!(PlayerPrefs.HasKey("RENDERQUALITY")))
            {
                if ((systemMemory <= 0))
                    {
                        RENDERQUALITY = 3;
                    }
                else
                    {
                        if ((SystemInfo.processorCount < 2))
                            {
                                RENDERQUALITY = 1;
                            }
                        if ((systemMemory < 600))
                            {
                                RENDERQUALITY = 1;
                            }
                    }
            }
        // Set whether or not a preference was saved; a reported size of 0 or below does not count
        // as low memory.
        if ((systemMemory < 600) && (systemMemory > 0))
            {
                LOWMEMORYDEVICE = true;
            }
        MonoBehaviour.print("Device Hardware Detection - Processor Count: " + SystemInfo.processorCount);
        MonoBehaviour.print("Device Hardware Detection - Available RAM: " + systemMemory);
        AssignPreferences();
        if (debugDisplay)
            MonoBehaviour.print(StorageManager.GetSaveLocationPrefix() + "Player");
        if ((!(System.IO.File.Exists(StorageManager.GetSaveLocationPrefix() + "Player")) && debugDisplay))
            {
                MonoBehaviour.print("No player found, clearing local data. ");
            }
        if (debugDisplay)
            MonoBehaviour.print(" Sorting Weapon prices");
        // SortArrayByPrice takes a UnityScript Array, so the weapons are wrapped, sorted and
        // turned back into a Weapon[] with ToBuiltin.
        UnityScript.Lang.Array weaponsArray = (UnityScript.Lang.Array)(System.Array)AVAILABLEWEAPONS;
        weaponsArray = menuInterface.SortArrayByPrice(weaponsArray);
        AVAILABLEWEAPONS = (Weapon[])weaponsArray.ToBuiltin(typeof(Weapon));
        if (debugDisplay)
            MonoBehaviour.print(" Init Base Prices");
        InitBaseItemPrices();
        // Must run before any GetTransactionItem call, which reads the table built here.
        BuildTransactionTable();
        if (debugDisplay)
            Debug.Log("restricting Weapons");
        // Assigned without any platform check.
        RESTRICTEDWEAPONS = EXCLUSIVEWEAPONSIOS;
        if (debugDisplay)
            MonoBehaviour.print("Loading Menu");
        // The mode is switched before loading so code running during the menu load sees
        // GameMode.Menu.
        CURRENTGAMEMODE = GameMode.Menu;
        yield return StartCoroutine(LoadLevel("Menu"));
        // Waits for the load coroutine and the menu's fade time, so UpdateTotalPurchases runs only
        // once the menu is up.
        yield return new WaitForSeconds(MenuInterface.selfReference.GetLoadFadeTime());
        UpdateTotalPurchases();
    }
    public virtual void InitGameCircle()
    {

    }

    public virtual void serviceNotReadyHandler(string error)
    {

    }

    public virtual void serviceReadyHandler()
    {
        // Called when the achievement service reports ready.
        isGameCircleServiceReady = true;
    }

    /// <summary>
    /// Restores the achieved flags and running counters; the counter keys are the same ones
    /// UpdateAchievement and SetAchievementProgress write.
    /// </summary>
    public virtual void InitialiseAchievements()
    {
        ZombieAmmoAchieved = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ZombieAmmoAchieved");
        RangeScoreAchieved = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("RangeScoreAchieved");
        BoomHeadshotAchieved = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BoomHeadshotAchieved");
        ArrowToTheKneeAchieved = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("ArrowToTheKneeAchieved");
        AlliedWeaponAchieved = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AlliedWeaponAchieved");
        pointsEarnedInRange = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("RangeScore");
        headShotsEarned = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("BoomHeadshot");
        legsShotOff = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("ArrowToTheKnee");
    }

    /// <summary>
    /// Increments of 0 or below are ignored. Counter achievements add the increment and save it
    /// even after being achieved, but report progress only while not yet achieved. "ZombieAmmo" and
    /// "AlliedWeapon" report 100 once, while unachieved. Unknown ids change nothing and send
    /// nothing.
    /// </summary>
    public virtual void UpdateAchievement(string id, int increment)
    {
        if (increment <= 0) return;
		bool possibleSucceed = false;
		bool sendATMTC = false;
        float progress = 0;
        float progressNeeded;
        progressNeeded = default(float);
        float progressAchieved;
        progressAchieved = default(float);

        switch (id)
        {
            case "ZombieAmmo":
                if (!ZombieAmmoAchieved)
                    sendATMTC = true;
                break;

            case "RangeScore":
                pointsEarnedInRange += increment;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("RangeScore", pointsEarnedInRange);
                if (!RangeScoreAchieved)
                {
                    progressNeeded = pointsNeeded;
                    progressAchieved = pointsEarnedInRange;
                    possibleSucceed = true;
                }
                break;

            case "BoomHeadshot":
                headShotsEarned += increment;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("BoomHeadshot", headShotsEarned);
                if (!BoomHeadshotAchieved)
                {
                    progressNeeded = headShotsNeeded;
                    progressAchieved = headShotsEarned;
                    possibleSucceed = true;
                }
                break;

            case "ArrowToTheKnee":
                legsShotOff += increment;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("ArrowToTheKnee", legsShotOff);
                if (!ArrowToTheKneeAchieved)
                {
                    progressNeeded = legsNeeded;
                    progressAchieved = legsShotOff;
                    possibleSucceed = true;
                }
                break;

            case "AlliedWeapon":
                if (!AlliedWeaponAchieved)
                    sendATMTC = true;
                break;
        }


        // Counter progress is the earned-to-needed ratio clamped to 0..1, as a percentage.
        // Example: pointsNeeded 1000, 250 earned before and an increment of 250 give 500/1000, so
        // 50; earning past the target stays at 100.
        if (possibleSucceed || sendATMTC)
        {
            if (possibleSucceed)
                progress = Mathf.Clamp(progressAchieved / progressNeeded, 0, 1) * 100;
            else
                progress = 100;

            SendAchievement(id, progress);

        }

    }

    /// <summary>
    /// Reverses UpdateAchievement's percentage into a raw count and overwrites the stored counter
    /// rather than adding. Example: progress 40 with headShotsNeeded 50 stores 20. Ids other than
    /// the three counters are ignored.
    /// </summary>
    public virtual void SetAchievementProgress(string id, float progress)
    {
        Debug.Log(" Setting progress of " + id + ": to " + progress);

        switch (id)
        {
            case "RangeScore":
                pointsEarnedInRange = progress * pointsNeeded / 100;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("RangeScore", pointsEarnedInRange);
                break;

            case "BoomHeadshot":
                headShotsEarned = progress * headShotsNeeded / 100;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("BoomHeadshot", headShotsEarned);
                break;

            case "ArrowToTheKnee":
                legsShotOff = progress * legsNeeded / 100;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("ArrowToTheKnee", legsShotOff);
                break;

        }
    }

    public virtual IEnumerator UpdateRangeAchievements()
    {
        // The counters are copied before any yield, so the values sent are those at the moment the
        // coroutine started even if play changes them during the waits.
        int points = pointsThisRange;
        int legs = legsShotOffThisRange;
        int heads = headShotsThisRange;

        UpdateAchievement("RangeScore", points);
        //points
        yield return new WaitForSeconds(1.5f);
        UpdateAchievement("ArrowToTheKnee", legs);
        //legs
        yield return new WaitForSeconds(1.5f);
        UpdateAchievement("BoomHeadshot", heads);
        //heads

    }

    public virtual void SendAchievement(string id, float progress)
    {

    }

    public virtual void updateAchievementSucceeded(string id, int progress)
    {
		// Only a full 100 marks an achievement done; the flag is saved so later UpdateAchievement
		// calls stop reporting it.
		if (progress < 100) return;

        switch (id)
        {
            case "ZombieAmmo":
                ZombieAmmoAchieved = true;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ZombieAmmoAchieved", true);
                break;

            case "RangeScore":
                RangeScoreAchieved = true;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("RangeScoreAchieved", true);
                break;

            case "BoomHeadshot":
                BoomHeadshotAchieved = true;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BoomHeadshotAchieved", true);
                break;

            case "ArrowToTheKnee":
                ArrowToTheKneeAchieved = true;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ArrowToTheKneeAchieved", true);
                break;
            case "AlliedWeapon":
                AlliedWeaponAchieved = true;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("AlliedWeaponAchieved", true);
                break;

            default:
                Debug.LogWarning(" GameCircle Achievment id not recognised " + id);
                break;


        }
    }

    public virtual void updateAchievementFailed(string id, string error)
    {
        Debug.LogWarning(" GameCircle Achievment didn't sync :( " + error);
    }

    public virtual void RequestAchievementsFailed(string error)
    {
        Debug.Log("Failed to pull achievement list. Error: " + error);

    }



    public virtual void AssignAdditionalInfo()
    {
        Weapon sWeapon;
        // Hands each ADDITIONALMATERIALINFO entry to the weapon that FetchWeapon returns for its
        // weaponName.
        foreach (AdditionalMaterialInfo info_loopVariable in ADDITIONALMATERIALINFO)
        {
            sWeapon = FetchWeapon(info_loopVariable.weaponName);
            sWeapon.materialInfo = info_loopVariable;
        }
    }

    /// <summary>
    /// Counts only items with a price above 0 whose "IP" + productShortName flag is set. Example:
    /// one owned free item and one owned paid item give 1.
    /// </summary>
    public virtual int GetTotalPurchases()
    {
        int purchases = 0;
        foreach (TransactionItem item_loopVariable in transactionItems)
        {
            if ((item_loopVariable.productPrice <= 0)) continue;
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("IP" + item_loopVariable.productShortName))
            {
                purchases++;
            }
        }
        return purchases;
    }

    public virtual void UpdateTotalPurchases()
    {
        int purchases = GetTotalPurchases();
        // A single paid purchase is enough to remove ads; the bool test skips the call when no
        // AdManager instance exists.
        if ((purchases > 0) && (bool)AdManager.instance)
        {
            AdManager.instance.DestroyAds();
        }
    }

    /// <summary>
    /// A non-empty NEWPACKWEAPONS array is left as it is. A null or empty one is rebuilt from the
    /// product IDs of PackHandler's latest pack weapons, in the order they are returned.
    /// </summary>
    public virtual void BuildNewArrayIds()
    {
        if (!RuntimeServices.EqualityOperator((object)NEWPACKWEAPONS, null) && (NEWPACKWEAPONS.Length > 0)) {
            MonoBehaviour.print(" Manual New weapons set, " + NEWPACKWEAPONS.Length + " items");
            return;
        }

	    Weapon[] newArrivals = PackHandler.GetLatestPackWeapons();
	    NEWPACKWEAPONS = new int[newArrivals.Length];
	    int i = 0;
	    foreach (Weapon newArrival_loopVariable in newArrivals)
	    {
	        NEWPACKWEAPONS[i] = newArrival_loopVariable.productID;
	        i++;
	    }
    }

    /// <summary>
    /// Hashtable.Add throws ArgumentException on a repeated key, so product IDs must be unique
    /// across every category array. Attachments with productID 9999 are skipped, so any number of
    /// them can share that value. SetRequiredAttachmentArrays runs only after the table is
    /// complete.
    /// </summary>
    public virtual void BuildProductTable()
    {
        int i = 0;
        productList = new Hashtable();
        for (i=0;(i < WEAPONS.Length);i++)
        {
            productList.Add((object)WEAPONS[i].productID, (object)WEAPONS[i]);
        }
        for (i=0;(i < WEAPONCOLLECTIONS.Length);i++)
        {
            productList.Add((object)WEAPONCOLLECTIONS[i].productID, (object)WEAPONCOLLECTIONS[i]);
        }
        for (i=0;(i < ATTACHMENTS.Length);i++)
        {
            if (ATTACHMENTS[i].productID == 9999)
                continue;
            productList.Add((object)ATTACHMENTS[i].productID, (object)ATTACHMENTS[i]);
        }
        for (i=0;(i < NATIVEMAGAZINES.Length);i++)
        {
            productList.Add((object)NATIVEMAGAZINES[i].productID, (object)NATIVEMAGAZINES[i]);
        }
        for (i=0;(i < BARRELEXTENSIONS.Length);i++)
        {
            productList.Add((object)BARRELEXTENSIONS[i].productID, (object)BARRELEXTENSIONS[i]);
        }
        for (i=0;(i < UPGRADEATTACHMENTS.Length);i++)
        {
            productList.Add((object)UPGRADEATTACHMENTS[i].productID, (object)UPGRADEATTACHMENTS[i]);
        }
        for (i=0;(i < ATTRIBUTEUPGRADES.Length);i++)
        {
            productList.Add((object)ATTRIBUTEUPGRADES[i].productID, (object)ATTRIBUTEUPGRADES[i]);
        }
        for (i=0;(i < CAMOUFLAGES.Length);i++)
        {
            productList.Add((object)CAMOUFLAGES[i].productID, (object)CAMOUFLAGES[i]);
        }
        productList.Add((object)attributeUpgrade_StandardAmmo.productID, (object)attributeUpgrade_StandardAmmo);
        ItemOwnership.SetRequiredAttachmentArrays();
    }

    public virtual void BuildCamoTable()
    {
        // Keyed by camoGunName; two settings with the same name make Add throw.
        camouflagesettingsTable = new Hashtable();
        foreach (CamouflageSetting setting_loopVariable in CAMOUFLAGESETTINGS)
        {
            camouflagesettingsTable.Add((object)setting_loopVariable.camoGunName, (object)setting_loopVariable);
        }
    }

    public static  string GetProductNameModifier()
    {
	    return productNameModifier;
    }

    /// <summary>
    /// Clears and rebuilds the table on every call. Each key is the upper-cased modifier plus the
    /// upper-cased short name, and two items with the same short name make Add throw.
    /// </summary>
    public virtual void BuildTransactionTable()
    {
        transactionTable = new Hashtable();
        foreach (TransactionItem item_loopVariable in transactionItems)
        {
            transactionTable.Add(productNameModifier.ToUpper() + item_loopVariable.productShortName.ToUpper(), item_loopVariable);
            if (debugDisplay)
                MonoBehaviour.print(" Storing item with key " + productNameModifier.ToUpper() + item_loopVariable.productShortName.ToUpper());
        }
    }

    public static  void DebugShow(string debugText)
    {
        if (!(debugDisplay) || !((bool)debugGUIText))
            {
                return;
            }
    }

    /// <summary>
    /// Appends a line to the on-screen debug text and the console, only when debugDisplay is set;
    /// needs debugGUIText from the Init-scene Awake.
    /// </summary>
    public static  void DebugAdd(string debugText)
    {
        if (!(debugDisplay))
            {
                return;
            }
        debugGUIText.text = debugGUIText.text + "\n" + debugText;
        MonoBehaviour.print(debugText);
    }

    public static  void DebugClear()
    {
        if (!(debugDisplay))
            {
                return;
            }
        debugGUIText.text = string.Empty;
    }

    /// <summary>
    /// Looks the loading elements up by absolute hierarchy path. A missing object makes a later
    /// GetComponent throw; the catch then sets loadingStub to null, which LoadLevel checks so it
    /// skips every fade step.
    /// </summary>
    public virtual void InitLoadingGUI()
    {
		try {
		
			loadingCam = GameObject.Find("/_GlobalControl/_LoadingCamera");
		    loadingStub = GameObject.Find("/_GlobalControl/_LoadingCamera/GUI_LoadingStub");
		    loadingStubBtn = (UIButton)loadingStub.GetComponent(typeof(UIButton));
		    loadingBackground = (UIButton)GameObject.Find("/_GlobalControl/_LoadingCamera/GUI_Splash").GetComponent(typeof(UIButton));
		    loadingLogo = (UIButton)loadingCam.transform.Find("GC3_Logo").GetComponent(typeof(UIButton));
		} catch (System.Exception)
		{
			if (debugDisplay)
        		MonoBehaviour.print("GlobalControl.InitLoadingGUI(): Couldn't find loading elements");
			loadingStub = null;
			return;
		}

        loadingStub.SetActive(false);
        ((Component)((UIButton)loadingBackground)).gameObject.SetActive(false);
        loadingCam.SetActive(false);
    }

    /// <summary>
    /// Runs one load at a time: a call made while isLoading is set exits at once. The coroutine
    /// goes on across scene loads on the persistent Init copy.
    /// </summary>
    public virtual IEnumerator LoadLevel(string levelName)
    {
        if (isLoading)
            {
                yield break;
            }
        isLoading = true;
        float presentTime;
        float startTime;
        float endTime;
        float animTime;
        // Fade-in uses elapsed seconds directly as alpha, so it lasts about one second while
        // volume falls. Example: at 0.25 s alpha is 0.25 and volume 0.75. The last step can
        // overshoot, so both values are set exactly afterwards.
        if ((bool)loadingStub)
            {
                loadingCam.SetActive(true);
                loadingStub.SetActive(true);
                loadingStubBtn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                ((UIButton)loadingBackground).gameObject.SetActive(true);
                ((SpriteRoot)loadingBackground).SetColor(new Color(1f, 1f, 1f, 0f));
                presentTime = 0;
                startTime = Time.time;
                endTime = Time.time + 1;
                animTime = 1;
                while (presentTime < 1)
                    {
                        presentTime = (Time.time - startTime);
                        ((SpriteRoot)loadingBackground).SetColor(new Color(1f, 1f, 1f, presentTime));
                        AudioListener.volume = (1 - presentTime);
                        yield return null;
                    }
                AudioListener.volume = 0f;
                ((SpriteRoot)loadingBackground).SetColor(new Color(1f, 1f, 1f, 1f));
                // Destroys the outgoing scene's LocalControl object before the switch.
                if ((bool)GameObject.FindWithTag("LocalControl"))
                    {
                        Object.Destroy(GameObject.FindWithTag("LocalControl"));
                    }
                yield return null;
            }
        // Loading an empty scene first lets the old scene's objects go before UnloadUnusedAssets
        // and GC.Collect run, so the old and new scenes are not held in memory together.
        Application.LoadLevel("EmptyScene");
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Application.LoadLevel(levelName);
        // The new scene's GUI is initialised before LoadInfo and BeginGame run.
        yield return StartCoroutine(MenuInterface.selfReference.InitEZGUI());
        LoadInfo();
        StartCoroutine(menuInterface.BeginGame());
        // After two frames and a 0.3 s pause, the overlay fades out over 0.5 s as alpha = 1 -
        // elapsed/0.5. Volume is set to the elapsed seconds, so at 0.25 s alpha is 0.5 and volume
        // 0.25; it is then set to 1 when the loop ends.
        if ((bool)loadingStub)
            {
                yield return null;
                yield return null;
                loadingStubBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                yield return new WaitForSeconds(0.3f);
                presentTime = 0;
                startTime = Time.time;
                animTime = 0.5f;
                endTime = Time.time + animTime;
                while (presentTime < animTime)
                    {
                        presentTime = (Time.time - startTime);
                        ((SpriteRoot)loadingLogo).SetColor(new Color(1f, 1f, 1f, (1f - (presentTime / (animTime)))));
                        ((SpriteRoot)loadingBackground).SetColor(new Color(1f, 1f, 1f, (1f - (presentTime / (animTime)))));
                        AudioListener.volume = (presentTime);
                        yield return null;
                    }
                AudioListener.volume = 1f;
                ((Component)((UIButton)loadingBackground)).gameObject.SetActive(false);
                loadingStub.SetActive(false);
                loadingCam.SetActive(false);
            }
        isLoading = false;
        if (debugDisplay)
            MonoBehaviour.print(" Loading finished");
    }

    /// <summary>
    /// Sets the game mode, then starts the coroutine without waiting for it.
    /// </summary>
    public virtual void LoadLevel(string levelName, GameMode gameMode)
    {
        SetGameMode(gameMode);
        StartCoroutine(LoadLevel(levelName));
    }

    /// <summary>
    /// A null or destroyed bundle is logged and ignored. A bundle containing "VersionInfo" becomes
    /// commonBundle, and any other becomes weaponBundle, replacing the previous reference.
    /// </summary>
    public virtual void BundleRetrieved(AssetBundle bundle)
    {
        if ((!(bundle)))
        {
            Debug.LogWarning(" Null Bundle returned Returning without loading");
            return;
        }
        if (bundle.Contains("VersionInfo"))
        {
            commonBundle = bundle;
        }
        else
        {
            weaponBundle = bundle;
        }
    }

    public virtual void TextureBundleRetrieved(AssetBundle bundle)
    {
        if ((!(bundle)))
        {
            Debug.LogWarning(" Null Bundle returned Returning without loading");
            return;
        }
        // Stores the bundle, then shows the download-complete screen.
        textureBundle = bundle;
        StartCoroutine(MenuInterface.selfReference.ShowDownloadComplete());
    }

    public virtual void CaseBundleRetrieved(AssetBundle bundle)
    {
        if ((!(bundle)))
        {
            Debug.LogWarning(" Null Bundle returned Returning without loading");
            return;
        }
        caseWeaponBundle = bundle;
    }

    /// <summary>
    /// Unload(false) frees the bundle but keeps assets already loaded from it. The field and the
    /// saved "StoreWeaponBundle" string are cleared even when no bundle was loaded.
    /// </summary>
    public virtual void UnloadStoreWeaponBundle()
    {
        if ((bool)weaponBundle)
        {

            weaponBundle.Unload(false);

        }
        else
        {
            Debug.Log(" No Bundle Loaded");
        }
        weaponBundle = null;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("StoreWeaponBundle", string.Empty);
    }

    public virtual void UnloadCaseWeaponBundle()
    {
        if ((bool)caseWeaponBundle)
        {
            caseWeaponBundle.Unload(false);
        }
        else
        {
            Debug.Log(" No Case Bundle Loaded");
        }
        caseWeaponBundle = null;
    }

    public virtual void UnloadTextureBundle()
    {
        if ((bool)textureBundle)
        {
            textureBundle.Unload(false);
        }
        else
        {
            Debug.Log(" No Bundle Loaded");
        }
        textureBundle = null;
    }

    public virtual void UnloadRangeTextureBundle()
    {
        if ((bool)rangeTextureBundle)
        {
            rangeTextureBundle.Unload(false);
        }
        else
        {
            Debug.Log(" No Range texture Bundle Loaded");
        }
        rangeTextureBundle = null;
    }

    public virtual void RangeTextureBundleRetrieved(AssetBundle bundle)
    {
        // Stored without the null check the other callbacks make.
        rangeTextureBundle = bundle;

    }
    /// <summary>
    /// Loads the model from the editor DevResources path when the bundle override is on, and from
    /// weaponBundle otherwise. The bundle path needs weaponBundle already set through
    /// BundleRetrieved. Returns null when no model loads. Alternate weapons take their animation
    /// folder from their source weapon's short name.
    /// </summary>
    public virtual GameObject LoadGunMesh(Weapon weaponToLoad)
    {
        GameObject newGun = null;
        GameObject loadedGun = null;
        if (GetBundleOverrideSetting())
        {
            loadedGun = (GameObject)Resources.LoadAssetAtPath("Assets/DevResources/" + weaponToLoad.packPath + "/" + weaponToLoad.shortNameOfItem + ".fbx", typeof(GameObject));

        }
        else
        {
            if (weaponBundle.Contains(weaponToLoad.shortNameOfItem))
            {
                loadedGun = weaponBundle.LoadAsset<GameObject>(weaponToLoad.shortNameOfItem);
            }
            else
            {
                Debug.LogWarning(" no " + weaponToLoad.shortNameOfItem + " in the bundle here");
            }
        }
		
		string itemName = null;
		if (weaponToLoad.isAlternate)
			itemName = weaponToLoad.sourceWeapon.shortNameOfItem;
		else
			itemName = weaponToLoad.shortNameOfItem;


        if ((bool)loadedGun)
        {
            newGun = Object.Instantiate(loadedGun);
            QualityHandler.GetInstance().QualityCheck(weaponToLoad);
        }
        else
        {
            Debug.LogWarning(" object didn't load from bundle");
            return null;
        }
        // The instance is named from ACTIVEWEAPON's short name.
        newGun.name = ACTIVEWEAPON.shortNameOfItem;
        newGun.GetComponent<Animation>().Stop();
        newGun.GetComponent<Animation>().playAutomatically = false;
        // Clip names are gathered first so clips are removed and added outside the enumeration of
        // the Animation component.
        string[] animationNames = new string[newGun.GetComponent<Animation>().GetClipCount()];
        int i = 0;

        foreach (AnimationState animState in newGun.GetComponent<Animation>())
        {

            animationNames[i] = animState.clip.name;

            i++;
        }
        i = 0;
        // Each clip is swapped for a Resources clip under its name plus "_copy". Example: clip
        // "Fire" on a weapon whose itemName is "X" loads "Guns/<packPath>/X_Animations/Fire_copy"
        // and registers it as "Fire_copy"; the original name no longer exists on the instance.
        for (i = 0; i < animationNames.Length; i++)
        {
            newGun.GetComponent<Animation>().RemoveClip(newGun.GetComponent<Animation>()[animationNames[i]].clip);
            newGun.GetComponent<Animation>().AddClip((AnimationClip)Resources.Load("Guns/" + weaponToLoad.packPath + "/" + itemName + "_Animations/" + animationNames[i] + "_copy"), animationNames[i] + "_copy");
        }

        newGun.AddComponent(typeof(SimWeaponEventHandler));
        
        // Alternate weapons get the material named by altMaterialname, and that material is loaded
        // again for the quality check.
        if (weaponToLoad.isAlternate)
        {

            string mPath = "Guns/" + weaponToLoad.packPath + "/Materials/" + weaponToLoad.altMaterialname;
            SubstituteWeaponMaterial(newGun, mPath);
            Material altMat = ((Material)Resources.Load(mPath, typeof(Material)));
            QualityHandler.GetInstance().QualityCheck(altMat);
            
        }
        
        QualityHandler.GetInstance().CheckAdditionalMaterials(weaponToLoad, false);

        // Slide setup and the cubemap update run last, on the fully assembled instance.
        InitWeaponSlide(newGun.transform);
        QualityHandler.GetInstance().UpdateSpecificCubemap(newGun);
        return newGun;
    }

}
