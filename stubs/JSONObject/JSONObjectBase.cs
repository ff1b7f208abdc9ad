// Stands in for the JSONObject library: one JSON value (type, str, n, b, list), parsed from text through Newtonsoft and printed back.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSONObjectLibrary
{
    // Shared by FBKit.JSONObject and CJSON.JSONObject; T is the derived class, so children are of the caller's type.
    public abstract class JSONObjectBase<T> where T : JSONObjectBase<T>, new()
    {
        public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

        public Type type;
        public string str;
        public double n;
        public bool b;
        public List<T> list = new List<T>();   // array items, or object values in step with keys
        private readonly List<string> keys = new List<string>();

        protected JSONObjectBase() { }

        // Parses JSON text; empty text gives a NULL value, bad JSON throws.
        protected JSONObjectBase(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                Fill(JToken.ReadFrom(reader));
        }

        private void Fill(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    type = Type.OBJECT;
                    foreach (JProperty p in ((JObject)t).Properties()) { keys.Add(p.Name); list.Add(Make(p.Value)); }
                    break;
                case JTokenType.Array:
                    type = Type.ARRAY;
                    foreach (JToken item in (JArray)t) list.Add(Make(item));
                    break;
                case JTokenType.Integer: case JTokenType.Float: type = Type.NUMBER; n = (double)t; break;
                case JTokenType.Boolean: type = Type.BOOL; b = (bool)t; break;
                case JTokenType.Null: case JTokenType.Undefined: type = Type.NULL; break;
                default: type = Type.STRING; str = (string)t; break;
            }
        }

        private static T Make(JToken t) { var o = new T(); o.Fill(t); return o; }

        // Appends an array item; a NULL value becomes an array.
        public void Add(T item)
        {
            if (type == Type.NULL) type = Type.ARRAY;
            list.Add(item);
        }

        // Appends a field; a NULL value becomes an object.
        public void AddField(string name, T value)
        {
            if (type == Type.NULL) type = Type.OBJECT;
            keys.Add(name);
            list.Add(value);
        }
        public void AddField(string name, string value) { var o = new T(); o.type = Type.STRING; o.str = value; AddField(name, o); }
        public void AddField(string name, bool value) { var o = new T(); o.type = Type.BOOL; o.b = value; AddField(name, o); }

        // The first field of that name, or null when there is none or this is not an object.
        public T GetField(string name)
        {
            if (type != Type.OBJECT) return null;
            int i = keys.IndexOf(name);
            return i >= 0 && i < list.Count ? list[i] : null;
        }

        // Compact JSON text.
        public string print()
        {
            var sb = new StringBuilder();
            Print(this, sb);
            return sb.ToString();
        }

        private static void Print(JSONObjectBase<T> j, StringBuilder sb)
        {
            if (j == null) { sb.Append("null"); return; }
            switch (j.type)
            {
                case Type.STRING: sb.Append(JsonConvert.ToString(j.str)); break;
                case Type.NUMBER:
                    sb.Append(double.IsNaN(j.n) || double.IsInfinity(j.n) ? "null" : j.n.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case Type.BOOL: sb.Append(j.b ? "true" : "false"); break;
                case Type.ARRAY:
                    sb.Append('[');
                    for (int i = 0; i < j.list.Count; i++) { if (i > 0) sb.Append(','); Print(j.list[i], sb); }
                    sb.Append(']');
                    break;
                case Type.OBJECT:
                    sb.Append('{');
                    for (int i = 0; i < j.keys.Count && i < j.list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        sb.Append(JsonConvert.ToString(j.keys[i])).Append(':');
                        Print(j.list[i], sb);
                    }
                    sb.Append('}');
                    break;
                default: sb.Append("null"); break;
            }
        }
    }
}
