// Stand-in for the script runtime that Unity ships with the engine (Boo.Lang, Boo.Lang.Runtime, UnityScript.Lang),
// which decompiled UnityScript calls: string and number addition, coercion, equality, truth, UnityScript's Array.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>The delegate types that the UnityScript compiler generates for callable parameters.</summary>
public static class CompilerGenerated
{
    public delegate void xi();
}

namespace Boo.Lang
{
    public interface ICallable
    {
        object Call(object[] args);
    }

    /// <summary>The base of a Boo generator: each enumeration runs it anew.</summary>
    [Serializable]
    public abstract class GenericGenerator<T> : IEnumerable<T>
    {
        public abstract IEnumerator<T> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The base of a Boo generator's enumerator: MoveNext records each step with Yield.</summary>
    [Serializable]
    public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
    {
        protected T _current;
        protected int _state;

        public T Current { get { return _current; } }

        object IEnumerator.Current { get { return _current; } }

        public abstract bool MoveNext();

        public void Reset() { throw new NotSupportedException(); }

        public void Dispose() { }

        protected bool Yield(int state, T value)
        {
            _state = state;
            _current = value;
            return true;
        }

        protected bool YieldDefault(int state)
        {
            _state = state;
            _current = default(T);
            return true;
        }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static bool IsNumber(object o)
        {
            return o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong
                || o is float || o is double || o is decimal || o is Enum;
        }

        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }

        public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (toType.IsEnum) return Enum.ToObject(toType, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
            throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
        }

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
                return (lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object) && (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
            if (lhs == null || rhs == null) return false;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is string s) return s.Length > 0;
            if (value is UnityEngine.Object o) return o;
            if (IsNumber(value)) return Convert.ToDouble(value) != 0;
            return true;
        }

        public static int UnboxInt32(object value) { return Convert.ToInt32(value); }

        public static Array AddArrays(Type elementType, Array lhs, Array rhs)
        {
            Array result = Array.CreateInstance(elementType, lhs.Length + rhs.Length);
            Array.Copy(lhs, 0, result, 0, lhs.Length);
            Array.Copy(rhs, 0, result, lhs.Length, rhs.Length);
            return result;
        }
    }
}

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable Array.</summary>
    [Serializable]
    public class Array : CollectionBase
    {
        public Array() { }

        public Array(params object[] values) { InnerList.AddRange(values); }

        public Array(IEnumerable values) { foreach (object v in values) InnerList.Add(v); }

        public static implicit operator Array(System.Array values) { return new Array((IEnumerable)values); }

        public object this[int index]
        {
            get { return InnerList[index]; }
            set { InnerList[index] = value; }
        }

        public int length
        {
            get { return InnerList.Count; }
            set
            {
                if (value < InnerList.Count) InnerList.RemoveRange(value, InnerList.Count - value);
                while (InnerList.Count < value) InnerList.Add(null);
            }
        }

        public void Add(object value) { InnerList.Add(value); }

        /// <summary>Adds to the end and gives the new length.</summary>
        public int Push(object value)
        {
            InnerList.Add(value);
            return InnerList.Count;
        }

        /// <summary>Adds to the front and gives the new length.</summary>
        public int Unshift(params object[] values)
        {
            InnerList.InsertRange(0, values);
            return InnerList.Count;
        }

        public void Sort() { InnerList.Sort(); }

        public void Reverse() { InnerList.Reverse(); }

        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, InnerList.Count);
            for (int i = 0; i < InnerList.Count; i++) result.SetValue(InnerList[i], i);
            return result;
        }

        public new IEnumerator GetEnumerator() { return new UnityRuntimeServices.ListEnumerator(InnerList); }
    }

    public static class Extensions
    {
        public static int get_length(System.Array a) { return a.Length; }

    }

    public static class UnityRuntimeServices
    {
        /// <summary>Walks a list and lets Update write the loop variable back into it.</summary>
        internal sealed class ListEnumerator : IEnumerator
        {
            readonly IList list;
            int index = -1;

            public ListEnumerator(IList list) { this.list = list; }

            public object Current { get { return list[index]; } }

            public bool MoveNext() { return ++index < list.Count; }

            public void Reset() { index = -1; }

            public void Set(object value) { list[index] = value; }
        }

        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj == null) return Enumerable.Empty<object>().GetEnumerator();
            if (obj is IList list && !list.IsReadOnly) return new ListEnumerator(list);
            if (obj is IEnumerable e) return e.GetEnumerator();
            return new[] { obj }.GetEnumerator();
        }

        public static void Update(IEnumerator e, object newValue)
        {
            if (e is ListEnumerator l) l.Set(newValue);
        }
    }
}
