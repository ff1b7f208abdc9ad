using UnityEngine;

/// <summary>
/// A renderer of the character and the materials it shows normally and while invisible.
/// </summary>
[System.Serializable]
public class DynamicMat
{
    public Renderer renderer;
    public Material matNormal;
    public Material matInvisible;
}
