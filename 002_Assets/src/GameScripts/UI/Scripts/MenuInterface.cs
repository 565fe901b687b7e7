/*
 * Drives the game's menu and simulator user interface: the landing and welcome flow, the scrolling
 * selection ribbons, switching weapons, and the settings screens. A single selection ribbon is
 * kept in currentSelectionRibbon, and the flags modModeActive, weaponRibbonActive and
 * activeSimModMode record which simulator panel is open. HandleSimInterface is the central switch:
 * it closes the current simulator mode through that mode's toggle method and then opens the
 * requested one. DestroyRibbon is the common teardown; it resets those flags, unlocks input and
 * re-enables the SimManager on the "LocalControl" object. Settings are read from and saved to
 * PlayerPrefs and the static fields of GlobalControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

public partial class MenuInterface : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Entry point from the landing screen. Does nothing until gameIsReady is set; if the welcome
	/// dialogue is shown instead, the tab bar is not opened yet.
	/// </summary>
	public virtual void  LandingPress (){
        if(!gameIsReady)
            return;

		// The simulator UI is requested before the welcome check, so it is already in place when
		// the dialogue appears over it.
		RequestUI("SimulatorUI");
		if(CheckForWelcomeMessage())
			return;

		AudioHandler.PlayUISound(AudioHandler.aUIStartRange);
		OpenTabBar();
		tutorialHandler.CheckActivation();
	}

    /// <summary>
    /// The welcome message is shown once per version: the key includes the version, so a new
    /// version gives an unset key. It also waits until tutorialEventIndex has reached at least 3.
    /// </summary>
    public virtual bool  CheckForWelcomeMessage (){
        if(tutorialHandler.tutorialEventIndex >= 3 && !CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool((("Welcome_" + VersionManager.Versioning.Version)))){
            ShowWelcomeMessage();
            return true;
        }else
            return false;
    }

    /// <summary>
    /// If the Welcome text resource can't be loaded, the message is marked as seen at once and the
    /// landing flow carries on as if OKAY had been pressed.
    /// </summary>
    public virtual void  ShowWelcomeMessage (){
        TextAsset welcome = (TextAsset)UnityEngine.Resources.Load("Welcome", typeof(TextAsset));
        if(!welcome || RuntimeServices.EqualityOperator(welcome, string.Empty)){
            CloseWelcomeMessage();
            return;
        }
        // Names "CloseWelcomeMessage" as the OKAY callback, so the dialogue hands control back to
        // CloseWelcomeMessage.
        ShowDialoguePopup(string.Empty, welcome.text, "What's new in this version?", "Press OKAY to continue", false, "OKAY", "CloseWelcomeMessage", string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// The flag is set before LandingPress is called again. Otherwise CheckForWelcomeMessage would
    /// pass again and reopen the dialogue in a loop.
    /// </summary>
    public virtual void  CloseWelcomeMessage (){
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool((("Welcome_" + VersionManager.Versioning.Version)), true);
        LandingPress();
    }

    public virtual void  OpenMenuUI (){
		RequestUI("MenuUI");
		CheckVersionWeapons();
	}

    /// <summary>
    /// Only records the running version under "StoredCurrentVersion", and writes only when the
    /// stored string differs.
    /// </summary>
    public virtual void  CheckVersionWeapons (){
        string curVersion = VersionManager.Versioning.Version.ToString();
        if(curVersion != UnityEngine.PlayerPrefs.GetString("StoredCurrentVersion"))
            UnityEngine.PlayerPrefs.SetString("StoredCurrentVersion", curVersion);
    }

	/// <summary>
	/// Locks input and keeps the new instance in currentSelectionRibbon, so that DestroyRibbon can
	/// later remove it and unlock input.
	/// </summary>
	public virtual void  LoadUpgradeRibbon (){
		LockInputBehindRibbon(true);
		currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/UpgradesCategories"))));
	}

    public virtual void  HideSimGunPurchase (){
        HandlePopUp(PanelType.SimWeapons, false);
        weaponPurchaseBackground.Dismiss();
    }

    public virtual void  EnableUIListener (bool isOn){
        uiListener.enabled = isOn;
    }

	public virtual void  SpawnAttachmentRibbon (){
		LockInputBehindRibbon(true);
		// Places the attachment ribbon at a fixed world position. ToggleModMode reads its
		// UpgradeModeManager component right after this call.
		currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/UpgradeModeController"), new Vector3(500, -0.51f, 0.05f), Quaternion.identity)));
	}

	/// <summary>
	/// The range, pack and achievement spawners each remove any open ribbon first, so only one
	/// ribbon exists at a time.
	/// </summary>
	public virtual void  SpawnRangeRibbon (){
		if(currentSelectionRibbon)
			DestroyRibbon();
		currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/RangeScrollPrefab"))));
		LockInputBehindRibbon(true);
	}

    public virtual void  SpawnPackRibbon (){
        if(currentSelectionRibbon)
            DestroyRibbon();
        currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/PackScrollPrefab"))));
        LockInputBehindRibbon(true);
    }

    public virtual void  SpawnAchievementRibbon (){
        if(currentSelectionRibbon)
            DestroyRibbon();
        currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/AchievementScrollPrefab"))));
        LockInputBehindRibbon(true);
    }
	
	public virtual void  HandleRibbonClose (){
          // Back is ignored while the My Guns tutorial has been opened but not yet closed, so the
          // player can't leave that tutorial step this way.
          if(GlobalControl.MYGUNSTUTORIALMYGUNSOPENED && !GlobalControl.MYGUNSTUTORIALMYGUNSCLOSED) return;
          TabBarBack();
	}

	/// <summary>
	/// Clearing the flags here is what lets HandleSimInterface and the toggle methods open a fresh
	/// mode afterwards.
	/// </summary>
	public virtual void  DestroyRibbon (){
		if(currentSelectionRibbon){
			UnityEngine.Object.Destroy(currentSelectionRibbon);
			currentSelectionRibbon = null;
			eventSelectionActive = false;
			modModeActive = false;
			weaponRibbonActive = false;
			LockInputBehindRibbon(false);

			// The tutorial advances only once, because the closed flag is set before
			// TutorialStartFromDialogue runs.
			if(GlobalControl.MYGUNSTUTORIALMYGUNSOPENED && !GlobalControl.MYGUNSTUTORIALMYGUNSCLOSED){
				GlobalControl.MYGUNSTUTORIALMYGUNSCLOSED = true;
				TutorialStartFromDialogue();
			}
		}
		if(currentSelectionSlider){
			UnityEngine.Object.Destroy(currentSelectionSlider);
			currentSelectionSlider = null;
		}
		// Runs even when no ribbon or slider existed, so calling DestroyRibbon always re-enables
		// the simulator's SimManager when the "LocalControl" object is present.
		GameObject SimController = GameObject.FindWithTag("LocalControl");
		if(SimController){
			SimManager TA;
			TA = ((SimManager)(SimController.GetComponent(typeof(SimManager))));
			TA.enabled = true;
		}
	}

	/// <summary>
	/// In gun selection mode the selection handler animates back to its place instead. The three
	/// range modes close the ribbon, and any other mode does nothing.
	/// </summary>
	public virtual void  ManualCloseRangeSelection (){
		if((RuntimeServices.EqualityOperator(GlobalControl.CURRENTGAMEMODE, GameMode.GunSelection))){
			GunSelectionHandler TA;
			TA = ((GunSelectionHandler)(GameObject.FindWithTag("SelectionControl").GetComponent(typeof(GunSelectionHandler))));
			StartCoroutine(TA.ReturnToPosition());
			return;
		}
		GameMode switchTemp = GlobalControl.CURRENTGAMEMODE;
		if(switchTemp == GameMode.ActionRange){
			DestroyRibbon();
		}
		else if(switchTemp == GameMode.SimpleRange){
			DestroyRibbon();
		}
		else if(switchTemp == GameMode.MarksmanRange){
			DestroyRibbon();
		}
	}

	/// <summary>
	/// A coroutine. Unless the bundle override setting is on, it waits for the weapon's store
	/// bundle to finish loading before switching.
	/// </summary>
	public virtual IEnumerator  OpenGun (Weapon weapon){
		if(!GlobalControl.GetBundleOverrideSetting())
			yield return StartCoroutine(GlobalControl.SELFREFERENCE.LoadStoreWeaponBundle(weapon));

		AudioHandler.PlayUISound(AudioHandler.aUIChangeWeapon);
		SimSceneLoader sceneLoader = null;
		GameMode switchTemp = GlobalControl.CURRENTGAMEMODE;
		// From the menu the switch runs behind a fade; a null loader is passed so that
		// OpenGunSimDelay looks up the "Loader" object itself.
		if(switchTemp == GameMode.Menu){
			StartCoroutine(OpenGunSimDelay(weapon, sceneLoader));
		}
		else if(switchTemp == GameMode.Simulator){
			StorageManager TA;
			TA = ((StorageManager)(GameObject.Find("_GlobalControl").GetComponent(typeof(StorageManager))));
			if(TA){
				// The config is saved under the outgoing weapon's short name, so it must happen
				// before SetActiveWeapon replaces GlobalControl.ACTIVEWEAPON.
				StorageManager.saveConfig((("Config_" + GlobalControl.ACTIVEWEAPON.shortNameOfItem)));
				GlobalControl.ACTIVEWEAPONCONFIG = TA.weaponConfig;
			}
			if(gunIsHidden)
				gunIsHidden = false;
			GlobalControl.SELFREFERENCE.SetActiveWeapon(weapon);
			if(!sceneLoader)

				sceneLoader = ((SimSceneLoader)(GameObject.Find("Loader").GetComponent(typeof(SimSceneLoader))));
			if(sceneLoader)
				StartCoroutine(sceneLoader.LoadGun());
			// After a weapon change in the simulator, every panel is shown as closed and ads are
			// shown again.
			activeSimModMode = ModMode.None;
			SetSimTabBarState(ModMode.None);
			ShowAds(true);
		}
		else if(switchTemp == GameMode.ShootingAlleyZombie || switchTemp == GameMode.ShootingAlleyRandom || switchTemp == GameMode.ShootingAlley){
			GlobalControl.SELFREFERENCE.SetActiveWeapon(weapon);
			EarlyRestartRange();
		}
	}

	/// <summary>
	/// Fades out, waits mainFadeTime, equips the weapon and clears the active scope. It then starts
	/// LoadGun without waiting for it and fades in after loadFadeTime. For example, with 0.5 and
	/// 1.0 the screen stays dark for about 1.5 seconds, whether or not LoadGun has finished by
	/// then.
	/// </summary>
	public virtual IEnumerator  OpenGunSimDelay (Weapon wep, SimSceneLoader scnLoad){
		FadeOut();
		yield return new WaitForSeconds(mainFadeTime);
		globalControl.EquipWeapon(wep);

		GlobalControl.ACTIVESCOPE = null;
		if(!scnLoad)
			scnLoad = ((SimSceneLoader)(GameObject.Find("Loader").GetComponent(typeof(SimSceneLoader))));

		if(scnLoad)
			StartCoroutine(scnLoad.LoadGun());

		yield return new WaitForSeconds(loadFadeTime);
		FadeIn();
	}	

	public virtual void  OpenRange (LadderEvent thisRange){
		DestroyRibbon();
		GlobalControl.CURRENTACTIVEEVENT = thisRange;
		StartCoroutine(LoadShootingRange(thisRange));
	}

    /// <summary>
    /// Picking the pack that is already active does nothing. Otherwise the current selection object
    /// is destroyed and the current event's range is loaded again with the new pack.
    /// </summary>
    public virtual void  OpenPack (string packName){
        if(GlobalControl.ACTIVEPACK != packName){
            GlobalControl.ACTIVEPACK = packName;
            UnityEngine.Object.Destroy(GameObject.FindWithTag("SelectionControl"));
            LoadRange(GlobalControl.CURRENTACTIVEEVENT);
        }
    }

	/// <summary>
	/// Every button is reset to state 0, and then at most one is highlighted. None and BuyGuns
	/// leave them all at 0, while Settings lights both the options button and its tab.
	/// </summary>
	public virtual void  SetSimTabBarState (ModMode activeState){
        simUpgradeBtn.SetState(0);
		simMyGunsBtn.SetState(0);
        simOptionsBtn.SetState(0);
		simOptionsTab.SetState(0);
		if(RuntimeServices.EqualityOperator(activeState, ModMode.Attach)){
			simUpgradeBtn.SetState(1);
		}
		else if(RuntimeServices.EqualityOperator(activeState, ModMode.Gun)){
			simMyGunsBtn.SetState(1);
		}
		else if(RuntimeServices.EqualityOperator(activeState, ModMode.Settings)){
			simOptionsBtn.SetState(1);
			simOptionsTab.SetState(1);
		}
	}

	public virtual void  SimModify (){
		HandleSimInterface(ModMode.Attach);
	}

	public virtual void  SimOptions (){
		HandleSimInterface(ModMode.Settings);
	}

	/// <summary>
	/// Ignored while assets are downloading. Any open ribbon is closed first so that the store
	/// opens over a clear screen.
	/// </summary>
	public virtual void  SimStore (){
        if(AssetLibrary.isDownloading)
            return;
        if(genericOptionsUp)
            ExitGenericOptions();
		if(currentSelectionRibbon){
			if(modModeActive){
				HandleSimInterface(ModMode.Attach);
			}
			else if(GlobalControl.RENDERQUALITY > 1){
				ModMode switchTemp = activeSimModMode;
				if(switchTemp == ModMode.Gun)
					ToggleMyGuns();
				else if(switchTemp == ModMode.BuyGuns)
					ToggleSimBuyGuns();
			}
		}

		// The current weapon config is saved before leaving. Quality 1 or below opens the buy-guns
		// ribbon inside the simulator, and higher quality launches the dealer scene.
		SaveCurrentConfig();
        if(GlobalControl.RENDERQUALITY <= 1)
            HandleSimInterface(ModMode.BuyGuns);
        else
            StartCoroutine(LaunchDealer());

        if(GlobalControl.DEALERTUTORIALON){
            GlobalControl.DEALERTUTORIALENTERED = true;
            TutorialStartFromDialogue();
        }
	}

	public virtual void  SimHideGun (){
		StartCoroutine(SimHideGun(false));
	}

	/// <summary>
	/// Does nothing if the gun is already hidden. With waitForSim it checks once per frame until
	/// the game is in Simulator mode; without it, it gives up right away outside the simulator.
	/// </summary>
	public virtual IEnumerator  SimHideGun (bool waitForSim){
		if(gunIsHidden)
			yield break;
		if(waitForSim)
			while(GlobalControl.CURRENTGAMEMODE != GameMode.Simulator)
				yield return null;
		else if(GlobalControl.CURRENTGAMEMODE != GameMode.Simulator)
			yield break;
	
		gunIsHidden = true;
		ShowSimOverlayTut();
		Transform gun = GetSimWeapon();
		if(gun)
			gun.gameObject.SetActive(false);
		Transform triggers = GetSimTriggers();
		if(triggers)
			triggers.gameObject.SetActive(false);

		SimCameraControls cameraControl = GetSimCameraControls();
		if(cameraControl){
			// The camera pose is cached before zooming out, so that SimShowGun can later move the
			// camera back with LerpCameraToReturnPosition.
			cameraControl.CacheReturnValues();
			cameraControl.LimitTilt(true);
			cameraControl.AutoZoomOut();
		}
		SimManager simManager = GetSimManager();
		if(simManager){
            simManager.SetCameraLocks(false, true, true);
		}
	}

	public virtual IEnumerator  SimShowGun (){
		// Exits if the gun isn't hidden, if the game is not in the simulator, or if the My Guns
		// tutorial is on but hasn't opened My Guns yet.
		if((GlobalControl.CURRENTGAMEMODE != GameMode.Simulator || !gunIsHidden) || (GlobalControl.MYGUNSTUTORIALON && !GlobalControl.MYGUNSTUTORIALMYGUNSOPENED))
			yield break;

        if(crateHandler && !crateHandler.crateDismissed){
            crateHandler.DismissCrate();
            // Waits frame by frame until the dismissed crate object has been destroyed, so the gun
            // isn't shown while the crate is still there.
            while(crateHandler)
                yield return null;
        }

		HideSimOverlayTut();
		// An open Gun or BuyGuns ribbon is remembered and the mode is set to None.
		// HandleSimInterface then treats the remembered mode as newly opened and opens it again.
		ModMode returnMode = ModMode.None;
		ModMode switchTemp = activeSimModMode;
		if(switchTemp == ModMode.Gun || switchTemp == ModMode.BuyGuns)
			returnMode = activeSimModMode;

		activeSimModMode = ModMode.None;
		SetSimTabBarState(activeSimModMode);
		if(returnMode != ModMode.None)
			HandleSimInterface(returnMode);

		Transform gun = GetSimWeapon();
        if(gun){
            // The animation is stopped and autoplay turned off before the gun is activated, so
            // that turning it on doesn't start its animation again.
            gun.GetComponent<Animation>().Stop();
			gun.GetComponent<Animation>().playAutomatically = false;
			gun.gameObject.SetActive(true);
		}
		else
			UnityEngine.Debug.LogWarning(" No Sim Gun Found");
		
		Transform triggers = GetSimTriggers();
		if(triggers){
			triggers.gameObject.SetActive(true);
		}
		else
			UnityEngine.Debug.LogWarning(" we didn't find our Triggers");

		SimManager simManager = GetSimManager();
		if(simManager){
			StartCoroutine(simManager.LightenSim());
			simManager.SetCameraLocks(false, false, false);
		}
		else
			UnityEngine.Debug.LogWarning(" we didn't find our SimManager");

		SimCameraControls simCameraControl = GetSimCameraControls();
		if(simCameraControl){
			simCameraControl.LimitTilt(false);
			// The camera is set to its default framing only when no ribbon was reopened; a
			// reopened ribbon has already set its own camera mode.
			if(returnMode == ModMode.None)
				simCameraControl.UpdateCameraForMode(ModMode.None);
			StartCoroutine(simCameraControl.LerpCameraToReturnPosition());
		}
		else
			UnityEngine.Debug.LogWarning(" we didn't find our camera controls");

        GlobalControl.SELFREFERENCE.UnloadCaseWeaponBundle();
		gunIsHidden = false;
	}

	/// <summary>
	/// Switches directly between the owned and buy-guns lists. The one-frame wait lets the old
	/// ribbon's Destroy take effect before the new one is made.
	/// </summary>
	public virtual IEnumerator  ToggleBetweenMyGunModes (){
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		if(currentSelectionRibbon)
			DestroyRibbon();
		
		yield return null;
		if(RuntimeServices.EqualityOperator(activeSimModMode, ModMode.Gun)){
			activeSimModMode = ModMode.BuyGuns;
			currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/BuyGunScrollPrefab"))));
		}
		else{
			activeSimModMode = ModMode.Gun;
			currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/MyGunScrollPrefab"))));
		}
		SetSimTabBarState(activeSimModMode);
		// DestroyRibbon re-enabled the SimManager and cleared weaponRibbonActive, so both are set
		// again here for the new ribbon.
		GetSimManager().enabled = false;
		weaponRibbonActive = true;
        UnityEngine.Debug.Log("  switched Between Modes to " + activeSimModMode + ", weaponRibbon is " + weaponRibbonActive + " and the currentSelectionRibbon is  " + currentSelectionRibbon);
	}

	public virtual void  HandleSimInterfaceInput (IUIObject obj){
		GameObject SimController = GameObject.FindWithTag("LocalControl");
		if(SimController){
			// The button's Data value is read as the ModMode to open.
			ModMode selectedMode = ((ModMode)obj.Data);
			HandleSimInterface(selectedMode);
		}
	}

	public virtual ModMode GetActiveSimModMode (){
		return activeSimModMode;
	}

    /// <summary>
    /// Switches to the buy-guns list and then, one frame later once the new ribbon exists, scrolls
    /// it to the given weapon.
    /// </summary>
    public virtual void LoadWeaponScrollerFromAttachment(Weapon weapon){
        UnityEngine.Debug.Log(" changing the interface");
        HandleSimInterface(ModMode.BuyGuns);
        StartCoroutine(LoadWeaponScrollerFromAttachmentDelay(weapon));
    }

    public virtual IEnumerator  LoadWeaponScrollerFromAttachmentDelay (Weapon weapon){
        UnityEngine.Debug.Log(" About to yield with timescale of " + UnityEngine.Time.timeScale);
        yield return null;
        UnityEngine.Debug.Log(" we waited");
        ScrollListController scrollList = ((ScrollListController)(currentSelectionRibbon.GetComponent(typeof(ScrollListController))));
        if(scrollList)
            StartCoroutine(scrollList.ScrollToStoreItem(((object)weapon) as StoreItem, 0, true));
        else
            UnityEngine.Debug.Log(" No Scroll List yet");
    }

	/// <summary>
	/// Central mode switch. For example, with Attach active and Settings selected, the config is
	/// saved, the attachment ribbon is closed, and then the settings menu opens. Selecting the mode
	/// that is already active closes it and leaves the mode at None.
	/// </summary>
	public virtual void  HandleSimInterface (ModMode selectedMode){
		// Moving between Gun and BuyGuns swaps the ribbon directly instead of closing one and
		// opening the other.
		if(RuntimeServices.EqualityOperator(activeSimModMode, ModMode.Gun) && RuntimeServices.EqualityOperator(selectedMode, ModMode.BuyGuns) || RuntimeServices.EqualityOperator(activeSimModMode, ModMode.BuyGuns) && RuntimeServices.EqualityOperator(selectedMode, ModMode.Gun)){
			StartCoroutine(ToggleBetweenMyGunModes());
			return;
		}

		if(modModeActive)
			SaveCurrentConfig();

		// Closing the open mode shows ads again, and opening a mode from None hides them. Moving
		// from one open mode to another leaves ads as they are.
		if(RuntimeServices.EqualityOperator(activeSimModMode, selectedMode))
			ShowAds(true);
		else if(RuntimeServices.EqualityOperator(activeSimModMode, ModMode.None))
			ShowAds(false);

		ModMode switchTemp = activeSimModMode;
		if(switchTemp == ModMode.Attach)
			ToggleModMode();
		else if(switchTemp == ModMode.BuyGuns)
			ToggleSimBuyGuns();
		else if(switchTemp == ModMode.Gun)
			ToggleSimMyGuns();
		else if(switchTemp == ModMode.Settings)
			ForceExitSimMenu();

		// Reselecting the active mode is turned into None, so the second step below opens nothing.
		if(RuntimeServices.EqualityOperator(selectedMode, activeSimModMode))
			selectedMode = ModMode.None;

		activeSimModMode = selectedMode;
		ModMode switchTemp2 = activeSimModMode;
		if(switchTemp2 == ModMode.Attach)
			ToggleModMode();
		else if(switchTemp2 == ModMode.Gun)
			ToggleSimMyGuns();
		else if(switchTemp2 == ModMode.Settings)
			SimulatorMenu();
		else if(switchTemp2 == ModMode.BuyGuns)
			ToggleSimBuyGuns();
		

		// The tab bar is updated last, so it shows the final mode and is cleared when the result
		// is None.
		SetSimTabBarState(activeSimModMode);

        if(GlobalControl.SIMTUTORIALON)
            TutorialStartFromDialogue();
	}

	public virtual void  ShowAds (bool on){
		if(AdManager.instance && !GetAdRestrictionStatus()){
			if(on)
				AdManager.instance.ShowAds();
			else
				AdManager.instance.HideAds();
		}
	}

	public virtual bool GetModModeActive (){
		return modModeActive;
	}

	/// <summary>
	/// Flips attachment mode. When turning on, it relies on activeSimModMode already holding the
	/// new mode, which HandleSimInterface sets before calling it.
	/// </summary>
	public virtual void  ToggleModMode (){
		GameObject SimController = GameObject.FindWithTag("LocalControl");
		if(!SimController) return;

		SimManager TA;
		TA = ((SimManager)(SimController.GetComponent(typeof(SimManager))));

		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		modModeActive = !modModeActive;
		if(modModeActive){
			((SimCameraControls)(SimController.GetComponent(typeof(SimCameraControls)))).UpdateCameraForMode(activeSimModMode);
			SpawnAttachmentRibbon();
		}
		else{
			((SimCameraControls)(SimController.GetComponent(typeof(SimCameraControls)))).UpdateCameraForMode(ModMode.None);
			((SimGUIFunctions)(SimController.GetComponent(typeof(SimGUIFunctions)))).CleanupAttachmentPreview();
			DestroyRibbon();
		}

		TA.ToggleModMode();
		// The handler is registered only after the ribbon has been spawned, because it comes from
		// the new ribbon's UpgradeModeManager component.
		if(modModeActive)
			TA.RegisterModModeHandler(((UpgradeModeManager)(currentSelectionRibbon.GetComponent(typeof(UpgradeModeManager)))));
	}

	/// <summary>
	/// Shooting alley modes use the pause-panel flow, the simulator goes through
	/// HandleSimInterface, and the dealer toggles fullscreen. Other modes do nothing.
	/// </summary>
	public virtual void  ToggleMyGuns (){
		GameMode switchTemp = GlobalControl.CURRENTGAMEMODE;
		if(switchTemp == GameMode.ShootingAlley || switchTemp == GameMode.ShootingAlleyRandom || switchTemp == GameMode.ShootingAlleyZombie){
			ToggleRangeMyGuns();
			return;
		}
		if(RuntimeServices.EqualityOperator(switchTemp, GameMode.Simulator))
			HandleSimInterface(ModMode.Gun);
        else if(switchTemp == GameMode.Dealer)
            ToggleDealerCategory();
	}

    public virtual void  ToggleDealerCategory (){
        StartCoroutine(dealerManager.ToggleFullscreen());
    }

    public virtual void  ToggleSimBuyGuns (){
        ToggleSimMyGuns(false, GunListType.Unowned); 
        if(GlobalControl.DEALERTUTORIALREWARDDUE && activeSimModMode == ModMode.BuyGuns)
            TutorialStartFromDialogue();
    }

	/// <summary>
	/// While the My Guns tutorial step is open, only owned weapons are listed; otherwise the
	/// combined list is shown.
	/// </summary>
	public virtual void  ToggleSimMyGuns (){
        if(GlobalControl.MYGUNSTUTORIALMYGUNSOPENED && !GlobalControl.MYGUNSTUTORIALMYGUNSCLOSED)
            ToggleSimMyGuns(false, GunListType.Owned);
        else
            ToggleSimMyGuns(false, GunListType.Combined);
	}

	public virtual void  ToggleSimMyGuns (bool selectedWeapon){
		ToggleSimMyGuns(selectedWeapon, GunListType.Combined);
	}

	/// <summary>
	/// Passing selectedWeapon as true closes the ribbon without resetting the camera, the showcase
	/// timer or the SimManager input mode, leaving those to the weapon change that follows.
	/// </summary>
	public virtual void  ToggleSimMyGuns (bool selectedWeapon, GunListType listIncludes){
		if(modModeActive)
			HandleSimInterface(ModMode.Attach);

		// weaponRibbonActive is flipped first and decides whether this call opens or closes the
		// ribbon.
		weaponRibbonActive = !weaponRibbonActive;
		GameObject SimController = GameObject.FindWithTag("LocalControl");
		SimManager TA = null;
		if(SimController)
			TA = ((SimManager)(SimController.GetComponent(typeof(SimManager))));

		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		if(weaponRibbonActive){
			GunListType switchTemp5 = listIncludes;
			if(switchTemp5 == GunListType.Combined)
				currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/GunScrollPrefab"))));
			else if(switchTemp5 == GunListType.Owned)
				currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/MyGunScrollPrefab"))));
			else if(switchTemp5 == GunListType.Unowned)
				currentSelectionRibbon = ((GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI-Prefabs/BuyGunScrollPrefab"))));

			if(SimController){
				((SimCameraControls)(SimController.GetComponent(typeof(SimCameraControls)))).UpdateCameraForMode(ModMode.Gun);
				// The SimManager is disabled while the list is open, and DestroyRibbon enables it
				// again.
				TA.enabled = false;
			}
		}
		else{
			DestroyRibbon();
			if(!selectedWeapon && SimController){
				((SimCameraControls)(SimController.GetComponent(typeof(SimCameraControls)))).UpdateCameraForMode(ModMode.None);
				TA.enabled = true;
			}
		}
		if(!selectedWeapon){
			if(showcaseHandler)
				showcaseHandler.SetTimeTracker(!weaponRibbonActive);
			if(SimController)
				TA.menuInputOnly = weaponRibbonActive;
		}
	}

	/// <summary>
	/// A second press closes the ribbon and brings the pause panel back. The first press hides the
	/// range UI and the pause panel, then opens the list.
	/// </summary>
	public virtual void  ToggleRangeMyGuns (){
		if(weaponRibbonActive){
			if(currentSelectionRibbon)
				DestroyRibbon();
			rangePausePanel.BringIn();
			return;
		}
		simpleRangeUI.Dismiss();
		rangePausePanel.Dismiss();
		ToggleSimMyGuns();
	}

	/// <summary>
	/// Bubble sort, cheapest first. Each pass takes the largest remaining price to the end, so the
	/// inner bound shrinks by j each pass. Items that are equal are never swapped. For example,
	/// prices 30, 10, 20 become 10, 20, 30 after the first pass; the second pass makes no swaps and
	/// ends the loop. Coins compares coinPriceOfItem, and any other currency compares priceOfItem.
	/// </summary>
	public virtual UnityScript.Lang.Array SortArrayByPrice (UnityScript.Lang.Array arrayToSort, CurrencyType sortCurrency){
		bool swapped = true;
		int j = 0;
		StoreItem tmp;
		StoreItem[] sortArray = ((StoreItem[])(arrayToSort.ToBuiltin(typeof(StoreItem))));
		
		while (swapped) { swapped = false; j++;
			for (int i = 0; i < UnityScript.Lang.Extensions.get_length(sortArray) - j; i++) {
				StoreItem first = (((object)sortArray[i])) as StoreItem;
				StoreItem second = (((object)sortArray[i + 1])) as StoreItem;
				bool shouldSwap = false;

				if(sortCurrency == CurrencyType.Coins){
					if (first.coinPriceOfItem > second.coinPriceOfItem) {
						shouldSwap = true;
					}
				}
				else if (first.priceOfItem > second.priceOfItem) {
					shouldSwap = true;
				}

				if(shouldSwap){
					tmp = (((object)sortArray[i])) as StoreItem;
					sortArray[i] = sortArray[i + 1];
					sortArray[i + 1] = tmp;
					swapped = true;
				}
			}
		}
		arrayToSort = ((UnityScript.Lang.Array)(sortArray));	

		return arrayToSort;
	}

	public virtual UnityScript.Lang.Array SortArrayByPrice (UnityScript.Lang.Array arrayToSort){
		return SortArrayByPrice(arrayToSort, CurrencyType.Coins);
	}

    /// <summary>
    /// Groups weapons by pack, going through the pack values 5 down to 1, so weapons whose pack
    /// value is outside that range are not included. Swat weapons are placed just before the
    /// Spetsnaz group, and their own step is skipped so they appear only once.
    /// </summary>
    public virtual UnityScript.Lang.Array SortWeaponsByPack(UnityScript.Lang.Array arrayToSort){
        UnityScript.Lang.Array weaponArray = ((UnityScript.Lang.Array)(arrayToSort.ToBuiltin(typeof(Weapon))));
        UnityScript.Lang.Array sortedArray = new UnityScript.Lang.Array();
        int maxPacks = 6;
        for (int w = maxPacks - 1; w >= 1; w += -1){
            int packIndex = w;
            if ((RuntimeServices.EqualityOperator(w, ((int)(WeaponPack.Spetsnaz))))) {
                System.Collections.IEnumerator extendedEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(weaponArray);
                while(extendedEnum.MoveNext()) {
                    Weapon sWeapon;
                    object e = extendedEnum.Current;
                    if( ! ( e is Weapon)) { e = RuntimeServices.Coerce(e, typeof(Weapon)); }
                    sWeapon = (Weapon)e;
                    if (sWeapon.weaponPack == WeaponPack.Swat)
                    { sortedArray.Add(sWeapon); UnityScript.Lang.UnityRuntimeServices.Update(extendedEnum, (object)sWeapon); }
                }
            }
            else if ((RuntimeServices.EqualityOperator(w, ((int)(WeaponPack.Swat))))){
                continue;
            }
			System.Collections.IEnumerator extendedEnum2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(weaponArray);
			while(extendedEnum2.MoveNext()) {
				Weapon dWeapon;
				object e = extendedEnum2.Current;
				if( ! ( e is Weapon)) { e = RuntimeServices.Coerce(e, typeof(Weapon)); }
				dWeapon = (Weapon)e;
			    if (dWeapon.weaponPack == (WeaponPack)packIndex)
			    { sortedArray.Add(dWeapon); UnityScript.Lang.UnityRuntimeServices.Update(extendedEnum2, (object)dWeapon); }
			}
        }
        return (((object)(sortedArray) == null) ? null : sortedArray);
    }

	/// <summary>
	/// Only Simulator and Dealer modes set up a panel here; the dealer panel also shows the back
	/// button.
	/// </summary>
	public virtual void  OpenUIForScene (){
		GameMode switchTemp = GlobalControl.CURRENTGAMEMODE;
        if(switchTemp == GameMode.Simulator){
            SetSimTabBarState(ModMode.None);
            RequestUI("SimulatorUI");
        }
        else if(switchTemp == GameMode.Dealer){
            panelManager.BringIn("DealerUI");
            TabBarShowBack();
        }
	}

    /// <summary>
    /// At render quality 1 or below, the back button is hidden only when no ribbon is open.
    /// </summary>
    public virtual void  CheckQualityForBackButton (){
        if(GlobalControl.RENDERQUALITY <= 1 && !currentSelectionRibbon)
            TabBarHideBack();
    }

    public virtual void  BeginDialoguePurchase (IUIObject obj){
        UnityEngine.Debug.Log("Begin DialoguePurchase");
    }

	/// <summary>
	/// Shows current settings in the option toggles. Render quality 1 is low, 2 is medium and
	/// anything else is high. A PlayerPrefs value of 1 means that sound is disabled.
	/// </summary>
	public virtual void  OpenAudioOptions (){
		RequestUI("AudioOptionsUI");
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		if(GlobalControl.RENDERQUALITY == 1)
			graphicsLow.Value = true;
		else if(GlobalControl.RENDERQUALITY == 2)
			graphicsMed.Value = true;
		else
			graphicsHig.Value = true;
		if(GlobalControl.USEREFLECTIONSHADERS)
			reflectionsOn.Value = true;
		else
			reflectionsOff.Value = true;
		if((UnityEngine.PlayerPrefs.GetInt("AUDIO_DISABLE_SFX") == 1))
			SFXOff.Value = true;
		else
			SFXOn.Value = true;
		if((UnityEngine.PlayerPrefs.GetInt("AUDIO_DISABLE_MUSIC") == 1))
			musicOff.Value = true;
		else
			musicOn.Value = true;
        if(GlobalControl.UNLOCK_NOTIFICATIONS)
            ammoNotOn.Value = true;
        else
            ammoNotOff.Value = true;
        
	}

	public virtual void  SetControlOptions (){
		bool switchTemp = true;
		if(GlobalControl.RIGHTHANDED)
			rightHanded.Value = true;
		else
			leftHanded.Value = true;
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		if((UnityEngine.PlayerPrefs.GetInt("CONTROL_INVERTY") == 1))
			yInverted.Value = true;
		else
			yStandard.Value = true;
		if(!GlobalControl.TILTCONTROL)
			typeStick.Value = true;
		else
			typeTilt.Value = true;
		if(GlobalControl.CONTROLSTYLE == 1)
			controlJoystick.Value = true;
		else
			controlScreen.Value = true;
		if((RuntimeServices.EqualityOperator(GlobalControl.SNIPESLIDE, switchTemp)))
			slideOn.Value = true;
		else
			slideOff.Value = true;
		// On first use the sensitivity defaults to 0.5 and is saved; after that the stored value
		// is loaded.
		if(!UnityEngine.PlayerPrefs.HasKey("ACCELEROMETER_SENSITIVITY")){
			UnityEngine.PlayerPrefs.SetFloat("ACCELEROMETER_SENSITIVITY", 0.5f);
			GlobalControl.ACCELEROMETER_SENSITIVITY = 0.5f;
		}else
			GlobalControl.ACCELEROMETER_SENSITIVITY = UnityEngine.PlayerPrefs.GetFloat("ACCELEROMETER_SENSITIVITY");
		
		ouiSlider.Value = GlobalControl.ACCELEROMETER_SENSITIVITY;
		ouiJoySlider.Value = GlobalControl.JOYSTICK_SENSITIVITY;	
		// The options UI is requested only after every control shows the stored value.
		RequestUI("OptionsUI");
	}

	/// <summary>
	/// The ribbon is removed and the mode set to Options before the controls are filled in.
	/// </summary>
	public virtual void  OpenOptions (){
		DestroyRibbon();
		GlobalControl.SetGameMode(GameMode.Options);
		SetControlOptions();
	}

	public virtual void  SetControlsScreen (){
		GlobalControl.CONTROLSTYLE = 0;
		UnityEngine.PlayerPrefs.SetInt("CONTROL_STYLEJOYSTICK", 0);
	}

	public virtual void  SetControlsJoystick (){
	}

    /// <summary>
    /// Flips the setting and saves it as 1 or 0. Turning it off also cancels any pending
    /// notifications.
    /// </summary>
    public virtual void  ToggleAmmoUnlockNotifications (){
        if(GlobalControl.UNLOCK_NOTIFICATIONS){
            GlobalControl.UNLOCK_NOTIFICATIONS = false;
			UnityEngine.PlayerPrefs.SetInt("UNLOCK_NOTIFICATIONS", 0);
            ELANManager.CancelAllNotifications();
        }else{
            GlobalControl.UNLOCK_NOTIFICATIONS = true;
			UnityEngine.PlayerPrefs.SetInt("UNLOCK_NOTIFICATIONS", 1);
        }
    }
	
	public virtual void  AccelSliderChange (){
		// On the first change after initAccelSlider is set, the slider is put back to the stored
		// value, so that call saves the stored value again. Later calls save whatever the slider
		// shows.
		if(initAccelSlider){
			ouiSlider.Value = GlobalControl.ACCELEROMETER_SENSITIVITY;
			initAccelSlider = false;
		}

		GlobalControl.ACCELEROMETER_SENSITIVITY = ouiSlider.Value;
		UnityEngine.PlayerPrefs.SetFloat("ACCELEROMETER_SENSITIVITY", ouiSlider.Value);
	}
}
