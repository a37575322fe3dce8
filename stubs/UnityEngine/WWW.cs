// Stand-in for the Unity engine's WWW and WWWForm: real HTTP (GET, or POST with a form or bytes) and file:// reads.
// A coroutine that yields a WWW resumes once it is done; the player loop waits for it, so virtual time does not run ahead.
// Like a device's hosts file, the setting UNITY_HOSTS ("name=127.0.0.1:3000,other=...") sends a host name's requests
// to another address: the stand-in server there, over plain HTTP, which is all it speaks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public IReadOnlyList<KeyValuePair<string, string>> Fields { get { return fields; } }
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] result = new byte[0];
        string failure;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Fetch(Mapped(url), postData, headers);
            PlayerLoop.Track(task);
        }

        /// <summary>The URL with its host replaced as UNITY_HOSTS says.</summary>
        static string Mapped(string url)
        {
            foreach (string entry in (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] map = entry.Split('=');
                if (!url.StartsWith("http") || new Uri(url).Host != map[0]) continue;
                string[] address = map[1].Split(':');
                return new UriBuilder(url) { Scheme = "http", Host = address[0], Port = int.Parse(address[1]) }.Uri.AbsoluteUri;
            }
            return url;
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                    result = await File.ReadAllBytesAsync(path).ConfigureAwait(false);
                    return;
                }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                string contentType = null;
                if (headers != null)
                    foreach (var h in headers)
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                result = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { failure = e.Message; result = new byte[0]; }
        }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// Progress is fixed at 0.5 until the task completes, unlike Unity, which reports how much
        /// of the download has arrived.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.5f; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? result : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(result) : ""; } }
        /// <summary>
        /// Each read makes a new blank 2x2 texture named after the URL and never decodes the
        /// downloaded bytes, unlike Unity, which loads the image from them.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
        public AssetBundle assetBundle { get { return AssetBundle.LoadFromMemory(bytes); } }
        /// <summary>
        /// Empty in this stub, so the request runs on after disposal, unlike Unity, which aborts it
        /// and frees its resources.
        /// </summary>
        public void Dispose() { }

    }
}
