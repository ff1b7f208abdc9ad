// Engine stand-in: what the engine's serializer does for components: default values of serialized fields, and the copy Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (fi.IsNotSerialized || fi.IsInitOnly && t.Assembly != engine) continue;
                    bool serialized = t.Assembly == engine ? !fi.IsInitOnly : (fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) && Serializable(fi.FieldType);
                    if (serialized) list.Add(fi);
                }
            return cache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // Nested lists and arrays of arrays pass this check, though Unity's serializer skips
            // them.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Assembly == engine
                || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsSerializableClass(Type t)
            => t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false)
               && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        internal static void FillDefaults(object obj, int depth = 0)
        {
            // Goes at most eight levels deep here, as Copy does, where Unity's serializer allows
            // ten.
            if (obj.GetType().Assembly == engine || depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    var v = Activator.CreateInstance(t, true);
                    FillDefaults(v, depth + 1);
                    f.SetValue(obj, v);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, from.GetType().Assembly == engine, 0));
        }

        static object Copy(object v, Dictionary<Object, Object> map, bool engineOwned, int depth)
        {
            if (v == null || depth > 7) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, engineOwned, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in list) nl.Add(Copy(x, map, engineOwned, depth + 1));
                return nl;
            }
            // Dictionaries get copied here, values but not keys, though Unity does not serialize
            // dictionaries.
            if (v is IDictionary dict && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) nd[e.Key] = Copy(e.Value, map, engineOwned, depth + 1);
                return nd;
            }
            if (t.IsValueType && t.Assembly == engine) return v;
            if (IsSerializableClass(t) || t.IsValueType)
            {
                var nv = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
                foreach (var f in Fields(t)) f.SetValue(nv, Copy(f.GetValue(v), map, engineOwned, depth + 1));
                return nv;
            }
            return v;
        }

        internal static Object CloneAsset(Object original)
        {
            // A shallow copy: arrays, lists and other reference fields stay shared with the
            // original, while Unity gives the clone its own copy of serialized data.
            var copy = original.CloneObject();
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
