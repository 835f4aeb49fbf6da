// Stand-in for Unity's WWW and WWWForm: a real HTTP request (GET, or POST when there is post data) run in the background.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Counts requests not yet finished; Unity's WWW has no such member.
        /// </summary>
        internal static int pending;

        private volatile bool m_Done;
        private string m_Text = "";
        private byte[] m_Bytes = Array.Empty<byte>();
        private string m_Error;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Interlocked.Increment(ref pending);
            Task.Run(() => Send(url, postData, headers));
        }

        private async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                string contentType = "application/x-www-form-urlencoded";
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using HttpResponseMessage response = await client.SendAsync(request);
                m_Bytes = await response.Content.ReadAsByteArrayAsync();
                m_Text = Encoding.UTF8.GetString(m_Bytes);
                if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            finally
            {
                m_Done = true;
                Interlocked.Decrement(ref pending);
            }
        }

        public bool isDone => m_Done;

        public string text => m_Done ? m_Text : "";

        public byte[] bytes => m_Done ? m_Bytes : Array.Empty<byte>();

        public string error => m_Done ? m_Error : null;

        /// <summary>
        /// Does nothing, so a running request goes on; Unity's Dispose aborts the download.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
    }

    public class WWWForm
    {
        private readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value) => fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }
}
