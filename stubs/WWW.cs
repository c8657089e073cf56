// Stand-in for Unity's UnityEngine (not Unity itself): WWW, a real HTTP GET. The setting WWW_HOST
// (for example http://127.0.0.1:8080) replaces the scheme and host of every address.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient client_ = new HttpClient();
        private readonly Task<string> request_;
        private string error_;

        public WWW(string url)
        {
            string host = Environment.GetEnvironmentVariable("WWW_HOST");
            if (!string.IsNullOrEmpty(host)) url = host.TrimEnd('/') + new Uri(url).PathAndQuery;
            request_ = Get(url);
        }

        private async Task<string> Get(string url)
        {
            try
            {
                HttpResponseMessage response = await client_.GetAsync(url);
                if (!response.IsSuccessStatusCode) error_ = (int)response.StatusCode + " " + response.ReasonPhrase;
                return await response.Content.ReadAsStringAsync();
            }
            catch (HttpRequestException e)
            {
                error_ = e.Message;
                return string.Empty;
            }
        }

        public bool isDone { get { return request_.IsCompleted; } }

        public string text { get { return request_.Result; } }

        /// <summary>Null when the request succeeded.</summary>
        public string error { get { request_.Wait(); return error_; } }

        /// <summary>No image is decoded here: a blank placeholder.</summary>
        public Texture2D texture { get { return new Texture2D(8, 8); } }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
