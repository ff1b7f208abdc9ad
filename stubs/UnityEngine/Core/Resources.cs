// Engine stand-in: Resources.Load. Data files ship under src/Resources (copied beside the program); what the host registers is
// handed out as it is; anything else comes back as a blank placeholder of the type asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var o) && type.IsInstanceOfType(o)) return o;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                var file = Directory.Exists(root) ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(root, path)) is string d && Directory.Exists(d) ? d : root)
                    .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                if (type == typeof(TextAsset)) return null;
            }
            return Host.Placeholder(type == typeof(Object) ? typeof(GameObject) : type, Path.GetFileName(path));
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }
}
