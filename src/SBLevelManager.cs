/*
 * Reads level data from an XML text asset at Start using plain string handling rather than an XML
 * parser. The text is normalised and cut into tokens, and each token is sorted as a tag, an
 * attribute name or a value, with tagList as a stack of open tag names.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class SBLevelManager : MonoBehaviour
{
		public LevelHandler _levelHandler;
		string msName;
		int miType;
		int miLevel;
		int miStage;
		
		float mfPosX;
		float mfPosY;
		float mfPosZ;
		
		string msCollider;
		string msTrigger;
		string msPowerUpActive;
		string msPowerUpID;
		string msLifeHitCount;
		
		public TextAsset xmlDefinition;
		private string readText;
		
		private ArrayList tagList = new ArrayList();
		private ArrayList attributesList = new ArrayList();
		private ArrayList valueList = new ArrayList();
	 	
		// Use this for initialization
		void Start ()
		{
				ParsingXML();
		}
		
		
		public void ParsingXML()
	    {
	        readText=xmlDefinition.text;
	        string temptag=null;
			string tempAttribute=null;
			string tempValue=null;
	         
			readText.Trim();
	         
			// Collapses spaces and removes those around '='. A split on space, '=', '>' and
			// newline then leaves one token per tag name, attribute name or quoted value; a quoted
			// value containing spaces would be cut apart.
			while(readText.Contains("  "))
			{
				readText=readText.Replace("  ", " ");
			}
			readText=readText.Replace("< ","<");
			// Turning '"/' into '" /' makes the self-closing slash its own token, which reaches
			// the '/' branch below.
			readText=readText.Replace("\"/","\" /");
			readText=readText.Replace(" = ","=");
			readText=readText.Replace("= ","=");
			readText=readText.Replace(" =","=");
			readText=readText.Replace("\t",string.Empty);

			string[] lineContent=readText.Split(' ','=','>','\n');
     
		     foreach(string s in lineContent)
		     {
				if(s!=string.Empty&&s!=null)
				{
					// A token with '<' and no '/' opens a tag: the tag is pushed and the attribute
					// and value lists restart.
					if(s.IndexOf("<")!=-1 && s.IndexOf("/")==-1)
					{
						temptag=s.Replace("<",string.Empty);
						tagList.Add(temptag);
						valueList.Clear();
						attributesList.Clear();
					}
					if(s.IndexOf("<")!=-1 && s.IndexOf("/")!=-1)
					{
						temptag=s.Replace("</",string.Empty);
						
						tagList.RemoveAt(tagList.Count-1);
					}
					else if(s.IndexOf("<")==-1 && s.IndexOf("\"")==-1 && s.IndexOf("/")==-1)
					{
						tempAttribute=s;
						attributesList.Add(tempAttribute);
					}
					else if (s.IndexOf("/") != -1)
					{
						tempValue = s.Replace("/", string.Empty);
						tempValue = tempValue.Replace("\"", string.Empty);
						valueList.Add(tempValue);
						
						// A Transform reads its first nine quoted values by position, as position,
						// rotation and scale x, y and z, so it needs at least nine.
						if (temptag == "Transform")
						{
							Vector3 pos = Vector3.zero;
							Vector3 rot = Vector3.zero;
							Vector3 scale = Vector3.zero;
							
							pos.x = float.Parse (valueList[0].ToString(), CultureInfo.InvariantCulture);
							pos.y = float.Parse (valueList[1].ToString(), CultureInfo.InvariantCulture);
							pos.z = float.Parse (valueList[2].ToString(), CultureInfo.InvariantCulture);
							
							rot.x = float.Parse (valueList[3].ToString(), CultureInfo.InvariantCulture);
							rot.y = float.Parse (valueList[4].ToString(), CultureInfo.InvariantCulture);
							rot.z = float.Parse (valueList[5].ToString(), CultureInfo.InvariantCulture);

							scale.x = float.Parse (valueList[6].ToString(), CultureInfo.InvariantCulture);
							scale.y = float.Parse (valueList[7].ToString(), CultureInfo.InvariantCulture);
							scale.z = float.Parse (valueList[8].ToString(), CultureInfo.InvariantCulture);
						}
						
						valueList.Clear();
						attributesList.Clear();
						
						tagList.RemoveAt(tagList.Count-1);
					}
					else if (s.IndexOf("\"") != -1)
					{
						tempValue = s.Replace("\"", string.Empty);
						valueList.Add(tempValue);
						
						// Name reads the first value of the element and Type reads the second,
						// whatever position those attributes hold.
						if (tempAttribute == "Name")
						{
							msName = valueList[0].ToString();
						}
						if (tempAttribute == "Type")
						{
							int.TryParse(valueList[1].ToString(), out miType);
						}
					}
				}
			}
		}
}
