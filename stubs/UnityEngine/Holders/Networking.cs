// Engine stand-in: web requests as on a machine with no network. file:// addresses (and plain local paths) are read from disk;
// any other address fails with "Cannot resolve destination host"; nothing is sent. Requests finish when sent.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    internal static class Fetch
    {
        internal const string NoHost = "Cannot resolve destination host";
        internal const string NoFile = "Cannot connect to destination host";

        // The local file an address names, or null when the address is not local.
        internal static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                var p = Uri.UnescapeDataString(url.Substring(5));
                while (p.StartsWith("//")) p = p.Substring(1);
                if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);   // file:///C:/...
                return p;
            }
            return url.Contains("://") ? null : url;
        }

        // Reads the address: (bytes, error).
        internal static (byte[] data, string error) Get(string url)
        {
            var path = LocalPath(url);
            if (path == null) return (null, NoHost);
            if (!File.Exists(path)) return (null, NoFile);
            try { return (File.ReadAllBytes(path), null); }
            catch (Exception) { return (null, NoFile); }
        }
    }

    public sealed class DownloadHandlerAssetBundle
    {
        AssetBundle assetBundle;
        internal void Received(byte[] data, string url) => assetBundle = AssetBundle.FromBytes(data, Path.GetFileName(Fetch.LocalPath(url) ?? url));
        public static AssetBundle GetContent(UnityWebRequest www) => www.downloadHandler?.assetBundle;
    }

    public class UnityWebRequest
    {
        readonly string url;
        internal readonly DownloadHandlerAssetBundle downloadHandler;
        bool sent;

        internal UnityWebRequest(string url, DownloadHandlerAssetBundle downloadHandler) { this.url = url; this.downloadHandler = downloadHandler; }

        public AsyncOperation Send()
        {
            var op = new AsyncOperation();
            if (sent) { Debug.LogError("UnityWebRequest has already been sent; cannot begin sending the request again"); op.Complete(); return op; }
            sent = true;
            var (data, err) = Fetch.Get(url);
            if (err == null) downloadHandler.Received(data, url);
            else Debug.Log("UnityWebRequest " + url + ": " + err);
            op.Complete();
            return op;
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, new DownloadHandlerAssetBundle());
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) => GetAssetBundle(uri);
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    // A form that src fills and never sends.
    public sealed class WWWForm
    {
        public void AddField(string fieldName, string value) { }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { }
    }

    // The old request: starts when made and, with no network, finishes at once (a local file is read).
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            error = Fetch.Get(url).error;
            if (error != null) Debug.Log("WWW " + url + ": " + error);
        }

        public string error { get; }
        public override bool keepWaiting => false;
        public void Dispose() { }
    }

    // A ping with no network never comes back.
    public sealed class Ping
    {
        public Ping(string address) { }
        public bool isDone => false;
    }
}
