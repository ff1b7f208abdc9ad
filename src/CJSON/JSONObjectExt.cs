/*
 * Turns plain .NET values into JSONObject trees and turns text back into one. encode builds a tree
 * with jsonObjectify and prints it, and decode passes the string to the JSONObject constructor.
 * jsonObjectify recurses through ArrayList items and Dictionary<string, object> values, and maps
 * strings, bools and numeric primitives to leaf nodes. Type checks use exact equality, so any
 * other value type, such as List<T> or a dictionary with different type arguments, leaves the
 * result null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace CJSON
{

    public class JSONObjectExt
    {

        public static string encode(System.Object o)
        {
            JSONObject jsonObject = jsonObjectify(o);
            return jsonObject.print();
        }

        public static JSONObject decode(string encodedStr)
        {
            JSONObject jsonObject = new JSONObject(encodedStr);
            return jsonObject;
        }

        public static JSONObject jsonObjectify(System.Object o)
        {
            JSONObject jsonObject = null;
            System.Type oType = o.GetType();
            // Exact Type comparison: derived or differently parameterised collection types do not
            // match any branch here.
            if (oType == typeof(System.String))
            {
                jsonObject = new JSONObject();
                jsonObject.type = JSONObject.Type.STRING;
                jsonObject.str = (string)o;
            }
            else if (oType == typeof(System.Collections.ArrayList ))
            {
                jsonObject = new JSONObject();
                jsonObject.type = JSONObject.Type.ARRAY;
                foreach (System.Object item in (System.Collections.ArrayList)o)
                {
                    // Each element is converted recursively, so nested arrays and dictionaries
                    // become nested JSONObjects in the same order.
                    jsonObject.Add(jsonObjectify(item));
                    
                }
            }
            else if (oType == typeof(System.Collections.Generic.Dictionary<string, System.Object>))
            {
                jsonObject = new JSONObject();
                jsonObject.type = JSONObject.Type.OBJECT;
                foreach (KeyValuePair<string, System.Object> item in (System.Collections.Generic.Dictionary<string, System.Object>)o)
                {                    
					// Values recurse like array items, and each key is added through AddField in
					// dictionary enumeration order.
					jsonObject.AddField(item.Key, jsonObjectify(item.Value)); 
                }
            }
            else if (oType.IsPrimitive)
            {
                if (typeof(System.Boolean)  == oType)
				{
					 jsonObject = new JSONObject();
                	jsonObject.type = JSONObject.Type.BOOL;
					jsonObject.b =  (System.Boolean)o;
				}
				else
				{
                	// Integer and floating primitives are widened to double. For example, int 3 is
                	// stored as n = 3.0, and long values above 2^53 lose precision.
                	double d = System.Convert.ToDouble(o);
					jsonObject = new JSONObject();
                	jsonObject.type = JSONObject.Type.NUMBER;
					jsonObject.n =  d;
				}

            }
            return jsonObject;
        }
    }
}
