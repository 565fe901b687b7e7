/*
 * Coroutines of the menu controller that move the player between the shooting range, the
 * simulator, the weapon ribbons and the dealer, spreading each change over frames or timed waits.
 * They share the controller's fields, such as gunIsHidden, activeSimModMode,
 * currentSelectionRibbon and dealerManager, and they read and set global state on GlobalControl.
 * Each one has to be run through StartCoroutine, and several of them start further coroutines. For
 * example, HideSimGun caches the camera position and ShowSimGun later moves the camera back to it.
 */
using UnityEngine;
using System.Collections;

public partial class MenuInterface : MonoBehaviour
{
	#region Range Stuff
	/// <summary>
	/// When fadeOut is true, the time scale is set to 1 before the wait, because WaitForSeconds
	/// counts scaled time and a paused range would otherwise never finish the fade. The null yields
	/// add one frame on each side of the timed wait.
	/// </summary>
	IEnumerator ReturnFromRange(bool endRunEarly, bool fadeOut)
	{
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		GlobalControl.SELFREFERENCE.UnloadRangeTextureBundle();
		HideTutorialPopups();

		if(fadeOut)
		{
			Time.timeScale = 1.0f;
			FadeOut();
			yield return null;
			yield return new WaitForSeconds(GetFadeTime());
			yield return null;
		}

		DestroyRibbon();
		relFrameTap = false;

		// Wait to end the game!
		if(GlobalControl.CURRENTRANGEHANDLER != null && endRunEarly)
		{
			// An early end happens only when the caller asked for it and a range handler exists;
			// otherwise this step is skipped.
			GlobalControl.CURRENTRANGEHANDLER.EndRunEarly();
		}

		// The time scale is set again because the path without a fade skipped the first reset, so
		// both paths leave the game unpaused.
		Time.timeScale = 1.0f;
		OpenTabBar();

		GameMode gameMode = GlobalControl.CURRENTGAMEMODE;
		if(gameMode == GameMode.ShootingAlleyZombie || gameMode == GameMode.ShootingAlleyRandom || gameMode == GameMode.ShootingAlley)
		{
			simpleRangeUI.Dismiss();
			rangePausePanel.Dismiss();
		}

		AudioHandler.RestoreMenuMusic();

		// The event tutorial reward is flagged only when all three tutorial flags are set, and
		// then the tutorial dialogue starts again.
		if(GlobalControl.EVENTTUTORIALSTARTED && GlobalControl.EVENTTUTORIALCHOSEN && GlobalControl.EVENTTUTORIALEXIT)
		{
			GlobalControl.EVENTTUTORIALREWARD = true;
			TutorialStartFromDialogue();
		}

		StartCoroutine(LaunchShowcase(GameMode.Simulator));
	}

	/// <summary>
	/// One frame passes before LoadRange runs, so the range loads in the frame after the caller's.
	/// </summary>
	IEnumerator LoadEventRangeDelay()
	{
		yield return null;
		LoadRange(GlobalControl.CURRENTACTIVEEVENT);
	}
	#endregion

	#region Weapon Selection
	/// <summary>
	/// The weapon bundle is awaited first, unless the bundle override setting is on. What follows
	/// depends on the mode: the menu opens the simulator, the simulator swaps the gun in place, and
	/// the three range modes swap the weapon and restart the range.
	/// </summary>
	IEnumerator SelectWeapon(Weapon weapon)
	{
		if(!GlobalControl.GetBundleOverrideSetting())
		{
			yield return StartCoroutine(GlobalControl.SELFREFERENCE.LoadStoreWeaponBundle(weapon));
		}

		AudioHandler.PlayUISound(AudioHandler.aUIChangeWeapon);

		SimSceneLoader sceneLoader = null;
		GameMode gameMode = GlobalControl.CURRENTGAMEMODE;

		if(gameMode == GameMode.Menu)
		{
			StartCoroutine(OpenGunSimDelay(weapon, sceneLoader));
		}
		else if(gameMode == GameMode.Simulator)
		{
			StorageManager storageManager = GameObject.Find("_GlobalControl").GetComponent(typeof(StorageManager)) as StorageManager;
			if(storageManager != null)
			{
				// This save must come before SetActiveWeapon, because the file name comes from the
				// outgoing weapon. An outgoing weapon with the short name X is saved as
				// "Config_X".
				StorageManager.saveConfig("Config_" + GlobalControl.ACTIVEWEAPON.shortNameOfItem);
				GlobalControl.ACTIVEWEAPONCONFIG = storageManager.weaponConfig;
			}

			if(gunIsHidden)
			{
				gunIsHidden = false;
			}

			GlobalControl.SELFREFERENCE.SetActiveWeapon(weapon);

			if(sceneLoader == null)
			{
				sceneLoader = GameObject.Find("Loader").GetComponent(typeof(SimSceneLoader)) as SimSceneLoader;
			}
			if(sceneLoader != null)
			{
				StartCoroutine(sceneLoader.LoadGun());
			}

			// After a swap, any open mod ribbon state is cleared, the tab bar is reset and ads are
			// shown.
			activeSimModMode = ModMode.None;
			SetSimTabBarState(ModMode.None);
			ShowAds(true);
		}
		else if(gameMode == GameMode.ShootingAlleyZombie || gameMode == GameMode.ShootingAlleyRandom || gameMode == GameMode.ShootingAlley)
		{
			GlobalControl.SELFREFERENCE.SetActiveWeapon(weapon);
			EarlyRestartRange();
		}
	}

