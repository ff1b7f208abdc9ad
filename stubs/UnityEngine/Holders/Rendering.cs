// Engine stand-in: renderers and render settings, plain holders (nothing is drawn); a renderer's own material is made on first use as the engine does.
using System;
using System.Linq;

namespace UnityEngine
{
    namespace Rendering
    {
        public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    }

    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }
    public enum LineTextureMode { Stretch = 0, Tile = 1 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public class Renderer : Component
    {
        [NonSerialized] Material[] instanced;
        bool enabledValue = true;
        Material[] shared;

        internal virtual string DefaultMaterialName => "Default-Material";
        Material[] Shared => shared ??= new[] { new Material(Shader.Find("Standard")) { name = DefaultMaterialName } };

        public bool enabled { get => enabledValue; set => enabledValue = value; }
        public bool isVisible => enabledValue && gameObject != null && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

        public Material sharedMaterial { get => Shared.FirstOrDefault(); set { shared = new[] { value }; instanced = null; } }
        public Material[] sharedMaterials { get => (Material[])Shared.Clone(); set { shared = (Material[])value.Clone(); instanced = null; } }
        // The first get of material makes this renderer its own copy of the shared material, as the engine does.
        public Material material
        {
            get { return Instanced().FirstOrDefault(); }
            set { shared = new[] { value }; instanced = new[] { value }; }
        }
        public Material[] materials
        {
            get => (Material[])Instanced().Clone();
            set { shared = (Material[])value.Clone(); instanced = (Material[])value.Clone(); }
        }
        Material[] Instanced()
        {
            if (instanced == null)
            {
                instanced = Shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                shared = (Material[])instanced.Clone();
            }
            return instanced;
        }

        // The world box of what this renderer shows: its local box (a sprite's, a mesh's, else a unit cube) through the transform.
        internal virtual Bounds LocalBounds
        {
            get
            {
                var mf = GetComponent<MeshFilter>();
                return mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
            }
        }
        public Bounds bounds
        {
            get
            {
                var lb = LocalBounds; var t = transform;
                var b = new Bounds(t.TransformPoint(lb.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var corner = lb.center + Vector3.Scale(lb.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    b.Encapsulate(t.TransformPoint(corner));
                }
                return b;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        internal override string DefaultMaterialName => "Sprites-Default";
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        Vector2? sizeValue;
        public Vector2 size
        {
            get => sizeValue ?? (sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero);
            set => sizeValue = value;
        }
        internal override Bounds LocalBounds
        {
            get
            {
                if (sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
                var b = sprite.bounds;
                if (drawMode != SpriteDrawMode.Simple && sizeValue.HasValue) b.size = new Vector3(sizeValue.Value.x, sizeValue.Value.y, 0f);
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
    }

    public sealed class MeshFilter : Component
    {
        [NonSerialized] Mesh instance;
        public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            get
            {
                if (instance == null || instance != sharedMesh)
                {
                    var src = sharedMesh ?? new Mesh();
                    instance = new Mesh { name = src.name + " Instance", vertices = src.vertices, normals = src.normals, uv = src.uv, colors = src.colors, triangles = src.triangles, bounds = src.bounds };
                    sharedMesh = instance;
                }
                return instance;
            }
            set { sharedMesh = value; instance = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public LineTextureMode textureMode { get; set; }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Length) points[index] = position; }
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, points.Length); Array.Copy(points, positions, n); return n; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool emitting { get; set; } = true;
        public bool autodestruct { get; set; }
        public float minVertexDistance { get; set; } = 0.1f;
        public int positionCount => 0;
        public void Clear() { }
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
    }

    public sealed class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
        internal static void Reset()
        {
            fog = false; fogColor = Color.gray; fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f;
            fogMode = FogMode.ExponentialSquared; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); ambientIntensity = 1f; skybox = null;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 3;
    }

    // Editor drawing aids: nothing is drawn; the colour is held.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
