/*
 * Fetches files by URL for Unity code, with a limit on concurrent downloads, an in-memory cache
 * and an on-disk cache. Download queues a Request and returns a WaitForDownload that callers yield
 * on. TryStartRequest moves pending requests into the downloading list while slots are free, and
 * each finished request calls it again to fill the freed slot. A request tries the memory
 * dictionary, then its disk file, then the network. It saves fresh downloads to disk on a
 * thread-pool thread and decodes GIFs separately from other images. A repeating timer drops
 * memory-cache entries whose expiry time has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Brivabex.Users
{
    internal class FileDownloader : CmBehaviour
    {
        /// <summary>
        /// Handles one fetch. Its coroutine runs on the owning FileDownloader, and on success the
        /// request object itself is stored as the memory-cache entry for its URL.
        /// </summary>
        internal class Request : Dvm.DisposableObject
        {
            public Request(FileDownloader downloader, string url, bool forceDownload)
            {
                m_downloader = downloader;
                m_uri = new Uri(url);
                // The URL's path is mirrored under the cache directory, inside a folder named
                // after a hash of the full URL, so each distinct URL has its own cache file.
                m_cacheFilePath = string.Format("{0}/{1}/{2}{3}",
                    Application.temporaryCachePath, m_downloader.m_cacheDirectory, App.Manifest.GetMD5String(Encoding.UTF8.GetBytes(m_uri.ToString())), m_uri.AbsolutePath);
                m_forceDownLoad = forceDownload;

                // Expiry counts from construction, not from completion, so time spent queued or
                // downloading uses up the cache lifetime.
                ExpireTime = Time.time + m_downloader.m_expireTime;
            }

            protected override void DisposeManaged()
            {
                // The Unity bool check skips StopCoroutine when the downloader object has already
                // been destroyed.
                if (m_downloader && m_coroutine != null)
                {
                    m_downloader.StopCoroutine(m_coroutine);
                    m_coroutine = null;
                }

                SafeDispose(ref m_www);
                SafeDispose(ref m_cacheStream);

                base.DisposeManaged();
            }

            public override string ToString()
            {
                return string.Format("Request({0})", m_uri);
            }

            public void Start()
            {
                m_coroutine = m_downloader.StartCoroutine(Coroutine());
            }

            public void Abort()
            {
                // Only sets a flag. The waiter stops waiting, and TryStartRequest disposes the
                // request from either list on its next pass.
                m_isAborted = true;
            }

            public bool IsStarted
            {
                get
                {
                    return m_isStarted;
                }
            }

            public bool IsAborted
            {
                get
                {
                    return m_isAborted;
                }
            }

            public bool IsCompleted
            {
                get
                {
                    return m_isCompleted;
                }
            }

            public byte[] Bytes
            {
                get
                {
                    return m_bytes;
                }
            }

            public Texture2D Texture
            {
                get
                {
                    return m_texture;
                }
            }

            public float ExpireTime { get; private set; }

            public Uri Uri
            {
                get
                {
                    return m_uri;
                }
            }

            private IEnumerator Coroutine()
            {
                if (m_isStarted)
                {
                    throw new InvalidOperationException("Already started");
                }

                m_isStarted = true;

                // A forced download bypasses both caches and also skips the disk save below,
                // though OnWWWComplete still replaces the memory-cache entry.
                if (!m_forceDownLoad)
                {
                    Request request;
                    if(m_downloader.m_cache.TryGetValue(m_uri.ToString(), out request))
                    {
                        m_bytes = request.Bytes;
                        m_texture = request.Texture;
                    }

                    // Reached when the memory cache had no entry, or had one without bytes. If
                    // reading the disk file fails, m_bytes stays null and the network download
                    // below runs.
                    if (m_bytes == null && File.Exists(m_cacheFilePath))
                    {
                        yield return LoadFromCacheDirectory();
                    }
                }
                
                if (m_bytes == null)
                {
                    yield return Download();

                    if (!m_forceDownLoad && m_bytes != null)
                    {
                        yield return SaveToCache();
                    }
                }

                // Set on failure too, with Bytes left null, so waiters always resume. Calling
                // TryStartRequest frees this slot for the next pending request.
                m_isCompleted = true;
                m_downloader.TryStartRequest();
            }

            private IEnumerator LoadFromCacheDirectory()
            {
                string url = string.Format("file://{0}", m_cacheFilePath);
                using (m_www = new WWW(url))
                {
                    yield return m_www;

                    if (string.IsNullOrEmpty(m_www.error))
                    {
                        OnWWWComplete(m_www, true);
                    }
                    else
                    {
                        LogError("Failed to load from cache '{0}'", m_cacheFilePath);
                    }
                }
            }

            private IEnumerator Download()
            {
                using (m_www = new WWW(m_uri.ToString()))
                {
                    yield return m_www;

                    if (string.IsNullOrEmpty(m_www.error))
                    {
                        OnWWWComplete(m_www, true);
                    }
                    else
                    {
                        LogError("Failed to download '{0}'", m_uri);
                    }
                }
            }

            private IEnumerator SaveToCache()
            {
                // The file write runs off the main thread. The coroutine polls the flag once per
                // frame until the worker sets it.
                ThreadPool.QueueUserWorkItem(SaveToCache);

                // Wait completed in the thread
                while (!m_isSaveCompleted)
                {
                    yield return null;
                }
            }

            private void SaveToCache(object state)
            {
                string directory = Path.GetDirectoryName(m_cacheFilePath);
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception e)
                {
                    LogError("Failed to create cache directory '{0}'. Error: {1}", directory, e);
                    // The flag must be set on every exit path, including this early return and the
                    // finally below, or the polling coroutine would never end.
                    m_isSaveCompleted = true;
                    return;
                }

                try
                {
                    File.WriteAllBytes(m_cacheFilePath, m_bytes);
                }
                catch (Exception e)
                {
                    LogError("Failed to save cache file '{0}'. Error: {1}", m_cacheFilePath, e);
                }
                finally
                {
                    m_isSaveCompleted = true;
                }
            }

            private void OnWWWComplete(WWW www, bool updateCache = true)
            {
                m_bytes = www.bytes;

                if (IsGif(m_bytes))
                {
                    m_texture = UniGif.Load(m_bytes, FilterMode.Bilinear, TextureWrapMode.Clamp, false);
                }
                else
                {
                    m_texture = www.texture;
                }
                
                if (updateCache)
                {
                    // Later requests for the same URL take their bytes and texture from this entry
                    // until Expire removes it.
                    m_downloader.m_cache[m_uri.ToString()] = this;
                }
            }

            private void Log(string msg, params object[] args)
            {
                Debug.LogFormat(msg, args);
            }

            private void LogError(string msg, params object[] args)
            {
                Debug.LogErrorFormat(msg, args);
            }

            private static bool IsGif(byte[] bytes)
            {
                // Fewer than 6 bytes cannot hold the signature checked below.
                if (bytes == null || bytes.Length < 6)
                {
                    return false;
                }

                if ((bytes[0] == 0x47) && (bytes[1] == 0x49) && (bytes[2] == 0x46) && (bytes[3] == 0x38) &&            //GIF8//
                    (bytes[4] == 0x39 || bytes[4] == 0x37) && (bytes[5] == 0x61))                                       //(9|7)a//
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            private FileDownloader m_downloader;
            private Uri m_uri;
            private string m_cacheFilePath;
            private Coroutine m_coroutine;
            private WWW m_www;
            private FileStream m_cacheStream;

            private bool m_isStarted;
            private bool m_isAborted;
            private bool m_isCompleted;
            private bool m_isSaveCompleted;
            private bool m_forceDownLoad;

            private byte[] m_bytes;
            private Texture2D m_texture;
        }

        /// <summary>
        /// Callers yield on this. Bytes and Texture read straight from the request, so they are
        /// null until it completes successfully.
        /// </summary>
        public class WaitForDownload : CustomYieldInstruction
        {
            internal WaitForDownload(Request request)
            {
                m_request = request;
            }

            public void Abort()
            {
                m_request.Abort();
            }

            public byte[] Bytes
            {
                get
                {
                    return m_request.Bytes;
                }
            }

            public Texture2D Texture
            {
                get
                {
                    return m_request.Texture;
                }
            }

            public override bool keepWaiting
            {
                get
                {
                    return !m_request.IsCompleted && !m_request.IsAborted;
                }
            }

            private Request m_request;
        }

        void Start()
        {
            // Expire is invoked by name, first after m_clearTime seconds and then every
            // m_clearTime seconds.
            InvokeRepeating("Expire", m_clearTime, m_clearTime);
        }

        protected override void OnDispose()
        {
            Dvm.DisposableObject.SafeDispose(m_downloading);
            Dvm.DisposableObject.SafeDispose(m_pending);
            base.OnDispose();
        }

        private void Expire()
        {
            // The keys are copied to an array first, because removing from a Dictionary while
            // enumerating it throws InvalidOperationException.
            var removeKeys = m_cache
                .Where(r => r.Value.ExpireTime < Time.time)
                .Select(r => r.Key)
                .ToArray();

            foreach (var key in removeKeys)
            {
                m_cache.Remove(key);
            }
        }

        public WaitForDownload Download(string url, bool forceDownload = false)
        {
            Request request = new Request(this, url, forceDownload);
            m_pending.Add(request);

            // May start the request at once if a slot is free. Otherwise it waits until a running
            // request finishes.
            TryStartRequest();

            return new WaitForDownload(request);
        }

        public WaitForDownload LoadFromCache(string url)
        {
            Request request;
            // Lookup uses the string as given, while entries are stored under Uri.ToString(), so
            // callers must pass that form of the URL. The method returns null when there is no
            // entry.
            m_cache.TryGetValue(url, out request);
            return request != null ? new WaitForDownload(request) : null;
        }

        private void TryStartRequest()
        {
            // First disposes and drops finished or aborted downloads, so their slots count as free
            // below.
            m_downloading.RemoveAll(CheckCompleted);

            bool pendingUpdated = false;
            // Started or aborted entries are set to null instead of being removed, which keeps
            // indexes valid during the loop; they are compacted after it. For example, with two
            // slots, one download running and pending [A aborted, B, C], A is disposed, B starts,
            // the loop stops with both slots full, and C stays pending.
            for (int i = 0; i < m_pending.Count && m_downloading.Count < m_maxDownloads; ++i)
            {
                Request request = m_pending[i];
                if (request == null)
                {
                    continue;
                }

                if (request.IsAborted)
                {
                    request.Dispose();
                    m_pending[i] = null;
                    pendingUpdated = true;
                    continue;
                }

                // A second request for a URL that is already downloading stays queued. Once the
                // first finishes, the second can take the result from the memory cache.
                if (m_downloading.Exists(r => r.Uri == request.Uri))
                {
                    continue;
                }

                m_pending[i] = null;
                pendingUpdated = true;

                request.Start();
                m_downloading.Add(request);
            }

            if (pendingUpdated)
            {
                m_pending.RemoveAll(r => r == null);
            }
        }

        private static bool CheckCompleted(Request request)
        {
            // This predicate disposes a request as a side effect, so RemoveAll both drops it from
            // the list and releases it.
            if (request.IsAborted || request.IsCompleted)
            {
                request.Dispose();
                return true;
            }

            return false;
        }

        [SerializeField]
        private int m_maxDownloads = 2;
        [SerializeField]
        private string m_cacheDirectory = "cache";
        [SerializeField]
        private uint m_clearTime = 30;
        [SerializeField]
        private int m_expireTime = 300;

        private List<Request> m_downloading = new List<Request>();
        private List<Request> m_pending = new List<Request>();

        private Dictionary<string, Request> m_cache = new Dictionary<string, Request>();
    }
}
