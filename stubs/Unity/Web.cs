// Stand-in for Unity's web requests (UnityEngine.WWW, UnityEngine.Networking): local file paths load, anything else fails.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loads at construction; `yield return www` resumes next frame.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            string path = LocalFile.Resolve(url);
            if (path == null)
            {
                text = "";
                return;
            }
            text = File.ReadAllText(path);
            texture = new Texture2D(2, 2);
        }

        public string text { get; }
        public Texture2D texture { get; }

        public void Dispose() { }
    }

    static class LocalFile
    {
        /// <summary>The file a "file://" URL or a rooted path names, if it exists; otherwise null.</summary>
        internal static string Resolve(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            string path = null;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = new Uri(url).LocalPath;
            else if (!url.Contains("://") && Path.IsPathRooted(url)) path = url;
            return path != null && File.Exists(path) ? path : null;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;

        internal UnityWebRequest(string url, DownloadHandler handler)
        {
            this.url = url;
            downloadHandler = handler;
        }

        public DownloadHandler downloadHandler { get; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => false;              // a local file has no HTTP status
        public string error { get; private set; }

        /// <summary>Does the request; yield the result to resume next frame.</summary>
        public AsyncOperation Send()
        {
            string path = LocalFile.Resolve(url);
            if (path == null)
            {
                isNetworkError = true;
                error = "Cannot resolve destination host";
            }
            else if (downloadHandler is DownloadHandlerTexture t)
            {
                t.texture = new Texture2D(2, 2);
            }
            return new AsyncOperation();
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, new DownloadHandlerTexture());
    }

    public class DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; internal set; }
    }
}
