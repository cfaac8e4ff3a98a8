// Stand-in for Unity's WWW (engine stand-in, no renderer): a real HTTP GET through the http_proxy setting.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly Dictionary<string, HttpClient> s_Clients = new Dictionary<string, HttpClient>();

        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Texture2D m_Texture;

        public WWW(string url)
        {
            HttpClient client = Client();
            m_Task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await client.GetAsync(url))
                    {
                        m_Bytes = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    m_Error = e.GetBaseException().Message;
                }
            });
        }

        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "";
            lock (s_Clients)
            {
                HttpClient client;
                if (s_Clients.TryGetValue(proxy, out client)) return client;
                HttpClientHandler handler = new HttpClientHandler();
                if (proxy != "")
                {
                    handler.Proxy = new WebProxy(proxy.Contains("://") ? proxy : "http://" + proxy) { BypassProxyOnLocal = false };
                    handler.UseProxy = true;
                }
                client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
                s_Clients[proxy] = client;
                return client;
            }
        }

        public bool isDone { get { return m_Task.IsCompleted; } }

        /// <summary>
        /// Here and in bytes, this blocks until the request ends. Unity's WWW instead logs an error
        /// and returns nothing for an unfinished non-file download.
        /// </summary>
        public string error { get { m_Task.Wait(); return m_Error; } }

        public byte[] bytes { get { m_Task.Wait(); return m_Bytes; } }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(bytes);
                }
                return m_Texture;
            }
        }

        /// <summary>
        /// Empty, unlike Unity's, which disposes and so aborts the request.
        /// </summary>
        public void Dispose() { }
    }
}
