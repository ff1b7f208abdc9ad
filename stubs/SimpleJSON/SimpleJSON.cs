// Stands in for SimpleJSON: JSON.Parse and the JSONNode tree (JSONArray, JSONObject), kept as Newtonsoft JTokens.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        // Parses JSON text; dates stay strings, comments are skipped, bad JSON throws.
        public static JSONNode Parse(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                return JSONNode.Wrap(JToken.ReadFrom(reader));
        }
    }

    // A value, or an absent one (a missing key or index): absent nodes index to absent nodes, count 0 and read as "" / 0 / false.
    public class JSONNode
    {
        internal readonly JToken Token;
        internal JSONNode(JToken token) { Token = token; }

        internal static JSONNode Wrap(JToken t)
        {
            if (t is JArray a) return new JSONArray(a);
            if (t is JObject o) return new JSONObject(o);
            return new JSONNode(t);
        }

        public virtual JSONNode this[string key] { get { return new JSONNode(null); } }
        public virtual JSONNode this[int index] { get { return new JSONNode(null); } }
        public virtual int Count { get { return 0; } }

        // A string's text, a number or bool as written in JSON; "" for null, absent, arrays and objects.
        public string Value
        {
            get
            {
                var v = Token as JValue;
                if (v == null || v.Type == JTokenType.Null) return "";
                return v.Type == JTokenType.String ? (string)v.Value : v.ToString(Formatting.None);
            }
        }

        public int AsInt { get { return (int)AsDouble(); } }
        public float AsFloat { get { return (float)AsDouble(); } }
        public bool AsBool
        {
            get
            {
                if (Token != null && Token.Type == JTokenType.Boolean) return (bool)Token;
                bool b;
                if (bool.TryParse(Value, out b)) return b;
                return AsDouble() != 0;
            }
        }
        public JSONArray AsArray { get { return this as JSONArray; } }

        private double AsDouble()
        {
            double d;
            return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public static implicit operator string(JSONNode n) { return ReferenceEquals(n, null) ? null : n.Value; }
        public static implicit operator float(JSONNode n) { return ReferenceEquals(n, null) ? 0 : n.AsFloat; }

        // The node as compact JSON ("" when absent).
        public override string ToString() { return Token == null ? "" : Token.ToString(Formatting.None); }
    }

    public class JSONArray : JSONNode
    {
        private readonly JArray array;
        internal JSONArray(JArray a) : base(a) { array = a; }

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < array.Count ? Wrap(array[index]) : new JSONNode(null); }
        }
        public override int Count { get { return array.Count; } }

        // Takes out the entry at index and returns it; null when there is none.
        public JSONNode Remove(int index)
        {
            if (index < 0 || index >= array.Count) return null;
            JToken t = array[index];
            array.RemoveAt(index);
            return Wrap(t);
        }
    }

    public class JSONObject : JSONNode
    {
        private readonly JObject obj;
        internal JSONObject(JObject o) : base(o) { obj = o; }

        public override JSONNode this[string key]
        {
            get { JToken t; return key != null && obj.TryGetValue(key, out t) ? Wrap(t) : new JSONNode(null); }
        }
        public override int Count { get { return obj.Count; } }
    }
}