	IEnumerator ScrollToWeapon(Weapon weapon)
	{
		Debug.Log(" About to yield with timescale of " + Time.timeScale);
		yield return null;
		Debug.Log(" we waited");

		ScrollListController scrollListController = currentSelectionRibbon.GetComponent(typeof(ScrollListController)) as ScrollListController;

		if(scrollListController)
		{
			// The cast through object compiles for any Weapon, and it gives null when the weapon
			// is not a StoreItem.
			StartCoroutine(scrollListController.ScrollToStoreItem(((object)weapon) as StoreItem, 0f, true));
		}
		else
		{
			Debug.Log(" No Scroll List yet");
		}
	}

	/// <summary>
	/// Toggles the ribbon: Gun mode switches to BuyGuns, and any other mode switches to Gun. The
	/// yield puts one frame between removing the old ribbon and creating the new one. The sim
	/// manager is disabled while a ribbon is open.
	/// </summary>
	IEnumerator SwitchGunRibbon()
	{
		AudioHandler.PlayUISound(AudioHandler.aUIButton);

		if(currentSelectionRibbon != null)
		{
			DestroyRibbon();
		}

		yield return null;

		if(activeSimModMode == ModMode.Gun)
		{
			activeSimModMode = ModMode.BuyGuns;
			currentSelectionRibbon = (GameObject)(Instantiate(Resources.Load("UI-Prefabs/BuyGunScrollPrefab")));
		}
		else
		{
			activeSimModMode = ModMode.Gun;
			currentSelectionRibbon = (GameObject)(Instantiate(Resources.Load("UI-Prefabs/MyGunScrollPrefab")));
		}

		SetSimTabBarState(activeSimModMode);
		GetSimManager().enabled = false;
		weaponRibbonActive = true;

		Debug.Log("  switched Between Modes to " + activeSimModMode + ", weaponRibbon is " + weaponRibbonActive + " and the currentSelectionRibbon is  " + currentSelectionRibbon);
	}
	#endregion

	#region Sim Gun Visibility
	/// <summary>
	/// Does nothing if the gun is already hidden. With waitForSim it polls every frame until the
	/// mode becomes Simulator; without it, it returns at once outside the simulator.
	/// </summary>
	IEnumerator HideSimGun(bool waitForSim)
	{
		if(gunIsHidden)
		{
			yield break;
		}

		if(waitForSim)
		{
			while(GlobalControl.CURRENTGAMEMODE != GameMode.Simulator)
			{
				yield return null;
			}
		}
		else if(GlobalControl.CURRENTGAMEMODE != GameMode.Simulator)
		{
			yield break;
		}

		gunIsHidden = true;
		ShowSimOverlayTut();

		Transform simWeapon = GetSimWeapon();
		if(simWeapon != null)
		{
			simWeapon.gameObject.SetActive(false);
		}

		Transform simTriggers = GetSimTriggers();
		if(simTriggers != null)
		{
			simTriggers.gameObject.SetActive(false);
		}

		SimCameraControls cameraControls = GetSimCameraControls();
		if(cameraControls != null)
		{
			// The return values are cached before AutoZoomOut moves the camera, and ShowSimGun
			// later lerps the camera back to them.
			cameraControls.CacheReturnValues();
			cameraControls.LimitTilt(true);
			cameraControls.AutoZoomOut();
		}

		SimManager simManager = GetSimManager();
		if(simManager != null)
		{
			simManager.SetCameraLocks(false, true, true);
		}
	}

