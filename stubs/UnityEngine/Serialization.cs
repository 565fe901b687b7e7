// Stand-in for the Unity engine's serialisation of scripts: as Unity does, a script's serialised fields of
// [Serializable] class types are never null (each holds a new instance), and its serialised arrays and lists are empty
// rather than null.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false));
        }

        internal static void FillDefaults(object target, int depth)
        {
            if (depth > 6) return;
            for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(target) != null) continue;
                    Type t = f.FieldType;
                    if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    else if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType && !t.IsAbstract) f.SetValue(target, Activator.CreateInstance(t));
                    else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t)
                        && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(t);
                        f.SetValue(target, value);
                        FillDefaults(value, depth + 1);
                    }
                }
        }
    }
}
