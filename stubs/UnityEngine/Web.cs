// Stand-in for the Unity engine (UnityEngine.Networking): UnityWebRequest, a real HTTP GET through
// System.Net.Http with a short timeout; plain-http requests go through the http_proxy setting.
// Written from what the scripts in src/ call; not Unity's source.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    /// <summary>isDone waits for the request (at most the timeout), so a coroutine resumes the frame after
    /// it sent the request and runs repeat.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { this.request = request; }
        public override bool isDone => request.Wait();
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(3);
        readonly string url;
        Task task;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);
        /// <summary>Frees the native request in Unity; here the HTTP client is freed as the request ends.</summary>
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task ??= Task.Run(Run);
            return new UnityWebRequestAsyncOperation(this);
        }

        internal bool Wait()
        {
            task.Wait();
            return true;
        }

        async Task Run()
        {
            try
            {
                var uri = new Uri(url);
                // Read per request, since tests change it; loopback targets go direct.
                var proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
                using var handler = new HttpClientHandler { UseProxy = false };
                if (uri.Scheme == Uri.UriSchemeHttp && !uri.IsLoopback && !string.IsNullOrEmpty(proxy))
                {
                    handler.Proxy = new WebProxy(proxy);
                    handler.UseProxy = true;
                }
                using var client = new HttpClient(handler) { Timeout = Timeout };
                using var response = await client.GetAsync(uri);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (TaskCanceledException)
            {
                isNetworkError = true;
                error = "Request timeout";
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }
    }
}
