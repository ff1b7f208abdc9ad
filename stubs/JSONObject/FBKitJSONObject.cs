// Stands in for FBKit's copy of the JSONObject library (FBKit.JSONObject).
namespace FBKit
{
    public class JSONObject : JSONObjectLibrary.JSONObjectBase<JSONObject>
    {
        public JSONObject() { }
        public JSONObject(string text) : base(text) { }
    }
}
