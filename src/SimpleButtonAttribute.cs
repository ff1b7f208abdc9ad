/*
 * Field attribute, repeatable on one field and inherited, that stores a method name, the class
 * type given with it and a button label.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
public class SimpleButtonAttribute : PropertyAttribute
{

	Type classType;
	string buttonName = string.Empty;
	string functionName = string.Empty;

	//負責按鈕中Function呼叫
	public SimpleButtonAttribute(string _FunctionToCall, Type _type)
	{
		// The two-argument form uses the method name as the button label as well.
		ButtonName = _FunctionToCall;
		FunctionName = _FunctionToCall;
		ClassType = _type;
	}

	//負責當按鈕更名時的Function呼叫
	public SimpleButtonAttribute(string _FunctionToCall, Type _type, string buttonName)
	{
		ButtonName = buttonName;
		FunctionName = _FunctionToCall;
		ClassType = _type;
	}

	public Type ClassType
	{
		set
		{
			classType = value;
		}
		get
		{
			return classType;
		}
	}

	public string ButtonName
	{
		set
		{
			buttonName = value;
		}
		get
		{
			return buttonName;
		}
	}
	public string FunctionName
	{
		set
		{
			functionName = value;
		}
		get
		{
			return functionName;
		}
	}

}
