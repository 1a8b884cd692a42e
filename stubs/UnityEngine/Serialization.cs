// Stand-in for the Unity engine: the serialized-field rules used by Instantiate (copy of a component's fields) and by
// the prefab reader in Resources.cs (fields set from JSON). Game types follow Unity's rule (public or [SerializeField],
// not [NonSerialized]); the engine stand-in's own components copy all their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Any struct is copied whole here, private fields included, whether or not it is
    /// [Serializable]; Unity serializes only custom structs marked [Serializable], and only their
    /// serialized fields.
    /// </summary>
    internal static class Cloner
    {
        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
        static readonly object Skip = new object();

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), map, depth);
                if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || v is decimal) return v;
            if (depth > 8) return Skip;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) { var e = CopyValue(arr.GetValue(i), map, depth + 1); copy.SetValue(ReferenceEquals(e, Skip) ? null : e, i); }
                return copy;
            }
            // Lists of lists and arrays of arrays are copied here element by element; Unity does
            // not serialize such nested collections.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) { var e = CopyValue(item, map, depth + 1); list.Add(ReferenceEquals(e, Skip) ? null : e); }
                return list;
            }
            if (type.IsValueType) { var box = v; CopyFieldsOfValue(v, ref box, map, depth); return box; }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }

        static void CopyFieldsOfValue(object src, ref object boxed, Dictionary<object, object> map, int depth)
        {
            foreach (var f in src.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var v = f.GetValue(src);
                if (v is Object || (v != null && !v.GetType().IsValueType && !(v is string)))
                {
                    var c = CopyValue(v, map, depth + 1);
                    if (!ReferenceEquals(c, Skip)) f.SetValue(boxed, c);
                }
            }
        }
    }
}
