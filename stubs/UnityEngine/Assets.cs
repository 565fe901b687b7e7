// Stand-in for the Unity engine's assets (Resources, TextAsset, Texture, Material, Shader, AudioClip, AnimationClip,
// AssetBundle, AsyncOperation, the editor's asset loading): files in the Resources folder, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textKinds = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> artKinds = new Dictionary<string, Type>
        {
            { ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) }, { ".tga", typeof(Texture2D) }, { ".psd", typeof(Texture2D) },
            { ".mat", typeof(Material) }, { ".wav", typeof(AudioClip) }, { ".mp3", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) }
        };

        public static Object Load(string path) { return Load(path, null); }

        /// <summary>A file of the Resources folder by its path, whatever its extension: text and bytes as a TextAsset,
        /// an ".anim" as the clip it describes (see AnimationClip), a ".prefab" as the objects it lists (see Prefabs),
        /// any other as a blank placeholder of the asked type, or of the kind its extension names (a texture, material or
        /// sound); absent, a placeholder when a type is asked, else null.</summary>
        public static Object Load(string path, Type type)
        {
            string key = Application.dataPath + "|" + path + "|" + type;
            if (loaded.TryGetValue(key, out Object cached) && Object.IsAlive(cached)) return cached;
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault()
                : null;
            Object asset;
            if (file != null && textKinds.Contains(Path.GetExtension(file).ToLowerInvariant()) && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
                asset = new TextAsset(File.ReadAllBytes(file));
            else if (file != null && Path.GetExtension(file) == ".anim")
                asset = AnimationClip.Parse(File.ReadAllText(file));
            else if (file != null && Path.GetExtension(file) == ".prefab" && Prefabs.Build(File.ReadAllText(file), false).FirstOrDefault() is GameObject root)
            {
                asset = type != null && typeof(Component).IsAssignableFrom(type) ? (Object)root.GetComponent(type) : root;
                if (asset == null) return null;
            }
            else if (file != null || type != null)
                asset = Placeholder(type ?? (file != null && artKinds.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out Type kind) ? kind : typeof(GameObject)));
            else
                return null;
            asset.name = Path.GetFileName(path);
            if (asset is Material blankMaterial && blankMaterial.mainTexture != null) blankMaterial.mainTexture.name = asset.name;
            return loaded[key] = asset;
        }

        /// <summary>The editor's loading of an asset by its project path: outside the editor it gives the blank placeholder
        /// of the asked type.</summary>
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            Object asset = Placeholder(type);
            asset.name = Path.GetFileNameWithoutExtension(assetPath);
            return asset;
        }

        internal static Object Placeholder(Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return GameObject.Asset("Placeholder");
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = GameObject.Asset("Placeholder");
                return type == typeof(Transform) ? go.transform : go.AddComponent(type);
            }
            Object blank = (Object)Activator.CreateInstance(type, true);
            if (blank is Material material) material.mainTexture = new Texture2D();
            return blank;
        }

        /// <summary>
        /// This does nothing; Unity's UnloadAsset frees the asset's memory, to be reloaded when
        /// next used.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // This finishes before it is returned and unloads nothing; Unity's runs over later
            // frames.
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }

        internal TextAsset(byte[] data) { this.data = data; }

        public string text { get { return Encoding.UTF8.GetString(data); } }

        public byte[] bytes { get { return data; } }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name gives a shader here; Unity's Shader.Find gives null for one it lacks.
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        internal Material() : this(Shader.Find("Diffuse")) { }

        T Get<T>(string property) { return properties.TryGetValue(property, out object v) && v is T t ? t : default(T); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public Color GetColor(string property) { return properties.ContainsKey(property) ? Get<Color>(property) : Color.white; }
        public void SetColor(string property, Color value) { properties[property] = value; }
        public float GetFloat(string property) { return Get<float>(property); }
        public void SetFloat(string property, float value) { properties[property] = value; }
        public Texture GetTexture(string property) { return Get<Texture>(property); }
        public void SetTexture(string property, Texture value) { properties[property] = value; }
        public void SetTextureOffset(string property, Vector2 value) { properties[property + "_Offset"] = value; }
        public Vector2 GetTextureScale(string property) { return properties.ContainsKey(property + "_Scale") ? Get<Vector2>(property + "_Scale") : Vector2.one; }
        public void SetTextureScale(string property, Vector2 value) { properties[property + "_Scale"] = value; }
        public void SetMatrix(string property, Matrix4x4 value) { properties[property] = value; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AnimationClip : Object
    {
        public float length;

        /// <summary>The clip's events: at a time, the function the animated object is sent.</summary>
        internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();

        /// <summary>A clip from its length in seconds and its events, each the function sent and its time:
        /// "0.2(EjectShell@0.05)(ChamberRound@0.1)".</summary>
        internal static AnimationClip Parse(string text)
        {
            string[] parts = text.Split('(');
            var clip = new AnimationClip { length = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture) };
            foreach (string e in parts.Skip(1))
            {
                string[] functionTime = e.Trim().TrimEnd(')').Split('@');
                clip.events.Add(new KeyValuePair<float, string>(float.Parse(functionTime[1], System.Globalization.CultureInfo.InvariantCulture), functionTime[0].Trim()));
            }
            return clip;
        }

        /// <summary>Poses the object as the clip has it at the time; this stand-in has no curves to pose with.</summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    /// <summary>A bundle of art. This stand-in's bundle file is a prefab text (see Prefabs) whose roots are the assets
    /// the bundle holds, by name; a root asked for as a GameObject is given as built, any other asset asked for is a
    /// blank placeholder, the art itself being missing.</summary>
    public class AssetBundle : Object
    {
        readonly HashSet<string> names = new HashSet<string>();
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            foreach (GameObject root in Prefabs.Build(File.ReadAllText(path), false))
            {
                bundle.names.Add(root.name);
                bundle.assets[root.name + "|" + typeof(GameObject)] = root;
            }
            return bundle;
        }

        public bool Contains(string assetName) { return names.Contains(assetName); }

        public Object LoadAsset(string assetName, Type type)
        {
            string key = assetName + "|" + type;
            // A name the bundle doesn't hold still gets a placeholder; Unity's LoadAsset gives
            // null.
            if (!assets.TryGetValue(key, out Object asset))
            {
                asset = Resources.Placeholder(type);
                asset.name = assetName;
                assets[key] = asset;
            }
            return asset;
        }

        public T LoadAsset<T>(string assetName) where T : Object { return (T)LoadAsset(assetName, typeof(T)); }

        /// <summary>
        /// The argument is ignored and loaded objects are never destroyed; Unity destroys them when
        /// it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            assets.Clear();
            destroyed = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        public float progress { get { return isDone ? 1f : 0f; } }

        internal void Finish() { isDone = true; }
    }
}
