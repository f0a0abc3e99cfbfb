// Stand-in for the Unity engine's API (UnityEngine.WWW): HTTP via HttpClient, file:// from disk.
// A missing asset-bundle file (.unity3d/.assetbundle) gives a bundle of placeholders, as the art is not shipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable, IAwaitable
    {
        static readonly HttpClient http = new HttpClient();
        readonly string address;
        volatile bool done;
        byte[] data = new byte[0];
        string err;
        string localFile;
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            address = url;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) ReadFile(url);
            else Task.Run(() => Fetch(url, postData, headers));
        }

        void ReadFile(string url)
        {
            string path = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
            if (!Path.IsPathRooted(path)) path = "/" + path;
            localFile = path;
            if (File.Exists(path)) data = File.ReadAllBytes(path);
            else
            {
                string ext = Path.GetExtension(path).ToLowerInvariant();
                if (ext != ".unity3d" && ext != ".assetbundle") err = "Couldn't open file " + path;
            }
            done = true;
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using (HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
                {
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    if (headers != null)
                        foreach (KeyValuePair<string, string> h in headers)
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                            {
                                req.Content.Headers.Remove(h.Key);
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                    using (HttpResponseMessage resp = await http.SendAsync(req))
                    {
                        data = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e) { err = (e.InnerException ?? e).Message; }
            done = true;
        }

        public string url { get { return address; } }
        public bool isDone { get { return done; } }
        /// <summary>
        /// Only ever 0 or 1, unlike Unity, which reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return done ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : ""; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (!done || err != null) return null;
                // The bundle is built from the file path or the URL's name and never from the
                // downloaded bytes, unlike Unity, which reads the bundle from the data.
                if (bundle == null)
                    bundle = localFile != null ? AssetBundle.Open(localFile)
                        : new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(address).AbsolutePath) };
                return bundle;
            }
        }
        bool IAwaitable.Ready { get { return done; } }
        public void Dispose() { }
    }
}
