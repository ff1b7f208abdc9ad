/*
 * Serializable name and value string pair, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class UIPropertyWatch {
    public string name;
    public string value;
}
