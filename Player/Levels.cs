// The Player: it does the Unity player's part for the game's scripts and no more. It places each level's objects with
// the scripts that the game finds in them by name or type (the levels' art is not in the project), steps frames, and
// ends once the menu is ready.
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps each level's objects as text for Prefabs.Build and places them. Each line gives an
/// object's path from its root, separated by '/', and after a colon the components it carries, with
/// fields set in braces as in {radioGroup=1}; a line with no colon is a bare object such as
/// StartupLoader/Background. Begin and AssignMenuFields look objects up again by these same paths,
/// so a path renamed in a text must also be renamed in their Find calls. Begin builds the first
/// scene itself, and Place builds Init, Menu and SimLoader when SceneManager reports them loaded.
/// </summary>
public static class Levels
{
	// The first scene: the start-up loader and the pieces it is wired to.
	public const string Startup = @"
StartupLoader/LoadBar : BulgeBar
StartupLoader/LoadText : SpriteText
StartupLoader/UIManager : UIManager
StartupLoader/SupportButton : BoxCollider
StartupLoader/Background
StartupLoader : StartupLoader
";

	// Init: the menu's UI, kept across levels, and the game's global control, kept too.
	public const string Init = @"
UI-Master : Camera, AudioListener, AudioSource, UIPanelManager, MenuInterface
UI-Master/AndroidBackTap
UI-Master/AudioOptionsUI : UIPanel
UI-Master/AudioOptionsUI/GraphicsSliderGroup
UI-Master/AudioOptionsUI/GraphicsSliderGroup/OUI_Btn_Graphics_High : UIRadioBtn
UI-Master/AudioOptionsUI/GraphicsSliderGroup/OUI_Btn_Graphics_Low : UIRadioBtn
UI-Master/AudioOptionsUI/GraphicsSliderGroup/OUI_Btn_Graphics_Med : UIRadioBtn
UI-Master/AudioOptionsUI/OUI_Controls_Audio/AudioTitle_Button_Label_1 : SpriteText
UI-Master/AudioOptionsUI/OUI_ToggleHolder_AmmoNotification/OUI_Btn_AmmoNotification_Off : UIRadioBtn
UI-Master/AudioOptionsUI/OUI_ToggleHolder_AmmoNotification/OUI_Btn_AmmoNotification_On : UIRadioBtn
UI-Master/AudioOptionsUI/OUI_ToggleHolder/OUI_Btn_Music_Off : UIRadioBtn{radioGroup=1}
UI-Master/AudioOptionsUI/OUI_ToggleHolder/OUI_Btn_Music_On : UIRadioBtn{radioGroup=1}
UI-Master/AudioOptionsUI/OUI_ToggleHolder/OUI_Btn_SFX_Off : UIRadioBtn{radioGroup=2}
UI-Master/AudioOptionsUI/OUI_ToggleHolder/OUI_Btn_SFX_On : UIRadioBtn{radioGroup=2}
UI-Master/DealerUI : UIPanel
UI-Master/DealerUI/BtnStatArrowRight/Button_ArrowRight : Renderer
UI-Master/DealerUI/BtnStatArrowLeft/Button_ArrowLeft : Renderer
UI-Master/DealerUI/DEALER_BottomPanel : UIBistateInteractivePanel
UI-Master/DealerUI/DEALER_BottomPanel/DUIDEALER_Back : UIButton
UI-Master/DealerUI/DEALER_BottomPanel/DEALER_AlternateUnlockInfo : Renderer
UI-Master/DealerUI/DEALER_BottomPanel/ScrollList_DealerWeapons : UIScrollList
UI-Master/DealerUI/DEALER_BottomPanel/ScrollList_DealerCategory : UIScrollList
UI-Master/DealerUI/DEALER_TopPanel : UIBistateInteractivePanel
UI-Master/DealerUI/DEALER_TopPanel/StatsRightAligner/DUI_StatsPanelRight : UIPanel, StatsManager
UI-Master/DealerUI/BtnStandStats/Button_Stats/DUI_Arrow_Icon_Stats
UI-Master/DealerUI/BtnStandStats/Button_Stats/DUI_HideText : SpriteText
UI-Master/DealerUI/DEALER_BottomPanel/BtnStandBuy/DEALER_PURCH_BTN : UIButton
UI-Master/DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_ButtonGroup
UI-Master/DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_ButtonGroup/DEALER_BuyCash
UI-Master/DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_ButtonGroup/DEALER_BuyCash/DEALER_MoneyCost : SpriteText
UI-Master/DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_ButtonGroup/DEALER_BuyCoin
UI-Master/DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_ButtonGroup/DEALER_BuyCoin/DEALER_CoinsCost : SpriteText
UI-Master/DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_ButtonGroup/DEALER_OrText
UI-Master/DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_BuyGift
UI-Master/DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_BuyGift/Button_Label : SpriteText
UI-Master/DealerUI/DEALER_BottomPanel/DEALER_DELIVER_BTN : UIButton
UI-Master/DealerUI/DEALER_BottomPanel/DEALER_NEWITEM
UI-Master/DealerUI/DEALER_TopPanel/DEALER_GunName : SpriteText
UI-Master/DealerUI/DEALER_TopPanel/DEALER_GunType : SpriteText
UI-Master/DealerUI/Dealer_Options : UIStateToggleBtn
UI-Master/DealerUI/Dealer_Packs : UIStateToggleBtn
UI-Master/DealerUI/Dealer_Types : UIStateToggleBtn
UI-Master/DealerUI/StatLeftAligner/DUI_StatsPanelLeft : UIPanel
UI-Master/DealerUI/StatLeftAligner/DUI_StatsPanelLeft/DEALER_GunDescription_Stats : SpriteText
UI-Master/EmptyUI : UIPanel
UI-Master/LandingUI : UIPanel
UI-Master/MenuUI : UIPanel
UI-Master/MusicManager : AudioSource
UI-Master/OptionsUI : UIPanel
UI-Master/OptionsUI/OUI_Accel_Slider : UISlider
UI-Master/OptionsUI/OUI_Controls_Audio/AudioTitle_Button_Label : SpriteText
UI-Master/OptionsUI/OUI_Joystick_Slider : UISlider
UI-Master/OptionsUI/OUI_ToggleHolder_Hand/OUI_Btn_Hand_Left : UIRadioBtn
UI-Master/OptionsUI/OUI_ToggleHolder_Hand/OUI_Btn_Hand_Right : UIRadioBtn
UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_Slide_Off : UIRadioBtn{radioGroup=1}
UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_Slide_On : UIRadioBtn{radioGroup=1}
UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_Type_ControlJoy : UIRadioBtn{radioGroup=2}
UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_Type_ControlScreen : UIRadioBtn{radioGroup=2}
UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_Type_Joystick : UIRadioBtn{radioGroup=3}
UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_Type_Tilt : UIRadioBtn{radioGroup=3}
UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_YAxis_Inverted : UIRadioBtn{radioGroup=4}
UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_YAxis_Standard : UIRadioBtn{radioGroup=4}
UI-Master/RangeUI-Options : UIPanel
UI-Master/RangeUI-Options/ROUI_Accel_Slider : UISlider
UI-Master/RangeUI-Options/ROUI_ToggleHolder_Accel/ROUI_Btn_Accel_Off : UIRadioBtn
UI-Master/RangeUI-Options/ROUI_ToggleHolder_Accel/ROUI_Btn_Accel_On : UIRadioBtn
UI-Master/RangeUI-Options/ROUI_ToggleHolder_Slide/ROUI_Btn_Slide_Off : UIRadioBtn
UI-Master/RangeUI-Options/ROUI_ToggleHolder_Slide/ROUI_Btn_Slide_On : UIRadioBtn
UI-Master/RangeUI-PauseMenu : UIPanel
UI-Master/RangeUI-Score : UIPanel
UI-Master/RangeUI-Score/Score/PrevScoreDisplay : SpriteText
UI-Master/RangeUI-Score/Score/ScoreDisplay : SpriteText
UI-Master/RangeUI-Score/Time/PrevTimeDisplay : SpriteText
UI-Master/RangeUI-Score/Time/TimeDisplay : SpriteText
UI-Master/RangeUI-SimpleRange : UIPanel
UI-Master/RangeUI-SimpleRange/NewEventButton/NewEvent_SR : UIButton
UI-Master/RangeUI-SimpleRange/Reset_Target_SimpleRange
UI-Master/RangeUI-SimpleRange/ReturnTarget_SimpleRange
UI-Master/RangeUI-SimpleRange/ReturnTarget_SimpleRange/Return_Target_SR : UIButton
UI-Master/RangeUI-SimpleRange/SendTarget_SimpleRange
UI-Master/RangeUI-SimpleRange/SendTarget_SimpleRange/Send_Target_SR : UIButton
UI-Master/RangeUI-SimpleRange/Target_Distance : UIButton
UI-Master/RangeUI-SimpleRange/Target_Distance/Distance_Target_Down_SR : UIButton
UI-Master/RangeUI-SimpleRange/Target_Distance/Distance_Target_Text_SR : SpriteText
UI-Master/RangeUI-SimpleRange/Target_Distance/Distance_Target_Up_SR : UIButton
UI-Master/RangeUI-Started : UIPanel
UI-Master/RangeUI-Started/Background_HeaderGroup/TabbackgroundParentLeft/ScoreHeadingLabel : SpriteText
UI-Master/RangeUI-Started/Background_HeaderGroup/TabbackgroundParentTopCentre/TimeCountLabel : SpriteText
UI-Master/RangeUI-Started/FireBackgroundParent/Background_Fire : UIButton
UI-Master/RangeUI-Started/FireBackgroundParent/Button_ReloadRing : UIButton
UI-Master/RangeUI-Started/FireBackgroundParent/ReloadPositionTransform
UI-Master/RangeUI-Started/FireBackgroundParent/RSUI_Btn_Grenade : UIButton
UI-Master/RangeUI-Started/FireBackgroundParent/RSUI_Btn_Grenade/Button_Grenade_Icon : UIButton
UI-Master/RangeUI-Started/FireBackgroundParent/RSUI_Btn_Grenade/RSUI_Btn_Grenade_Text : SpriteText
UI-Master/RangeUI-Started/JoyBackgroundParent/Background_Joystick : UIButton
UI-Master/RangeUI-Started/JoyBackgroundParent/Background_Joystick/Left_Joystick_Indicator : UIButton
UI-Master/RangeUI-Started/JoyBackgroundParent/Button_SightRing : UIButton
UI-Master/RangeUI-Started/JoyBackgroundParent/Button_SightZoom : UIButton
UI-Master/RangeUI-Started/JoyBackgroundParent/Button_SightZoom/ZoomText : SpriteText
UI-Master/RangeUI-Started/RSUI_FireMode_Holder/RSUI_FireMode : UIButton
UI-Master/RangeUI-Started/RangeTopUIPanel : UIPanel
UI-Master/RangeUI-Started/RangeTopUIPanel/FallingScoreSpawn
UI-Master/RangeUI-Started/RangeTopUIPanel/TabbackgroundParentLeft/ScoreCountLabel : SpriteText
UI-Master/RangeUI-Started/RangeTopUIPanel/TabbackgroundParentRight/AmmoBackgroundLabel : SpriteText, Renderer
UI-Master/RangeUI-Started/RangeTopUIPanel/TabbackgroundParentRight/AmmoCountLabel : SpriteText
UI-Master/RangeUI-Started/RangeTopUIPanel/TabbackgroundParentRight/AmmoIndicatorLabel : SpriteText
UI-Master/RangeUI-Started/RangeWorldIndicators
UI-Master/RangeUI-Started/RangeTopUIPanel/TabbackgroundParentLeft/UI_Score_Feed1 : SpriteText, ScoreFeedFade
UI-Master/RestoringPurchasesUI : UIPanel
UI-Master/SimulatorUI : UIPanel
UI-Master/SimulatorUI/SIMUI_BackButton : UIButton
UI-Master/SimulatorUI/SIMUI_Options : UIStateToggleBtn
UI-Master/SimulatorUI/SIMUI_Options/TB_BackButtonCap_Settings : UIButton
UI-Master/SimulatorUI/SIMUI_TUTDARKEN : UIButton
UI-Master/SimulatorUI/SIMUI_Upgrades : UIStateToggleBtn
UI-Master/SimulatorUI/SIMUI_Weapons : UIStateToggleBtn
UI-Master/SimulatorUI/SuperIndicator : Renderer
UI-Master/UI-Screen-Alignment-Tool
UI-Master/UI-Screen-Alignment-Tool/UI-Screen-Alignment-Tool-Left
UI-Master/UIManager : UIManager
Pop-Ups/DealerPurchaseConfirmation : UIBistateInteractivePanel
Pop-Ups/DealerPurchaseConfirmation/BackgroundAnimator_DPC : UIBistateInteractivePanel
Pop-Ups/DealerPurchaseConfirmation/ScreenBottomAlign
Pop-Ups/DealerPurchaseConfirmation/ScreenBottomAlign/DPC_CashCost : SpriteText
Pop-Ups/DealerPurchaseConfirmation/ScreenBottomAlign/DPC_CoinsCost : SpriteText
Pop-Ups/DealerPurchaseConfirmation/ScreenBottomAlign/DPC_Pur2Label : SpriteText
Pop-Ups/DealerPurchaseConfirmation/ScreenBottomAlign/DPC_PurchBtnA : UIButton
Pop-Ups/DealerPurchaseConfirmation/ScreenBottomAlign/DPC_PurchBtnB : UIButton
Pop-Ups/DealerPurchaseConfirmation/ScreenBottomAlign/DPC_PurchGunNameLabel : SpriteText
Pop-Ups/DialoguePopup : UIBistateInteractivePanel
Pop-Ups/DialoguePopup/BackgroundAnimator_DPW : UIBistateInteractivePanel
Pop-Ups/DialoguePopup/DPW_PurchBtnB
Pop-Ups/DialoguePopup/DPW_PurchBtnB/DPW_CoinsCost : SpriteText
Pop-Ups/DialoguePopup/DPW_PurchBtnB/DPW_DescText : SpriteText
Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_1BTN_Main : UIButton
Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_2BTN_Left : UIButton
Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_2BTN_Left/DPW_LeftBtnArrow : UIButton
Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_2BTN_Right : UIButton
Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_2BTN_Right/DPW_RightBtnArrow : UIButton
Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_BlueOverlay/DPW_MainText : SpriteText
Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_ImageBackground/DPW_ImageLabel/DPW_ImageLabelText : SpriteText
Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_InstructionText : SpriteText
Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_TitleText : SpriteText
Pop-Ups/DownloadingPopup : UIBistateInteractivePanel
Pop-Ups/DownloadingPopup/DP_Manager : TutorialPopupHandler
Pop-Ups/DownloadingPopup/DP_Manager/DP_Text : SpriteText
Pop-Ups/Generic-Options : UIBistateInteractivePanel
Pop-Ups/Generic-Options/Options_GameCircle
Pop-Ups/Generic-Options/ROUI_Joystick_Slider : UISlider
Pop-Ups/Generic-Options/ROUI_RestorePurchases : UIButton
Pop-Ups/Generic-Options/ROUI_ToggleHolder_Axis/ROUI_Btn_YAxis_Inverted : UIRadioBtn
Pop-Ups/Generic-Options/ROUI_ToggleHolder_Axis/ROUI_Btn_YAxis_Standard : UIRadioBtn
Pop-Ups/Generic-Options/ROUI_ToggleHolder_Music/ROUI_Btn_Music_Off : UIRadioBtn
Pop-Ups/Generic-Options/ROUI_ToggleHolder_Music/ROUI_Btn_Music_On : UIRadioBtn
Pop-Ups/Generic-Options/ROUI_ToggleHolder_SFX/ROUI_Btn_SFX_Off : UIRadioBtn
Pop-Ups/Generic-Options/ROUI_ToggleHolder_SFX/ROUI_Btn_SFX_On : UIRadioBtn
Pop-Ups/Generic-Options/ReflectionGroup/OUI_GraphicsWarning : SpriteText
Pop-Ups/Generic-Options/ReflectionGroup/OUI_ToggleHolder/OUI_Btn_Reflection_Off : UIRadioBtn
Pop-Ups/Generic-Options/ReflectionGroup/OUI_ToggleHolder/OUI_Btn_Reflection_On : UIRadioBtn
Pop-Ups/Generic-Options/SMO_ToggleHolder/SMO_Btn_Ammo_Standard : UIRadioBtn{radioGroup=1}
Pop-Ups/Generic-Options/SMO_ToggleHolder/SMO_Btn_Ammo_Unlimited : UIRadioBtn{radioGroup=1}
Pop-Ups/Generic-Options/SMO_ToggleHolder/SMO_Btn_Env_Adv : UIRadioBtn{radioGroup=2}
Pop-Ups/Generic-Options/SMO_ToggleHolder/SMO_Btn_Env_Basic : UIRadioBtn{radioGroup=2}
Pop-Ups/Generic-Options/SMO_ToggleHolder/SMO_Btn_Motion_Slow : UIRadioBtn{radioGroup=3}
Pop-Ups/Generic-Options/SMO_ToggleHolder/SMO_Btn_Motion_Standard : UIRadioBtn{radioGroup=3}
Pop-Ups/Generic-Options/SMO_ToggleHolder/SMO_Btn_Trigger_Sliding : UIRadioBtn{radioGroup=4}
Pop-Ups/Generic-Options/SMO_ToggleHolder/SMO_Btn_Trigger_Tap : UIRadioBtn{radioGroup=4}
Pop-Ups/Generic-Options/VersionInfo : SpriteText
Pop-Ups/OptionsConfirmRestart
Pop-Ups/RangeTutorialPopup : UIBistateInteractivePanel
Pop-Ups/RangeTutorialPopup/RTP_Manager : TutorialPopupHandler
Pop-Ups/RangeTutorialPopup/RTP_Manager/RTP_Text : SpriteText
Pop-Ups/RangeTutorialPopupThin : UIBistateInteractivePanel
Pop-Ups/RangeTutorialPopupThin/RTP_Manager : TutorialPopupHandler
Pop-Ups/RangeTutorialPopupThin/RTP_Manager/RTP_Text : SpriteText
Pop-Ups/SimulatorWeaponConfirmation : UIBistateInteractivePanel
Pop-Ups/SimulatorWeaponConfirmation/SIMW_ScreenBottomAlign/BackgroundAnimator_SIMW : UIBistateInteractivePanel
Pop-Ups/SimulatorWeaponConfirmation/SIMW_ScreenBottomAlign/SIMW_Pur2Label : SpriteText
Pop-Ups/SimulatorWeaponConfirmation/SIMW_ScreenBottomAlign/SIMW_PurchBtnA : UIButton
Pop-Ups/SimulatorWeaponConfirmation/SIMW_ScreenBottomAlign/SIMW_PurchBtnA/SIMW_DPC_CashCost : SpriteText
Pop-Ups/SimulatorWeaponConfirmation/SIMW_ScreenBottomAlign/SIMW_PurchBtnB : UIButton
Pop-Ups/SimulatorWeaponConfirmation/SIMW_ScreenBottomAlign/SIMW_PurchBtnB/SIMW_CoinsCost : SpriteText
Pop-Ups/SimulatorWeaponConfirmation/SIMW_ScreenBottomAlign/SIMW_PurchGunNameLabel : SpriteText
Pop-Ups/UnlockNotification : UIBistateInteractivePanel
Pop-Ups/UnlockNotification/BackgroundAnimator_UN : UIBistateInteractivePanel
Pop-Ups/_MainFade : UIBistateInteractivePanel
Pop-Ups/_MainFade/MainFade_Black/MainFade_Text : SpriteText
_TutorialHandler : TutorialHandler
_GlobalControl/_LoadingCamera/GUI_LoadingStub : UIButton
_GlobalControl/_LoadingCamera/GUI_Splash : UIButton
_GlobalControl/_LoadingCamera/GC3_Logo : UIButton
_GlobalControl/DebugText : GUIText
_GlobalControl : StorageManager, PurchaseHandler, QualityHandler, GlobalControl
";

