// Engine stand-in: the old text and GUI holders (GUIText, GUITexture, TextMesh, immediate-mode GUI), nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only MiddleLeft exists here, with the engine's value of 3. Unity's TextAnchor has nine
    /// values, so a GUIStyle's default alignment of 0 names no member in this stub.
    /// </summary>
    public enum TextAnchor { MiddleLeft = 3 }

    // The legacy screen-space element: placed by its transform in viewport units (0..1).
    public class GUIElement : Behaviour
    {
        /// <summary>
        /// A plain element, GUIText included, gets a zero-size rectangle at its viewport position.
        /// In Unity, a GUIText is hit-tested against the area its text covers.
        /// </summary>
        internal virtual Rect ScreenRect(Vector3 p, Vector3 s) => new Rect(p.x * Screen.width, p.y * Screen.height, 0f, 0f);
        public bool HitTest(Vector3 screenPosition) => isActiveAndEnabled && ScreenRect(transform.position, transform.lossyScale).Contains(new Vector2(screenPosition.x, screenPosition.y));
    }

    public sealed class GUITexture : GUIElement
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        internal override Rect ScreenRect(Vector3 p, Vector3 s)
            => new Rect(p.x * Screen.width - s.x * Screen.width / 2f, p.y * Screen.height - s.y * Screen.height / 2f, s.x * Screen.width, s.y * Screen.height);
    }

    public sealed class GUIText : GUIElement
    {
        public string text { get; set; } = "";
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        internal string name { get; set; } = "";
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public sealed class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(System.StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// An unknown name gets a new style, made and kept under that name with case ignored.
        /// Unity's GetStyle instead logs a warning and returns its error style.
        /// </summary>
        public GUIStyle GetStyle(string styleName) { if (!styles.TryGetValue(styleName, out var s)) styles[styleName] = s = new GUIStyle { name = styleName }; return s; }
    }

    // Immediate-mode GUI, called from OnGUI each frame: the state is held and the labels of the last frame kept, nothing drawn.
    public static class GUI
    {
        static GUISkin defaultSkin;
        static GUISkin skinValue;
        public static GUISkin skin { get => skinValue ??= defaultSkin ??= new GUISkin { name = "GameSkin" }; set => skinValue = value; }
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        internal static readonly System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();
        public static void Label(Rect position, string text) => labels.Add(text);
    }

    public static class GUILayout
    {
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void Label(string text, GUIStyle style) => GUI.labels.Add(text);
    }
}
