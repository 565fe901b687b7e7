// Stand-in for the Unity engine's prefabs and scenes, in their plainest form: a text that lists objects by their path,
// each with its local position and rotation if not zero and the components it holds ("Root/Child (0, 1, 0) <90, 0, 0>
// @Tag : ComponentA, ComponentB"; '#' starts a comment). An Animation lists its clips' names and lengths in seconds,
// with the events a clip sends at a time (see AnimationClip): "Animation[open=1;fire=0.2(EjectShell@0.05)]"; a
// component's references to art are given blank placeholders and its plain settings their values:
// "DealerCashHandler{myMaterial; speed=2}". Resources reads a ".prefab" file so; the Player places a level's objects so.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Prefabs
    {
        /// <summary>Builds the objects the text lists, in scene or as an asset; gives the roots, in order. All objects
        /// are made first, then the components are added in the order listed, so each Awake finds the whole tree.</summary>
        public static GameObject[] Build(string text, bool inScene)
        {
            var objects = new Dictionary<string, GameObject>();
            var roots = new List<GameObject>();
            var components = new List<KeyValuePair<GameObject, string>>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                string[] parts = line.Split(':');
                string path = parts[0].Trim(), tag = null;
                int at = path.IndexOf('@');
                if (at >= 0)
                {
                    tag = path.Substring(at + 1).Trim();
                    path = path.Substring(0, at).Trim();
                }
                GameObject go = Make(path.Split('(', '<')[0].Trim(), objects, roots, inScene);
                if (tag != null) go.tag = tag;
                if (path.Contains('(')) go.transform.localPosition = Vector(path, '(', ')');
                if (path.Contains('<')) go.transform.localEulerAngles = Vector(path, '<', '>');
                if (parts.Length > 1)
                    foreach (string name in parts[1].Split(',').Select(n => n.Trim()).Where(n => n.Length > 0))
                        components.Add(new KeyValuePair<GameObject, string>(go, name));
            }
            foreach (var entry in components)
            {
                string[] clips = entry.Value.Split('[');
                string[] art = clips[0].Split('{');
                Type type = FindType(art[0].Trim());
                if (type == null) Debug.LogError("No component type named " + entry.Value);
                else if (entry.Key.GetComponent(type) == null) entry.Key.AddComponent(type);
                if (art.Length > 1)
                    foreach (string field in art[1].TrimEnd('}').Split(';'))
                    {
                        string[] nameValue = field.Split('=');
                        var info = type.GetField(nameValue[0].Trim());
                        info.SetValue(entry.Key.GetComponent(type), nameValue.Length == 1 ? Resources.Placeholder(info.FieldType) : Value(info.FieldType, nameValue[1].Trim()));
                    }
                if (clips.Length > 1 && entry.Key.GetComponent(type) is Animation animation)
                    foreach (string clip in clips[1].TrimEnd(']').Split(';'))
                    {
                        string[] nameClip = clip.Split('=');
                        AnimationClip animationClip = AnimationClip.Parse(nameClip[1]);
                        animationClip.name = nameClip[0].Trim();
                        animation.AddClip(animationClip, animationClip.name);
                    }
            }
            return roots.ToArray();
        }

        static object Value(Type type, string text)
        {
            if (type.IsEnum) return Enum.Parse(type, text);
            return type == typeof(string) ? text : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static Vector3 Vector(string text, char open, char close)
        {
            string inside = text.Substring(text.IndexOf(open) + 1);
            float[] xyz = inside.Substring(0, inside.IndexOf(close)).Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }

        static GameObject Make(string path, Dictionary<string, GameObject> objects, List<GameObject> roots, bool inScene)
        {
            if (objects.TryGetValue(path, out GameObject found)) return found;
            int slash = path.LastIndexOf('/');
            var go = new GameObject(path.Substring(slash + 1), inScene);
            if (slash < 0) roots.Add(go);
            else go.transform.AttachTo(Make(path.Substring(0, slash), objects, roots, inScene).transform);
            return objects[path] = go;
        }

        static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }
    }
}
