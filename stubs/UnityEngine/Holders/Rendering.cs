// Engine stand-in: renderers and render settings, plain holders (nothing is drawn); a renderer's own material is made on first use as the engine does.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [NonSerialized] Material[] instanced;
        bool enabledValue = true;
        Material[] shared;

        internal virtual string DefaultMaterialName => "Default-Material";
        Material[] Shared => shared ??= new[] { new Material(Shader.Find("Standard")) { name = DefaultMaterialName } };

        public bool enabled { get => enabledValue; set => enabledValue = value; }
        /// <summary>
        /// This is true whenever the renderer is enabled and its object is active. Unity's
        /// isVisible is true only while some camera sees the renderer.
        /// </summary>
        public bool isVisible => enabledValue && gameObject != null && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }

        public Material sharedMaterial { get => Shared.FirstOrDefault(); set { shared = new[] { value }; instanced = null; } }
        // The first get of material makes this renderer its own copy of the shared material, as the engine does.
        public Material material
        {
            get { return Instanced().FirstOrDefault(); }
            set { shared = new[] { value }; instanced = new[] { value }; }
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
    }

    public class SpriteRenderer : Renderer
    {
        internal override string DefaultMaterialName => "Sprites-Default";
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        [NonSerialized] Mesh instance;
        Mesh sharedMesh;
        public Mesh mesh
        {
            get
            {
                if (instance == null || instance != sharedMesh)
                {
                    var src = sharedMesh ?? new Mesh();
                    // The copy carries only the source's name, vertices and uv. Unity's mesh
                    // getter duplicates the whole shared mesh.
                    instance = new Mesh { name = src.name + " Instance", vertices = src.vertices, uv = src.uv };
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
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Length) points[index] = position; }
    }

    public class TrailRenderer : Renderer { }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public sealed class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
        internal static void Reset()
        {
            fogColor = Color.gray;
        }
    }

    // Editor drawing aids: nothing is drawn; the colour is held.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