	// Menu: the scene handler that spawns the ranges, and the language table kept across all levels.
	public const string Menu = @"
Constructor : MenuSceneHandler
_LanguageHandler : LanguageHandler
";

	// SimLoader: the loader of the simulator's gun.
	public const string SimLoader = @"
Main Camera @MainCamera : Camera
Loader : SimSceneLoader
";

	/// <summary>
	/// Static, so it covers the whole run. Once PlaceLoadedLevels has subscribed, the flag stays
	/// true, and a later call, whether direct or through Begin, adds no second handler that would
	/// build every level's objects twice.
	/// </summary>
	private static bool placing;

	/// <summary>Places the first scene and, from then on, each level the game loads.</summary>
	public static void Begin()
	{
		// Subscribed before the first scene is built, so every level loaded from here on is
		// placed, whatever order the loads come in.
		PlaceLoadedLevels();
		// The first scene is built here rather than loaded, so sceneLoaded never reports it and
		// Place has no Startup case. The level name is set by hand so that code reading the loaded
		// level's name sees Startup while the start-up loader runs.
		Application.loadedLevelName = "Startup";
		// Every path in the Startup text begins with StartupLoader, so the text has one root and
		// the first object returned is taken as that root. Its children are found from it below,
		// and its StartupLoader component is the one that gets wired up.
		GameObject loader = Prefabs.Build(Startup, true)[0];
		// The loader's fields are filled by hand, each from a child found by name: Find("LoadBar")
		// matches the line StartupLoader/LoadBar : BulgeBar, and that BulgeBar becomes loadBar.
		// Find returns null for a name that is not a direct child, and calling GetComponent on
		// that null throws. A child renamed in the Startup text without the same change here
		// therefore stops start-up at that line, before the later fields are set.
		StartupLoader startup = loader.GetComponent<StartupLoader>();
		startup.loadBar = loader.transform.Find("LoadBar").GetComponent<BulgeBar>();
		startup.loadText = loader.transform.Find("LoadText").GetComponent<SpriteText>();
		// This UIManager is the loader's own child, separate from the UI-Master/UIManager that the
		// Init text builds.
		startup.uiManager = loader.transform.Find("UIManager").GetComponent<UIManager>();
		startup.supportButton = loader.transform.Find("SupportButton").GetComponent<BoxCollider>();
		// The support button's collider starts off, so the button takes no touches until other
		// code enables it.
		startup.supportButton.enabled = false;
		// Background carries no listed components, so only its GameObject is handed to the loader
		// as bkg.
		startup.bkg = loader.transform.Find("Background").gameObject;
	}

