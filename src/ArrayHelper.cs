/*
 * Array helpers that compare two arrays element by element through their string forms, resize an
 * array into a new one of the same type, and remove one element by shifting the later elements
 * left and then shrinking.
 */
using UnityEngine;
using System;

public static class ArrayHelper
{

    /// <summary>
    /// Both arrays and every element must be non-null, because Length and ToString are read without
    /// checks.
    /// </summary>
    public static bool AreEqual(object[] A, object[] B)
    {
        if (A.Length != B.Length)
            return false;

        for (int k = 0; k < A.Length; k++)
            if(A[k].ToString() != B[k].ToString())
                return false;

        return true;
    }

    /// <summary>
    /// Returns a new array rather than resizing in place. Slots past the old length keep their
    /// default value, so 13 bytes grown to 16 end with three zeros.
    /// </summary>
    public  static Array ReDimPreserve(Array inputArray, int newSize)
	{
		Type inputTypeInfo = inputArray.GetType();
		Array outputArray = (Array) Activator.CreateInstance(inputTypeInfo, newSize);
		Array.Copy(inputArray, outputArray, Math.Min(inputArray.Length, outputArray.Length));
		return outputArray;
	}
	
	/// <summary>
	/// The shift changes the input itself. Removing index 1 from [a,b,c,d] leaves the input as
	/// [a,c,d,d] and returns [a,c,d].
	/// </summary>
	public  static Array RemoveElement(Array inputArray, int elementIndex)
	{
		for ( int c = elementIndex; c < inputArray.GetUpperBound(0); c++ )
		{
			inputArray.SetValue(inputArray.GetValue(c+1), c);
		}
		return ReDimPreserve(inputArray, inputArray.GetUpperBound(0));
	}

}
