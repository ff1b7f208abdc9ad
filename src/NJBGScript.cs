using UnityEngine;

/// <summary>
/// The background darkens from the bottom colour toward the top colour, one step for each floor
/// climbed, until floorsToTop.
/// </summary>
public class NJBGScript : MonoBehaviour
{
    public static NJBGScript Instance;
    public Color bottomColor = new Color(0.55f, 0.8f, 1f);
    public Color topColor = new Color(0.05f, 0.05f, 0.2f);
    public int floorsToTop = 100;
    public int value;

    void Awake()
    {
        Instance = this;
    }

    public void UpdateValue()
    {
        value++;
        GetComponent<SpriteRenderer>().color = Color.Lerp(bottomColor, topColor, value / (float)floorsToTop);
    }
}
