/*
 * Checks how the game reads and applies its stored settings. The first run writes defaults, and
 * AssignPreferences reads stored values back into GlobalControl statics. The render quality comes
 * from device memory and processor count, a stored value or a debug override, and the quality
 * level drives gimped objects, cubemaps and case textures. Also covered are the UI sound pool,
 * background music, announcement spacing, the language table's columns, time formatting and the
 * screen timeout. Tests change statics and device fields, such as SystemInfo and
 * Application.systemLanguage, and put them back in finally blocks for later tests.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player's settings, the game's sound, its language table and its quality levels.</summary>
    public class SettingsTests : EngineTest
    {
        [Fact]
        public void AFirstRunWritesTheDefaultsAndTheNextReadsThemBackWithTheirOwnDecoding()
        {
            StartToMenu();
            // The active weapon ID sits in ObscuredPrefs as -1, while the other defaults are plain
            // PlayerPrefs.
            Assert.Equal(-1, ObscuredPrefs.GetInt("ACTIVEWEAPONID"));
            Assert.Equal(0, PlayerPrefs.GetInt("AUDIO_DISABLE_SFX"));
            Assert.Equal(1, PlayerPrefs.GetInt("CONTROL_RIGHTHANDED"));
            Assert.Equal(1, PlayerPrefs.GetInt("SIMULATOR_LIMITEDAMMO"));
            Assert.Equal(1, PlayerPrefs.GetInt("UNLOCK_NOTIFICATIONS"));
            Assert.Equal(0.6f, PlayerPrefs.GetFloat("JOYSTICK_SENSITIVITY"));
            Assert.True(PlayerPrefs.HasKey("RENDERQUALITY"));
            Assert.Equal(0, PlayerPrefs.GetInt("CONTROL_TYPEJOYSTICK"));
            Assert.True(GlobalControl.TILTCONTROL);
            Assert.True(GlobalControl.RIGHTHANDED);
            Assert.Equal(1, PlayerPrefs.GetInt("REFLECTION_SHADERS_ENABLED"));

            // The player's choices, as the options store them, read back on the next start.
            PlayerPrefs.SetInt("AUDIO_DISABLE_MUSIC", 0);
            PlayerPrefs.SetInt("AUDIO_DISABLE_SFX", 2);
            PlayerPrefs.SetInt("CONTROL_RIGHTHANDED", 2);
            PlayerPrefs.SetInt("SIMULATOR_LIMITEDAMMO", 0);
            PlayerPrefs.SetInt("CONTROL_TYPEJOYSTICK", 1);
            PlayerPrefs.SetFloat("ACCELEROMETER_SENSITIVITY", 0.8f);
            PlayerPrefs.DeleteKey("REFLECTION_SHADERS_ENABLED");
            // The warning is hidden first, so finding it shown afterwards proves AssignPreferences
            // showed it.
            var warning = GameObject.Find("/Pop-Ups").transform.Find("Generic-Options/ReflectionGroup/OUI_GraphicsWarning").GetComponent<SpriteText>();
            warning.Hide(true);
            // The device name is set only around AssignPreferences and reset in finally. With it
            // set and the reflection key deleted, reflection shaders end off, 0 is stored and the
            // warning shows.
            SystemInfo.graphicsDeviceName = "ARM Mali-400 MP";
            try
            {
                GlobalControl.SELFREFERENCE.AssignPreferences();
            }
            finally
            {
                SystemInfo.graphicsDeviceName = "Stand-in GPU";
            }
            Assert.False(GlobalControl.AUDIO_DISABLE_MUSIC);
            Assert.True(GlobalControl.AUDIO_DISABLE_SFX);
            Assert.False(GlobalControl.RIGHTHANDED);
            Assert.False(GlobalControl.SIMULATOR_LIMITEDAMMO);
            Assert.False(GlobalControl.TILTCONTROL);
            Assert.Equal(0.8f, GlobalControl.ACCELEROMETER_SENSITIVITY);
            Assert.False(GlobalControl.USEREFLECTIONSHADERS);
            Assert.Equal(0, PlayerPrefs.GetInt("REFLECTION_SHADERS_ENABLED"));
            Assert.False(warning.IsHidden);
            // Both statics outlive the test, so they are put back.
            GlobalControl.REFLECTIONSHADERSSUPPORTED = true;
            GlobalControl.AUDIO_DISABLE_SFX = false;
        }

        /// <summary>A fresh install started on a device with the memory and processors given.</summary>
        static void StartOn(int memory, int processors)
        {
            // Restart gives a fresh install; the low-memory flag is cleared so only this device
            // can set it.
            Restart();
            SystemInfo.systemMemorySize = memory;
            SystemInfo.processorCount = processors;
            GlobalControl.LOWMEMORYDEVICE = false;
            StartToMenu();
        }

        [Fact]
        public void TheRenderQualityComesFromTheDeviceUnlessStoredOrDebugged()
        {
            try
            {
                // Memory 0 with 4 processors stores quality 3, 2048 MB with 1 processor stores 1,
                // and 512 MB stores 1 and marks the device low-memory.
                StartOn(0, 4);
                Assert.Equal(3, PlayerPrefs.GetInt("RENDERQUALITY"));
                StartOn(2048, 1);
                Assert.Equal(1, PlayerPrefs.GetInt("RENDERQUALITY"));
                Assert.False(GlobalControl.LOWMEMORYDEVICE);
                StartOn(512, 4);
                Assert.Equal(1, GlobalControl.RENDERQUALITY);
                Assert.True(GlobalControl.LOWMEMORYDEVICE);

                // A stored quality overrides the device, and DEBUGRENDERQUALITY, when not -1,
                // overrides the stored one.
                PlayerPrefs.SetInt("RENDERQUALITY", 2);
                GlobalControl.SELFREFERENCE.AssignPreferences();
                Assert.Equal(2, GlobalControl.RENDERQUALITY);
                GlobalControl.DEBUGRENDERQUALITY = 3;
                GlobalControl.SELFREFERENCE.AssignPreferences();
                Assert.Equal(3, GlobalControl.RENDERQUALITY);
            }
            finally
            {
                SystemInfo.systemMemorySize = 2048;
                SystemInfo.processorCount = System.Environment.ProcessorCount;
                GlobalControl.DEBUGRENDERQUALITY = -1;
                GlobalControl.LOWMEMORYDEVICE = false;
            }
        }

        [Fact]
        public void TheQualityLevelGimpsObjectsPicksTheCubemapAndSwapsTheCaseTexture()
        {
            // At quality 2, Fog (desiredLevel 2, disable) is deactivated, while Haze (desiredLevel
            // 1, deactivateRenderer) keeps its renderer on.
            AddResource("Gimped.prefab", "Gimped\nGimped/Fog : PerformanceGimper{desiredLevel=2; actionToTake=disable}\nGimped/Haze : PerformanceGimper{desiredLevel=1; actionToTake=deactivateRenderer}, Renderer");
            foreach (string cubemap in new[] { "SimTestChamber", "SimSphere", "Dealer", "ShootingAlley" })
                AddResource("Cubemaps/Cubemap_" + cubemap + ".png", "");
            StartToMenu();
            GlobalControl.RENDERQUALITY = 2;
            var gimped = (GameObject)Object.Instantiate(Resources.Load("Gimped"));
            Assert.False(gimped.transform.Find("Fog").gameObject.activeSelf);
            Assert.True(gimped.transform.Find("Haze").GetComponent<Renderer>().enabled);

            var quality = QualityHandler.GetInstance();
            // The cubemap follows the game mode: SimTestChamber in the menu, SimSphere in the
            // simulator with live-fire background 0, Dealer, and ShootingAlley once an alley
            // ladder and event are current.
            GlobalControl.SetGameMode(GameMode.Menu);
            Assert.Equal("Cubemap_SimTestChamber", quality.GetCubemap().name);
            GlobalControl.SetGameMode(GameMode.Simulator);
            GlobalControl.SHOWCASEMODE = ShowcaseMode.Simulator;
            GlobalControl.SIMULATOR_LIVEFIREBACKGROUND = 0;
            Assert.Equal("Cubemap_SimSphere", quality.GetCubemap().name);
            GlobalControl.SIMULATOR_LIVEFIREBACKGROUND = 1;
            GlobalControl.SetGameMode(GameMode.Dealer);
            Assert.Equal("Cubemap_Dealer", quality.GetCubemap().name);
            GlobalControl.CURRENTACTIVELADDER = Ladders.ladder_Default_ShootingAlley;
            GlobalControl.CURRENTACTIVEEVENT = LadderEvents.event_Alley_01;
            GlobalControl.SetGameMode(GameMode.ShootingAlley);
            Assert.Equal("Cubemap_ShootingAlley", quality.GetCubemap().name);

            var caseMaterial = (Material)Resources.Load("Materials/Case_Dif", typeof(Material));
            // A case material carrying a texture named Case_Dif_LQ is swapped back to Case_Dif by
            // CheckCaseMaterials at this quality.
            caseMaterial.mainTexture = new Texture2D { name = "Case_Dif_LQ" };
            quality.CheckCaseMaterials();
            Assert.Equal("Case_Dif", caseMaterial.mainTexture.name);
        }

        [Fact]
        public void SoundsTakeTheUIPoolInTurnMusicKeepsItsClipAndAnnouncementsWaitForTheLastOne()
        {
            float quietest = 1f;
            Levels.PlaceLoadedLevels();
            Application.LoadLevel("Init");
            // Loads the Init level and records the lowest listener volume until the menu is ready
            // at full volume, so the start must fade in from silence.
            Assert.True(PlayerLoop.StepUntil(() =>
            {
                quietest = Mathf.Min(quietest, AudioListener.volume);
                return MenuInterface.selfReference && MenuInterface.selfReference.gameIsReady && !GlobalControl.isLoading && AudioListener.volume == 1f;
            }, 600));
            Assert.True(quietest <= 0f);

            var pool = GameObject.Find("AudioSourceContainer").transform.Cast<Transform>().Select(t => t.GetComponent<AudioSource>()).ToArray();
            Assert.Equal(10, pool.Length);
            var clips = Enumerable.Range(0, 11).Select(i => new AudioClip { name = "Clip" + i, length = 1f }).ToArray();
            // With ten pooled sources and the index at 0, clip i goes to source i mod 10, so clip
            // 10 overwrites source 0.
            AudioHandler.audioSourcesIndex = 0;
            foreach (var clip in clips) AudioHandler.PlaySound(clip);
            Assert.Same(clips[10], pool[0].clip);
            Assert.Same(clips[9], pool[9].clip);
            // With SFX disabled, PlaySound leaves source 1 holding clip 1.
            GlobalControl.AUDIO_DISABLE_SFX = true;
            AudioHandler.PlaySound(clips[0]);
            GlobalControl.AUDIO_DISABLE_SFX = false;
            Assert.Same(clips[1], pool[1].clip);

            var music = new AudioClip { name = "Theme", length = 60f };
            // Playing the clip already playing does not restart it, so the loop flag set between
            // the two calls survives.
            AudioHandler.PlayBGM(music);
            AudioHandler.BGMAudioSource.loop = false;
            AudioHandler.PlayBGM(music);
            Assert.False(AudioHandler.BGMAudioSource.loop);
            // With music disabled, PlayBGM after StopBGM leaves the music source silent.
            GlobalControl.AUDIO_DISABLE_MUSIC = true;
            AudioHandler.StopBGM();
            AudioHandler.PlayBGM(clips[0]);
            GlobalControl.AUDIO_DISABLE_MUSIC = false;
            Assert.False(AudioHandler.BGMAudioSource.isPlaying);

            AddResource("Audio/Announcer_Promoted.wav", "");
            ((AudioClip)Resources.Load("Audio/Announcer_Promoted", typeof(AudioClip))).length = 2f;
            AudioHandler.lastAnnounce = 0f;
            // A 2 s announcement sets lastAnnounce to now plus 2 s; another call 1 s (50 frames)
            // later is ignored, and one 2.2 s after the first is taken.
            AudioHandler.LoadAnnounce(Announcement.Promoted);
            float until = AudioHandler.lastAnnounce;
            Assert.Equal(Time.time + 2f, until, 3);
            PlayerLoop.Step(50);
            AudioHandler.LoadAnnounce(Announcement.Promoted);
            Assert.Equal(until, AudioHandler.lastAnnounce);
            PlayerLoop.Step(60);
            AudioHandler.LoadAnnounce(Announcement.Promoted);
            Assert.Equal(Time.time + 2f, AudioHandler.lastAnnounce, 3);
        }

        [Fact]
        public void TheLanguageTablePicksTheSystemLanguagesColumn()
        {
            // The first row names the columns: English 0, French 1, Italian 2, German 3, Spanish
            // 4, Korean 5, Japanese 6, Chinese 7. Text ID 0 is the first row after it. Row 1 fills
            // only English and French.
            AddResource("LanguageText.txt",
                "English\tFrench\tItalian\tGerman\tSpanish\tKorean\tJapanese\tChinese\n" +
                "Fire\tFeu\tFuoco\tFeuer\tFuego\t발사\t発射\t开火\n" +
                "Reload\tRecharger\n");
            try
            {
                // Sets the system language, builds the table again and returns text 0.
                string First(SystemLanguage system)
                {
                    Application.systemLanguage = system;
                    LanguageHandler.InitLanguage();
                    return LanguageHandler.GetText(0);
                }
                Assert.Equal("Fire", First(SystemLanguage.English));
                Assert.Equal("Feu", First(SystemLanguage.French));
                Assert.Equal("Recharger", LanguageHandler.GetText(1));
                Assert.Equal("Fuoco", First(SystemLanguage.Italian));
                Assert.Equal("Fuego", First(SystemLanguage.Spanish));
                Assert.Equal("발사", First(SystemLanguage.Korean));
                Assert.Equal("発射", First(SystemLanguage.Japanese));
                Assert.Equal("开火", First(SystemLanguage.Chinese));
                // A language with no column falls back to English.
                Assert.Equal("Fire", First(SystemLanguage.Afrikaans));
                Assert.Equal("Feuer", First(SystemLanguage.German));
                // A missing cell reads "..", and an ID past the table reads "!!".
                Assert.Equal("..", LanguageHandler.GetText(1));
                Assert.Equal("!!", LanguageHandler.GetText(450));
                // forceLocale with debugLocale Spanish picks the Spanish column whatever the
                // system language is.
                LanguageHandler.forceLocale = true;
                LanguageHandler.debugLocale = SystemLanguage.Spanish;
                Assert.Equal("Fuego", First(SystemLanguage.Afrikaans));
            }
            finally
            {
                Application.systemLanguage = SystemLanguage.English;
                LanguageHandler.forceLocale = false;
                LanguageHandler.debugLocale = SystemLanguage.Afrikaans;
            }
        }

        [Fact]
        public void RangeTimesReadAsMinutesSecondsAndHundredthsAndTheScreenSleepFollowsTheToggle()
        {
            // Minutes are padded to two places with a space, then seconds and hundredths: 75.5 s
            // gives " 1:15.50" and 605.07 s gives "10:05.07".
            Assert.Equal(" 1:15.50", UtilsHandler.ReturnTimeFloatAsFormattedString(75.5f));
            Assert.Equal("10:05.07", UtilsHandler.ReturnTimeFloatAsFormattedString(605.07f));
            // Turning the timeout toggle on sets Unity's never-sleep value of -1; turning it off
            // sets 120 seconds.
            UtilsHandler.ToggleScreenTimeOut(true);
            Assert.Equal(-1, Screen.sleepTimeout);
            UtilsHandler.ToggleScreenTimeOut(false);
            Assert.Equal(120, Screen.sleepTimeout);
        }
    }
}
