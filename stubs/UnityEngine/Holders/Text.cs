// Engine stand-in: the old text and GUI holders (GUIText, GUITexture, TextMesh, immediate-mode GUI), nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    // The legacy screen-space element: placed by its transform in viewport units (0..1) plus a pixel inset.
    public class GUIElement : Behaviour
    {
        internal virtual Rect ScreenRect(Vector3 p, Vector3 s) => new Rect(p.x * Screen.width, p.y * Screen.height, 0f, 0f);
        public Rect GetScreenRect() => ScreenRect(transform.position, transform.lossyScale);
        public bool HitTest(Vector3 screenPosition) => isActiveAndEnabled && GetScreenRect().Contains(new Vector2(screenPosition.x, screenPosition.y));
        public bool HitTest(Vector3 screenPosition, Camera camera) => HitTest(screenPosition);
    }

    public sealed class GUITexture : GUIElement
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
        internal override Rect ScreenRect(Vector3 p, Vector3 s)
            => new Rect(p.x * Screen.width - s.x * Screen.width / 2f + pixelInset.x, p.y * Screen.height - s.y * Screen.height / 2f + pixelInset.y,
                        s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
    }

    public sealed class GUIText : GUIElement
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Vector2 pixelOffset { get; set; }
        public bool richText { get; set; } = true;
        public Material material { get; set; }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float offsetZ { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public bool richText { get; set; } = true;
        public float tabSize { get; set; } = 4f;
    }

    public sealed class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public static GUIContent none => new GUIContent();
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { name = other.name; alignment = other.alignment; fontSize = other.fontSize; fontStyle = other.fontStyle; font = other.font; wordWrap = other.wordWrap; richText = other.richText; }
        public string name { get; set; } = "";
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Font font { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public static GUIStyle none => new GUIStyle { name = "none" };
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(System.StringComparer.OrdinalIgnoreCase);
        public Font font { get; set; }
        public GUIStyle label => GetStyle("label");
        public GUIStyle button => GetStyle("button");
        public GUIStyle box => GetStyle("box");
        public GUIStyle textField => GetStyle("textfield");
        public GUIStyle GetStyle(string styleName) { if (!styles.TryGetValue(styleName, out var s)) styles[styleName] = s = new GUIStyle { name = styleName }; return s; }
        public GUIStyle FindStyle(string styleName) => GetStyle(styleName);
    }

    // Immediate-mode GUI, called from OnGUI each frame: the state is held and the labels of the last frame kept, nothing drawn.
    public static class GUI
    {
        static GUISkin defaultSkin;
        static GUISkin skinValue;
        public static GUISkin skin { get => skinValue ??= defaultSkin ??= new GUISkin { name = "GameSkin" }; set => skinValue = value; }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        internal static readonly System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();
        public static void Label(Rect position, string text) => labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
        public static bool Button(Rect position, Texture image) => false;
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Label(string text, params GUILayoutOption[] options) => GUI.labels.Add(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.labels.Add(text);
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }
}
