/*
 * Drives the menu through the game's real start, from the Init level to a ready MenuInterface,
 * then calls its entry points and checks the panels, popups, stored preferences and loaded guns
 * they leave. The UI helper reaches components by their scene path, so the assertions depend on
 * the hierarchy the menu builds. Time moves only through PlayerLoop.Step, so each step count
 * decides how far coroutines, fades and transitions have run before an assertion. Some tests build
 * by hand the objects the menu looks up, such as a SimControl_M9 tagged LocalControl.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : EngineTest
    {
        /// <summary>
        /// Set by ReachMenu; tests that skip it use MenuInterface.selfReference instead.
        /// </summary>
        MenuInterface menu;

        /// <summary>Runs the game's start from Init to the menu, as the Player runs it.</summary>
        void ReachMenu()
        {
            menu = StartToMenu();
        }

        /// <summary>A component of the UI, found by its path from its root (inactive ones too).</summary>
        static T UI<T>(string path) where T : Component
        {
            // The first segment names a root found by absolute path; the rest goes through
            // Transform.Find, which also reaches inactive children. For "UI-Master/SimulatorUI"
            // the root is UI-Master and its child SimulatorUI is searched; a bare name gives the
            // root's own component.
            int slash = path.IndexOf('/');
            Transform root = GameObject.Find("/" + (slash < 0 ? path : path.Substring(0, slash))).transform;
            return (slash < 0 ? root : root.Find(path.Substring(slash + 1))).GetComponent<T>();
        }

        [Fact]
        public void LandingPressWaitsForTheGameThenOpensTheSimulatorTabBar()
        {
            Levels.PlaceLoadedLevels();
            Application.LoadLevel("Init");
            // Steps at most 10 times, only until the menu exists in Init, so the first press comes
            // before the game is ready.
            PlayerLoop.StepUntil(() => MenuInterface.selfReference && Application.loadedLevelName == "Init", 10);
            PlayerLoop.Step(2);
            MenuInterface.selfReference.LandingPress();
            // A press during loading must not open the simulator tab bar.
            Assert.False(UI<UIPanel>("UI-Master/SimulatorUI").IsShowing);

            // Waits up to 600 steps for readiness; this second press shows the panel and makes it
            // the manager's current one.
            PlayerLoop.StepUntil(() => MenuInterface.selfReference.gameIsReady && !GlobalControl.isLoading, 600);
            MenuInterface.selfReference.LandingPress();
            Assert.True(UI<UIPanel>("UI-Master/SimulatorUI").IsShowing);
            Assert.Same(UI<UIPanel>("UI-Master/SimulatorUI"), UI<UIPanelManager>("UI-Master").CurrentPanel);
        }

        [Fact]
        public void LandingShowsTheWelcomeOnceAfterTheTutorial()
        {
            ReachMenu();
            // Event index 3 is the tutorial state in which the landing press is expected to show
            // the welcome dialogue.
            menu.tutorialHandler.tutorialEventIndex = 3;
            menu.LandingPress();
            var dialogue = UI<UIBistateInteractivePanel>("Pop-Ups/DialoguePopup");
            Assert.True(dialogue.IsShowing);
            Assert.Equal("What's new in this version?", UI<SpriteText>("Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_TitleText").Text);

            UI<UIButton>("Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_1BTN_Main").Press();
            // Pressing the main button stores a flag keyed by the current version, which keeps the
            // welcome to one showing, hides the dialogue and moves on to the tab bar.
            Assert.True(ObscuredPrefs.GetBool("Welcome_" + VersionManager.Versioning.Version));
            Assert.False(dialogue.gameObject.activeSelf);
            Assert.True(UI<UIPanel>("UI-Master/SimulatorUI").IsShowing);

            // The same dialogue popup serves other messages, as its new title shows.
            menu.ShowComingSoonMessage();
            Assert.True(dialogue.IsShowing);
            Assert.Equal("COMING SOON", UI<SpriteText>("Pop-Ups/DialoguePopup/ScreenBottomAlign/DPW_TitleText").Text);
        }

        [Fact]
        public void LaunchingTheShowcaseEntersTheSimulator()
        {
            ReachMenu();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M9);
            menu.StartCoroutine(menu.LaunchShowcase(GameMode.Simulator));
            // Five steps let the coroutine set both modes, spawn the simulator handler and show
            // the tab bar.
            PlayerLoop.Step(5);
            Assert.Equal(GameMode.Simulator, GlobalControl.CURRENTGAMEMODE);
            Assert.Equal(ShowcaseMode.Simulator, GlobalControl.SHOWCASEMODE);
            Assert.NotNull(GameObject.Find("SimulatorHandler(Clone)"));
            Assert.True(UI<UIPanel>("UI-Master/SimulatorUI").IsShowing);
        }
    
        [Fact]
        public void ChoosingAWeaponEquipsItAndLoadsItsGun()
        {
            ReachMenu();
            // Starting from M870 makes opening M9 a real switch of weapon.
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M870);
            menu.StartCoroutine(menu.LaunchShowcase(GameMode.Menu));
            PlayerLoop.Step(5);
            menu.StartCoroutine(menu.OpenGun(GlobalControl.weapon_M9));
            // Forty steps let the switch finish: the weapon changes, the fade clears and M9's
            // SimControl sits under the handler's Loader.
            PlayerLoop.Step(40);
            Assert.Same(GlobalControl.weapon_M9, GlobalControl.ACTIVEWEAPON);
            Assert.False(menu.GetFadedOut());
            Assert.NotNull(GameObject.Find("SimulatorHandler(Clone)/Loader/SimControl_M9"));

            menu.StartCoroutine(menu.OpenGun(GlobalControl.weapon_G17));
            // Two steps into a switch the fade is still on and the weapon bundle is loaded; 30
            // more finish it.
            PlayerLoop.Step(2);
            Assert.True(menu.GetFadedOut());
            Assert.True(GlobalControl.weaponBundle);
            PlayerLoop.Step(30);
            Assert.Same(GlobalControl.weapon_G17, GlobalControl.ACTIVEWEAPON);
            Assert.NotNull(GameObject.Find("SimulatorHandler(Clone)/Loader/SimControl_G17"));
            Assert.False(menu.GetFadedOut());

            // In simulator mode, opening another gun writes the config loaded last, here
            // Config_G17, and stores the new weapon's ID in ObscuredPrefs.
            GlobalControl.SetGameMode(GameMode.Simulator);
            StorageManager.loadConfig("Config_G17");
            menu.StartCoroutine(menu.OpenGun(GlobalControl.weapon_M9));
            PlayerLoop.Step(5);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveFolder, "Config_G17")));
            Assert.Equal(GlobalControl.weapon_M9.weaponID, ObscuredPrefs.GetInt("ACTIVEWEAPONID"));
        }

        [Fact]
        public void TheTabBarOpensOneRibbonAtATime()
        {
            ReachMenu();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M9);
            menu.StartCoroutine(menu.LaunchShowcase(GameMode.Simulator));
            PlayerLoop.Step(5);
            // The tab bar works on this hand-built local control with its Triggers and Z_Weapon
            // children; SimManager is disabled so its Update never runs.
            var simulator = new GameObject("SimControl_M9") { tag = "LocalControl" };
            new GameObject("Triggers").transform.parent = simulator.transform;
            new GameObject("Z_Weapon").transform.parent = simulator.transform;
            simulator.AddComponent<SimCameraControls>();
            simulator.AddComponent<SimManager>().enabled = false;
            var weapons = UI<UIStateToggleBtn>("UI-Master/SimulatorUI/SIMUI_Weapons");
            var options = UI<UIStateToggleBtn>("UI-Master/SimulatorUI/SIMUI_Options");

            // Opening a ribbon spawns its scroll prefab and sets its toggle to state 1.
            menu.HandleSimInterface(ModMode.Gun);
            Assert.NotNull(GameObject.Find("GunScrollPrefab(Clone)"));
            Assert.Equal(1, weapons.StateNum);

            // Switching ribbons closes the open one: after a step its prefab is gone and its
            // toggle back at 0, while the options toggle and popup show.
            menu.HandleSimInterface(ModMode.Settings);
            PlayerLoop.Step();
            Assert.Null(GameObject.Find("GunScrollPrefab(Clone)"));
            Assert.Equal(0, weapons.StateNum);
            Assert.Equal(1, options.StateNum);
            Assert.True(UI<UIBistateInteractivePanel>("Pop-Ups/Generic-Options").IsShowing);

            // Pressing the open ribbon again shuts it and leaves no mode.
            menu.HandleSimInterface(ModMode.Settings);
            Assert.Equal(ModMode.None, menu.GetActiveSimModMode());
            Assert.Equal(0, options.StateNum);

            // Coming from BuyGuns, the Gun ribbon brings up MyGunScrollPrefab within two steps.
            menu.HandleSimInterface(ModMode.BuyGuns);
            Assert.NotNull(GameObject.Find("BuyGunScrollPrefab(Clone)"));
            menu.HandleSimInterface(ModMode.Gun);
            PlayerLoop.Step(2);
            Assert.NotNull(GameObject.Find("MyGunScrollPrefab(Clone)"));
            Assert.Equal(ModMode.Gun, menu.GetActiveSimModMode());
        }

        [Fact]
        public void HidingTheGunWorksOnlyInTheSimulator()
        {
            ReachMenu();
            var gun = new GameObject("SimGun");
            // The gun is handed to the menu through this static; the triggers are found under the
            // LocalControl object.
            SimWeaponManager.WEAPON = gun;
            gun.AddComponent<Animation>();
            var triggers = new GameObject("Triggers");
            triggers.transform.parent = new GameObject("SimControl_M9") { tag = "LocalControl" }.transform;

            // Outside simulator mode the call leaves the gun shown.
            menu.SimHideGun();
            Assert.True(gun.activeSelf);

            GlobalControl.SetGameMode(GameMode.Simulator);
            // In simulator mode the gun and triggers go inactive, the flag is set and the
            // darkening button shows.
            menu.SimHideGun();
            Assert.False(gun.activeSelf);
            Assert.False(triggers.activeSelf);
            Assert.True(menu.gunIsHidden);
            Assert.False(UI<UIButton>("UI-Master/SimulatorUI/SIMUI_TUTDARKEN").IsHidden);

            // SimShowGun is a coroutine; one step restores both objects and clears the flag.
            menu.StartCoroutine(menu.SimShowGun());
            PlayerLoop.Step();
            Assert.True(gun.activeSelf);
            Assert.True(triggers.activeSelf);
            Assert.False(menu.gunIsHidden);
        }
    
        [Fact]
        public void PopupsComeInOnceAndTheDownloadingPopupFollowsTheDownload()
        {
            ReachMenu();
            var options = UI<UIBistateInteractivePanel>("Pop-Ups/Generic-Options");
            int broughtIn = 0;
            // Counting ends of the "Bring In Forward" transition shows whether opening an already
            // open popup plays it again.
            options.GetTransition("Bring In Forward").AddTransitionEndDelegate(t => broughtIn++);
            menu.HandlePopUp(PanelType.GenericOptions, true);
            menu.HandlePopUp(PanelType.GenericOptions, true);
            Assert.Equal(1, broughtIn);
            menu.HandlePopUp(PanelType.GenericOptions, false);
            Assert.False(options.gameObject.activeSelf);

            var downloading = UI<UIBistateInteractivePanel>("Pop-Ups/DownloadingPopup");
            // A download message alone opens the downloading popup with that text.
            AssetLibrary._downloadMessage("Downloading the textures");
            Assert.True(downloading.IsShowing);
            Assert.Equal("Downloading the textures", UI<SpriteText>("Pop-Ups/DownloadingPopup/DP_Manager/DP_Text").Text);

            // The texture bundle loads within one step, writes Weapon_M9_Purchased to the save
            // folder and sets the text to "Complete."; 80 more steps let the popup close.
            GlobalControl.SELFREFERENCE.StartCoroutine(GlobalControl.SELFREFERENCE.LoadTextureBundle(GlobalControl.weapon_M9));
            PlayerLoop.Step();
            Assert.True(GlobalControl.textureBundle);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveFolder, "Weapon_M9_Purchased")));
            Assert.Equal("Complete.", UI<SpriteText>("Pop-Ups/DownloadingPopup/DP_Manager/DP_Text").Text);
            PlayerLoop.Step(80);
            Assert.False(downloading.gameObject.activeSelf);
        }

        [Fact]
        public void OptionsStoreWhatThePlayerSets()
        {
            ReachMenu();
            // Each graphics level stores 1, 2 or 3 under RENDERQUALITY; the high level is checked
            // through GlobalControl.
            menu.SetGraphicsLow();
            Assert.Equal(1, PlayerPrefs.GetInt("RENDERQUALITY"));
            menu.SetGraphicsMed();
            Assert.Equal(2, PlayerPrefs.GetInt("RENDERQUALITY"));
            menu.SetGraphicsHigh();
            Assert.Equal(3, GlobalControl.RENDERQUALITY);

            // Turning the accelerometer off stores the joystick type as 1 and clears tilt control.
            menu.InGameSetAccelerometerOff();
            Assert.Equal(1, PlayerPrefs.GetInt("CONTROL_TYPEJOYSTICK"));
            Assert.False(GlobalControl.TILTCONTROL);
            menu.InGameSnipeSlideOn();
            Assert.Equal(1, PlayerPrefs.GetInt("CONTROL_SNIPESLIDEON"));
            // Read before toggling, since the test does not fix the starting value; the toggle
            // must store the opposite as 1 or 0.
            bool notifications = GlobalControl.UNLOCK_NOTIFICATIONS;
            menu.ToggleAmmoUnlockNotifications();
            Assert.Equal(notifications ? 0 : 1, PlayerPrefs.GetInt("UNLOCK_NOTIFICATIONS"));

            // Each pair shows its own stored setting, though pairs share a parent.
            void Shown(string holder, string on, string off) { Assert.True(UI<UIRadioBtn>(holder + on).Value); Assert.False(UI<UIRadioBtn>(holder + off).Value); }
            // Each options screen, when opened, sets its radio buttons from the values stored
            // above.
            menu.OpenAudioOptions();
            Assert.Equal(!notifications, UI<UIRadioBtn>("UI-Master/AudioOptionsUI/OUI_ToggleHolder_AmmoNotification/OUI_Btn_AmmoNotification_On").Value);
            Shown("UI-Master/AudioOptionsUI/OUI_ToggleHolder/OUI_Btn_", "SFX_On", "SFX_Off");
            Shown("UI-Master/AudioOptionsUI/OUI_ToggleHolder/OUI_Btn_", "Music_On", "Music_Off");
            menu.LoadRangeOptions();
            menu.LandingOptions();
            Shown("UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_", "Slide_On", "Slide_Off");
            Shown("UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_", "Type_ControlScreen", "Type_ControlJoy");
            Shown("UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_", "Type_Joystick", "Type_Tilt");
            Shown("UI-Master/OptionsUI/OUI_ToggleHolder/OUI_Btn_", "YAxis_Standard", "YAxis_Inverted");
            Assert.Equal(0.5f, UI<UISlider>("UI-Master/OptionsUI/OUI_Accel_Slider").Value);
            // A player's drag moves a slider in steps, each calling its delegates; the game's first call keeps the stored value.
            void Drag(string slider, float to) { for (int step = 0; step < 2; step++) { UI<UISlider>(slider).Value = to; UI<UISlider>(slider).Press(); } }
            Drag("UI-Master/OptionsUI/OUI_Accel_Slider", 0.3f);
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("ACCELEROMETER_SENSITIVITY"));
            Drag("UI-Master/OptionsUI/OUI_Joystick_Slider", 0.2f);
            Assert.Equal(0.2f, PlayerPrefs.GetFloat("JOYSTICK_SENSITIVITY"));
            // The options popup's slider reaches the sensitivity held in GlobalControl as well as
            // the one stored.
            Drag("Pop-Ups/Generic-Options/ROUI_Joystick_Slider", 0.3f);
            Assert.Equal(0.3f, GlobalControl.JOYSTICK_SENSITIVITY);
        }
    
        [Fact]
        public void AChosenGunComesToTheCameraAndGoesBack()
        {
            ReachMenu();
            // The selection scene is built by hand: a camera at the origin, a pivot at z 3, a
            // disabled return collider tagged SelectionControl, and a gun at z 10 whose model
            // carries a 2-unit collider tagged WeaponSelection.
            var camera = new GameObject("SelectionCamera");
            camera.AddComponent<Camera>();
            var pivot = new GameObject("SelectedGunPivot");
            pivot.transform.position = new Vector3(0, 0, 3);
            var returnControl = new GameObject("ReturnGunObject") { tag = "SelectionControl" };
            returnControl.AddComponent<BoxCollider>().enabled = false;
            var gun = new GameObject("gunParent_M9");
            gun.transform.position = new Vector3(0, 0, 10);
            gun.AddComponent<ItemInfo>().weaponInfo = GlobalControl.weapon_M9;
            var model = new GameObject("M_M9") { tag = "WeaponSelection" };
            model.transform.parent = gun.transform;
            model.transform.localPosition = Vector3.zero;
            model.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            var selection = camera.AddComponent<GunSelectionHandler>();
            // One step runs the handler's start before any click.
            PlayerLoop.Step();

            void Click()
            {
                // A press and a release at the screen centre, each followed by a step, so the
                // handler sees both frames; the ray from the centre runs along z through the
                // model.
                Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
                Input.SetMouseButton(0, true);
                PlayerLoop.Step();
                Input.SetMouseButton(0, false);
                PlayerLoop.Step();
            }

            // The first click picks the gun: it becomes active, reaches the pivot's z of 3 within
            // 20 steps, and the range scroll prefab appears.
            Click();
            PlayerLoop.Step(20);
            Assert.True(selection.gunSelected);
            Assert.Same(GlobalControl.weapon_M9, GlobalControl.ACTIVEWEAPON);
            Assert.Equal(3f, gun.transform.position.z, 2);
            Assert.NotNull(GameObject.Find("RangeScrollPrefab(Clone)"));

            // A second click, with the gun chosen, sends it back to z 10.
            Click();
            PlayerLoop.Step(20);
            Assert.False(selection.gunSelected);
            Assert.Equal(10f, gun.transform.position.z, 2);
        }
    }
}
