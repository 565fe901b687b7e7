/*
 * Drives the game's menu and range interface: it moves the player between the showcase lobby, the
 * simulator and shooting-range events, shows and saves scores for each event, and opens the pause,
 * options and purchase-restore panels. Most entry points are thin wrappers that start a coroutine,
 * so fades, scene teardown and bundle loading can span frames before the next panel is requested
 * through RequestUI. Shared state lives in GlobalControl statics (game mode, active event and
 * weapon, control and tutorial flags) and in fields such as menuOpenedFromRange,
 * eventSelectionActive and genericOptionsUp, which later calls read to decide where to return.
 * Time.timeScale is set to 0 in most pause paths and back to 1 on resume, restart or exit.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public partial class MenuInterface : MonoBehaviour {
	/// <summary>
	/// Waits only when delay is positive. A zero damage value leaves the number blank, so a shot
	/// type with 0 damage shows as the shot type plus a trailing space, while 40 damage shows the
	/// type followed by 40. Floating text spawns only for non-empty content, with its speed scaled
	/// from 1.5 by damageMultiplier, so a multiplier of 2.0 gives 3.0.
	/// </summary>
	public virtual IEnumerator UpdateScoreFeed (string content, Vector3 position, string shotType, float damageMultiplier, int damageInflicted, float delay){
		if(delay>0)yield return new WaitForSeconds(delay);
		string damageInflictedText;
		if(damageInflicted!=0) damageInflictedText = damageInflicted.ToString(); else damageInflictedText = string.Empty;
		scoreFeed[0] = shotType+" "+damageInflictedText;
		scoreFeed_1.Text = scoreFeed[0];
		scoreFeed_1.gameObject.GetComponent<ScoreFeedFade>().ResetFeed();
		GlobalControl.CURRENTRANGEHANDLER.UpdateScoreGUI();
		if(content != string.Empty)SpawnRangeFloatingText(position,content,1.5f*damageMultiplier);
	}
	
	/// <summary>
	/// Initialises the falling-text prefab lazily on first use, then spawns a copy at the given
	/// world position with the caller's velocity.
	/// </summary>
	public virtual void SpawnFloatingText (Vector3 spawnPos, string tagline, float newVel){
		if(!fallingTextInit)InitFloatingText();
				
		var thisText = Instantiate(fallingText, spawnPos, Quaternion.identity);
		thisText.GetComponent<RangeScoreText>().Init(tagline,newVel,1.0f);
	}
	public virtual void SpawnRangeFloatingText (Vector3 spawnPos, string tagline, float newVel){
		SpawnRangeFloatingText(spawnPos, tagline, newVel, Color.white);
	}

	/// <summary>
	/// spawnPos is not used: each copy is placed at the prefab's own position. A fresh random value
	/// between -1.5 and 1.5 is passed on every spawn, and the caller's velocity goes into a
	/// different argument slot than in SpawnFloatingText.
	/// </summary>
	public virtual void SpawnRangeFloatingText (Vector3 spawnPos, string tagline, float newVel, Color colour){
		if(!rangeFallingTextInit)InitRangeText();
		
		var thisText = Instantiate(rangeFallingText, rangeFallingText.transform.position, Quaternion.identity);
		thisText.GetComponent<RangeScoreText>().Init(tagline,1.0f,newVel,-4.0f,Random.Range(-1.5f,1.5f),0.0f,colour);
	}	
	
	
	public virtual void LoadSimulator (){ LoadSimulator(false); }
	/// <summary>
	/// An ad is counted and shown only when an ad manager exists and ads are not restricted. With
	/// loadInBackground true, the scene UI and the tutorial check are skipped; LaunchShowcase uses
	/// this for SimulatorLoadInBackground.
	/// </summary>
	public virtual void LoadSimulator (bool loadInBackground){
		if(AdManager.instance)
		{
			if(GetAdRestrictionStatus()==false)
			{
				AdManager.instance.SceneCount+=1;
				AdManager.instance.ShowAds();
			}
		}
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		GlobalControl.SetGameMode(GameMode.Simulator);
		// The name matches the one Unity gives to an instance of the SimulatorHandler prefab that
		// LaunchShowcase creates. If it exists, it is switched in place; otherwise the SimLoader
		// scene is loaded.
		var simHandler = GameObject.Find("SimulatorHandler(Clone)");
		if(simHandler){
			simHandler.GetComponent<ShowcaseHandler>().ChangeShowcaseMode(ShowcaseMode.Simulator);
		}else{
			Application.LoadLevel("SimLoader");
		}

		CloseTabBar();
		
		if(!loadInBackground){
			OpenUIForScene();
			tutorialHandler.CheckActivation();
		}
		
	}
	
	public virtual void LaunchShowcase (){
		StartCoroutine(LaunchShowcase(GameMode.Menu));
	}
	
	/// <summary>
	/// Scene teardown is started but not awaited. The store weapon bundle load is awaited unless
	/// the override is set, so the showcase handler is activated only once the active weapon's
	/// bundle has loaded. The handler is reused when cached and otherwise instantiated from
	/// Resources.
	/// </summary>
	public virtual IEnumerator LaunchShowcase (GameMode showcaseDestination){
		
			if(SceneHandler)StartCoroutine(SceneHandler.DestroyScene());
			if(!AudioHandler.BGMAudioSource.isPlaying)AudioHandler.PlayBGM(AudioHandler.aBGMusic);
			
			GlobalControl.SetGameMode(GameMode.Menu);
			GlobalControl.SHOWCASEMODE = ShowcaseMode.Lobby;
			
			QualityHandler.GetInstance().QualityCheck();
						
			if(!GlobalControl.GetBundleOverrideSetting())yield return StartCoroutine(GlobalControl.SELFREFERENCE.LoadStoreWeaponBundle(GlobalControl.ACTIVEWEAPON));
						
			if(showcaseHandler){
				showcaseHandler.SetShowcaseSceneActive(true);
			}else{
				var showcaseHandlerPrefab = (GameObject)Instantiate(Resources.Load("SimulatorHandler"));
				showcaseHandler = showcaseHandlerPrefab.GetComponent<ShowcaseHandler>();
			}
			
			EnableUIListener(false);
			if(showcaseFirstRun)showcaseFirstRun = false;
			// For Upgrades and both simulator destinations, two frames pass before continuing.
			// This gives the handler created or activated above time to initialise before
			// LoadSimulator looks it up by name. Upgrades does nothing further here.
			if(showcaseDestination == GameMode.Upgrades || showcaseDestination == GameMode.Simulator || showcaseDestination == GameMode.SimulatorLoadInBackground){
				yield return null;
				yield return null;
				if(showcaseDestination == GameMode.Simulator)LoadSimulator();
				else if(showcaseDestination == GameMode.SimulatorLoadInBackground)LoadSimulator(true);
			}
			// Fades in after loadFadeTime, and only if the screen is currently faded out.
			if(fadedOut)StartCoroutine(ShowcaseDelayFadein());
		activeSimModMode = ModMode.None;
		
	}
	
	
	
	public virtual IEnumerator ShowcaseDelayFadein (){
		yield return new WaitForSeconds(loadFadeTime);
		FadeIn();
	}
	
	
	public virtual void ShowRangeGrenadeButton (bool newBtnState){
		rangeGrenadeButton.Hide(!newBtnState);
		rangeGrenadeIcon.Hide(!newBtnState);
	}
	public virtual void UpdateGrenadeCount (int amount){
		rangeGrenadeText.Text = amount.ToString();
	}
	
	public virtual void StartRange (){
		StartCoroutine (StartRangeDelay());
	}
	
	/// <summary>
	/// startingRangeLock stays set for about five seconds: one second on an empty UI before the
	/// range starts, then four more.
	/// </summary>
	public virtual IEnumerator StartRangeDelay (){		
		startingRangeLock = true;
		RequestUI("EmptyUI");
		yield return new WaitForSeconds(1);
		SceneHandler.StartRange();
		yield return new WaitForSeconds(4);
		startingRangeLock = false;
	}
	
	public virtual void RestartRange (){
		StartCoroutine (RestartRangeDelay(false));
	}
	
		/// <summary>
		/// Ends the current run early before the range is reloaded; RestartRange reloads without
		/// doing this.
		/// </summary>
		public virtual void EarlyRestartRange (){
		StartCoroutine (RestartRangeDelay(true));
	}
	
	/// <summary>
	/// The stored best for the same event, weapon and random layout is read before SaveScore runs,
	/// so the deltas are measured against the previous record. For example, a score of 120 against
	/// a stored 100 shows "+20" in green. A delta of zero is left blank, as is a delta equal to the
	/// whole value, which is what a missing record (read back as 0) produces.
	/// </summary>
	public virtual void ShowScore (int score,float time){
		GlobalControl.CONTROLSENABLED = false;
		string eventIdentifier = GlobalControl.CURRENTACTIVEEVENT.eventRange;
		int randomIndex = GlobalControl.CURRENTACTIVEEVENT.randomIndex;
		int previousScore = GetPreviousScore(eventIdentifier,randomIndex);
		float previousTime = GetPreviousTime(eventIdentifier,randomIndex);
		int scoreDifference = score-previousScore;
		float timeDifference = time-previousTime;
		scoreSummary.Text = score.ToString();
		timeSummary.Text = time.ToString("F");
		Color textColour;
		string sign;
		if(scoreDifference>=0){
			textColour = new Color32(0, 255, 0, 255);
			sign = "+";
		}else{
			textColour = new Color32(255, 0, 0, 255);
			sign = string.Empty;
		}
		prevScoreSummary.text = (Mathf.Approximately(scoreDifference,0)||Mathf.Approximately(scoreDifference,score))?string.Empty:sign+scoreDifference.ToString();
		prevScoreSummary.SetColor(textColour);
		
		// Lower times are better, so a non-positive delta is green. A negative delta needs no sign
		// because its own minus is printed: 28.50 against 30.00 shows "-1.50s", and 31.50 shows
		// "+1.50s" in red.
		if(timeDifference<=0){
			textColour = new Color32(0, 255, 0, 255);
			sign = string.Empty;
		}else{
			textColour = new Color32(255, 0, 0, 255);
			sign = "+";
		}
		prevtimeSummary.text = (Mathf.Approximately(timeDifference,0)||Mathf.Approximately(timeDifference,time))?string.Empty:sign+timeDifference.ToString("F")+"s";
		prevtimeSummary.SetColor(textColour);
		simpleRangeUI.Dismiss();
		rangeUIStartedPanel.Dismiss();
		RequestUI("RangeUI-Score");
		if(GlobalControl.EVENTTUTORIALEXITSHOWN)HideTutorialPopups();
		// Saving comes last so the reads above still see the old record.
		SaveScore(score,time,eventIdentifier,randomIndex);
	}
	
	/// <summary>
	/// The keys combine event, weapon ID and random index in the same form as the two getters
	/// below. The score keeps the highest value. The time keeps the lowest, and a stored 0 counts
	/// as no record, so the first run's time is written.
	/// </summary>
	public virtual void SaveScore (int score, float time, string eventIdentifier, int randomIndex){
		string scoreIndex = "RangeScore_"+eventIdentifier+"_W_"+GlobalControl.ACTIVEWEAPON.weaponID+"_R_"+randomIndex;
		string timeIndex = "RangeTime_"+eventIdentifier+"_W_"+GlobalControl.ACTIVEWEAPON.weaponID+"_R_"+randomIndex;
		if(ObscuredPrefs.GetInt(scoreIndex)<score){
			ObscuredPrefs.SetInt(scoreIndex,score);
		}
		if(ObscuredPrefs.GetFloat(timeIndex)>time||ObscuredPrefs.GetFloat(timeIndex)==0){
			ObscuredPrefs.SetFloat(timeIndex,time);
		}
	}
	
	public virtual int GetPreviousScore(string eventIdentifier, int randomIndex){
		return ObscuredPrefs.GetInt("RangeScore_"+eventIdentifier+"_W_"+GlobalControl.ACTIVEWEAPON.weaponID+"_R_"+randomIndex);
	}
	
	public virtual float GetPreviousTime(string eventIdentifier, int randomIndex){
		return ObscuredPrefs.GetFloat("RangeTime_"+eventIdentifier+"_W_"+GlobalControl.ACTIVEWEAPON.weaponID+"_R_"+randomIndex);
	}
	
	public virtual void EndShowScore (){
		GlobalControl.CURRENTRANGEHANDLER.RestartTargets();

	}
	
	/// <summary>
	/// Time is reset to 1 first because WaitForSeconds uses scaled time and would stall after a
	/// pause. The sequence is: fade out, optionally end the run, reload the active event, wait the
	/// load fade time, then fade in only if still faded out.
	/// </summary>
	public virtual IEnumerator RestartRangeDelay (bool earlyRangeRestart){
		Time.timeScale = 1.0f;
		FadeOut();
		yield return new WaitForSeconds(GetFadeTime());
		yield return null;
		if(earlyRangeRestart)GlobalControl.CURRENTRANGEHANDLER.EndRunEarly(true);
		LoadRange(GlobalControl.CURRENTACTIVEEVENT);
		yield return null;
		yield return new WaitForSeconds(GetLoadFadeTime());
		yield return null;
		if(fadedOut)FadeIn();
	}
	
	public virtual void EventSelection (){ EventSelection(false); }
	/// <summary>
	/// Acts as a toggle. If a ribbon exists while selection is active, it is closed and input is
	/// unlocked; if a ribbon exists but selection is inactive, it is rebuilt; if there is no
	/// ribbon, one is created. fromMenu is stored so CloseEventSelectionRibbon knows whether to
	/// return to the pause panel or to live play.
	/// </summary>
	public virtual void EventSelection (bool fromMenu){
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		eventSelectionOpenedFromMenu = fromMenu;
		if(currentSelectionRibbon){
			if(eventSelectionActive == true){
				DestroyRibbon();
				eventSelectionActive = false;
				LockInputBehindRibbon(false);
			}else{
				StartCoroutine(CreateEventSelectionRibbon(true));
			}
		}else{
			StartCoroutine(CreateEventSelectionRibbon(false));
		}
	}
	
	public virtual void EventSelectionFromMenu (){
		rangePausePanel.Dismiss();
		EventSelection(true);
	}
	
	public virtual void CreateEventSelectionRibbon (){ 
		StartCoroutine (CreateEventSelectionRibbon(false));
	}
	/// <summary>
	/// destroyFirst waits one frame after DestroyRibbon before a replacement is instantiated.
	/// Controls are locked and the range HUD is dismissed before the event scroll prefab appears.
	/// </summary>
	public virtual IEnumerator CreateEventSelectionRibbon (bool destroyFirst){
		if(destroyFirst){
			DestroyRibbon();
			yield return null;
		}
		GlobalControl.CONTROLSLOCK = true;
		GlobalControl.CONTROLSENABLED = false;
		eventSelectionActive = true;
		LockInputBehindRibbon(true);
		simpleRangeUI.Dismiss();
		rangeUIStartedPanel.Dismiss();
		currentSelectionRibbon = (GameObject)Instantiate(Resources.Load("UI-Prefabs/EventScrollPrefab"));
		// Advances the event tutorial only when it has started and no event has been chosen yet.
		if(GlobalControl.EVENTTUTORIALSTARTED && !GlobalControl.EVENTTUTORIALCHOSEN){
			GlobalControl.EVENTTUTORIALNEWEVENT = true;
			TutorialStartFromDialogue();
			GlobalControl.CURRENTRANGEHANDLER.rangeTutorialIndex = 33;
		}
	}
	
	/// <summary>
	/// The return path mirrors how the ribbon was opened. From the pause menu it goes back to the
	/// pause panel with controls still locked; otherwise the HUD returns and controls unlock. The
	/// tutorial dialogue restarts when the new-event step was pending, with its popups cleared
	/// first, or when an event has been chosen but the exit step has not been reached.
	/// </summary>
	public virtual void CloseEventSelectionRibbon (){
		eventSelectionActive = false;
		if(eventSelectionOpenedFromMenu){
			rangePausePanel.BringIn();
		}else{
			rangePausePanel.Dismiss();
			rangeUIStartedPanel.BringIn();
			simpleRangeUI.BringIn();
			GlobalControl.CONTROLSLOCK = false;
			GlobalControl.CONTROLSENABLED = true;
		}
		if(currentSelectionRibbon) DestroyRibbon();
		var tutorialReinitilisationChk = false;
		if(GlobalControl.EVENTTUTORIALNEWEVENT && !GlobalControl.EVENTTUTORIALCHOSEN)
		{
			HideTutorialPopups();
			GlobalControl.EVENTTUTORIALNEWEVENT = false;
			tutorialReinitilisationChk = true;
		}
		
		if(GlobalControl.EVENTTUTORIALCHOSEN && !GlobalControl.EVENTTUTORIALEXIT)tutorialReinitilisationChk = true;
		if(tutorialReinitilisationChk)TutorialStartFromDialogue();
		
	}
	
	public virtual void NewEvent (){
		// Wraps to the start past the last default event: with 5 events, index 4 becomes 0.
		var newIndex = (GlobalControl.CURRENTACTIVEEVENTINDEX+1)%LadderEvents.defaultEvents_Alley.Length;
		NewEvent(newIndex);
	}
	
	/// <summary>
	/// Clears eventSelectionOpenedFromMenu so the close takes the live-play path, bringing the HUD
	/// and controls back. The range is then reloaded with the current run ended early.
	/// </summary>
	public virtual void NewEvent (int newIndex){
		GlobalControl.CURRENTACTIVEEVENTINDEX = newIndex;
		GlobalControl.CURRENTACTIVEEVENT = LadderEvents.defaultEvents_Alley[newIndex];
		eventSelectionOpenedFromMenu = false;
		CloseEventSelectionRibbon();		
		EarlyRestartRange();
	}
	
	public virtual void CloseOptionConfirmation (){
		OptionsConfirmRestart.SetActive(false);
	}
	public virtual void RestartSaveOptions (){
	}
	public virtual void PauseMenu (){
		PauseMenu(true);
	}
	/// <summary>
	/// Ignored during the aiming tutorial until its range exit, and while the range is ending. This
	/// line only sets menuOpenedFromRange; PauseMenuFromScore clears it, and ResumeRange reads it.
	/// </summary>
	public virtual void PauseMenu (bool openedFromRange){
		if(GlobalControl.AIMINGTUTORIALON && !GlobalControl.AIMINGTUTORIALEXITRANGE)return;
		if(GlobalControl.CURRENTRANGEHANDLER.rangeIsEnding)return;
								
		if(openedFromRange && !menuOpenedFromRange)menuOpenedFromRange = true;
		
		RequestUI("RangeUI-PauseMenu");
		
		// ShootingAlley keeps time running and only hides the simple HUD. The other two alley
		// modes also freeze time. Marksman and the remaining modes freeze time and pause audio,
		// and marksman also stops weapon sway.
		switch(GlobalControl.CURRENTGAMEMODE){
			case(GameMode.ShootingAlleyZombie):
			case(GameMode.ShootingAlleyRandom):
				Time.timeScale = 0.0f;
				simpleRangeUI.Dismiss();
				break;
			case(GameMode.ShootingAlley):
				simpleRangeUI.Dismiss();
				break;
			case(GameMode.MarksmanRange):
				WeaponSway.Sway(false);
				Time.timeScale = 0.0f;
				AudioHandler.MenuPause();
				break;
			default:
				Time.timeScale = 0.0f;
				AudioHandler.MenuPause();
				break;
		}
		
		GlobalControl.CURRENTRANGEHANDLER.SetUserControlState(false);
		
		// During an event tutorial with an event chosen, pausing marks the exit step as reached
		// and shows its dialogue. Popups are hidden first only outside the simulator, before the
		// exit step, and when no dealer tutorial is running.
		if(GlobalControl.EVENTTUTORIALSTARTED && GlobalControl.EVENTTUTORIALCHOSEN){
			if(GlobalControl.CURRENTGAMEMODE != GameMode.Simulator && !GlobalControl.EVENTTUTORIALEXIT && !GlobalControl.DEALERTUTORIALON)HideTutorialPopups();
			GlobalControl.EVENTTUTORIALEXIT = true;
			TutorialStartFromDialogue();
		}
	}
	/// <summary>
	/// Clearing the flag makes ResumeRange return to the score panel instead of live play.
	/// </summary>
	public virtual void PauseMenuFromScore (){
		menuOpenedFromRange = false;
		PauseMenu(menuOpenedFromRange);
	}
	
	public virtual void ResumeStartRange (){
		ShowRangeGrenadeButton(false);
	}
	
	/// <summary>
	/// ExitGenericOptions brings the pause panel back in the alley modes.
	/// </summary>
	public virtual void OptionsFromRange (){ 
		rangePausePanel.Dismiss();
		LoadGenericOptions();
	}
	
	public virtual void LoadGenericOptions (){
		// A second call while the options are open closes them instead. Each pair of radio
		// controls is set from the current globals or PlayerPrefs, with exactly one of the pair
		// switched on.
		if(genericOptionsUp){ ExitGenericOptions(); return; }else AudioHandler.PlayUISound(AudioHandler.aUIButton);
		HandlePopUp(PanelType.GenericOptions,true);
		LockInputBehindRibbon(true);
		genericOptionsUp = true;
		gameCircleButton.SetActive(false);
		if(GlobalControl.SIMULATOR_NORMALMOTION)simMotionStandard.Value = true;
		else simMotionSlow.Value = true;
		if(!GlobalControl.SIMULATOR_LIMITEDAMMO)simAmmoUnlimited.Value = true;
		else simAmmoStandard.Value = true;
		if(GlobalControl.SIMULATOR_LIVEFIREBACKGROUND==0)simEnvironmentBasic.Value = true;
		else simEnvironmentLive.Value = true;
		
		// Reset to 3, a value that none of the setters below write; they use 0 or 1.
		optionsSaveLevelSlider = 3;
		optionsSaveLevel = 3;
		optionsSaveLevelControlScheme = 3;
		inGameJoySlider.Value = GlobalControl.JOYSTICK_SENSITIVITY;
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so an unset preference reads as not
		// inverted. The same holds for the sound, music and trigger keys below.
		if(PlayerPrefs.GetInt("CONTROL_INVERTY")==1){ //was inverted
			Debug.Log("Setting the inverted value to true");
			InGameInverted.Value = true;
		}else{
			Debug.Log("Setting the inverted value to false");
			InGameStandardInverted.Value = true;
		}
		if(PlayerPrefs.GetInt("AUDIO_DISABLE_SFX")==1)InGameSFXOff.Value = true;
		else InGameSFXOn.Value = true;
		if(PlayerPrefs.GetInt("AUDIO_DISABLE_MUSIC")==1)InGameMusicOff.Value = true;
		else InGameMusicOn.Value = true;
		
		if(PlayerPrefs.GetInt("SIMULATOR_SLIDINGTRIGGER") == 1) simTriggerSliding.Value = true;
		else simTriggerTap.Value = true;
		StartCoroutine(DisableRestoreButton());
	}
	
	/// <summary>
	/// Waits one frame, then adds TemporaryDisable to the restore button in every mode except
	/// Dealer and Simulator.
	/// </summary>
	public virtual IEnumerator DisableRestoreButton (){
		yield return null;
		if(GlobalControl.CURRENTGAMEMODE != GameMode.Dealer && GlobalControl.CURRENTGAMEMODE != GameMode.Simulator){
			Debug.Log(" Disabling the restoreButton");
			var disable = (TemporaryDisable)restoreButton.gameObject.AddComponent(typeof(TemporaryDisable));
		}
	}
	
	/// <summary>
	/// Alley modes bring back the pause panel with controls still off, the simulator runs its own
	/// menu exit, and other modes do nothing extra. In every mode the popup is then closed.
	/// </summary>
	public virtual void ExitGenericOptions (){
		Debug.Log(" exiting Options from "+GlobalControl.CURRENTGAMEMODE);
		
		switch(GlobalControl.CURRENTGAMEMODE){
			case GameMode.ShootingAlleyZombie:
			case GameMode.ShootingAlleyRandom:
			case GameMode.ShootingAlley:
				Debug.Log(" requesting the stupid UI now ");
				rangePausePanel.BringIn();
				GlobalControl.CURRENTRANGEHANDLER.SetUserControlState(false);
				break;
			case GameMode.Simulator:
				ExitSimulatorMenu();
				break;
			case GameMode.Dealer:
				Debug.Log(" do we need any dealer options specific code?)");
				break;
			default:
				break;
		
		}
		genericOptionsUp = false;
		HandlePopUp(PanelType.GenericOptions,false);
		ShowAds(true);
		
	}
	
	public virtual IEnumerator ErrorPause (){
		yield return null;
		
		GameObject go = null;
		Debug.Log("GameObject name is "+go.name);
	}
	
	public virtual void OptionsRestorePurchasesDelay (){
		StartCoroutine(OptionsRestorePurchases());
	}
	
	/// <summary>
	/// Starts the restore, then polls once per frame until the service reports the transactions
	/// restored or restoreTimer reaches 15 seconds of scaled game time. Both exits finish the
	/// transaction, clear the flags and reset the force-close counter.
	/// </summary>
	public virtual IEnumerator OptionsRestorePurchases (){
		IInAppPurchaseService s;
		Debug.Log("  ...");
		s = this.iapService;
		s.restoreCompletedTransactions();
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		ResetRestoreFlags();
		restoringInProgress = true;
		restoreMaxTimer = 15.0f;
		restoreTimer = 0.0f;
		RequestUI("RestoringPurchasesUI");
		while(!s.areTransactionsRestored() && restoreTimer < restoreMaxTimer){
			yield return null;
			restoreTimer+=Time.deltaTime;
		}
		s.setTransactionFinish();
		ResetRestoreFlags();
		restoringInProgress = false;
		forceCloseRequests = 0;
		// A timer below the limit means the loop ended because the restore completed.
		if(restoreTimer < restoreMaxTimer)ExitGenericOptions();
		else{
			Debug.Log("  Restore Timeout");
			RestoreCompleted(RestoreStatus.Timeout);
		}
	}
		
	/// <summary>
	/// The restore closes only after maxRequests taps; with maxRequests at 3, the third tap closes
	/// it and resets the count.
	/// </summary>
	public virtual void ForceCloseRestore (){
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		forceCloseRequests++;
		if(forceCloseRequests >= maxRequests){
			CloseRestore();
			forceCloseRequests = 0;
		}
	}
	
	/// <summary>
	/// Leaves the options only in the alley modes; in other modes only the tutorial popups are
	/// hidden.
	/// </summary>
	public virtual void CloseRestore (){
		Debug.Log(" Closing the restoring functionality");
		HideTutorialPopups();
		
		switch(GlobalControl.CURRENTGAMEMODE){
			case(GameMode.ShootingAlley):
			case(GameMode.ShootingAlleyRandom):
			case(GameMode.ShootingAlleyZombie):
				ExitGenericOptions();
				break;
		}
		
	}
	
	public virtual void ResetRestoreFlags (){
		errorReceived = false;
		purchasesRestored = 0;
	}
	
	/// <summary>
	/// Fills the range options panel the same way as LoadGenericOptions. A missing sensitivity key
	/// is written as 0.5, so later reads of it find a value.
	/// </summary>
	public virtual void LoadRangeOptions (){
		
		CloseTabBar();
		RequestUI("RangeUI-Options");
		optionsSaveLevelSlider = 3;
		optionsSaveLevel = 3;
		optionsSaveLevelControlScheme = 3;
		
		if(PlayerPrefs.GetInt("CONTROL_INVERTY")==1) InGameInverted.Value = true;
		else InGameStandardInverted.Value = true;
		
		if(PlayerPrefs.GetInt("AUDIO_DISABLE_SFX")==1)InGameSFXOff.Value = true;
		else InGameSFXOn.Value = true;
		
		if(PlayerPrefs.GetInt("AUDIO_DISABLE_MUSIC")==1)InGameMusicOff.Value = true;
		else InGameMusicOn.Value = true;
		
		if(!PlayerPrefs.HasKey("ACCELEROMETER_SENSITIVITY")){
			PlayerPrefs.SetFloat("ACCELEROMETER_SENSITIVITY", 0.5f);
			GlobalControl.ACCELEROMETER_SENSITIVITY = 0.5f;
		}else{
			GlobalControl.ACCELEROMETER_SENSITIVITY = PlayerPrefs.GetFloat("ACCELEROMETER_SENSITIVITY");
		}
		
		rangeAccelSlider.Value = GlobalControl.ACCELEROMETER_SENSITIVITY;
		if(GlobalControl.TILTCONTROL)InGameAccelerometerOn.Value = true;
		else InGameAccelerometerOff.Value = true;
		if(GlobalControl.SNIPESLIDE)InGameSnipeSliderOn.Value = true;
		else InGameSnipeSilderOff.Value = true;
		
		inGameJoySlider.Value = GlobalControl.JOYSTICK_SENSITIVITY;
		
	}
	
	/// <summary>
	/// Only records the scheme and flags a save; nothing is applied here.
	/// </summary>
	public virtual void SetControlsScreenInGame (){
		optionsSaveLevelControlScheme = 0;
		optionsRequireSave = true;
	}
	
	public virtual void SetControlsJoystickInGame (){
		optionsSaveLevelControlScheme = 1;
		optionsRequireSave = true;
	}
	
	
	/// <summary>
	/// In MarksmanRange the choice is only recorded and flagged for a later save. In other modes it
	/// is applied and stored at once, with CONTROL_TYPEJOYSTICK 0 matching TILTCONTROL true.
	/// </summary>
	public virtual void InGameSetAccelerometerOn (){
		optionsSaveLevel = 0;
		if(GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange)optionsRequireSave = true;
		else{
			PlayerPrefs.SetInt("CONTROL_TYPEJOYSTICK",0);
			GlobalControl.TILTCONTROL = true;
		}
	}
	
	public virtual void InGameSetAccelerometerOff (){
		optionsSaveLevel = 1;
		if(GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange)optionsRequireSave = true;
		else{
			PlayerPrefs.SetInt("CONTROL_TYPEJOYSTICK",1);
			GlobalControl.TILTCONTROL = false;
		}
	}
	
	/// <summary>
	/// Same split as the accelerometer setters: deferred in MarksmanRange, applied and stored
	/// immediately elsewhere.
	/// </summary>
	public virtual void InGameSnipeSlideOn (){
		optionsSaveLevelSlider = 1;
		if(GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange)optionsRequireSave = true;
		else{
			PlayerPrefs.SetInt("CONTROL_SNIPESLIDEON",1);
			GlobalControl.SNIPESLIDE = true;
		}
	}
	
	public virtual void InGameSnipeSlideOff (){
		optionsSaveLevelSlider = 0;
		if(GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange)optionsRequireSave = true;
		else{
			PlayerPrefs.SetInt("CONTROL_SNIPESLIDEON",0);
			GlobalControl.SNIPESLIDE = false;
		}
	}
	
	/// <summary>
	/// Stores levels 1 to 3 in the global and in PlayerPrefs.
	/// </summary>
	public virtual void SetGraphicsLow (){
		GlobalControl.RENDERQUALITY = 1;
		PlayerPrefs.SetInt("RENDERQUALITY",1);
	}
	
	public virtual void SetGraphicsMed (){
		GlobalControl.RENDERQUALITY = 2;
		PlayerPrefs.SetInt("RENDERQUALITY",2);
	}
	public virtual void SetGraphicsHigh (){
		GlobalControl.RENDERQUALITY = 3;
		PlayerPrefs.SetInt("RENDERQUALITY",3);
	}
	/// <summary>
	/// On the first change after initMenuAccelSlider is set, the slider is reset to the stored
	/// global before being read. That first event therefore writes back the stored value.
	/// </summary>
	public virtual void InGameAccelSliderChange (){
		if(initMenuAccelSlider){
			rangeAccelSlider.Value = GlobalControl.ACCELEROMETER_SENSITIVITY;
			initMenuAccelSlider = false;
		}
		GlobalControl.ACCELEROMETER_SENSITIVITY = rangeAccelSlider.Value;
		PlayerPrefs.SetFloat("ACCELEROMETER_SENSITIVITY",rangeAccelSlider.Value);
	}
	public virtual void MenuJoystickSliderChange (){
		if(initMenuJoySlider){
			inGameJoySlider.Value = GlobalControl.JOYSTICK_SENSITIVITY;
			initMenuJoySlider = false;
		}
		GlobalControl.JOYSTICK_SENSITIVITY = inGameJoySlider.Value;
		PlayerPrefs.SetFloat("JOYSTICK_SENSITIVITY",inGameJoySlider.Value);
	}
	
	/// <summary>
	/// Freezes time and hides the UI while a gun is chosen.
	/// </summary>
	public virtual void ChooseGunInRange (){
		GlobalControl.CURRENTRANGEHANDLER.SetUserControlState(false);
		RequestUI("EmptyUI");
		Time.timeScale = 0.0f;
	}
	
	/// <summary>
	/// When the pause did not come from live play, it only returns to the score panel. Otherwise it
	/// unfreezes time, restores control, HUD, sway and audio, and rechecks the tutorial.
	/// </summary>
	public virtual void ResumeRange (){
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		if(!menuOpenedFromRange){
			rangePausePanel.Dismiss();
			RequestUI("RangeUI-Score");
		}else{
			Debug.Log(" resuming Range");
			
			Time.timeScale = 1.0f;
			GlobalControl.CURRENTRANGEHANDLER.SetUserControlState(true);
			rangePausePanel.Dismiss();
			RequestUI("RangeUI-Started");
			
			switch(GlobalControl.CURRENTGAMEMODE){
				case(GameMode.ShootingAlleyZombie):
				case(GameMode.ShootingAlleyRandom):
				case(GameMode.ShootingAlley):
					simpleRangeUI.BringIn();
					break;
				case(GameMode.MarksmanRange):
					WeaponSway.Sway(true);
					break;
				default:
					break;
			}
			
			// The info GUI is shown only when pro mode is off.
			GlobalControl.CURRENTRANGEHANDLER.ShowInfoGUI(!GlobalControl.PRO_MODE_RANGE);
			AudioHandler.MenuResume();
			if(GlobalControl.EVENTTUTORIALEXIT && GlobalControl.EVENTTUTORIALCHOSEN)GlobalControl.EVENTTUTORIALEXIT = false;
			tutorialHandler.CheckActivation();
		}
		
	}
	
	public virtual void ExitToGuns (){ ExitToGuns(true, true); }
	/// <summary>
	/// Does nothing while an asset download is in progress.
	/// </summary>
	public virtual void ExitToGuns (bool endRunEarly, bool fadeOut){
		if(AssetLibrary.isDownloading)return;
		StartCoroutine(ExitToGunsDelay(endRunEarly, fadeOut));
	}
	
	/// <summary>
	/// Time is set to 1 before fading so that the fade wait progresses after a pause. The run is
	/// ended early only when a range handler exists. Afterwards the showcase is launched with the
	/// Simulator destination, so leaving a range lands in the simulator.
	/// </summary>
	public virtual IEnumerator ExitToGunsDelay (bool endRunEarly, bool fadeOut){
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		GlobalControl.SELFREFERENCE.UnloadRangeTextureBundle();
		HideTutorialPopups();
		if(fadeOut){
			Time.timeScale = 1.0f;
			FadeOut();
			yield return null;
			yield return new WaitForSeconds(GetFadeTime());
			yield return null;
		}
		DestroyRibbon();
		relFrameTap=false;
		if(GlobalControl.CURRENTRANGEHANDLER){
			if(endRunEarly)GlobalControl.CURRENTRANGEHANDLER.EndRunEarly();
		}
		Time.timeScale = 1.0f;
		OpenTabBar();
		
		switch(GlobalControl.CURRENTGAMEMODE){
			case(GameMode.ShootingAlleyZombie):
			case(GameMode.ShootingAlleyRandom):
			case(GameMode.ShootingAlley):
				simpleRangeUI.Dismiss();
				rangePausePanel.Dismiss();
				break;
		}
		AudioHandler.RestoreMenuMusic();
		// The reward step runs only once the tutorial has started, an event has been chosen and
		// the exit step has been reached.
		if(GlobalControl.EVENTTUTORIALSTARTED && GlobalControl.EVENTTUTORIALCHOSEN && GlobalControl.EVENTTUTORIALEXIT){
			GlobalControl.EVENTTUTORIALREWARD = true;
			TutorialStartFromDialogue();
		}
		
		StartCoroutine(LaunchShowcase(GameMode.Simulator));
		
	}
	
	public virtual void RequestUI (string GUIName){
		GlobalControl.DebugShow("UI Requested "+GUIName+"\n: Mode is "+GlobalControl.CURRENTGAMEMODE);
		panelManager.BringIn(GUIName);
	}
	
	/// <summary>
	/// An orthographic size is half the view height in world units, so these values are
	/// half-extents. For example, a size of 5 at aspect 1.5 gives a height of 5 and a width of 7.5.
	/// </summary>
	public virtual void CalcScreenEZGUI (){
		var uiCam = (Camera)GameObject.Find("/UI-Master").GetComponent(typeof(Camera));
		GlobalControl.EZGUI_HEIGHT = uiCam.orthographicSize;
		GlobalControl.EZGUI_WIDTH = GlobalControl.EZGUI_HEIGHT*uiCam.aspect;
		GlobalControl.EZGUI_ASPECT = uiCam.aspect;
	}
	
	public virtual void LandingOptions (){
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		OpenOptions();
	}
}
