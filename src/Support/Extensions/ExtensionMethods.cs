using UnityEngine.UI;

/// <summary>
/// Extension methods the games call; global, so that files in every namespace reach them
/// (Match3 with no using, FruitSalad through its using Support.Extensions).
/// </summary>
public static class ExtensionMethods
{
    public static void SetText(this Text text, string value)
    {
        text.text = value;
    }
}