	/// <summary>
	/// Undoes HideSimGun. It exits early outside the simulator, when the gun is not hidden, or
	/// while the My Guns tutorial is waiting to be opened.
	/// </summary>
	IEnumerator ShowSimGun()
	{
		if(GlobalControl.CURRENTGAMEMODE != GameMode.Simulator || !gunIsHidden)
		{
			yield break;
		}

		if(GlobalControl.MYGUNSTUTORIALON && !GlobalControl.MYGUNSTUTORIALMYGUNSOPENED)
		{
			yield break;
		}

		if(crateHandler != null && !crateHandler.crateDismissed)
		{
			crateHandler.DismissCrate();

			// The loop polls each frame until crateHandler becomes null, which depends on other
			// code clearing the field.
			while(crateHandler != null)
			{
				yield return null;
			}
		}

		HideSimOverlayTut();

		// Only Gun and BuyGuns are kept; for example, BuyGuns resets the tab bar to None and is
		// then passed to HandleSimInterface.
		ModMode returnMode = ModMode.None;
		if(activeSimModMode == ModMode.Gun || activeSimModMode == ModMode.BuyGuns)
		{
			returnMode = activeSimModMode;
		}

		activeSimModMode = ModMode.None;
		SetSimTabBarState(activeSimModMode);

		if(returnMode != ModMode.None)
		{
			HandleSimInterface(returnMode);
		}

		Transform simWeapon = GetSimWeapon();
		if(simWeapon != null)
		{
			// The animation is stopped and automatic play is turned off before the object is
			// reactivated, so enabling it does not start its default clip.
			simWeapon.GetComponent<Animation>().Stop();
			simWeapon.GetComponent<Animation>().playAutomatically = false;
			simWeapon.gameObject.SetActive(true);
		}
		else
		{
			Debug.LogWarning(" No Sim Gun Found");
		}

		Transform simTriggers = GetSimTriggers();
		if(simTriggers != null)
		{
			simTriggers.gameObject.SetActive(true);
		}
		else
		{
			Debug.LogWarning(" we didn't find our Triggers");
		}

		SimManager simManager = GetSimManager();
		if(simManager != null)
		{
			StartCoroutine(simManager.LightenSim());
			simManager.SetCameraLocks(false, false, false);
		}
		else
		{
			Debug.LogWarning(" we didn't find our SimManager");
		}

		SimCameraControls cameraControls = GetSimCameraControls();
		if(cameraControls != null)
		{
			cameraControls.LimitTilt(false);
			// The camera goes back to the plain None view only when no ribbon mode is being
			// restored.
			if(returnMode == ModMode.None)
			{
				cameraControls.UpdateCameraForMode(ModMode.None);
			}
			StartCoroutine(cameraControls.LerpCameraToReturnPosition());
		}
		else
		{
			Debug.LogWarning(" we didn't find our camera controls");
		}

		GlobalControl.SELFREFERENCE.UnloadCaseWeaponBundle();
		// The hidden flag is cleared last, after every restoring step has run.
		gunIsHidden = false;
	}
	#endregion

	IEnumerator LoadDialogueImageDelay(string image, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		LoadDialogueImage(image);
	}

	#region Downloading Popup
	/// <summary>
	/// Runs only if the popup is already on screen: it shows "Complete." for 1.5 seconds of scaled
	/// time and then hides the popup.
	/// </summary>
	public IEnumerator ShowDownloadComplete()
	{
		if(!downloadingPopup.gameObject.activeSelf)
		{
			yield break;
		}

		ShowDownloadingPopup("Complete.");
		yield return new WaitForSeconds(1.5f);
		HideDownloadingPopup();
	}

	IEnumerator DownloadFailedDelay()
	{
		yield return new WaitForSeconds(2f);
		ShowDownloadingPopup("High-res texture not downloaded.");
		// The downloading flag is cleared while the failure message shows, so the whole sequence
		// takes about 4 seconds.
		AssetLibrary.isDownloading = false;
		yield return new WaitForSeconds(2f);
		HideDownloadingPopup();
	}
	#endregion

	#region Dealer
	IEnumerator LaunchDealer()
	{
		if(AdManager.instance != null)
		{
			AdManager.instance.HideAds();
		}

		// The time scale is reset before waiting mainFadeTime, so the fade wait can finish even if
		// the game was paused.
		Time.timeScale = 1f;
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		FadeOut(true);
		GlobalControl.SELFREFERENCE.UnloadStoreWeaponBundle();

		yield return new WaitForSeconds(mainFadeTime);

		QualityHandler.GetInstance().CheckCaseMaterials();
		AudioHandler.PlayBGM(AudioHandler.aDMusic);

		// If a dealer already exists, at most a debug message is logged and no second dealer is
		// created.
		if(dealerManager != null)
		{
			if(debugDisplay)
			{
				Debug.Log("Already in the dealer, please tell Robin how you managed this");
			}
		}
		else
		{
			if(showcaseHandler != null)
			{
				showcaseHandler.DestroyShowcaseHandler();
			}

			EnableUIListener(false);
			GlobalControl.SetGameMode(GameMode.Dealer);
			OpenUIForScene();
			CloseTabBar();

			// The dealer is built from the Dealer/Dealer prefab only after the mode is switched to
			// Dealer and the tab bar is closed.
			GameObject dealerObject = (GameObject)(Instantiate(Resources.Load("Dealer/Dealer")));
			dealerManager = dealerObject.GetComponent(typeof(DealerManager)) as DealerManager;
		}
	}
	#endregion
}
