// Engine stand-in: web requests as on a machine with no network. file:// addresses (and plain local paths) are read from disk;
// any other address fails with "Cannot resolve destination host"; nothing is sent. Requests finish when sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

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

        // Reads the address: (bytes, error, response code).
        internal static (byte[] data, string error, long code) Get(string url)
        {
            var path = LocalPath(url);
            if (path == null) return (null, NoHost, 0);
            if (!File.Exists(path)) return (null, NoFile, 0);
            try { return (File.ReadAllBytes(path), null, 200); }
            catch (Exception) { return (null, NoFile, 0); }
        }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public bool isDone { get; internal set; }
        public virtual void Dispose() { }
        internal virtual void Received(byte[] data, string url) { bytes = data; isDone = true; }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        internal override void Received(byte[] data, string url)
        {
            base.Received(data, url);
            if (data != null) { texture = new Texture2D(2, 2); if (!texture.LoadImage(data)) texture = null; }
        }
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public AssetBundle assetBundle { get; private set; }
        internal override void Received(byte[] data, string url)
        {
            base.Received(data, url);
            if (data != null) assetBundle = AssetBundle.FromBytes(data, Path.GetFileName(Fetch.LocalPath(url) ?? url));
        }
        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public byte[] data => payload;
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { payload = data; } }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbHEAD = "HEAD", kHttpVerbDELETE = "DELETE";

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        bool sent;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public Uri uri { get => new Uri(url, UriKind.RelativeOrAbsolute); set => url = value.OriginalString; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public int redirectLimit { get; set; } = 32;
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; } = -1;
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public bool isModifiable => !sent;
        public float downloadProgress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public ulong downloadedBytes => (ulong)(downloadHandler?.data?.Length ?? 0);
        public ulong uploadedBytes => 0;

        public void SetRequestHeader(string name, string value) => headers[name] = value;
        public string GetRequestHeader(string name) => headers.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => null;
        public Dictionary<string, string> GetResponseHeaders() => isDone && error == null ? new Dictionary<string, string>() : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            if (sent) { Debug.LogError("UnityWebRequest has already been sent; cannot begin sending the request again"); op.Complete(); return op; }
            sent = true;
            var (data, err, code) = method == kHttpVerbGET || method == kHttpVerbHEAD ? Fetch.Get(url)
                                    : Fetch.LocalPath(url) == null ? (null, Fetch.NoHost, 0L) : (null, Fetch.NoFile, 0L);
            error = err; responseCode = code;
            result = err == null ? Result.Success : Result.ConnectionError;
            if (err == null && method != kHttpVerbHEAD) downloadHandler?.Received(data, url);
            if (err != null) Debug.Log("UnityWebRequest " + url + ": " + err);
            isDone = true;
            op.Complete();
            return op;
        }
        public AsyncOperation Send() => SendWebRequest();
        public void Abort() { if (!isDone) { error = "Request aborted"; result = Result.ConnectionError; isDone = true; } }
        public void Dispose() { if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose(); if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose(); }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
        public static UnityWebRequest Post(string uri, string postData)
            => new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
        public static UnityWebRequest Post(string uri, WWWForm formData)
            => new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData?.data ?? new byte[0]));
        public static UnityWebRequest Put(string uri, string bodyData)
            => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData ?? "")));
        public static UnityWebRequest GetAssetBundle(string uri) => UnityWebRequestAssetBundle.GetAssetBundle(uri);
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(), null);
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) => GetAssetBundle(uri);
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => GetAssetBundle(uri);
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => GetTexture(uri);
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    public sealed class WWWForm
    {
        readonly List<(string name, byte[] value, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public void AddField(string fieldName, string value) => fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, "application/octet-stream");
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            fields.Add((fieldName, contents ?? new byte[0], fileName, mimeType));
            headers["Content-Type"] = "multipart/form-data";
        }
        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                foreach (var f in fields)
                {
                    if (ms.Length > 0) ms.WriteByte((byte)'&');
                    var head = Encoding.UTF8.GetBytes(Uri.EscapeDataString(f.name) + "=");
                    ms.Write(head, 0, head.Length);
                    var v = f.file == null ? Encoding.UTF8.GetBytes(Uri.EscapeDataString(Encoding.UTF8.GetString(f.value))) : f.value;
                    ms.Write(v, 0, v.Length);
                }
                return ms.ToArray();
            }
        }
    }

    // The old request: starts when made and, with no network, finishes at once (a local file is read).
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] data;
        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            if (postData == null) (data, error, _) = Fetch.Get(url);
            else error = Fetch.LocalPath(url) == null ? Fetch.NoHost : Fetch.NoFile;
            if (error != null) Debug.Log("WWW " + url + ": " + error);
        }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData) { }

        public string url { get; }
        public string error { get; }
        public bool isDone => true;
        public float progress => 1f;
        public float uploadProgress => 1f;
        public int bytesDownloaded => data?.Length ?? 0;
        public byte[] bytes => data ?? new byte[0];
        public string text => data == null ? "" : Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public Dictionary<string, string> responseHeaders => new Dictionary<string, string>();
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (data != null) t.LoadImage(data); return t; } }
        public AudioClip GetAudioClip() => new AudioClip { name = System.IO.Path.GetFileNameWithoutExtension(url ?? "") };
        public AssetBundle assetBundle => data == null ? null : AssetBundle.FromBytes(data, System.IO.Path.GetFileName(Fetch.LocalPath(url) ?? url));
        public override bool keepWaiting => !isDone;
        public void Dispose() { }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
    }

    // A ping with no network never comes back.
    public sealed class Ping
    {
        public Ping(string address) { ip = address; }
        public string ip { get; }
        public bool isDone => false;
        public int time => -1;
        public void DestroyPing() { }
    }
}
