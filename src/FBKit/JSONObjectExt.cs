/*
 * Turns a tree of strings, ArrayLists, string-keyed object dictionaries and primitives into
 * JSONObject nodes and then text, and parses text back into a JSONObject. encode runs
 * jsonObjectify, which recurses into list items and dictionary values, then prints the result;
 * decode only hands the string to the JSONObject constructor.
 */
using UnityEngine;
using System.Collections;
using FBKit;

namespace FBKit
{
	public class JSONObjectExt
	{
		public JSONObjectExt()
		{}
		
		public static string encode(System.Object o) 
		{
			JSONObject jso = jsonObjectify(o);
			return jso.print(); 	
		}
		public static JSONObject decode(string encodedStr) 
		{
			JSONObject jso = new JSONObject(encodedStr);
			return jso;
		}	
		/// <summary>
		/// Matches exact runtime types only, so subclasses and other collections fall through and
		/// yield null; o itself must not be null, since GetType is called on it.
		/// </summary>
		public static JSONObject jsonObjectify(System.Object o)
		{ 
			JSONObject j = null;
			
			// find which type this object is
			System.Type t = o.GetType();
			
			//string
			if (t == typeof(System.String)) {
				j = new JSONObject();
				j.type = JSONObject.Type.STRING;
				j.str = (string)o;
			} 
			//array list
			else if (t == typeof(System.Collections.ArrayList)) {			
					j = new JSONObject();
					j.type = JSONObject.Type.ARRAY;
					System.Collections.ArrayList l = (System.Collections.ArrayList)o;
					foreach (var i in l) {						
						j.Add(jsonObjectify(i));						
					}
			} 
			//hashtable
			else if (t == typeof(System.Collections.Generic.Dictionary<string, System.Object>)) {
				j = new JSONObject();
				j.type = JSONObject.Type.OBJECT;
			System.Collections.Generic.Dictionary<string, System.Object> h = (System.Collections.Generic.Dictionary<string, System.Object>)o;
				foreach (var e in h) {			
					j.AddField(e.Key, jsonObjectify(e.Value));
				}
			} 
			//number				
			
			else if (t.IsPrimitive) {
					//bool
					if (System.Type.GetTypeCode(typeof(bool)) == System.Type.GetTypeCode(t)) {
						j = new JSONObject();
						j.type = JSONObject.Type.BOOL;
						j.b = (bool)o;	
						
					} else {
						// Every non-bool primitive is stored as a double, so a long of
						// 9007199254740993 becomes 9007199254740992.
						double x = System.Convert.ToDouble(o);
						j = new JSONObject();
						j.type = JSONObject.Type.NUMBER;
						j.n = x;							
					}		
				
			}

			return j;
		}			
	}
	
}
