// Stand-in for the Unity engine (UnityEngine.Networking, UnityEngine.WWWForm): real HTTP through HttpClient.
// Env GAME_REQUEST_HOST (e.g. http://127.0.0.1:5080) replaces the scheme, host and port of every request URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => webRequest.isDone;
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        readonly WWWForm form;
        volatile bool done, disposed;
        volatile float progress;

        readonly string url, method;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone => done;
        public float downloadProgress => disposed ? throw new ObjectDisposedException(nameof(UnityWebRequest)) : done ? 1f : progress;

        UnityWebRequest(string url, string method, WWWForm form) { this.url = url; this.method = method; this.form = form; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, "POST", formData);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Each call starts another request on the thread pool, where Unity throws if the
            // request was already sent; isDone and error are also set from that background thread
            // rather than on Unity's main loop.
            Task.Run(Run);
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        async Task Run()
        {
            try
            {
                string target = url;
                string host = Environment.GetEnvironmentVariable("GAME_REQUEST_HOST");
                if (!string.IsNullOrEmpty(host))
                    target = new Uri(host).GetLeftPart(UriPartial.Authority) + new Uri(target).PathAndQuery;
                using var msg = new HttpRequestMessage(new HttpMethod(method), target);
                if (form != null) msg.Content = new FormUrlEncodedContent(form.fields);
                using var resp = await client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, cts.Token);
                long? len = resp.Content.Headers.ContentLength;
                using var body = await resp.Content.ReadAsStreamAsync(cts.Token);
                var ms = new MemoryStream();
                var buf = new byte[16384];
                int n;
                while ((n = await body.ReadAsync(buf, cts.Token)) > 0)
                {
                    ms.Write(buf, 0, n);
                    if (len > 0) progress = (float)ms.Length / len.Value;
                }
                downloadHandler.data = ms.ToArray();
                if (!resp.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (OperationCanceledException) { error = "Request aborted"; }
            catch (Exception) { error = "Cannot connect to destination host"; }
            done = true;
        }

        public void Dispose() { disposed = true; cts.Cancel(); }
    }
}
