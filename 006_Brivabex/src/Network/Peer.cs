/*
 * Wraps a bound IPv4 UDP socket that can broadcast, join a multicast group and keep several
 * asynchronous receives outstanding, giving each datagram to a callback as its own copy. Each
 * posted receive and each send holds a slot in a PendingIOCounter. Disposal closes the socket so
 * pending operations end, then blocks until the counter reaches zero. Receives and sends both
 * split into an inline path for synchronous completion and a callback path, and a shared
 * StatCounter records byte totals, packet totals and last-activity times.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Brivabex.Network
{
    public sealed class Peer : Dvm.DisposableObject
    {
        public Peer(IPEndPoint bind, bool enableBroadcast, Config config = null)
            : this(bind, -1, 0, null, enableBroadcast, config) { }

        /// <summary>
        /// A negative receiverCount means no receives are posted and receiveBufferSize is ignored.
        /// Zero means one receiver per processor, so 8 buffers on an 8-core machine. A positive
        /// value is used as given, and any receiving peer needs a nonzero buffer size.
        /// </summary>
        public Peer(IPEndPoint bind, int receiverCount, uint receiveBufferSize, Action<ReceiveBuffer> onReceive, bool enableBroadcast, Config config = null)
        {
            if (receiverCount >= 0 && receiveBufferSize == 0)
            {
                throw new ArgumentException("receiveBufferSize must > 0");
            }
            InitSocket(bind, enableBroadcast, config);
            m_pendingIO = new PendingIOCounter(Dispose);
            if (receiverCount == 0)
            {
                receiverCount = Environment.ProcessorCount;
            }
            if (receiverCount > 0)
            {
                m_receiveBuffer = new ReceiveBuffer[receiverCount];
                // The callback is stored before the first Receive because a receive that completes
                // synchronously calls it inside that loop.
                m_onReceive = onReceive;
                for (int i = 0; i < receiverCount; i++)
                {
                    m_receiveBuffer[i] = new ReceiveBuffer(receiveBufferSize);
                    Receive(m_receiveBuffer[i]);
                }
            }
        }

        /// <summary>
        /// Config is validated before the socket is created, so a missing multicast address throws
        /// before anything is opened. The group is joined on the interface of the bind address.
        /// </summary>
        private void InitSocket(IPEndPoint bind, bool enableBroadcast, Config config)
        {
            if (config != null)
            {
                config.Validate();
            }
            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            m_socket.Bind(bind);
            m_localEp = (IPEndPoint)m_socket.LocalEndPoint;
            if (enableBroadcast)
            {
                m_socket.EnableBroadcast = true;
            }
            if (config != null)
            {
                m_socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership,
                    new MulticastOption(config.MulticastAddress, bind.Address));
                m_socket.MulticastLoopback = config.MulticastLoopback;
                // The default TTL of -1 leaves the system values unchanged. Any non-negative value
                // sets both the unicast TTL and the multicast TTL.
                if (config.MulticastTtl >= 0)
                {
                    m_socket.Ttl = config.MulticastTtl;
                    m_socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, (int)config.MulticastTtl);
                }
            }
        }
        
        /// <summary>
        /// Close must come first: it makes pending receive and send callbacks finish, and their
        /// handlers release their slots. Waiting before closing would block on receives that are
        /// still posted.
        /// </summary>
        protected override void DisposeManaged()
        {
            m_socket.Close();
            m_pendingIO.WaitForZero();
            m_pendingIO.Dispose();
            base.DisposeManaged();
        }
        
        /// <summary>
        /// Takes one pending-IO slot for the buffer. While BeginReceiveFrom completes
        /// synchronously, the datagram is processed inline and the loop posts again, which avoids
        /// recursing through OnReceive. Once a receive goes asynchronous, dec becomes false and the
        /// slot passes to OnReceive. If the socket is already disposed, the slot is released here.
        /// </summary>
        private void Receive(ReceiveBuffer buffer)
        {
            m_pendingIO.Increase();
            bool dec = true;
            try
            {
                while (true)
                {
                    // This is only a starting endpoint of the right address family. The actual
                    // sender comes from EndReceiveFrom in ProcessReceive.
                    EndPoint from = buffer.m_from;
                    IAsyncResult ar = m_socket.BeginReceiveFrom(buffer.Data, 0, buffer.Data.Length,
                        SocketFlags.None, ref from, OnReceive, buffer);
                    if (!ar.CompletedSynchronously)
                    {
                        break;
                    }
                    try
                    {
                        // A socket error on one datagram is swallowed so the buffer keeps
                        // receiving.
                        ProcessReceive(ar);
                    }
                    catch (SocketException)
                    {
                    }
                }
                dec = false;
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                if (dec)
                {
                    m_pendingIO.Decrease();
                }
            }
        }
        
        /// <summary>
        /// Ends the receive, skips zero-byte results, counts the bytes and copies only the received
        /// bytes into a new ReceiveBuffer, so the posted buffer can be reused at once. For example,
        /// a 100-byte datagram arriving in a 2048-byte buffer reaches the callback as a 100-byte
        /// array.
        /// </summary>
        private void ProcessReceive(IAsyncResult ar)
        {
            ReceiveBuffer buffer = (ReceiveBuffer)ar.AsyncState;
            EndPoint from = buffer.m_from;
            int bytes = m_socket.EndReceiveFrom(ar, ref from);
            if (bytes == 0)
            {
                return;
            }
            m_stat.AddReceived(bytes);
            var receivedBuffer = new ReceiveBuffer((IPEndPoint)from, buffer.Data, bytes);
            m_onReceive(receivedBuffer);
        }
        
        /// <summary>
        /// Synchronous completions are already handled by the Receive loop, so this returns without
        /// touching the counter. Otherwise it processes the datagram, reposts the same buffer
        /// (which takes a new slot) and releases the completed receive's slot in finally, so each
        /// buffer holds one slot while receiving.
        /// </summary>
        private void OnReceive(IAsyncResult ar)
        {
            if (ar.CompletedSynchronously)
            {
                return;
            }
            try
            {
                try
                {
                    ProcessReceive(ar);
                }
                catch (SocketException)
                {
                }
                Receive((ReceiveBuffer)ar.AsyncState);
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                m_pendingIO.Decrease();
            }
        }
        
        /// <summary>
        /// A synchronous completion is ended and its slot released here. An asynchronous one keeps
        /// the slot until OnSend. If BeginSendTo throws, dec is still true, so the slot is released
        /// and the exception propagates.
        /// </summary>
        public void Send(IPEndPoint to, byte[] data)
        {
            m_pendingIO.Increase();
            bool dec = true;
            try
            {
                IAsyncResult ar = m_socket.BeginSendTo(data, 0, data.Length, SocketFlags.None, to, OnSend, null);
                if (ar.CompletedSynchronously)
                {
                    ProcessSend(ar);
                }
                dec = ar.CompletedSynchronously;
            }
            finally
            {
                if (dec)
                {
                    m_pendingIO.Decrease();
                }
            }
        }
        
        private void ProcessSend(IAsyncResult ar)
        {
            int bytes = m_socket.EndSendTo(ar);
            if (bytes > 0)
            {
                m_stat.AddSent(bytes);
            }
        }
        
        /// <summary>
        /// Ending a send after the socket closed raises ObjectDisposedException, which is
        /// swallowed. The slot is released in every case.
        /// </summary>
        private void OnSend(IAsyncResult ar)
        {
            if (ar.CompletedSynchronously)
            {
                return;
            }
            try
            {
                ProcessSend(ar);
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                m_pendingIO.Decrease();
            }
        }
        
        public IPEndPoint LocalEndPoint
        {
            get { return m_localEp; }
        }
        
        public StatInfo Stat
        {
            get { return m_stat.Data; }
        }

        public sealed class StatInfo
        {
            public ulong ReceivedBytes;
            public ulong SentBytes;
            public uint ReceivedPackets;
            public uint SentPackets;
            public uint ReceiveIdleTime;
            public uint SendIdleTime;
        }
        
        public sealed class Config
        {
            public IPAddress MulticastAddress;
            public bool MulticastLoopback;
            public short MulticastTtl;
            
            public Config()
            {
                MulticastTtl = -1;
            }

            public void Validate()
            {
                if (MulticastAddress == null)
                {
                    throw new ArgumentNullException("Address");
                }
            }
        }
        
        /// <summary>
        /// Fills two roles. The internal constructor makes the reusable buffer posted to the
        /// socket, sized to receiveBufferSize. The public constructor makes the exact-length copy
        /// handed to the callback.
        /// </summary>
        public struct ReceiveBuffer
        {
            internal IPEndPoint m_from;
            private byte[] m_data;

            internal ReceiveBuffer(uint size)
            {
                m_from = new IPEndPoint(IPAddress.Any, 0);
                m_data = new byte[size];
            }
            
            public ReceiveBuffer(IPEndPoint from, byte[] data, int bytes)
            {
                m_from = from;
                m_data = new byte[bytes];
                Array.Copy(data, m_data, bytes);
            }
            
            public IPEndPoint From
            {
                get { return m_from; }
            }
            
            public byte[] Data
            {
                get { return m_data; }
            }
        }
        
        /// <summary>
        /// Byte and packet totals use Interlocked because completions for several buffers can
        /// update them from different threads. Last-activity times are plain int writes.
        /// </summary>
        private class StatCounter
        {
            public StatCounter()
            {
                int now = Environment.TickCount;
                m_lastReceivedTime = now;
                m_lastSentTime = now;
            }
            
            public void AddReceived(long bytes)
            {
                m_lastReceivedTime = Environment.TickCount;
                Interlocked.Add(ref m_receivedBytes, bytes);
                Interlocked.Increment(ref m_receivedPackets);
            }
            
            public void AddSent(long bytes)
            {
                m_lastSentTime = Environment.TickCount;
                Interlocked.Add(ref m_sentBytes, bytes);
                Interlocked.Increment(ref m_sentPackets);
            }

            public StatInfo Data
            {
                get
                {
                    StatInfo data = new StatInfo();
                    int now = Environment.TickCount;
                    // Idle time is the tick difference in milliseconds from the last activity to
                    // now, divided into whole seconds, so 2500 ms gives 2.
                    data.ReceiveIdleTime = (uint)Dvm.TickCount.Delta(m_lastReceivedTime, now) / 1000;
                    data.SendIdleTime = (uint)Dvm.TickCount.Delta(m_lastSentTime, now) / 1000;
                    data.ReceivedBytes = (ulong)m_receivedBytes;
                    data.SentBytes = (ulong)m_sentBytes;
                    data.ReceivedPackets = (uint)m_receivedPackets;
                    data.SentPackets = (uint)m_sentPackets;
                    return data;
                }
            }
            
            private int m_lastReceivedTime;
            private int m_lastSentTime;
            private long m_receivedBytes;
            private long m_sentBytes;
            private int m_receivedPackets;
            private int m_sentPackets;
        }
        
        private Socket m_socket;
        private IPEndPoint m_localEp;
        private PendingIOCounter m_pendingIO;
        private ReceiveBuffer[] m_receiveBuffer;
        private Action<ReceiveBuffer> m_onReceive;
        private StatCounter m_stat = new StatCounter();
    }
}
