using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a weapon's saved or default config, tags its rails on the mesh, attaches its parts and
/// then removes itself. Results are written to GlobalControl and the StorageManager.
/// </summary>
[System.Serializable]
public class WeaponInit : MonoBehaviour
{
 
    /// <summary>
    /// Number of AudioSource components added to the loaded mesh in menu and simulator modes.
    /// </summary>
    int noOfAudioSources = 25;
    //these determine the attachments and the upgrades placed
    //in each rail of the weapon that we are loading.
    private string[] upgradeNames;
    //the transform name of the upgrade rail
    private string[] upgradeRails;
    //the name of the native stock, if it has one.
    private string nativeStock;
    //the ammo type of the weapon
    private string ammunitionUpgrade;
    //the camouflage texture we're applying to the weapon.
    private string camouflageTexture;
    //the tiling of that texture.
    private float camouflageTiling;


    private Transform objectsToParent;
   
    //If this is true, we add all of the attachments we've initialized this
    //session, if not, none of those attachments are attached.
    private bool attachAttachments = true;
    //the pre-calculated results of the rail search, allows us to attach
    //attachments to the correct rail that is referenced by file name.
    string[] attachmentPoint;
    //the list of attachments we are attaching to the above positions (on the coresponding index).
    string[] attachmentToAdd;
    //specific variables.
    private string[] customComponents;



    //The prefix of the location the weapon configs are saved to.
    string saveLocationPrefix;
    

    GlobalControl globalControl;
	StorageManager storageManager;
    StorageManager.WeaponConfig weaponConfig;
    private GameObject loadedObject;
    SimGUIFunctions guiFunctions;
    private bool playbackWeapon = false;
    private bool loanedWeapon = false;

    private SimWeaponManager simWeaponManager;
    
    public virtual void Awake()
    {

        // A coroutine because loading may wait frames for the weapon manager and, in the
        // simulator, five seconds.
        StartCoroutine(LoadWeapon());
    }


