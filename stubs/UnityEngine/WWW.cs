// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP POST of the form, done by HttpClient in the
// background. A coroutine that yields the WWW waits until isDone. responseHeaders holds the reply's
// headers and "STATUS" (the status line, e.g. "HTTP/1.1 200 OK") as Unity fills it; error is null on
// success, else the failure or the status ("404 Not Found").
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_listFields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_listFields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        /// <summary>The form as application/x-www-form-urlencoded bytes.</summary>
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var kv in m_listFields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value ?? string.Empty));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        private volatile bool m_bDone;

        public string url { get; }
        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public bool isDone { get { return m_bDone; } }
        /// <summary>
        /// The decoded text is encoded again as UTF-8, so a binary reply does not come back as
        /// received, unlike Unity, which gives the raw downloaded bytes.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(() => Post(form.data));
        }

        private async Task Post(byte[] body)
        {
            try
            {
                var content = new ByteArrayContent(body);
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                using (HttpResponseMessage res = await s_client.PostAsync(url, content))
                {
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in res.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in res.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    string status = (int)res.StatusCode + " " + res.ReasonPhrase;
                    headers["STATUS"] = "HTTP/" + res.Version.ToString(2) + " " + status;
                    text = await res.Content.ReadAsStringAsync();
                    responseHeaders = headers;
                    if (!res.IsSuccessStatusCode) error = status;
                }
            }
            catch (Exception e)
            {
                error = e is InvalidOperationException || e is UriFormatException ? "Invalid URL: " + url : e.Message;
            }
            m_bDone = true;
        }

        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

        /// <summary>
        /// Nothing is done here and the request keeps running, unlike Unity, where disposing aborts
        /// it.
        /// </summary>
        public void Dispose() { }
    }
}
