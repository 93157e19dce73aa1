// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest): real HTTP requests, to loopback hosts only
// (127.0.0.0/8, localhost, [::1]) where the stand-in game server answers. A request for any other host fails at once
// with "Cannot resolve destination host", sends nothing and is logged. A request runs on a background thread; its
// result (isDone, error, downloadHandler) appears on the main thread at the next frame.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequest
    {
        // No proxy and no redirects: nothing may leave the machine, even at a loopback server's bidding.
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private AsyncOperation operation;
        private byte[] upload;

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        // The body goes as given, UTF-8 (Unity URL-encodes it unless a content type is passed, as Unity 2022.2+ allows).
        public static UnityWebRequest Post(string uri, string postData)
        {
            var request = new UnityWebRequest { url = uri, method = "POST", upload = Encoding.UTF8.GetBytes(postData ?? "") };
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        // Nothing native is held here to free.
        public void Dispose() { }

        public AsyncOperation SendWebRequest()
        {
            operation = new AsyncOperation();
            if (!IsLoopback(url))
            {
                Debug.Log("[UnityWebRequest] " + method + " no network: " + url);
                Finish(null, "Cannot resolve destination host");
                return operation;
            }
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (upload != null) message.Content = new ByteArrayContent(upload);
            foreach (var h in headers)
                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value)) message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            MainThreadQueue.Background(() =>
            {
                try
                {
                    using (var response = client.Send(message))
                    {
                        byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        int code = (int)response.StatusCode;
                        string status = code >= 400 ? "HTTP/1.1 " + code + " " + response.ReasonPhrase : null;
                        return () => Finish(body, status);
                    }
                }
                catch (Exception e)
                {
                    string status = e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host";
                    return () => Finish(null, status);
                }
            });
            return operation;
        }

        private void Finish(byte[] body, string status)
        {
            error = status;
            downloadHandler.data = body ?? new byte[0];
            isDone = true;
            operation.Complete();
        }

        internal static bool IsLoopback(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https")) return false;
            string host = uri.DnsSafeHost;
            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase) || IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip);
        }
    }
}
