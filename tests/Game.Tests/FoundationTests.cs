/*
 * Checks small pieces of the game without running its start: version ordering and the fallback for
 * a malformed version, a weapon configuration saved to the save folder and read back, name-ordered
 * hierarchy walks, and an object's timed self-destruction. EngineTest gives each test a fresh save
 * folder and an empty scene, so files and objects never carry over between tests.
 */
using System.IO;
using UnityEngine;
using VersionManager;
using Xunit;

namespace Game.Tests
{
    public class FoundationTests : EngineTest
    {
        [Fact]
        public void VersionsCompareAsTheBundleRefreshReadsThem()
        {
            var current = new VersionInfo("1.2.3");
            Assert.Equal(0, current.CompareTo(new VersionInfo("1.2.3")));
            Assert.True(current.CompareTo(new VersionInfo("1.1.9")) > 0);
            Assert.True(current.CompareTo(new VersionInfo("2.0.0")) < 0);

            // The error is caught from the captured log rather than as an exception, and the
            // version falls back to 0.0.0.
            VersionInfo malformed = null;
            string log = Logged(() => malformed = new VersionInfo("1.2"));
            Assert.Contains("Error: Your Version is not in valid format", log);
            Assert.Equal("0.0.0", malformed.ToString());
        }

        [Fact]
        public void SavedWeaponConfigurationsRoundTrip()
        {
            // The static save and load calls work on this component's weaponConfig, so it exists
            // before them.
            var storage = new GameObject("_GlobalControl").AddComponent<StorageManager>();
            storage.weaponConfig = new StorageManager.WeaponConfig(false, 2, new[] { "A_Stock", "A_PRail_Up" }, new[] { "", "UTGScope" },
                new string[0], new[] { "Up_Scope" }, new string[0], new[] { "A_Bipod" }, "!A_STOCK", "", "Camo#Desert", 1.5f, 2f, 1f, 2f, 0f, 1f);
            StorageManager.saveConfig("Config_M4");
            Assert.True(File.Exists(Path.Combine(SaveFolder, "Config_M4")));

            StorageManager.WeaponConfig loaded = StorageManager.loadConfig("Config_M4");
            Assert.False(loaded.isNew);
            Assert.Equal(new[] { "", "UTGScope" }, loaded.railAttachmentNames);
            Assert.Equal("!A_STOCK", loaded.nativeStock);
            Assert.Equal("Camo#Desert", loaded.camouflageTexture);
            Assert.Equal(1.5f, loaded.camouflageTiling);

            // A name with no file gives a new config, and the test expects that same object to
            // become the component's weaponConfig.
            StorageManager.WeaponConfig missing = StorageManager.loadConfig("Config_Nothing");
            Assert.True(missing.isNew);
            Assert.Same(missing, storage.weaponConfig);
        }

        [Fact]
        public void ChildrenAndDescendantsComeOrderedByName()
        {
            var root = new GameObject("Root");
            foreach (string name in new[] { "C", "A", "B" }) new GameObject(name).transform.parent = root.transform;
            // AA sits under C, yet it follows A in the descendant list, and Root is included, so
            // the walk sorts every name together rather than by depth.
            new GameObject("AA").transform.parent = root.transform.Find("C");

            Assert.Equal(new[] { "A", "B", "C" }, System.Array.ConvertAll(root.transform.GetOrderChildren(), g => g.name));
            Assert.Equal(new[] { "A", "AA", "B", "C", "Root" }, System.Array.ConvertAll(root.transform.GetOrderDescendants(), g => g.name));
        }

        [Fact]
        public void AutoDestroyEndsItsObjectAfterItsLifetime()
        {
            var go = new GameObject("Shell");
            go.AddComponent<AutoDestroy>().SetLife(0.5f);
            // With a 0.5 s life, 20 steps leave the object alive and 10 more end it.
            PlayerLoop.Step(20);
            Assert.True(go);
            PlayerLoop.Step(10);
            Assert.False(go);
            Assert.Null(GameObject.Find("Shell"));
        }
    }
}
