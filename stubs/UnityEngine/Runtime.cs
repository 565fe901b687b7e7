// Stand-in for the Unity engine's runtime services (Time, Screen, Input, Application, SystemInfo, PlayerPrefs,
// Debug, Gizmos, LayerMask, CrashReport, SceneManager): not the real engine, only what the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static double now, real;
        static float step;

        public static float timeScale = 1f;
        public static float deltaTime { get { return step * timeScale; } }
        /// <summary>
        /// Read-only here and tied to FrameTime. In Unity, fixedDeltaTime can be set, and 0.02 is
        /// only its default.
        /// </summary>
        public static float fixedDeltaTime { get { return PlayerLoop.FrameTime; } }
        public static float time { get { return (float)now; } }
        /// <summary>
        /// Counts stepped frames at FrameTime each, not wall-clock time as in Unity. Unlike time,
        /// it ignores timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static int frameCount { get { return PlayerLoop.frame; } }

        internal static void Advance(float frameTime)
        {
            step = frameTime;
            now += frameTime * timeScale;
            real += frameTime;
        }

        internal static void Restart() { now = real = 0; step = 0f; timeScale = 1f; }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static int sleepTimeout = -2;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public int tapCount;
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, R = 114 }

    /// <summary>Input as the test or the Player sets it; nothing is pressed by default.</summary>
    public static class Input
    {
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>();

        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !buttonsBefore.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && buttonsBefore.Contains(button); }

        // There is no keyboard or stick here: no key goes down or up, and every axis is at rest.
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static float GetAxis(string axisName) { return 0f; }

        /// <summary>Presses or releases a mouse button, as the player would; read from the next frame.</summary>
        public static void SetMouseButton(int button, bool down) { if (down) buttons.Add(button); else buttons.Remove(button); }

        internal static void EndFrame()
        {
            buttonsBefore.Clear();
            buttonsBefore.UnionWith(buttons);
        }

        internal static void Clear()
        {
            buttons.Clear(); buttonsBefore.Clear();
            touches = new Touch[0];
            mousePosition = acceleration = Vector3.zero;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Spanish = 34
    }

    public static class Application
    {
        static string persistent, data;

        public static string loadedLevelName = "";
        public static bool isEditor;
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        /// <summary>The save folder; a test or the Player sets it.</summary>
        public static string persistentDataPath
        {
            get { return persistent ?? (persistent = Path.Combine(Path.GetTempPath(), "Assembly-CSharp-data")); }
            set { persistent = value; }
        }

        /// <summary>The project's Assets folder (it holds Resources): ./Assets, else beside the program.</summary>
        public static string dataPath
        {
            get
            {
                if (data != null) return data;
                string here = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
                return Directory.Exists(here) ? here : Path.Combine(AppContext.BaseDirectory, "Assets");
            }
            set { data = value; }
        }

        public static void LoadLevel(string name) { PlayerLoop.pendingLevel = name; }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            PlayerLoop.pendingLevel = name;
            return PlayerLoop.pendingOperation = new AsyncOperation();
        }

        /// <summary>
        /// Only logs the address. Unity opens it with the system's browser or URL handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceName = "Stand-in GPU";
        public static int processorCount = Environment.ProcessorCount;
        public static int systemMemorySize = 2048;
    }

    /// <summary>Preferences kept in a file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> store;
        static string storePath;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Store
        {
            get
            {
                if (store != null && storePath == FilePath) return store;
                storePath = FilePath;
                store = File.Exists(storePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(storePath))
                    : new Dictionary<string, JsonElement>();
                return store;
            }
        }

        static void Put(string key, object value)
        {
            Store[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every set writes the whole file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save or a normal quit writes them.
            File.WriteAllText(storePath, JsonSerializer.Serialize(store));
        }

        public static bool HasKey(string key) { return Store.ContainsKey(key); }

        public static void DeleteKey(string key) { if (Store.Remove(key)) File.WriteAllText(storePath, JsonSerializer.Serialize(store)); }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void DeleteAll()
        {
            Store.Clear();
            if (File.Exists(storePath)) File.Delete(storePath);
        }

    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("Log: " + message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int bits) { return new LayerMask { value = bits }; }

        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>The built-in layers, and a new layer for each other name asked for, as the project's layer list would hold it.</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for a name that is not in the project's layer list. Here such a
            // name is added instead, up to 32 layers.
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
    }

    public sealed class CrashReport
    {
        public static CrashReport[] reports { get { return new CrashReport[0]; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseLoaded(string level)
        {
            sceneLoaded?.Invoke(new Scene { name = level }, LoadSceneMode.Single);
        }
    }
}
