// Plain stand-in for the Unity engine API, written from the client's calls.
// Web requests over System.Net.Http: the request runs on a worker thread and the yield
// instruction waits for it. file:// URLs read the file.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient();
        readonly Task<byte[]> m_task;

        public WWW(string url)
        {
            m_task = Fetch(url);
        }

        internal static Task<byte[]> Fetch(string url)
        {
            var uri = new Uri(url);
            if (uri.IsFile) return Task.Run(() => File.ReadAllBytes(uri.LocalPath));
            return s_client.GetByteArrayAsync(uri);
        }

        public bool isDone => m_task.IsCompleted;
        public override bool keepWaiting => !m_task.IsCompleted;
        public string error => m_task.IsFaulted ? m_task.Exception?.GetBaseException().Message : null;
        public byte[] bytes => m_task.Status == TaskStatus.RanToCompletion ? m_task.Result : new byte[0];
        public float progress => m_task.IsCompleted ? 1f : 0f;

        /// <summary>A blank texture of the downloaded image's size (read from a PNG header; 4x4 otherwise).</summary>
        public Texture2D texture
        {
            get
            {
                var b = bytes;
                if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                    return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
                return new Texture2D(4, 4);
            }
        }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] m_data = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(m_data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : System.IDisposable
    {
        readonly string m_url;

        UnityWebRequest(string url) { m_url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public void Dispose() { }

        /// <summary>Starts the download; the operation is done once the response is in.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            WWW.Fetch(m_url).ContinueWith(t =>
            {
                if (t.Status == TaskStatus.RanToCompletion) downloadHandler.m_data = t.Result;
                else Debug.LogError($"UnityWebRequest {m_url}: {t.Exception?.GetBaseException().Message}");
                op.Complete();
            });
            return op;
        }
    }
}
