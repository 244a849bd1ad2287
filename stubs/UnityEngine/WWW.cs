// Stand-in for the Unity engine's WWW: a real HTTP request (HttpClient) or file read, done when the
// WWW is made, so isDone is true at once. With GAME_SERVER set (for example
// http://127.0.0.1:5080) every http(s) request goes to that server with its path and query kept;
// without it no request leaves the machine.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private Texture2D loadedTexture;

        public string url { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        /// <summary>
        /// isDone is always true and progress always 1 in this stub, since the constructor ends the
        /// request before returning; Unity's WWW works in the background and reports false and
        /// partial progress until done.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                // The texture is decoded once and the same object comes back on every read, unlike
                // Unity's WWW, where each read of texture allocates a new Texture2D.
                if (loadedTexture == null)
                {
                    loadedTexture = new Texture2D(2, 2);
                    loadedTexture.LoadImage(bytes);
                    loadedTexture.name = url;
                }
                return loadedTexture;
            }
        }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    Http(url, postData, headers);
                }
                else
                {
                    string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                    if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                    else error = "Couldn't open file " + path;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        /// <summary>The URL sent to GAME_SERVER, keeping its path and query.</summary>
        public static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server)) return null;
            Uri u = new Uri(url);
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        private void Http(string url, byte[] postData, Hashtable headers)
        {
            string target = Redirect(url);
            if (target == null)
            {
                error = "Cannot resolve destination host";
                return;
            }
            HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
            string contentType = null;
            if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
            {
                foreach (DictionaryEntry h in headers)
                {
                    string key = h.Key.ToString(), value = h.Value == null ? "" : h.Value.ToString();
                    if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = value;
                    else request.Headers.TryAddWithoutValidation(key, value);
                }
            }
            if (request.Content != null)
            {
                request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
            }
            using (HttpResponseMessage response = client.Send(request))
            {
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub; Unity's WWW aborts an unfinished request and frees
        /// it.
        /// </summary>
        public void Dispose() { }
    }
}
