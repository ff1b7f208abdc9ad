// Engine stand-in: AssetBundle, a plain holder. A built bundle that no file holds is a blank placeholder file naming what it holds:
// UTF-8 text, one name a line ('#' starts a comment); a line ending in ".unity" names a scene (the host registers it), any other an asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        string[] scenes = new string[0];
        string[] assets = new string[0];
        readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

        public bool isStreamedSceneAssetBundle => scenes.Length > 0;
        public string[] GetAllScenePaths() => (string[])scenes.Clone();
        public string[] GetAllAssetNames() => (string[])assets.Clone();

        string Find(string name) => assets.FirstOrDefault(a => string.Equals(a, name, StringComparison.OrdinalIgnoreCase)
            || string.Equals(Path.GetFileNameWithoutExtension(a), name, StringComparison.OrdinalIgnoreCase));

        // A named asset comes back as a blank placeholder of the type asked for (the same one each time); a name the bundle lacks gives null.
        public T LoadAsset<T>(string name) where T : Object
        {
            var type = typeof(T);
            if (isStreamedSceneAssetBundle) { Debug.LogError("This method cannot be used on a streamed scene AssetBundle."); return null; }
            var full = Find(name);
            if (full == null) return null;
            var key = full + "|" + type.FullName;
            if (!made.TryGetValue(key, out var o) || Object.IsNull(o))
                made[key] = o = Host.Placeholder(type == typeof(Object) ? typeof(GameObject) : type, Path.GetFileNameWithoutExtension(full));
            return o as T;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            if (unloadAllLoadedObjects) foreach (var o in made.Values) if (!Object.IsNull(o)) Object.DestroyImmediate(o);
            made.Clear();
            destroyed = true;
        }
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => loaded.ToArray();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return FromBytes(File.ReadAllBytes(path), Path.GetFileName(path));
        }

        internal static AssetBundle FromBytes(byte[] data, string bundleName)
        {
            if (data == null) return null;
            if (loaded.Any(b => b.name == bundleName))
            {
                Debug.LogError("The AssetBundle '" + bundleName + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var lines = System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Split('\n')
                .Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
            var bundle = new AssetBundle
            {
                name = bundleName,
                scenes = lines.Where(l => l.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)).ToArray(),
                assets = lines.Where(l => !l.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)).ToArray(),
            };
            loaded.Add(bundle);
            return bundle;
        }

#pragma warning disable CA2255
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void HookReset() => Host.Resetting += () => { loaded.Clear(); HolderState.Reset(); };
#pragma warning restore CA2255
    }

    // Static state of the holders, put back to its start between runs.
    internal static class HolderState
    {
        internal static void Reset()
        {
            AudioListener.Reset(); RenderSettings.Reset();
            Social.calls.Clear();
        }
    }
}
