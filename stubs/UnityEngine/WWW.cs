// Stand-in for the Unity engine's WWW: a real HTTP GET. The proxy is read from the standard
// http_proxy (or HTTP_PROXY) environment variable on each request.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        readonly Task<byte[]> request;
        byte[] body;
        string failure;

        public WWW(string url) => request = Get(url);

        static async Task<byte[]> Get(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            using HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        public bool isDone
        {
            get
            {
                if (!request.IsCompleted) return false;
                if (body == null && failure == null)
                {
                    if (request.IsCompletedSuccessfully) body = request.Result;
                    else failure = request.Exception?.GetBaseException().Message ?? "request cancelled";
                }
                return true;
            }
        }

        /// <summary>
        /// Jumps from 0 to 1 here, where Unity's WWW reports fractions during the download.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public string error => isDone ? failure : null;
        public string text => isDone && body != null ? System.Text.Encoding.UTF8.GetString(body) : "";
        /// <summary>
        /// Holds the raw bytes undecoded, unlike Unity, which decodes the image.
        /// </summary>
        public Texture2D texture => new Texture2D() { Data = isDone && body != null ? body : new byte[0] };
    }
}
