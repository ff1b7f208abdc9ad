// Engine stand-in: JsonUtility, the engine's JSON form of serialized fields (public or [SerializeField], of serializable types).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Only reading is offered in this stub; Unity's JsonUtility also has ToJson and a public
    /// FromJsonOverwrite.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            var obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj, ref obj);
            return obj;
        }
        static void FromJsonOverwrite(string json, object target, ref object boxed)
        {
            if (string.IsNullOrEmpty(json)) return;
            try
            {
                using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                ReadInto(doc.RootElement, boxed);
                if (boxed.GetType().Assembly != typeof(Object).Assembly) Serializer.FillDefaults(boxed);
            }
            catch (JsonException ex) { throw new ArgumentException("JSON parse error: " + ex.Message, ex); }
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(Component) && x != typeof(Behaviour) && x != typeof(MonoBehaviour) && x != typeof(ValueType); x = x.BaseType) chain.Insert(0, x);
            foreach (var x in chain)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Supported(f.FieldType)) yield return f;
        }

        static bool Supported(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Supported(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Supported(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Assembly == typeof(Object).Assembly
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t));
        }

        static void ReadInto(JsonElement e, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
        }

        static object Read(JsonElement v, Type t, object existing)
        {
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0;
            if (t.IsEnum) return Enum.ToObject(t, v.ValueKind == JsonValueKind.Number ? (long)v.GetDouble() : 0L);
            if (t.IsPrimitive)
            {
                double d = v.ValueKind == JsonValueKind.Number ? v.GetDouble()
                         : v.ValueKind == JsonValueKind.String && double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var p) ? p : 0d;
                if (t == typeof(char)) return (char)(int)d;
                return Convert.ChangeType(t == typeof(float) || t == typeof(double) ? d : Math.Truncate(d), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var items = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => Read(x, et, null)).ToArray() : new object[0];
                var a = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                if (v.ValueKind == JsonValueKind.Array) foreach (var x in v.EnumerateArray()) list.Add(Read(x, t.GetGenericArguments()[0], null));
                return list;
            }
            if (v.ValueKind != JsonValueKind.Object) return existing ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
            var obj = existing ?? Activator.CreateInstance(t, true);
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
            {   // engine structs: their public fields (Vector3 x, y, z; Color r, g, b, a ...)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (v.TryGetProperty(f.Name, out var fv)) f.SetValue(obj, Read(fv, f.FieldType, null));
                return obj;
            }
            ReadInto(v, obj);
            return obj;
        }
    }
}
