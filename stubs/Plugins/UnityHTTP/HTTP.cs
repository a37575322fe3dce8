// Stand-in for UnityHTTP's HTTP.Request: a real HTTP request (GET, POST, PUT) sent with HttpClient, the form
// as application/x-www-form-urlencoded (in the query for GET). The player loop waits for it, and the callback
// runs on the main thread; response is null when no reply arrived.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
    public class Response
    {
        public string Text { get; internal set; }
    }

    public class Request
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string method;
        readonly string url;
        readonly WWWForm form;

        public Response response;

        public Request(string method, string url) : this(method, url, null) { }

        public Request(string method, string url, WWWForm form)
        {
            this.method = method.ToUpperInvariant();
            this.url = url;
            this.form = form;
        }

        public void Send(Action<Request> callback)
        {
            PlayerLoop.Track(Fetch(callback));
        }

        async Task Fetch(Action<Request> callback)
        {
            try
            {
                string target = url;
                HttpContent content = null;
                if (form != null)
                {
                    if (method == "GET") target += (url.Contains('?') ? "&" : "?") + System.Text.Encoding.UTF8.GetString(form.data);
                    else content = new FormUrlEncodedContent(form.Fields);
                }
                using var message = new HttpRequestMessage(new HttpMethod(method), target) { Content = content };
                using HttpResponseMessage reply = await client.SendAsync(message).ConfigureAwait(false);
                response = new Response { Text = await reply.Content.ReadAsStringAsync().ConfigureAwait(false) };
            }
            catch (Exception)
            {
                response = null;
            }
            if (callback != null) PlayerLoop.Post(() => callback(this));
        }
    }
}
