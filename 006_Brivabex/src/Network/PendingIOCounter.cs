/*
 * Counts outstanding I/O operations and keeps a manual-reset event signalled exactly while the
 * count is zero, so WaitForZero blocks until all operations finish. Increase and Decrease change
 * the count and the event under one lock so the event never lags the count. Whenever a Decrease
 * brings the count to zero, the optional callback runs after the lock is released.
 */
using System;
using System.Threading;

namespace Brivabex.Network
{
    internal sealed class PendingIOCounter : Dvm.DisposableObject
    {
        public PendingIOCounter(Action onNoPendingIO = null)
        {
            m_onNoPendingIO = onNoPendingIO;
        }

        protected override void DisposeManaged()
        {
            m_noPendingIO.Close();
            base.DisposeManaged();
        }
        
        public void Increase()
        {
            lock (m_lock)
            {
                int count = Interlocked.Increment(ref m_count);
                if (count == 1)
                {
                    m_noPendingIO.Reset();
                }
            }
        }
        
        public void Decrease()
        {
            int count;
            lock (m_lock)
            {
                count = Interlocked.Decrement(ref m_count);
                if (count == 0)
                {
                    m_noPendingIO.Set();
                }
            }
            if (count == 0)
            {
                if (m_onNoPendingIO != null)
                {
                    m_onNoPendingIO();
                }
            }
        }
        
        public void WaitForZero()
        {
            m_noPendingIO.WaitOne();
        }
        
        public bool IsZero
        {
            get { return m_count == 0; }
        }
        
        private int m_count;
        /// <summary>
        /// Starts signalled because a new counter has nothing pending.
        /// </summary>
        private ManualResetEvent m_noPendingIO = new ManualResetEvent(true);
        private readonly object m_lock = new object();
        private Action m_onNoPendingIO;
    }
}
