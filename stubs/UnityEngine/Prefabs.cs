// Stand-in for the Unity engine's prefabs and scenes, in their plainest form: a text that lists objects by their path,
// each with the components it holds ("Root/Child @Tag : ComponentA, ComponentB"; '#' starts a comment). Resources
// reads a ".prefab" file so; the Player places a level's objects so.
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
                GameObject go = Make(path, objects, roots, inScene);
                if (tag != null) go.tag = tag;
                if (parts.Length > 1)
                    foreach (string name in parts[1].Split(',').Select(n => n.Trim()).Where(n => n.Length > 0))
                        components.Add(new KeyValuePair<GameObject, string>(go, name));
            }
            foreach (var entry in components)
            {
                Type type = FindType(entry.Value);
                if (type == null) Debug.LogError("No component type named " + entry.Value);
                else if (entry.Key.GetComponent(type) == null) entry.Key.AddComponent(type);
            }
            return roots.ToArray();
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
