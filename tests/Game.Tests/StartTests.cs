/*
 * Checks start-up from the first scene through to the menu. It covers the launch counter and its
 * fallback after ten failed starts, the refresh of kept bundle files, the tables, preferences and
 * active weapon that Init sets up, and purchases restored from stored flags. Tests step the player
 * loop until a scene or flag is reached. They use PlayerLoop.Reset or NewProcess to start again
 * within one test, with stored prefs and files still in place.
 */
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void StartupCountsLaunchesAndGivesUpPastTen()
        {
            Levels.Begin();
            Assert.True(PlayerLoop.StepUntil(() => Application.loadedLevelName == "Init", 200));
            // After one start that reaches Init, the counter reads 1.
            Assert.Equal(1, PlayerPrefs.GetInt("GC3_InitFailCount"));

            PlayerLoop.Reset();
            // With ten failures recorded, the loader gives up. It shows the troubles text, resets
            // the counter to 0, enables the support button and stays on Startup.
            PlayerPrefs.SetInt("GC3_InitFailCount", 10);
            Application.loadedLevelName = "";
            Levels.Begin();
            PlayerLoop.Step(30);
            var loader = Object.FindObjectOfType<StartupLoader>();
            Assert.StartsWith("STARTUP TROUBLES", loader.loadText.Text);
            Assert.Equal(0, PlayerPrefs.GetInt("GC3_InitFailCount"));
            Assert.True(loader.supportButton.enabled);
            Assert.Equal("Startup", Application.loadedLevelName);
        }

        [Fact]
        public void StartupRefreshesTheBundlesItKeeps()
        {
            string commonFiles = Path.Combine(SaveFolder, "CommonFiles"), storeBundle = Path.Combine(SaveFolder, "Weapon_AWSM_Store");
            File.WriteAllText(storeBundle, "old store bundle");
            // An outdated suffix makes startup delete the store bundle, store the current suffix,
            // and rewrite CommonFiles and its version key.
            ObscuredPrefs.SetString("BundleUpdateSuffix", "_Up1");
            Levels.Begin();
            Assert.True(PlayerLoop.StepUntil(() => Application.loadedLevelName == "Init", 200));
            Assert.False(File.Exists(storeBundle));
            Assert.Equal(GlobalControl.PARSEBundleUpdateSuffix, ObscuredPrefs.GetString("BundleUpdateSuffix"));
            Assert.Equal("VersionInfo", File.ReadAllText(commonFiles).Trim());
            Assert.Equal(VersionManager.Versioning.Version.ToString(), ObscuredPrefs.GetString("BundleVersion_CommonFiles"));

            PlayerLoop.Reset();
            // Once the version is recorded, the next start leaves CommonFiles exactly as written.
            File.WriteAllText(commonFiles, "kept");
            Application.loadedLevelName = "";
            Levels.Begin();
            Assert.True(PlayerLoop.StepUntil(() => Application.loadedLevelName == "Init", 200));
            Assert.Equal("kept", File.ReadAllText(commonFiles));
        }

        /// <summary>
        /// Places the scenes, loads Init directly, then waits up to 600 frames for the menu to be
        /// ready with no loading under way.
        /// </summary>
        static void RunInit()
        {
            Levels.PlaceLoadedLevels();
            Application.LoadLevel("Init");
            Assert.True(PlayerLoop.StepUntil(() => MenuInterface.selfReference && MenuInterface.selfReference.gameIsReady && !GlobalControl.isLoading, 600));
        }

        [Fact]
        public void InitBuildsTheTablesAndPreferencesThenLoadsTheMenu()
        {
            // No exception may appear in what is logged while RunInit runs.
            Assert.DoesNotContain("Exception", Logged(RunInit));
            Assert.Equal("Menu", Application.loadedLevelName);
            GlobalControl global = GlobalControl.SELFREFERENCE;
            Assert.Equal("Basic", global.GetTransactionItem("basic").productShortName);
            Assert.Null(global.GetTransactionItem("nothing"));
            Assert.Equal(0, PlayerPrefs.GetInt("AUDIO_DISABLE_MUSIC"));
            Assert.Equal(0.6f, PlayerPrefs.GetFloat("JOYSTICK_SENSITIVITY"));
            // Available weapons are expected in ascending coin price, with equal prices allowed.
            for (int i = 1; i < GlobalControl.AVAILABLEWEAPONS.Length; i++)
                Assert.True(GlobalControl.AVAILABLEWEAPONS[i - 1].coinPriceOfItem <= GlobalControl.AVAILABLEWEAPONS[i].coinPriceOfItem);

            // No active weapon id is stored until one is set.
            Assert.Equal(-1, ObscuredPrefs.GetInt("ACTIVEWEAPONID"));
            global.SetActiveWeapon(GlobalControl.weapon_G17);

            // After the restart, the prefs written here and the G17 choice are expected to come
            // back through Init.
            NewProcess();
            PlayerPrefs.SetInt("AUDIO_DISABLE_MUSIC", 1);
            PlayerPrefs.SetFloat("JOYSTICK_SENSITIVITY", 0.9f);
            ObscuredPrefs.SetInt("TutorialStage", 3);
            RunInit();
            Assert.True(GlobalControl.AUDIO_DISABLE_MUSIC);
            Assert.Equal(0.9f, GlobalControl.JOYSTICK_SENSITIVITY);
            Assert.Equal(0.9f, PlayerPrefs.GetFloat("JOYSTICK_SENSITIVITY"));
            Assert.Equal(3, MenuInterface.selfReference.tutorialHandler.tutorialEventIndex);
            Assert.Same(GlobalControl.weapon_G17, GlobalControl.ACTIVEWEAPON);
            // The weapon's control only appears once the showcase launches in menu mode.
            Assert.Null(GameObject.Find("SimControl_G17"));
            MenuInterface.selfReference.StartCoroutine(MenuInterface.selfReference.LaunchShowcase(GameMode.Menu));
            PlayerLoop.Step(5);
            Assert.NotNull(GameObject.Find("SimulatorHandler(Clone)/Loader/SimControl_G17"));
        }

        [Fact]
        public void StoredPurchasesAreUnlockedOnLoad()
        {
            // Both weapons start out unpurchased. KSG's stored flag alone unlocks it, while FG42
            // stays locked until its gift flag is also set on the second run.
            GlobalControl.weapon_KSG.itemPurchased = false;
            GlobalControl.weapon_FG42.itemPurchased = false;
            ObscuredPrefs.SetBool("IPksg", true);
            ObscuredPrefs.SetBool("IPfg42", true);
            RunInit();
            Assert.True(ObscuredPrefs.GetBool("IPBasic"));
            Assert.True(GlobalControl.weapon_G18.itemPurchased);
            Assert.True(GlobalControl.weapon_KSG.itemPurchased);
            Assert.False(GlobalControl.weapon_FG42.itemPurchased);

            PlayerLoop.Reset();
            ObscuredPrefs.SetBool("ReceivedGift_FG42", true);
            RunInit();
            Assert.True(GlobalControl.weapon_FG42.itemPurchased);
        }
    }
}
