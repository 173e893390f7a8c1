/*
 * Runs ICMP pings on a background thread so callers never block on the network. StartPing sets a
 * flag and signals an event under a shared lock. The thread wakes, calls Ping.Send and stores the
 * round-trip time, then clears the flag and resets the event under the same lock. Callers poll
 * IsWorking and read Time. Disposing signals a second event and joins the thread, which leaves its
 * loop and disposes its Ping.
 */
using System.Threading;
using Dvm;

namespace Brivabex.Battle
{
    public class NetPing : DisposableObject
    {
        private Thread m_thread;
        private string m_host;
        private int m_timeout;
        private long m_time;
        private bool m_isWorking;
        private object m_lock = new object();
        private ManualResetEvent m_pingRequest = new ManualResetEvent(false);
        private ManualResetEvent m_endRequest = new ManualResetEvent(false);

        public NetPing(string host, int timeout)
        {
            m_host = host;
            m_timeout = timeout;
            m_thread = new Thread(PingThread);
            m_thread.Start();
        }
        private void PingThread()
        {
            using (var ping = new Ping())
            {
                var handles = new WaitHandle[] {m_pingRequest, m_endRequest};
                // WaitAny returns the index of the signalled handle: 0 sends a ping and 1, the end
                // request, exits the loop. If both are set the lower index wins, so a pending ping
                // is sent before shutdown.
                while (WaitHandle.WaitAny(handles) == 0)
                {
                    m_time = ping.Send(m_host, m_timeout);
                    lock (m_lock)
                    {
                        m_isWorking = false;
                        m_pingRequest.Reset();
                    }
                }
            }
        }
        protected override void DisposeManaged()
        {
            m_endRequest.Set();
            // Join blocks until the thread exits, so disposal waits while a ping is still in
            // flight.
            m_thread.Join();
            base.DisposeManaged();
        }
        public void StartPing()
        {
            if (IsWorking)
            {
                return;
            }
            lock (m_lock)
            {
                m_isWorking = true;
                m_pingRequest.Set();
            }
        }
        public string Host
        {
            get { return m_host; }
        }
        public bool IsWorking
        {
            get { return m_isWorking; }
        }
        public long Time
        {
            get { return m_time; }
        }
    }
}
