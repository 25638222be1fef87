// Stand-in for UnityEngine.WWW (and UnityEngine.Networking, Unity is not on this machine):
// a real HTTP GET made in the background with HttpClient. A coroutine that yields the WWW resumes once it
// is done (Host's coroutine runner reads IAsyncYield). Hosts named in the environment variable
// WWW_HOST_MAP ("host=scheme://host:port;...") are sent to that scheme, host and port instead, path and
// query kept. While the host says the device is offline (Host.Reachability) a request fails at once.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // The request behind WWW (internal here: the game calls no UnityWebRequest member).
    internal class UnityWebRequest
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        volatile bool m_Done;
        byte[] m_Data;
        string m_Error;

        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] data { get { return m_Done ? m_Data : null; } }

        public UnityWebRequest SendWebRequest()
        {
            if (Host.Reachability == NetworkReachability.NotReachable)
                Finish(null, "Cannot resolve destination host");
            else
                Task.Run(Fetch);
            return this;
        }

        async Task Fetch()
        {
            try
            {
                using (HttpResponseMessage r = await s_Client.GetAsync(MapHost(url)))
                {
                    byte[] body = await r.Content.ReadAsByteArrayAsync();
                    Finish(body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                Finish(null, (e.InnerException ?? e).Message);
            }
        }

        void Finish(byte[] body, string err)
        {
            m_Data = body ?? new byte[0];
            m_Error = err;
            m_Done = true;
        }

        // The URL with its host replaced as WWW_HOST_MAP says (or unchanged).
        internal static string MapHost(string url)
        {
            Uri u;
            string map = Environment.GetEnvironmentVariable("WWW_HOST_MAP");
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out u))
                return url;
            foreach (string entry in map.Split(';'))
            {
                int eq = entry.IndexOf('=');
                Uri to;
                if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), u.Host, StringComparison.OrdinalIgnoreCase)
                    && Uri.TryCreate(entry.Substring(eq + 1).Trim(), UriKind.Absolute, out to))
                    return new UriBuilder(u) { Scheme = to.Scheme, Host = to.Host, Port = to.Port }.Uri.AbsoluteUri;
            }
            return url;
        }
    }
}

namespace UnityEngine
{
    public class WWW : IAsyncYield
    {
        readonly Networking.UnityWebRequest m_Request;
        Texture2D m_Texture;

        public WWW(string url) { m_Request = new Networking.UnityWebRequest(url).SendWebRequest(); }

        bool IAsyncYield.IsDone { get { return m_Request.isDone; } }
        public bool isDone { get { return m_Request.isDone; } }
        // Null while loading and on success; the failure otherwise.
        public string error { get { return m_Request.error; } }
        public byte[] bytes { get { return m_Request.data ?? new byte[0]; } }
        public string text { get { return isDone ? new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF') : ""; } }

        // A new texture of the downloaded PNG's size (8 x 8 if the bytes are no PNG).
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && isDone)
                    m_Texture = Texture2D.FromPng(bytes, "");
                return m_Texture;
            }
        }

        // Nothing native is held here: the request's bytes and texture are managed memory.
        public void Dispose() { }
    }
}
