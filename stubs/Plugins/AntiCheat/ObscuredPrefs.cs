// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs (not the real plugin): the values are kept through
// PlayerPrefs, under their own keys (the real plugin stores them under encrypted keys), without encryption.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        /// <summary>
        /// Reads here give back whatever PlayerPrefs holds under the prefixed key, with no check,
        /// unlike the Anti-Cheat Toolkit's ObscuredPrefs, which can detect saved values changed
        /// outside it.
        /// </summary>
        static string Key(string key) { return "ObscuredPrefs:" + key; }

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(Key(key)); }

        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(Key(key), value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(Key(key), defaultValue); }

        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(Key(key), value); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(Key(key), defaultValue); }

        public static void SetString(string key, string value) { PlayerPrefs.SetString(Key(key), value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(Key(key), defaultValue); }

        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(Key(key), value ? 1 : 0); }
        public static bool GetBool(string key) { return GetBool(key, false); }
        public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(Key(key), defaultValue ? 1 : 0) == 1; }
    }
}
