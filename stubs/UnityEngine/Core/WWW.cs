// Stand-in for UnityEngine.WWW: a real HTTP GET with HttpClient, run in the background; a coroutine waits on it
// (CustomYieldInstruction) until isDone.
// Settings: GAME_HTTP_HOSTS="host=http://base/,host2=..." sends a request for an outside host to that local base
// address instead (path and query kept), so a stand-in server can answer the services the game names as
// constants; GAME_OFFLINE=1 makes every request fail at once, as without a network (see Application).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private readonly Task m_Request;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private Texture2D m_Texture;

        public WWW(string url)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                m_Error = "Cannot resolve destination host";
                m_Request = Task.CompletedTask;
                return;
            }
            string address = Redirect(url);
            m_Request = Task.Run(() => Fetch(address));
        }

        private static string Redirect(string url)
        {
            string hosts = Environment.GetEnvironmentVariable("GAME_HTTP_HOSTS");
            Uri uri;
            if (string.IsNullOrEmpty(hosts) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
                return url;
            foreach (string entry in hosts.Split(','))
            {
                string[] pair = entry.Split(new[] { '=' }, 2);
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return pair[1].Trim().TrimEnd('/') + uri.PathAndQuery;
            }
            return url;
        }

        private async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(address))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        public bool isDone { get { return m_Request.IsCompleted; } }

        // Frames here take no real time: after its first frame, a waiting coroutine gives the request a grace
        // period of up to 0.1 s of real time a frame, for the stand-in server to answer.
        public override bool keepWaiting { get { return m_Polls++ == 0 || !m_Request.Wait(100); } }

        private int m_Polls;

        public string error { get { return isDone ? m_Error : null; } }

        public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    if (isDone && m_Error == null)
                        m_Texture.LoadImage(m_Bytes);
                }
                return m_Texture;
            }
        }

        public void Dispose() { }
    }
}
