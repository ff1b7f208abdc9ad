// Stands in for the JSONObject library as src/CJSON/JSONObjectExt.cs names it (from inside namespace CJSON).
namespace CJSON
{
    public class JSONObject : JSONObjectLibrary.JSONObjectBase<JSONObject>
    {
        public JSONObject() { }
        public JSONObject(string text) : base(text) { }
    }
}
