// Stand-in for the Unity engine (UnityEngine): WWW, UnityWebRequest, AsyncOperation (file:// only; no network).
using System;
using System.IO;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction { }

    internal static partial class LocalFetch
    {
        // 只读本地文件；其他地址当作没有网络
        internal static byte[] Get(string url, out string error)
        {
            error = null;
            if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) { error = "Cannot resolve destination host"; return null; }
            string path = url.Substring(5).TrimStart('/');
            if (Path.DirectorySeparatorChar == '/') path = "/" + path;
            if (File.Exists(path)) return File.ReadAllBytes(path);
            error = "Cannot connect to destination host";
            return null;
        }
    }

    public partial class WWW : IDisposable
    {
        public WWW(string url) { bytes = LocalFetch.Get(url, out var e); error = e; }
        public string error { get; }
        public bool isDone => true;
        public byte[] bytes { get; }
        public Texture2D texture
        {
            get { var t = new Texture2D(8, 8); if (bytes != null) t.LoadImage(bytes); return t; }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public partial class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation { }

    public partial class UnityWebRequest : IDisposable
    {
        string url;
        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isNetworkError => error != null;
        /// <summary>
        /// This is always false and every failure shows up in error, while Unity sets isHttpError
        /// for response codes of 400 and above.
        /// </summary>
        public bool isHttpError => false;
        public UnityWebRequestAsyncOperation Send()
        {
            downloadHandler.data = LocalFetch.Get(url, out var e);
            error = e;
            return new UnityWebRequestAsyncOperation();
        }
        public void Dispose() { }
    }
}