	/// <summary>From now on, places each level the game loads.</summary>
	public static void PlaceLoadedLevels()
	{
		// Returns at once on any call after the first, leaving the single existing handler in
		// place.
		if (placing) return;
		placing = true;
		// The handler reads only the scene's name and ignores the load mode. An additive load is
		// therefore placed like a single one, and loading the same level a second time builds its
		// objects a second time. The lambda is not stored anywhere, so it is never removed and
		// stays subscribed for the rest of the run.
		SceneManager.sceneLoaded += (scene, mode) => Place(scene.name);
	}

	/// <summary>The options' controls that the menu's scene assigns to it, where the menu does not look them up.</summary>
	static void AssignMenuFields(MenuInterface menu)
	{
		// Paths are relative to UI-Master, the object the menu sits on.
		// Radio("OptionsUI/OUI_ToggleHolder_Hand/OUI_Btn_Hand_Left") walks three names down to the
		// object that the Init text lists as
		// UI-Master/OptionsUI/OUI_ToggleHolder_Hand/OUI_Btn_Hand_Left : UIRadioBtn. A path with no
		// object makes Find return null and the call throw, which stops the remaining assignments;
		// an object without a UIRadioBtn gives a null field instead.
		UIRadioBtn Radio(string path) { return menu.transform.Find(path).GetComponent<UIRadioBtn>(); }
		// The ammo-notification pair lives on the audio options screen, under AudioOptionsUI
		// rather than OptionsUI.
		menu.ammoNotOff = Radio("AudioOptionsUI/OUI_ToggleHolder_AmmoNotification/OUI_Btn_AmmoNotification_Off");
		menu.ammoNotOn = Radio("AudioOptionsUI/OUI_ToggleHolder_AmmoNotification/OUI_Btn_AmmoNotification_On");
		// The left- and right-hand buttons of the main options screen.
		menu.leftHanded = Radio("OptionsUI/OUI_ToggleHolder_Hand/OUI_Btn_Hand_Left");
		menu.rightHanded = Radio("OptionsUI/OUI_ToggleHolder_Hand/OUI_Btn_Hand_Right");
		// This is a UISlider, not a radio button, so it is fetched directly rather than through
		// Radio.
		menu.rangeAccelSlider = menu.transform.Find("RangeUI-Options/ROUI_Accel_Slider").GetComponent<UISlider>();
		// The accelerometer and slide on/off pairs from the range's own options panel,
		// RangeUI-Options.
		menu.InGameAccelerometerOff = Radio("RangeUI-Options/ROUI_ToggleHolder_Accel/ROUI_Btn_Accel_Off");
		menu.InGameAccelerometerOn = Radio("RangeUI-Options/ROUI_ToggleHolder_Accel/ROUI_Btn_Accel_On");
		menu.InGameSnipeSilderOff = Radio("RangeUI-Options/ROUI_ToggleHolder_Slide/ROUI_Btn_Slide_Off");
		menu.InGameSnipeSliderOn = Radio("RangeUI-Options/ROUI_ToggleHolder_Slide/ROUI_Btn_Slide_On");
	}