    //We load the weapon and initialize the attachments and set the gameobject up for boards.
    public virtual IEnumerator LoadWeapon()
    {
        // The config comes from playback or a loaned weapon if either applies, else from the saved
        // file. It falls back to the default when there is no file, the version is newer than
        // VERSIONREFERENCE, TestForConfigErrors reports a mismatch, or the tutorial is before
        // event 2.
        int i = 0;

    
        // The prefix is used only for the saved file's existence check. loadConfig and saveConfig
        // take the bare name.
        if (Application.isEditor)
        {
            //Set the file access locations based on play type.
            saveLocationPrefix = GlobalControl.STORAGEPREFIX_EDITOR;
        }
        else
        {
            //Set the file access locations based on play type.
            saveLocationPrefix = GlobalControl.STORAGEPREFIX_DEVICE;
        }



        //References the storage manager self referential script to save/load.
        storageManager = GlobalControl.SELFREFERENCE.GetComponent(typeof(StorageManager)) as StorageManager;

        //Load Mesh based on if we're loading it from Simulator, or if we 
        //are loading it from the menus.
        GameMode currentGameMode = GlobalControl.CURRENTGAMEMODE;

        // Menu and simulator modes load the mesh and build the GUI camera, managers and audio
        // sources here. Other modes expect the mesh already in this hierarchy.
        if (currentGameMode == GameMode.Menu || currentGameMode == GameMode.Simulator)
        {

            loadedObject = GlobalControl.SELFREFERENCE.LoadGunMesh(GlobalControl.ACTIVEWEAPON);
            Camera cam = Camera.main;



            Camera guiCam;
            guiCam = null;
            guiCam = (Camera)UnityEngine.Object.Instantiate(cam, cam.transform.position, cam.transform.rotation);
            guiCam.gameObject.transform.parent = cam.gameObject.transform;
            // Untagged so that Camera.main keeps returning the original camera.
            guiCam.tag = "Untagged";
            guiCam.name = "GUICamera";
            // Depth 1 draws after the main camera, and clearing depth only keeps its image
            // underneath. The mask 1 << 8 limits this camera to layer 8.
            guiCam.depth = 1;
            guiCam.clearFlags = CameraClearFlags.Depth;
            guiCam.cullingMask = 1 << 8;
            
            // Instantiate copied the main camera's AudioListener, and a scene should have only
            // one.
            Destroy(guiCam.gameObject.GetComponent(typeof(AudioListener)));


            gameObject.AddComponent(typeof(SimManager));
            gameObject.AddComponent(typeof(SimCameraControls));

            // Read after the two components are added. If there is none, the later wait is
            // skipped.
            simWeaponManager = (SimWeaponManager)gameObject.GetComponent(typeof(SimWeaponManager));

            AudioSource audio = null;
            //This is disgusting, but it works, create a little fountain of audio sources 
            //any one of which might actually need to play.
            for (i = 0; i < noOfAudioSources; i++)
            {
                // playOnAwake is off so none of these sources sound when created.
                audio = (AudioSource)loadedObject.AddComponent(typeof(AudioSource));
                audio.playOnAwake = false;
            }

            // Needs an object tagged "LocalControl" in the scene.
            loadedObject.transform.parent = GameObject.FindWithTag("LocalControl").transform;

      
            MenuInterface.selfReference.LinkSimAttachmentGUI();
        }
        else
        {
           
            // The mesh must already exist under ParentPivot/Unsighted_Pivot with the weapon's
            // short name. A missing child throws here.
            loadedObject = transform.Find("ParentPivot/Unsighted_Pivot/" + GlobalControl.ACTIVEWEAPON.shortNameOfItem).gameObject;
        }

        //The mods are parented to this object once attached.
		objectsToParent = transform.Find("ObjectsToParent");
        //Create the parent if it isn't set up in the mesh.
        if(objectsToParent == null)
        {
            // Created at the scene root, then moved under Z_Weapon below. If Z_Weapon is missing,
            // the parent stays null.
            GameObject objectParent = new GameObject("ObjectsToParent");
            objectsToParent = objectParent.transform;
        }


        
        objectsToParent.parent = loadedObject.transform.Find("Z_Weapon");

        
    	//Whether an error was found in the saved weapon config.
		bool configError = false;
        //Whether we want to scrap errors and restore default weapon config.
		bool forceDefaultConfig = false;
		// Its values are read only when configError is set.
		StorageManager.WeaponConfig errorActiveWeaponConfigHolder = new StorageManager.WeaponConfig();



        //We can only play back weapons if we're within the bounds of the
        //playback handler, and we don't want to stop and start the weapons
        //again at a level that's already been loaded.
        if (PlaybackHandler.PLAYBACK_isPlayback)
        {
            //A quick test to ensure we're not in the wrong statemachine state.
            if(GlobalControl.debugDisplay) MonoBehaviour.print("WeaponInit(): Current playback state = " + PlaybackHandler.PLAYBACK_currentState);
	        if(PlaybackHandler.PLAYBACK_currentState == PlaybackState.replayChallenge || PlaybackHandler.PLAYBACK_currentState == PlaybackState.replayReply)
	        {
                playbackWeapon = true;
                if(GlobalControl.debugDisplay) Debug.Log("-==--==--========  Loading PlayBack Config");
			    //Will load the playback config if it exists i.e. this should always return true.
			    //This is pulled directly from the file.
				weaponConfig = StorageManager.loadConfig("Config_ReplayTemp");
	        }
        }
        // Checked outside the PLAYBACK_isPlayback block, so this state loads the replay config
        // even when that flag is off.
        if(PlaybackHandler.PLAYBACK_currentState == PlaybackState.replyToChallenge) 
        {
            playbackWeapon = true;
            //This is a flat load, we don't need to convert this from a string.
			weaponConfig = StorageManager.loadConfig("Config_ReplayTemp");
        }

        // Runs after the playback loads, so a loaned weapon's config wins when both apply.
        if(LoanedWeapon.isUsingLoanedWeapon)
        {
            if(GlobalControl.debugDisplay) Debug.Log(" Getting the loanedCOnfig now ");
            loanedWeapon = true;
            weaponConfig = LoanedWeapon.GetLoanedConfig(GlobalControl.CURRENTACTIVELADDER.ladderPack);
        }

        //Updated to check for playback for save file purposes.
        //If the config file exists we load it, this is the weapon the player
        // saved.
		if(System.IO.File.Exists(saveLocationPrefix + "Config_" + GlobalControl.ACTIVEWEAPON.shortNameOfItem) || playbackWeapon || loanedWeapon)
		{
			//Perform all initial lookups and saves on our gameobject.
			//load our storage file into the script.
            //These are jsonFX functions.
            if(storageManager != null)
            {
                // The saved file is read only for an ordinary weapon; otherwise the config chosen
                // above is kept.
                if(!playbackWeapon && !loanedWeapon)
                    weaponConfig = StorageManager.loadConfig("Config_" + GlobalControl.ACTIVEWEAPON.shortNameOfItem);
                //We don't want thise for playback because we need to set this differently based on playback.
                if(GlobalControl.debugDisplay) MonoBehaviour.print("WeaponConfig(): Playback status = " + playbackWeapon);
            }
            else
            {
                Debug.Log(" No stargeManager in weaponInit");
            }


            //We know if the weapon's already been loaded, the exported config has all the
            //configuration data we need to load it normally and wee don't have to set it
            //up or even update the other objects because it was set up on create.
            if( weaponConfig != null)
            {
                // A version equal to or older than the current one is accepted. A newer one falls
                // back to the default.
                if(weaponConfig.versionReference <= GlobalControl.VERSIONREFERENCE)
                {
                    //Howver in the case of a playback we don't want to load our haphazardly
                    //configured weapon, we want to load the playbackWeapon and adjust accordingly.
                    //We set the values here for display purposes.
                    attachmentPoint = weaponConfig.railNames;
                    attachmentToAdd = weaponConfig.railAttachmentNames;
                    upgradeNames = weaponConfig.upgradeNames;
                    upgradeRails = weaponConfig.upgradeRails;
                    ammunitionUpgrade = weaponConfig.ammunitionUpgrade;
                    nativeStock = weaponConfig.nativeStock;
                    camouflageTexture = weaponConfig.camouflageTexture;
                    camouflageTiling = weaponConfig.camouflageTiling;
                    customComponents = weaponConfig.customComponents;
                    attachAttachments = true;

                    
                    //Set the global variable to the active weapon.
                    GlobalControl.ACTIVEWEAPONCONFIG = weaponConfig;
                    storageManager.weaponConfig = weaponConfig;
                    
                    //This checks for errors in the weapon config for this
                    //machine run configuration
                    configError = TestForConfigErrors(storageManager.weaponConfig, GlobalControl.ACTIVEWEAPON.defaultConfig);
                    //If we do find an error in testforconfigerrors we retain the multipliers.
                    if(configError)
                    {
                        if(GlobalControl.debugDisplay) Debug.Log("Config Error Found, preserving multipliers to apply to default config");
                        forceDefaultConfig = true;
                        //we preserve the non-attachment config variables which we know to be accurate
                        //for the user, and save them into a config object that we can load after.
                        errorActiveWeaponConfigHolder.ammunitionUpgrade = weaponConfig.ammunitionUpgrade;
                        errorActiveWeaponConfigHolder.camouflageTexture = weaponConfig.camouflageTexture;
                        errorActiveWeaponConfigHolder.camouflageTiling = weaponConfig.camouflageTiling;
                        errorActiveWeaponConfigHolder.reloadSpeedMultiplier =  weaponConfig.reloadSpeedMultiplier;
                        errorActiveWeaponConfigHolder.sightingSpeedMultiplier =  weaponConfig.sightingSpeedMultiplier;
                        errorActiveWeaponConfigHolder.actionSpeedMultiplier =  weaponConfig.actionSpeedMultiplier;
                        errorActiveWeaponConfigHolder.accuracyMultiplier =  weaponConfig.accuracyMultiplier;
                        errorActiveWeaponConfigHolder.holdBreathMultiplier =  weaponConfig.holdBreathMultiplier;
                    }
                }
				else
				{
                    if(GlobalControl.debugDisplay) Debug.Log("Weapon config is from a newer version, revert to default");
                    forceDefaultConfig = true;
				}

            }
            else
            {
                // forceDefaultConfig stays false on this path, so the instance arrays stay null
                // and the rail loops below are skipped.
                if(GlobalControl.debugDisplay) Debug.Log("Configuration Failed To Load");
            }
        }
        //There's no weaponconfig, so this is a brand new play,
        //we're going to load up the defaults.
		else
		{
			forceDefaultConfig = true;
		}


        // Before tutorial event 2 the default config is forced whatever was loaded, playback and
        // loaned configs included. The save below then overwrites the file for this weapon.
        if(MenuInterface.selfReference.tutorialHandler.tutorialEventIndex < 2)
        {
            forceDefaultConfig = true;
        }


        //If we've fallen into a default config state, we load the default config.
        if (forceDefaultConfig)
        {
            if(GlobalControl.debugDisplay) Debug.Log("Config Error Found, Loading default config");
            StorageManager.WeaponConfig defaultWeaponConfig = GlobalControl.ACTIVEWEAPON.defaultConfig;
            StorageManager.WeaponConfig workingWeaponConfig = new StorageManager.WeaponConfig();

            //We need to essentially copy the loaded default weapon config 
            //as a new config to pass to the storagemanager by initializing the string arrays. 
            workingWeaponConfig.railNames = new string[defaultWeaponConfig.railNames.Length];
            workingWeaponConfig.railAttachmentNames = new string[defaultWeaponConfig.railAttachmentNames.Length];
            workingWeaponConfig.upgradeRails = new string[defaultWeaponConfig.upgradeRails.Length];
            workingWeaponConfig.upgradeNames = new string[defaultWeaponConfig.upgradeNames.Length];
            workingWeaponConfig.customComponents = new string[defaultWeaponConfig.customComponents.Length];
            
            //If we reassign these using their native children, we dont get the
            //reference copy, and instead it spits a copy that is not referenced by the parent.
            for(i = 0; i < workingWeaponConfig.railNames.Length; i++)
            {
                workingWeaponConfig.railNames[i] = defaultWeaponConfig.railNames[i];
                
                workingWeaponConfig.railAttachmentNames[i] = defaultWeaponConfig.railAttachmentNames[i];
            }
            for(i = 0; i < workingWeaponConfig.upgradeRails.Length; i++)
            { 
                workingWeaponConfig.upgradeRails[i] = defaultWeaponConfig.upgradeRails[i];
                
                workingWeaponConfig.upgradeNames[i] = defaultWeaponConfig.upgradeNames[i];
            }
            
            //Custom components
            for( i = 0; i < workingWeaponConfig.customComponents.Length; i++)
            {
                workingWeaponConfig.customComponents[i] = defaultWeaponConfig.customComponents[i];
            }
            
            //We save the active weapon config here instead.
            //The rest of these should be null because we don't need them to be initialized,
            //and they can't be initialized and null or they will undo what we did above
            //when we call initialize attchments. It's the long way around but it works.
            if(forceDefaultConfig && configError)
            {
                workingWeaponConfig.ammunitionUpgrade = errorActiveWeaponConfigHolder.ammunitionUpgrade;
                workingWeaponConfig.camouflageTexture = errorActiveWeaponConfigHolder.camouflageTexture;
                workingWeaponConfig.camouflageTiling = errorActiveWeaponConfigHolder.camouflageTiling;
                workingWeaponConfig.reloadSpeedMultiplier = errorActiveWeaponConfigHolder.reloadSpeedMultiplier;
                workingWeaponConfig.sightingSpeedMultiplier = errorActiveWeaponConfigHolder.sightingSpeedMultiplier;
                workingWeaponConfig.actionSpeedMultiplier = errorActiveWeaponConfigHolder.actionSpeedMultiplier;
                workingWeaponConfig.accuracyMultiplier = errorActiveWeaponConfigHolder.accuracyMultiplier;
                workingWeaponConfig.holdBreathMultiplier = errorActiveWeaponConfigHolder.holdBreathMultiplier;
                ammunitionUpgrade = workingWeaponConfig.ammunitionUpgrade;

            }
            else
            {
                workingWeaponConfig.camouflageTexture = defaultWeaponConfig.camouflageTexture;
                workingWeaponConfig.camouflageTiling = defaultWeaponConfig.camouflageTiling;
                workingWeaponConfig.reloadSpeedMultiplier = defaultWeaponConfig.reloadSpeedMultiplier;
                workingWeaponConfig.sightingSpeedMultiplier = defaultWeaponConfig.sightingSpeedMultiplier;
                workingWeaponConfig.actionSpeedMultiplier = defaultWeaponConfig.actionSpeedMultiplier;
                workingWeaponConfig.accuracyMultiplier = defaultWeaponConfig.accuracyMultiplier;
                workingWeaponConfig.holdBreathMultiplier = defaultWeaponConfig.holdBreathMultiplier;
            }

            

            workingWeaponConfig.nativeStock = defaultWeaponConfig.nativeStock;

            //Set up the instance variables in this script.
            attachmentPoint = workingWeaponConfig.railNames;
            attachmentToAdd = workingWeaponConfig.railAttachmentNames;
            upgradeRails = workingWeaponConfig.upgradeRails;
            upgradeNames = workingWeaponConfig.upgradeNames;
            nativeStock = workingWeaponConfig.nativeStock;
            camouflageTexture = workingWeaponConfig.camouflageTexture;
            camouflageTiling = workingWeaponConfig.camouflageTiling;
            customComponents = workingWeaponConfig.customComponents;
            
            //Set up the storage manager in this script. This stuff's new.
            storageManager.weaponConfig.versionReference = GlobalControl.VERSIONREFERENCE;
            weaponConfig = workingWeaponConfig;

            //Set the global variable to the active weapon.
            GlobalControl.ACTIVEWEAPONCONFIG = workingWeaponConfig;

            //Save this new config to our JSON file, this stuff's new.
            storageManager.weaponConfig = workingWeaponConfig;
            StorageManager.saveConfig("Config_"+GlobalControl.ACTIVEWEAPON.shortNameOfItem);
            attachAttachments = true;
        }

		//If the weaponConfig doesn't exist, we save the default that's been chosen in the above case.
      
		//If the weaponConfig does exist, we treat it as any other weapon we're able to load, as it's been saved
        //before it was loaded.

		//Now we assign the rails to the mesh
        if(attachmentPoint != null)
        {
            for (i = 0; i < attachmentPoint.Length; i++)
            {
                // Rails whose name contains "UPRail" are left untagged. The rest are tagged
                // "PRail" when found, and a missing transform is skipped without error.
                if (!string.IsNullOrEmpty(attachmentPoint[i]) && !attachmentPoint[i].Contains("UPRail"))
                {
                    // Lower-cased only for the "magazine" test. Find still uses the name as saved,
                    // and Find is case-sensitive.
                    string s = attachmentPoint[i].ToLower();
                    string searchdir = "Z_Weapon/";

                    //If we're in the special case of the shotgun shelldir, we don't want to change
                    //the searchdir.
                    if (s.Contains("magazine"))
                    {
                        // An individually reloaded shotgun keeps its magazine rails directly under
                        // Z_Weapon. For example, "A_Magazine" on a rifle is searched as
                        // "Z_Weapon/Z_MagazineRoot/A_Magazine", but on such a shotgun as
                        // "Z_Weapon/A_Magazine".
                        if (GlobalControl.ACTIVEWEAPON.weaponType == WeaponType.Shotgun && GlobalControl.ACTIVEWEAPON.characteristics.reloadStyle == ReloadStyle.Individual)
                        {
                            Debug.Log(" Not changing SearDir for Troys dumb override");
                        }
                        else
                        {
                            searchdir = searchdir + "Z_MagazineRoot/";
                        }
                    }
                    if(GlobalControl.debugDisplay) Debug.Log("Searching FOr: "+ searchdir + attachmentPoint[i]);
                    if(GlobalControl.debugDisplay) Debug.Log("Trying to transform find  " + searchdir + attachmentPoint[i]);

                    Transform attachmentn = loadedObject.transform.Find(searchdir + attachmentPoint[i]);
                    if (attachmentn != null)
                        attachmentn.tag = "PRail";
                }
            }
        }
		if(upgradeRails != null)
		{
			for(i = 0; i < upgradeRails.Length; i++)
			{
                // Each upgrade rail name must resolve to a transform, or setting the tag throws.
                // Magazine upgrade rails here always go under Z_MagazineRoot, with no shotgun
                // exception.
                loadedObject.transform.Find("Z_Weapon/" + (upgradeRails[i].ToLower().Contains("magazine") ? "Z_MagazineRoot/" : "") + upgradeRails[i]).tag = "UpgradePoint";
			}
		}

        //Instantiate the GUI functions in the weapon itself.
        guiFunctions  = (SimGUIFunctions) gameObject.AddComponent(typeof(SimGUIFunctions));

        GameMode gm2 = GlobalControl.CURRENTGAMEMODE;
        if(gm2 == GameMode.Menu || gm2 == GameMode.Simulator)
        {
            // Waits one frame at a time, with no timeout, until the SimWeaponManager reports it is
            // set up. Without that component there is no wait.
            while(simWeaponManager != null && !simWeaponManager.weaponManagerIsSetup) {
                yield return null;
            }
        }

		
        // Runs only after the wait above, so attachments are handled once the weapon manager is
        // set up.
        InitAttachments();

        guiFunctions.SetIndicatorDisplay(false);
        guiFunctions.didChangeConfig = false;

        if (GlobalControl.CURRENTGAMEMODE == GameMode.Simulator)
        {
            SimCameraControls simControl = (SimCameraControls)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimCameraControls));
            //Initialises the sights so that if we're loading a config where the sights aren't deployed,
            //they're deployed and the starting position is set correctly.
            simControl.InitSimView();
            // In the simulator this delays the showcase check, InitCustom and the removal of this
            // component by five seconds.
            yield return new WaitForSeconds(5.0f);
        }



        //Here we check if we're in a showcase.
        if (GlobalControl.CURRENTGAMEMODE != GameMode.Menu && GlobalControl.CURRENTGAMEMODE != GameMode.Simulator && GameObject.FindWithTag("LocalControl"))
        {
            SimCameraControls simControl = (SimCameraControls)GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimCameraControls));
            //We turn on the indicators here so, that the will stay on during a showcase.
            simControl.UpdateCameraForShowcaseMode(GlobalControl.SHOWCASEMODE);
        }


        // Reaches every component on this GameObject that has an InitCustom method. Having no
        // receiver is not an error.
        gameObject.SendMessage("InitCustom", SendMessageOptions.DontRequireReceiver);


        // Removes only this component, after all loading is done. The weapon GameObject stays.
        Destroy(this);

	}







    //Function used to apply attachments to the weapon
    //Uses a bunch of instance variables to juggle logic around.
    public virtual void InitAttachments()
    {

        // Attachments are registered afresh on every call, since the global attachment list and
        // scope, launcher and flashlight slots are reset first. HIPMULTIPLIER is set later to 2
        // minus the weapon's accuracy, clamped between 1 and DEFAULTHIPMULTIPLIER. Accuracy 0.8
        // gives 1.2, and accuracy 1 or more gives 1. That step must follow CalculateWeaponStats,
        // which fills ACCURACY.
        string parsedString = null;
        string prefix = null;
        int i = 0;

        //Ensure that this gets set to nothing or null if no scope is installed.
        //We CLEAR all the attachments currently registered for the weapon.
        GlobalControl.CURRENTATTACHMENTS = new UnityScript.Lang.Array();

        //We also dump attachment scripts
        GlobalControl.ACTIVESCOPE = null;
        GlobalControl.SECONDARYSCOPE = null;
        GlobalControl.ACTIVELAUNCHER = null;
        GlobalControl.ACTIVEFLASHLIGHT = null;
        
        //We load this early because we want to save them before we start adding attachments.

        //So we iterate over the names of the weapons in the game
        //Load them from the respective paths, and finally instantiate
        //the prefab into the gun and add the game object to the list.
        if (customComponents != null)
        {
            // Entries must be non-null. A name containing "BarrelLevel" goes through the GUI
            // attach flow on the first barrel rail. Any other name is loaded from Resources at
            // "Guns/<packPath>/<name>" and parented to objectsToParent. A missing prefab is
            // skipped.
            for (i = 0; i < customComponents.Length; i++)
            {
                string path  =  customComponents[i];
                //I need a special case for the barrel extension.

                if(path.Contains("BarrelLevel"))
                {
                    //so if we're dealing with a barrel level...
                    //Set the barrel found variable so that we don't replace the
                    //barrel with default.
                    guiFunctions.SetFirstRailOfType(AttachmentConnectionType.Barrel);
                    guiFunctions.SetRequestedAttachment(GlobalControl.FetchAttachment(path));
                    guiFunctions.HandleAttachment();
                }
                else
                {
                    string filepath = "Guns/" + GlobalControl.ACTIVEWEAPON.packPath +"/"+ path;
                    GameObject attachmentPrefab = (GameObject)Resources.Load(filepath);
                    if(attachmentPrefab)
                    {
                        GameObject attachmentReference = Instantiate(attachmentPrefab);
                        attachmentReference.transform.parent = objectsToParent; 
                        ((Attachment_BaseLogic)attachmentReference.GetComponent(typeof(Attachment_BaseLogic))).Init();
                    }
                }
            }
        }

        //Default config for the camo in menu, all other levels handled in config load.
        if(!GlobalControl.ACTIVEWEAPON.isAlternate)
        	InitCamouflage(storageManager.weaponConfig.camouflageTexture);
		//To allow player to configure weapon in level.
		if(attachAttachments)
		{

            //We loop through the names of the upgrades first.
            string loadedUpgradeName;
            string localPrefix;
            UpgradeAttachment fetchedUpgrade;
            if(upgradeNames != null)
            {
                // upgradeRails is read with the same index, so it must be at least as long as
                // upgradeNames.
                for (i = 0; i < upgradeNames.Length; i++)
                {
                    //Checks for empty string or null in the case of empty upgrade names.
                    if(!string.IsNullOrEmpty(upgradeNames[i]))
                    {
                        // The camouflage check uses the name as saved. The cleaned name is used
                        // for lookup and attaching.
                        bool isCamo = guiFunctions.CheckIfAttachmentHasCamo(upgradeNames[i]);
                        loadedUpgradeName = GlobalControl.CleanItemName(upgradeNames[i]);
                        // The upgrade is attached only if owned, unless the weapon is played back,
                        // loaned or alternate.
                        fetchedUpgrade = GlobalControl.SELFREFERENCE.FetchUpgrade(loadedUpgradeName);

                        //We check if we want to load this weapon attachment,
                        //returns true if it doesn't find the attachment in disabled list, standarb 
                        //weapon load if we're in the sim/showcase/isAlt etc.
                        if (ItemOwnership.CheckOwnership((StoreItem)fetchedUpgrade) || playbackWeapon || loanedWeapon || GlobalControl.ACTIVEWEAPON.isAlternate)
                        {
                            parsedString = upgradeRails[i].ToLower();
                            localPrefix = "Z_Weapon/";

                            if (parsedString.Contains("magazine"))
                            {
                                localPrefix = localPrefix + "Z_MagazineRoot/";
                            }
                            guiFunctions.SetUpgradeAttachmentIndex(loadedObject.transform.Find(localPrefix + upgradeRails[i]).gameObject);
                            guiFunctions.AddUpgrade(loadedUpgradeName);
                            if (isCamo)
                            {
                                if(GlobalControl.debugDisplay) Debug.Log("Need to restore camouflage for " + loadedUpgradeName);
                                guiFunctions.SetAttachmentCamouflage(true);
                            }
                        }
                    }

                }
            }
            
            if (!string.IsNullOrEmpty(nativeStock))
            {
                
                // Deployment is read from the name as saved. Only a deployed stock has its name
                // cleaned before loading from Resources at "pRail/<name>".
                bool hasUpwardsRotation = guiFunctions.CheckIfAttachmentIsDepolyed(nativeStock);
                if (hasUpwardsRotation)
                    nativeStock = GlobalControl.CleanItemName(nativeStock);

                GameObject attachedAttachment = (GameObject)Instantiate(Resources.Load("pRail/" + nativeStock));
                attachedAttachment.name = nativeStock;
                // GameObject.Find searches the whole scene and takes the first "A_Stock" it meets.
                attachedAttachment.transform.parent = GameObject.Find("A_Stock").transform;
                ((Attachment_BaseLogic)attachedAttachment.GetComponent(typeof(Attachment_BaseLogic))).Init();

                //Ensures that the native stock is not already deployed and animating.
                if(attachedAttachment.GetComponent<Animation>())
                {
                    attachedAttachment.GetComponent<Animation>().Stop();
                    attachedAttachment.GetComponent<Animation>().playAutomatically = false;
                }

                ((Attachment_BaseLogic)attachedAttachment.GetComponent(typeof(Attachment_BaseLogic))).CompareAttachmentState(hasUpwardsRotation);


                //This is how we find out whether this attachment needs to be managed by the upwards rotation logic.
                if(GlobalControl.debugDisplay) Debug.Log("Registering native stock");
                guiFunctions.RegisterNativeStock(attachedAttachment);

                Debug.LogWarning(" This weapon will update the cubemaps and then the shader");
                QualityHandler.GetInstance().UpdateSpecificCubemap(attachedAttachment);
                //We call the special handling on our script.
                guiFunctions.HandleAttachmentShaderPreference(attachedAttachment);
              
            }
            


            //Forcibly remove all attachmentNames.
            if(GlobalControl.debugDisplay) Debug.Log("Clearing Rail Attachment Name (length: " + storageManager.weaponConfig.railAttachmentNames.Length + ") To be overwridden by Loaded Attachment Array (length: " + attachmentToAdd.Length + ")");
            // A new array is assigned rather than clearing the old one in place. attachmentToAdd
            // still points at the old array, since both came from the same config's
            // railAttachmentNames. Clearing in place would empty the list the loop below reads.
            // The new array keeps the old length, with every entry null.
            storageManager.weaponConfig.railAttachmentNames = new string[storageManager.weaponConfig.railAttachmentNames.Length];

            //Attaches the rigged up attachment: This thing can be empty on purpose.
            if(attachmentToAdd != null)
            {
                // attachmentPoint is read with the same index and must be at least as long.
                // TestForConfigErrors requires equal lengths for loaded configs, and the default
                // copy keeps them equal.
                for (i = 0; i < attachmentToAdd.Length; i++)
                {

                    //Determines whether we're dealing with a detachable item.
                    if(!string.IsNullOrEmpty(attachmentPoint[i]) && attachmentPoint[i].Contains("DetachableItem"))
                    {
                        // Detachable item rails are looked up scene-wide by name.
                        GameObject fetchedObject = GameObject.Find(attachmentPoint[i]);

                        if(fetchedObject)
                        {
                            bool isDetached = false;
                            // For a detachable item the entry is a flag rather than an attachment
                            // name. "true" in any case means detached, and null or any other text
                            // means attached.
                            if(attachmentToAdd[i] == null)
                                isDetached = false;
                            else
                                isDetached = attachmentToAdd[i].ToLower() == "true";

                            guiFunctions.SetDetachableItem(fetchedObject, isDetached);
                        }
                        else
                            Debug.Log(" No Parent found??????????????");
                    }
                    else if(attachmentToAdd[i] != string.Empty && attachmentToAdd[i] != null)
                    {
                        //Create a string which does not contain specialty characters,
                        //this will require the strings to be parsed as required, see this function in the guifunctions js
                        string cleanedString = GlobalControl.CleanItemName(attachmentToAdd[i]);
                     
                        //Fetch the attachment with the name from the dictionary.
                        Attachment fetchedAttachment = GlobalControl.FetchAttachment(cleanedString);

                        // Ownership is waived for played-back, loaned and alternate weapons, as
                        // for upgrades.
                        if (ItemOwnership.CheckOwnership((StoreItem)fetchedAttachment) || playbackWeapon || loanedWeapon || GlobalControl.ACTIVEWEAPON.isAlternate)
                        {
                            parsedString = attachmentPoint[i];
                            parsedString = parsedString.ToLower();
                            prefix = "Z_Weapon/";

                            //Ensure weapon types that aren't reload routine shotgun have the prefix.
                            if (parsedString.Contains("magazine") && !(GlobalControl.ACTIVEWEAPON.weaponType == WeaponType.Shotgun && GlobalControl.ACTIVEWEAPON.characteristics.reloadStyle == ReloadStyle.Individual))
                            {
                                // Same shotgun exception as the rail tagging in LoadWeapon, so
                                // both build the same path.
                                prefix = prefix + "Z_MagazineRoot/";
                            }

                            Transform attachmentPointTransform = loadedObject.transform.Find(prefix + attachmentPoint[i]);

                            
                            if (attachmentPointTransform == null && GlobalControl.debugDisplay)
                            {
                                Debug.Log("Did not find the attachment point");
                            }
                            // A missing point clears the entry in attachmentToAdd only, because
                            // the storage array was already replaced.
                            if (attachmentPointTransform != null)
                            {

                                bool isCamo = guiFunctions.CheckIfAttachmentHasCamo(attachmentToAdd[i]);

                                guiFunctions.SetAttachmentIndex(attachmentPointTransform.gameObject);
                                guiFunctions.SetRequestedAttachment(fetchedAttachment);
                                guiFunctions.HandleAttachment();
                                if (isCamo)
                                {
                                    if(GlobalControl.debugDisplay) Debug.Log("Need to restore camouflage for " + cleanedString);
                                    guiFunctions.SetAttachmentCamouflage(true);
                                }
                            }
                            else
                                attachmentToAdd[i] = null;
                        }

                    }

                }
            }

            //Gives additional bonuses after the attachments have been attached, as we can't reference this adding 
            //without checking the IDs being passed, and we preserve the code flexibility like this anyway, whatever
            //we only do this one little check.

            if(ammunitionUpgrade == "Overpressure")
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_Overpressure, GlobalControl.ACTIVEWEAPON.weaponID);
            else if (ammunitionUpgrade == "HollowPoint")
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_HollowPoint, GlobalControl.ACTIVEWEAPON.weaponID);
            else if (ammunitionUpgrade == "ArmorPiercing")
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_ArmorPiercing, GlobalControl.ACTIVEWEAPON.weaponID);
            else if (ammunitionUpgrade == "FullMetalJacket")
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_FullMetalJacket, GlobalControl.ACTIVEWEAPON.weaponID);
            else if (ammunitionUpgrade == "Incendiary")
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_Incendiary, GlobalControl.ACTIVEWEAPON.weaponID);
            else if (ammunitionUpgrade == "Explosive")
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_Explosive, GlobalControl.ACTIVEWEAPON.weaponID);
            else if (ammunitionUpgrade ==  "ArmorPiercing_Exp")
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_ArmorPiercing_Exp, GlobalControl.ACTIVEWEAPON.weaponID);
            else if( ammunitionUpgrade == "ArmorPiercing_Inc" )
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_ArmorPiercing_Inc, GlobalControl.ACTIVEWEAPON.weaponID);
            else if (ammunitionUpgrade == "Zombie")
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_Zombie, GlobalControl.ACTIVEWEAPON.weaponID);
            else 
                GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_StandardAmmo, GlobalControl.ACTIVEWEAPON.weaponID);



            //IF we're in the sim mode we check whether the attributes have changed
            //We have to do this here to make sure the attributes are loaded before
            //we display them, as there's no huge routine to wait for a level to load.
            bool updateConfigValues = false;
            // Normal play recomputes multipliers from owned upgrades. Playback and loaned weapons
            // write the stored reload, sighting, action and accuracy values straight into the
            // global tables. The hold-breath value is not copied.
            if(!playbackWeapon && !loanedWeapon)
                updateConfigValues = RestoreTrainingMultipliers();
            else
            {
                //We assign the multipliers from the playback weapon information that's attached to the weapon config.
                GlobalControl.RELOADSPEEDMULTIPLIER[GlobalControl.ACTIVEWEAPON.weaponID] = storageManager.weaponConfig.reloadSpeedMultiplier;
                GlobalControl.SIGHTINGSPEEDMULTIPLIER[GlobalControl.ACTIVEWEAPON.weaponID] = storageManager.weaponConfig.sightingSpeedMultiplier;
                GlobalControl.ACTIONSPEEDMULTIPLIER[GlobalControl.ACTIVEWEAPON.weaponID] = storageManager.weaponConfig.actionSpeedMultiplier;
                GlobalControl.TRAININGACCURACYBONUS[GlobalControl.ACTIVEWEAPON.weaponID] = storageManager.weaponConfig.accuracyMultiplier;
            }

           
            
            
            

            //Set up the weapon attributes.
            GlobalControl.SELFREFERENCE.CalculateWeaponStats(GlobalControl.ACTIVEWEAPON.weaponID);

            //Hold Breath multiplier
            GlobalControl.HIPMULTIPLIER = Mathf.Clamp(2-GlobalControl.ACCURACY[GlobalControl.ACTIVEWEAPON.weaponID], 1, GlobalControl.DEFAULTHIPMULTIPLIER);

            //So now that we're done we initialize the weaponStats in that weapon's storage location.
            //NOTE: Will not do this in Showcase
            if (updateConfigValues)
            {
                // Saved only when RestoreTrainingMultipliers saw a change, so played-back and
                // loaned weapons never save here.
                StorageManager.saveConfig("Config_" + GlobalControl.ACTIVEWEAPON.shortNameOfItem);

                //We need to save this new config to the active weapon config.
                GlobalControl.ACTIVEWEAPONCONFIG = storageManager.weaponConfig;
            }



            //Drags the sights up and down based on whether the 

            //Should be dependent on sight attachments at some point in the future?

            //Also dependent on mastery areas for the actual training.
            //This is strictly incorrect, we need to make this independent of the scope check.
            //This only applies to scopeless weapons.
            if (GlobalControl.CURRENTGAMEMODE != GameMode.Simulator && GlobalControl.CURRENTGAMEMODE != GameMode.Menu && GlobalControl.ACTIVESCOPE == null && GlobalControl.SECONDARYSCOPE == null)
            {
                // Runs only outside menu and simulator, and only when no scope is attached. Each
                // iron sight takes just the x angle of its "UpRot" marker, keeping its own y and
                // z. A missing sight is skipped, and a missing marker only logs.
                GameObject reSight = GameObject.Find("Z_VerticalIronSightRoot/Z_IronSight");

                if (reSight != null)
                {
                    GameObject reTransform = GameObject.Find("Z_IronSightUpRot");
                    if (reTransform != null)
                    {

                        float angleToSet = reTransform.transform.localEulerAngles.x;
                        Vector3 angleStore = reSight.transform.localEulerAngles;
                        angleStore.x = angleToSet;
                        reSight.transform.localEulerAngles = angleStore;

                    }
                    else
                        Debug.LogWarning(" No up rotation found for rear sights");
                }

                GameObject frSight = GameObject.Find("Z_VerticalIronSightRoot/Z_FrontSight");
                if (frSight != null)
                {
                    GameObject frTransform = GameObject.Find("Z_FrontSightUpRot");
                    if (frTransform != null)
                    {

                        float angleToSet = frTransform.transform.localEulerAngles.x;
                        Vector3 angleStore = frSight.transform.localEulerAngles;
                        angleStore.x = angleToSet;
                        frSight.transform.localEulerAngles = angleStore;

                    }
                    else
                        Debug.LogWarning(" No up rotation found for front Sights");
                }


            }



        }
    }

    //Error checking on config load to set the config to default in the
    //case that the code base has changed since the save was done.
    //NOTE: This should only include essential stuff or it will cause 
    //the config to be totally reverted as it will always throw the error.
    public virtual bool TestForConfigErrors(StorageManager.WeaponConfig savedConfig, StorageManager.WeaponConfig defaultConfig)
    {
		// savedConfig is changed in place: null customComponents, upgradeRails and railNames
		// become the shared empty array. A true result means the saved config should give way to
		// the default.
		bool detectedError = false;
		
		//If the arrays are missing, we use empty arrays instead.
		if(savedConfig.customComponents == null)
			savedConfig.customComponents = GlobalControl.emptyStringArray;
		if(savedConfig.upgradeRails == null)
			savedConfig.upgradeRails = GlobalControl.emptyStringArray;
		if(savedConfig.railNames == null)
			savedConfig.railNames = GlobalControl.emptyStringArray;


        // boolNative is always true, so each "boolNative == x" test is just x. In the first test
        // ">" binds tighter than "==", so it reads true == (default rail count > saved rail
        // count). A saved config with more rails than the default passes, and one with fewer
        // fails. Upgrade rail and custom component counts must equal the default's, and saved rail
        // names must equal saved rail attachment names in count.
        var boolNative = true;
        //This restricts any kind of blow out on the attachment rails.;
        if(
           //The default weapon and any saved weapon files have different numbers of node parents this will fail obviously.
           boolNative == defaultConfig.railNames.Length > savedConfig.railNames.Length ||

            //Similarly if we've had to change the number of upgrade rails this will fail as well.
            boolNative == (savedConfig.upgradeRails.Length != defaultConfig.upgradeRails.Length) ||

            //If for some reason the attachment names don't match the parents we have a problem.
            boolNative == (savedConfig.railNames.Length != savedConfig.railAttachmentNames.Length) ||

            //If we've got some custom components in the game and we're fiddling with their configuration
            //files it may result in an uncaught attachment.
            boolNative == (savedConfig.customComponents.Length != defaultConfig.customComponents.Length))
        {
            if(GlobalControl.debugDisplay) Debug.Log("Weapon Config error found in array lengths");
			detectedError = true;


        }

        //If we haven't found an error yet we keep looking.
		if(!detectedError)
		{
			int i = 0;
		
			string currentString = null;
			currentString = savedConfig.nativeStock;
			//This keeps things at the same level of parsing as the default config file.
			//If it is false we can't add these tests.
			if (currentString == null)
				currentString = string.Empty;
			// Native stocks are compared after cleaning both names, with a null saved stock
			// treated as empty.
			if(GlobalControl.CleanItemName(currentString) != GlobalControl.CleanItemName(defaultConfig.nativeStock))
			{
				if(GlobalControl.debugDisplay) Debug.Log("Weapon Config error found in native stock");
                detectedError = true;
                
			}
			//Compare the results of all the other tests
			for(i = 0; i < defaultConfig.railNames.Length; i++)
			{
				// Indexed up to the default's length, which stays in range because the length test
				// rejects a saved config with fewer rails. Names must match exactly, case
				// included. Checking goes on after a mismatch, and only the final flag matters.
				currentString = savedConfig.railNames[i];
				//This keeps things at the same level of parsing as the default config file.
				//If it is false we can't add these tests.
				if(currentString == null)
					currentString = string.Empty;
				if(currentString != defaultConfig.railNames[i])
				{
					if(GlobalControl.debugDisplay) Debug.Log("Weapon Config error found in rail names");
                    detectedError = true;

				}
			}
			
			//Loop through upgrade rails.
			for(i = 0; i < savedConfig.upgradeRails.Length; i++)
			{
				// The length test already made both counts equal, so both indexes stay in range.
				currentString = savedConfig.upgradeRails[i];
				//This keeps things at the same level of parsing as the default config file.
				//If it is false we can't add these tests.
				if(currentString == null)
					currentString = string.Empty;
				if(currentString != defaultConfig.upgradeRails[i])
				{
					if(GlobalControl.debugDisplay) Debug.Log("Weapon Config error found in upgrade rails");
                    detectedError = true;

				}
			}
			
			//Custom components
			for(i = 0; i < savedConfig.customComponents.Length; i++)
			{
				//We also don't want to kill any attachments that have different numbers, but, the same prefix. as in the case of the barrel Level
				currentString = savedConfig.customComponents[i];
				//This keeps things at the same level of parsing as the default config file.
				//If it is false we can't add these tests.
				if(currentString == null)
					currentString = string.Empty;
				if(currentString != defaultConfig.customComponents[i])
				{
					// A difference where either side contains "BarrelLevel" is tolerated. For
					// example, "BarrelLevel2" saved against a default "BarrelLevel1" is not an
					// error.
					if(currentString.Contains("BarrelLevel") || defaultConfig.customComponents[i].Contains("BarrelLevel"))
					{}
					else
					{
						if(GlobalControl.debugDisplay) Debug.Log("Weapon Config error found in custom components");
                        detectedError = true;

					}
				}
			}
		}
		
		if(detectedError)
            Debug.LogWarning("Weapon Config Saved/Default discrepancy was detected, reverting to default config and returning " + detectedError);
        else
        {
            if(GlobalControl.debugDisplay) Debug.Log("No errors detected in Weapon Config, returning " + detectedError);
        }


        return detectedError;
    }

    //Camouflage application and storage
    public virtual void InitCamouflage(string camoToApply)
    {

        // Nothing is applied when the stored texture is "none" or empty, or when no camouflage
        // carries the requested texture name.
        CamouflageSetting camouflageSetting = null;
        //Here we tell the game whether we need to be loading the camouflage through bundles
        //or through the editor based on if the debug build flag has been set.

        bool shouldLoadWithEditor = GlobalControl.GetBundleOverrideSetting();

        //Load the correct camo for the gun in question.
        foreach (CamouflageSetting cs in GlobalControl.CAMOUFLAGESETTINGS)
        {
            // The first setting for this gun's short name wins. camoBlend[0] is the blend and
            // camoBlend[1] the tiling. A set camouflage texture requires such a setting to exist,
            // since its tiling is read below.
            if (cs.camoGunName == GlobalControl.ACTIVEWEAPON.shortNameOfItem)
            {
                camouflageSetting = cs;
                guiFunctions.camoBlend = camouflageSetting.camoBlend[0];
                break;
            }
        }

        //Load the texture for the container we've pulled from the gun.
        //This pulls from file if we're out of the game, or resource if we're in the game.
        if ((storageManager.weaponConfig.camouflageTexture != "none") && (storageManager.weaponConfig.camouflageTexture != string.Empty))
        {
            Camouflage currentCamouflage = null;
            //Tell's us whether we've found the camouflage that was last applied.
            bool didSync = false;
            //This is the camouflage that was last applied.
            foreach (Camouflage cc in GlobalControl.CAMOUFLAGES)
            {
                // Matched against the argument, not against the stored texture name.
                if (cc.camoTexture == camoToApply)
                {
                    didSync = true;
                    currentCamouflage = cc;
                    break;
                }
            }

            //Store the camo blend.
            guiFunctions.camoTiling = camouflageSetting.camoBlend[1];

            if (didSync == true)
            {
                if(GlobalControl.debugDisplay) Debug.Log("Restoring weapon camouflage!");
                Material weaponMaterial = null;

                //If we're in the editor we load the material from the asset path.
                if (shouldLoadWithEditor)
                {
                    // With the bundle override the material comes from the project asset path;
                    // otherwise it comes from the weapon bundle.
                    weaponMaterial = (Material)Resources.LoadAssetAtPath("Assets/DevResources/" + GlobalControl.ACTIVEWEAPON.packPath + "/Materials/" + camouflageSetting.camoMaterial + ".mat", typeof(Material));
                }
                else
                {
                    weaponMaterial = GlobalControl.weaponBundle.LoadAsset<Material>(camouflageSetting.camoMaterial);
                }

                Texture2D newLoadCamouflageTexture = (Texture2D)Resources.Load("CamouflageTextures/" + camoToApply);
                //If we've toggled no reflections, we'll use the ext spec shader.

                //Restore default shading.
                if (GlobalControl.USEREFLECTIONSHADERS)
                {
                    Debug.LogWarning(" Here we are setting the shader to GunShader");
                    // camoShader[0] is used with reflection shaders and camoShader[2] without;
                    // index 1 is not used here.
                    weaponMaterial.shader = Shader.Find(camouflageSetting.camoShader[0]);
                }
                else
                {
                    Debug.LogWarning(" Here we are setting the shader to ExtSpec");
                    weaponMaterial.shader = Shader.Find(camouflageSetting.camoShader[2]);
                }

                //Shader until we don't need static shader.
                weaponMaterial.SetFloat("_Blend", camouflageSetting.camoBlend[0]);
                weaponMaterial.SetTexture("_CamoTex", newLoadCamouflageTexture);
                // Tiling is uniform from camoBlend[1], so a value of 4 gives 4 by 4 repeats.
                weaponMaterial.SetTextureScale("_CamoTex", new Vector2(camouflageSetting.camoBlend[1], camouflageSetting.camoBlend[1]));

                
            }
        }
    }

    /// <summary>
    /// Applies the training upgrades owned for this weapon. Returns true when any of the stored
    /// reload, action, sighting or accuracy multipliers reads differently afterwards, and the
    /// caller then saves the config. The hold-breath multiplier is not compared.
    /// </summary>
    public virtual bool RestoreTrainingMultipliers()
    {
        int[] currentWeaponUpgrades = GlobalControl.ATTRIBUTEUPGRADEOWNERSHIP[GlobalControl.ACTIVEWEAPON.weaponID];
        int i = 0;

        //We store the value here so that we can check it after.
        float[] savedMultipliers = new float[4];
        // Same order as updatedMultipliers below, because the comparison pairs entries by index.
        savedMultipliers[0] = storageManager.weaponConfig.reloadSpeedMultiplier;
        savedMultipliers[1] = storageManager.weaponConfig.actionSpeedMultiplier;
        savedMultipliers[2] = storageManager.weaponConfig.sightingSpeedMultiplier;
        savedMultipliers[3] = storageManager.weaponConfig.accuracyMultiplier;
        
        // Slot 13 is the mastery level, and slots 1 to 4 are the reload, action, sight and
        // accuracy levels. Level n uses entry n - 1 of its group, so mastery level 2 applies
        // upgradeGroup_Mastery[1]. Level 0 means none.
        i = currentWeaponUpgrades[13];
        
        //Adjust for mastery upgrades first.
        if(i > 0)
        {	
			// Any mastery level replaces the four separate upgrades, which are then not applied.
			GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.upgradeGroup_Mastery[i-1], GlobalControl.ACTIVEWEAPON.weaponID, false);
		}
		else
		{	
		
            //Now we check the bonuses the player has turned on.
            i = currentWeaponUpgrades[1];
            if(i > 0)
            {	
            	GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.upgradeGroup_ReloadSpeed[i-1], GlobalControl.ACTIVEWEAPON.weaponID, false);
            }
	        
	        
	        i = currentWeaponUpgrades[2];
	        if(i > 0)
	        {
	        	GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.upgradeGroup_ActionSpeed[i-1], GlobalControl.ACTIVEWEAPON.weaponID, false);
	        }
	        
	        i = currentWeaponUpgrades[3];
	        if(i > 0)
	        {
	        	GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.upgradeGroup_SightSpeed[i-1], GlobalControl.ACTIVEWEAPON.weaponID, false);
	        }
	        
	        i = currentWeaponUpgrades[4];
	        if(i > 0)
	        {
	        	GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.upgradeGroup_Accuracy[i-1], GlobalControl.ACTIVEWEAPON.weaponID, false);
	        }
	        
        }
        
        //Now, we store the new multipliers.
        float[] updatedMultipliers = new float[4];
        updatedMultipliers[0] = storageManager.weaponConfig.reloadSpeedMultiplier;
        updatedMultipliers[1] = storageManager.weaponConfig.actionSpeedMultiplier;
        updatedMultipliers[2] = storageManager.weaponConfig.sightingSpeedMultiplier;
        updatedMultipliers[3] = storageManager.weaponConfig.accuracyMultiplier;
        
        //Check that we need to save the multipliers, which 
        //will be the case the first time an students fiddle with it.
        
        //Then we need to save them.
        for(i = 0; i <= 3; i ++)
        {
        	// Exact float comparison, so any difference at all counts as a change.
        	if(savedMultipliers[i] != updatedMultipliers[i])
			{
        		return true;
			}
        	
        }
        return false;
        

    }

}
