// Stand-in only, not Unity API: the real HTTP behind WWW and UnityWebRequest. A request runs on
// HttpClient in the background; the frame loop never waits for it, a coroutine polls isDone.
// Engine.HostMap maps a host name that the code names to "127.0.0.1:port" on this machine: the
// request then goes there over plain http, with the same path and query. Other hosts are asked as named.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal static class WebRequests
    {
        internal sealed class Response
        {
            public bool networkError;
            public string error;
            public byte[] bytes = new byte[0];
            public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        static readonly HttpClient client = new HttpClient();

        /// <summary>Unity's form of the address: http:// when no scheme is given.</summary>
        internal static string Normalize(string url) => url.Contains("://") ? url : "http://" + url;

        static string Map(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && Engine.HostMap.TryGetValue(uri.Host, out string address)
                ? "http://" + address + uri.PathAndQuery : url;

        internal static Task<Response> Send(string url, HttpContent body) => Task.Run(() => Run(Map(Normalize(url)), body));

        static async Task<Response> Run(string url, HttpContent body)
        {
            var r = new Response();
            try
            {
                using (HttpResponseMessage m = body == null ? await client.GetAsync(url) : await client.PostAsync(url, body))
                {
                    r.bytes = await m.Content.ReadAsByteArrayAsync();
                    foreach (KeyValuePair<string, IEnumerable<string>> h in m.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in m.Content.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
                    if ((int)m.StatusCode >= 400) r.error = (int)m.StatusCode + " " + m.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                r.networkError = true;
                r.error = e.GetBaseException().Message;
            }
            return r;
        }
    }
}
