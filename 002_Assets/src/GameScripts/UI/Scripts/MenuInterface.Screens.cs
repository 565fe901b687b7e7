/*
 * Runs the menu's screen-level pieces: start-up coroutines that wait one frame before raising
 * their flags, the full-screen fade, the tab bar, touch and joystick settings, and lookups of the
 * simulator's components on the object tagged "LocalControl". fadedOut turns true as soon as
 * FadeOut starts and false only when OnFadeInEnd reports that the fade-in has ended, so
 * GetFadedOut stays true while the fade is being dismissed. WorldToEZGUI places UI markers over
 * world points, and IndicatorLogic calls it every frame.
 */
using System;
using System.Collections;
using UnityEngine;

// The menu's screens: start-up of the UI, the fade, the tab bar, the simulator's pieces it reaches.
public partial class MenuInterface : UnityEngine.MonoBehaviour
{
	public virtual IEnumerator InitEZGUI (){
		yield return null;
		MenuSceneHandler.ezguiInit = true;
	}

	public virtual IEnumerator BeginGame (){
		yield return null;
		gameIsReady = true;
		RequestUI("LandingUI");
	}

	public virtual IEnumerator MainFadeInitDelay (){
		yield return null;
		FadeIn();
	}

	public virtual void FadeOut (){
		FadeOut(false);
	}

	public virtual void FadeOut (bool showLoadingText){
		// Hide takes a hidden flag, so the text shows only when showLoadingText is true.
		mainFadeText.Hide(!showLoadingText);
		mainFade.gameObject.SetActive(true);
		mainFade.BringIn();
		fadedOut = true;
	}

	public virtual void FadeIn (){
		mainFade.Dismiss();
	}

	public virtual void OnFadeInEnd (EZTransition transition){
		fadedOut = false;
	}

	public virtual float GetFadeTime (){
		return mainFadeTime;
	}

	public virtual float GetLoadFadeTime (){
		return loadFadeTime;
	}

	public virtual bool GetFadedOut (){
		return fadedOut;
	}

	public virtual void OpenTabBar (){
		tabBarPanel.BringIn();
		tabBarShowing = true;
	}

	public virtual void CloseTabBar (){
		tabBarPanel.Dismiss();
		tabBarShowing = false;
	}

	public virtual void TabBarBack (){
		AudioHandler.PlayUISound(AudioHandler.aUIButton);
		// Dealer mode takes priority. Otherwise an open simulator mod mode is passed back to
		// HandleSimInterface with its own value, and the ribbon is destroyed only when no mode is
		// active.
		if(GlobalControl.CURRENTGAMEMODE == GameMode.Dealer)
			StartCoroutine(ResetDealerWorld());
		else if(activeSimModMode != ModMode.None)
			HandleSimInterface(activeSimModMode);
		else
			DestroyRibbon();
	}

	public virtual void TabBarShowBack (){
		tabBarBackBtn.Hide(false);
	}

	public virtual void TabBarHideBack (){
		tabBarBackBtn.Hide(true);
	}

	public virtual void LockInputBehindRibbon (bool locked){
		SimManager simManager = GetSimManager();
		if(simManager)
			simManager.menuInputOnly = locked;
	}

	/// <summary>
	/// With multitouch on, maxTouchy touches are allowed at once, otherwise one; the UIManager
	/// component is fetched from UIMan on every call.
	/// </summary>
	public virtual void EnableMultitouch (bool multitouch){
		((UIManager)UIMan.GetComponent(typeof(UIManager))).numTouches = multitouch ? maxTouchy : 1;
	}

	public virtual void SetNewDragThreshold (float threshold){
		((UIManager)UIMan.GetComponent(typeof(UIManager))).dragThreshold = threshold;
	}

	public virtual void JoystickSliderChange (){
		// The first call sets the slider from the stored sensitivity before reading it back, so
		// the stored value is saved unchanged; later calls save the slider's current value to
		// PlayerPrefs.
		if(initJoySlider){
			ouiJoySlider.Value = GlobalControl.JOYSTICK_SENSITIVITY;
			initJoySlider = false;
		}
		GlobalControl.JOYSTICK_SENSITIVITY = ouiJoySlider.Value;
		UnityEngine.PlayerPrefs.SetFloat("JOYSTICK_SENSITIVITY", ouiJoySlider.Value);
	}

	public virtual void SetPanFalse (){
		relFrameTap = false;
	}

	public virtual bool GetAdRestrictionStatus (){
		return GlobalControl.SELFREFERENCE.GetTotalPurchases() > 0;
	}

