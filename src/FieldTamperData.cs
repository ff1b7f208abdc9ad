/*
 * Serializable pair of a value kept in the SDK and its previous value; ToString gives e.g.
 * "{5:3}".
 */
using UnityEngine;

[System.Serializable]
public class FieldTamperData
{
    public int FieldStoredInSDK;
    public int PreviousField;

    public FieldTamperData(int fieldStoredInSdk, int prevField)
    {
        FieldStoredInSDK = fieldStoredInSdk;
        PreviousField = prevField;
    }

    public override string ToString()
    {
        return "{" + FieldStoredInSDK + ":" + PreviousField + "}";
    }
}
