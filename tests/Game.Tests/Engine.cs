using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts on an empty scene, with no preferences or saved files, at time 0.</summary>
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// The process id keeps save folders apart when several test processes run at once; one
        /// name is shared by every test in a process.
        /// </summary>
        static readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

        // The sensitivities as a new process has them, before a start reads the preferences.
        static readonly float joystickSensitivity = GlobalControl.JOYSTICK_SENSITIVITY, accelerometerSensitivity = GlobalControl.ACCELEROMETER_SENSITIVITY;

        /// <summary>
        /// Null until the first AddResource call; after that it holds this test's own copy of the
        /// Assets folder.
        /// </summary>
        string dataFolder;

        protected EngineTest()
        {
            // xUnit builds a new instance for each test, so every test starts from Restart.
            Restart();
        }

        /// <summary>An empty scene, with no preferences or saved files, as a fresh install starts.</summary>
        protected static void Restart()
        {
            // Drops any copy AddResource pointed dataPath at, so the next copy starts again from
            // the shipped folder.
            Application.dataPath = null;
            Application.persistentDataPath = saveFolder;
            NewProcess();
            // Deleting and then recreating leaves the folder present but empty; nothing saved by
            // an earlier test survives.
            if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
            Directory.CreateDirectory(saveFolder);
            PlayerPrefs.DeleteAll();
        }

        /// <summary>An empty scene and the game's statics as a new process has them; the preferences and saved files stay.</summary>
        protected static void NewProcess()
        {
            PlayerLoop.Reset();
            // The game keeps its one StorageManager, the active weapon and the sensitivities in statics that nothing
            // clears; each run has its own.
            typeof(StorageManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            GlobalControl.ACTIVEWEAPON = null;
            GlobalControl.JOYSTICK_SENSITIVITY = joystickSensitivity;
            GlobalControl.ACCELEROMETER_SENSITIVITY = accelerometerSensitivity;
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            Application.dataPath = null;
        }

        protected static string SaveFolder { get { return saveFolder; } }

        /// <summary>Runs the game's start from Init to a ready menu, as the Player runs it.</summary>
        protected static MenuInterface StartToMenu()
        {
            Levels.PlaceLoadedLevels();
            Application.LoadLevel("Init");
            // Capped at 600 steps, so a start that never becomes ready fails the test instead of
            // hanging it.
            Assert.True(PlayerLoop.StepUntil(() => MenuInterface.selfReference && MenuInterface.selfReference.gameIsReady && !GlobalControl.isLoading, 600));
            return MenuInterface.selfReference;
        }

        /// <summary>Adds a file to this test's own copy of the game's Assets folder (a prefab the project has no art for).</summary>
        protected void AddResource(string path, string text)
        {
            // The copy is made once per test; later calls write into the same copy.
            if (dataFolder == null)
            {
                string shipped = Application.dataPath;
                // This sits beside the save folder, not inside it, so Restart's delete does not
                // remove it. The Guid keeps each test's copy separate.
                dataFolder = Path.Combine(saveFolder + "-assets", Guid.NewGuid().ToString("N"));
                foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
                {
                    string copy = Path.Combine(dataFolder, Path.GetRelativePath(shipped, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy);
                }
                Application.dataPath = dataFolder;
            }
            string target = Path.Combine(dataFolder, "Resources", path);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllText(target, text);
        }

        /// <summary>Adds a weapon's art as its store bundle and resources would hold it: the gun (its root with the clips
        /// given, "Fire=0.1(EjectShell@0.05);Reload=0.2", then the lines of its parts), the clips' own files, and its shell.</summary>
        protected void AddGunArt(Weapon weapon, string parts, string clips)
        {
            string name = weapon.shortNameOfItem;
            AddResource("Bundles/Weapon_" + name + "_Store.bytes", name + " : Animation[" + clips + "]\n" + parts);
            foreach (string clip in clips.Split(';'))
                AddResource("Guns/" + weapon.packPath + "/" + name + "_Animations/" + clip.Split('=')[0] + "_copy.anim", clip.Split('=')[1]);
            string shell = GlobalControl.GetShellToUse(weapon.characteristics.ammunition.ammoType);
            AddResource("Ammunition/" + shell + ".prefab", shell + " : Renderer\n" + shell + "/Slug : Renderer");
        }

        /// <summary>Runs the action with the engine's log captured, and gives the log.</summary>
        protected static string Logged(Action action)
        {
            // The finally restores the console even when the action throws. Only what goes to
            // Console.Out is captured.
            TextWriter was = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(was); }
            return log.ToString();
        }
    }
}