	/// <summary>
	/// Builds the named level's objects. The sceneLoaded handler calls it, and it can also be
	/// called directly. Place("Menu"), for instance, builds Constructor and _LanguageHandler and
	/// keeps only the second one across loads.
	/// </summary>
	public static void Place(string level)
	{
		// Scene names are matched exactly, case included. Any other name, Startup among them,
		// falls through and builds nothing, so a level outside this switch gets none of these
		// objects.
		switch (level)
		{
			// Each root is checked by name. UI-Master and Pop-Ups get a whole new position, with y
			// and z reset to 0, while _TutorialHandler and _GlobalControl stay where Build left
			// them.
			case "Init":
				// The UI rig stands apart from the world, where the game places its popups (x = 500).
				foreach (GameObject root in Prefabs.Build(Init, true))
					if (root.name == "UI-Master" || root.name == "Pop-Ups") root.transform.position = new Vector3(500, 0, 0);
				// Runs only after the whole Init text is built, because the fields point at
				// UI-Master's children. GameObject.Find returns an active object named UI-Master,
				// and the first line of the Init text gives that object the MenuInterface fetched
				// here.
				AssignMenuFields(GameObject.Find("UI-Master").GetComponent<MenuInterface>());
				break;
			case "Menu":
				// Only _LanguageHandler is passed to DontDestroyOnLoad; Constructor and its
				// MenuSceneHandler stay in the scene and go when it is unloaded.
				foreach (GameObject root in Prefabs.Build(Menu, true))
					if (root.name == "_LanguageHandler") Object.DontDestroyOnLoad(root);
				break;
			case "SimLoader":
				// Built and left as is: the returned roots are not moved, not kept across loads,
				// and not used further.
				Prefabs.Build(SimLoader, true);
				break;
		}
	}
}