	public virtual SimManager GetSimManager (){
		// Only this getter caches. Unity's null test treats a destroyed SimManager as missing, so
		// the tag search runs again once the cached one is gone.
		if(!getSimManCache){
			GameObject simController = GameObject.FindWithTag("LocalControl");
			if(simController)
				getSimManCache = (SimManager)simController.GetComponent(typeof(SimManager));
		}
		return getSimManCache;
	}

	public virtual SimWeaponManager GetSimWeaponManager (){
		GameObject simController = GameObject.FindWithTag("LocalControl");
		return simController ? (SimWeaponManager)simController.GetComponent(typeof(SimWeaponManager)) : null;
	}

	public virtual SimCameraControls GetSimCameraControls (){
		GameObject simController = GameObject.FindWithTag("LocalControl");
		return simController ? (SimCameraControls)simController.GetComponent(typeof(SimCameraControls)) : null;
	}

	public virtual Transform GetSimWeapon (){
		return SimWeaponManager.WEAPON ? SimWeaponManager.WEAPON.transform : null;
	}

	public virtual Transform GetSimTriggers (){
		GameObject simController = GameObject.FindWithTag("LocalControl");
		return simController ? simController.transform.Find("Triggers") : null;
	}

	public virtual void LinkSimAttachmentGUI (){
		GameObject simController = GameObject.FindWithTag("LocalControl");
		if(simController)
			GlobalControl.CURRENTSIMGUIFUNCTIONS = (SimGUIFunctions)simController.GetComponent(typeof(SimGUIFunctions));
	}

	public virtual void ShowSimOverlayTut (){
		simUiTutDarken.Hide(false);
	}

	public virtual void HideSimOverlayTut (){
		simUiTutDarken.Hide(true);
	}

	public virtual void SimulatorMenu (){
		LoadGenericOptions();
	}

	public virtual void ForceExitSimMenu (){
		if(!genericOptionsUp) return;
		genericOptionsUp = false;
		HandlePopUp(PanelType.GenericOptions, false);
	}

	public virtual void ExitSimulatorMenu (){
		activeSimModMode = ModMode.None;
		SetSimTabBarState(ModMode.None);
		RequestUI("SimulatorUI");
	}

	public virtual void SaveCurrentConfig (){
		// The key is "Config_" plus the weapon's short name, so short name X is saved as
		// "Config_X".
		if(storageManager && GlobalControl.ACTIVEWEAPON != null)
			StorageManager.saveConfig("Config_" + GlobalControl.ACTIVEWEAPON.shortNameOfItem);
	}

	public virtual void CrateTouched (){
		if(!crateHandler)
			crateHandler = (CrateHandler)FindObjectOfType(typeof(CrateHandler));
		if(crateHandler)
			crateHandler.CrateTouched();
	}

	public virtual IEnumerator CollectCrateReward (){
		yield return new WaitForSeconds(GlobalControl.MESSAGEWAITTIME);
		if(crateHandler)
			crateHandler.CollectCrate();
	}

	public virtual Vector3 WorldToEZGUI (Vector3 objPoint, bool clampToScreen){
		if(!mainCam){
			mainCam = Camera.main;
			mainCamTrans = mainCam.transform;
		}
		Vector3 localCameraPos = mainCamTrans.InverseTransformPoint(objPoint);
		// Points behind the camera or nearer than one unit are pushed to one unit in front, so the
		// projection never mirrors a point behind the camera onto the screen.
		localCameraPos.z = Mathf.Max(localCameraPos.z, 1);
		// worldGUIOffset is added in camera space, so it shifts the marker relative to the view
		// before the point returns to world space and then to 0..1 viewport coordinates.
		Vector3 viewportPos = mainCam.WorldToViewportPoint(mainCamTrans.TransformPoint(localCameraPos + worldGUIOffset));
		if(clampToScreen)
			viewportPos = new Vector3(Mathf.Clamp(viewportPos.x, clampBorderSizeX, 1 - clampBorderSizeX), Mathf.Clamp(viewportPos.y, clampBorderSizeY, 1 - clampBorderSizeY), viewportPos.z);
		// Maps viewport 0..1 onto -W..W and -H..H around the centre: with EZGUI_WIDTH 480,
		// viewport x 0.75 gives 0.75*960-480 = 240, and 0.5 gives 0.
		return new Vector3(viewportPos.x * GlobalControl.EZGUI_WIDTH * 2 - GlobalControl.EZGUI_WIDTH, viewportPos.y * GlobalControl.EZGUI_HEIGHT * 2 - GlobalControl.EZGUI_HEIGHT, 0.5f);
	}

	public IInAppPurchaseService iapService {
		get { return UnityPurchaseHandler.Instance; }
	}
}
