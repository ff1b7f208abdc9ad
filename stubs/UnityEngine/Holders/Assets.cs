// Engine stand-in: asset holders (Sprite, Texture, Texture2D with a real pixel array, Material, Shader, Mesh, ScriptableObject).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's texture, sprite, shader, material, mesh and scriptable-object classes
    /// as plain holders: a Texture2D keeps a real pixel array that the internal Png helper turns
    /// into PNG bytes and back, and a material keeps its properties in a dictionary by name.
    /// </summary>
    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object { }

    // Holds its pixels, row 0 at the bottom, as the engine's GetPixels gives them. Placeholders are 2x2 white.
    public class Texture2D : Texture
    {
        int w, h;
        Color[] pixels;
        internal Texture2D() : this(2, 2) { }
        /// <summary>
        /// The format and mipChain arguments are ignored here, while Unity creates the texture in
        /// the format asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public Texture2D(int width, int height)
        {
            w = Math.Max(1, width); h = Math.Max(1, height);
            pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
        }
        public int width { get => w; set { } }
        public int height { get => h; set { } }

        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// Empty in this stub, while in Unity Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        // Nothing is drawn, so the frame read back is blank (black).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }
        public byte[] EncodeToPNG() => Png.Encode(w, h, pixels);
        // Decodes a PNG (8-bit, non-interlaced) for real; for a JPEG only its size is read (pixels left grey).
        public bool LoadImage(byte[] data)
        {
            if (Png.TryDecode(data, out int pw, out int ph, out var px)) { w = pw; h = ph; pixels = px; return true; }
            if (Png.TryJpegSize(data, out pw, out ph))
            {
                w = pw; h = ph; pixels = new Color[w * h];
                for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.grey;
                return true;
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D tex;
        public Texture2D texture { get => tex ??= new Texture2D(100, 100) { name = name }; private set => tex = value; }
        public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);
        public float pixelsPerUnit { get; private set; } = 100f;

        /// <summary>
        /// The pivot argument is ignored in this stub, unlike Unity, whose sprite keeps its pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// A name no shader has gives a new shader of that name here, unlike Unity, where
        /// Shader.Find returns null.
        /// </summary>
        public static Shader Find(string name) { if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name }; return s; }
    }

    // Holds its properties by name; color is "_Color", mainTexture "_MainTex" as in the engine.
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { name = shader?.name ?? ""; }
        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
        }
        internal Material() : this(Shader.Find("Standard")) { }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => Get<Texture>("_MainTex", null); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => Get("_MainTex_ST.offset", Vector2.zero); set => props["_MainTex_ST.offset"] = value; }
        public Vector2 mainTextureScale { get => Get("_MainTex_ST.scale", Vector2.one); set => props["_MainTex_ST.scale"] = value; }

        T Get<T>(string key, T fallback) => props.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetTexture(string name, Texture value) => props[name] = value;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var type = typeof(T);
            var o = (T)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(o);
            foreach (var m in new[] { "Awake", "OnEnable" })
                try { World.FindMethod(type, m, null)?.Invoke(o, null); }
                catch (System.Reflection.TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            return o;
        }
    }

    // PNG read and write for Texture2D (8-bit colour types 0, 2, 4, 6; no interlace), and the size of a JPEG.
    internal static class Png
    {
        static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static int BE(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];

        internal static bool TryDecode(byte[] d, out int w, out int h, out Color[] px)
        {
            w = h = 0; px = null;
            if (d == null || d.Length < 33) return false;
            for (int i = 0; i < 8; i++) if (d[i] != signature[i]) return false;
            int depth = 0, ctype = 0, interlace = 0;
            var idat = new MemoryStream();
            try
            {
                for (int p = 8; p + 8 <= d.Length;)
                {
                    int len = BE(d, p); string type = System.Text.Encoding.ASCII.GetString(d, p + 4, 4);
                    if (type == "IHDR") { w = BE(d, p + 8); h = BE(d, p + 12); depth = d[p + 16]; ctype = d[p + 17]; interlace = d[p + 20]; }
                    else if (type == "IDAT") idat.Write(d, p + 8, len);
                    else if (type == "IEND") break;
                    p += 12 + len;
                }
                int channels = ctype switch { 0 => 1, 2 => 3, 4 => 2, 6 => 4, _ => 0 };
                if (w <= 0 || h <= 0) return false;
                if (depth != 8 || channels == 0 || interlace != 0)
                {   // size known, pixels not decoded
                    px = new Color[w * h];
                    for (int i = 0; i < px.Length; i++) px[i] = Color.grey;
                    return true;
                }
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
                var data = raw.ToArray();
                int stride = w * channels;
                var prev = new byte[stride]; var cur = new byte[stride];
                px = new Color[w * h];
                for (int y = 0; y < h; y++)
                {
                    int off = y * (stride + 1); byte f = data[off];
                    for (int x = 0; x < stride; x++)
                    {
                        int a = x >= channels ? cur[x - channels] : 0, b = prev[x], c = x >= channels ? prev[x - channels] : 0, v = data[off + 1 + x];
                        int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                        cur[x] = (byte)(f switch { 1 => v + a, 2 => v + b, 3 => v + (a + b) / 2, 4 => v + (pa <= pb && pa <= pc ? a : pb <= pc ? b : c), _ => v });
                    }
                    for (int x = 0; x < w; x++)
                    {
                        int i = x * channels;
                        Color32 col = channels switch
                        {
                            1 => new Color32(cur[i], cur[i], cur[i], 255),
                            2 => new Color32(cur[i], cur[i], cur[i], cur[i + 1]),
                            3 => new Color32(cur[i], cur[i + 1], cur[i + 2], 255),
                            _ => new Color32(cur[i], cur[i + 1], cur[i + 2], cur[i + 3]),
                        };
                        px[(h - 1 - y) * w + x] = col;
                    }
                    var t = prev; prev = cur; cur = t;
                }
                return true;
            }
            catch (Exception) { return false; }
        }

        internal static bool TryJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            for (int p = 2; p + 9 < d.Length;)
            {
                if (d[p] != 0xFF) return false;
                byte m = d[p + 1];
                int len = d[p + 2] << 8 | d[p + 3];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = d[p + 5] << 8 | d[p + 6]; w = d[p + 7] << 8 | d[p + 8]; return w > 0 && h > 0; }
                p += 2 + len;
            }
            return false;
        }

        internal static byte[] Encode(int w, int h, Color[] px)
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) { raw.Position = 0; raw.CopyTo(zs); }
            var o = new MemoryStream();
            o.Write(signature, 0, 8);
            var ihdr = new byte[13];
            Put(ihdr, 0, w); Put(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", z.ToArray()); Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }
        static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
        static void Chunk(Stream o, string type, byte[] data)
        {
            var head = new byte[8]; Put(head, 0, data.Length);
            var t = System.Text.Encoding.ASCII.GetBytes(type); Array.Copy(t, 0, head, 4, 4);
            o.Write(head, 0, 8); o.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in t) crc = Crc(crc, b);
            foreach (var b in data) crc = Crc(crc, b);
            crc ^= 0xFFFFFFFF;
            var tail = new byte[4]; Put(tail, 0, (int)crc); o.Write(tail, 0, 4);
        }
        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }
}
