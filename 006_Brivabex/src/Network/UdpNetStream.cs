/*
 * Implements INetStream over LiteNetLib. The constructor starts a NetManager and begins connecting
 * to the remote endpoint with a connection key. Listener events are delivered only during
 * PollEvents, which FetchConnection and FetchMessages call. Two flags track state:
 * m_connectComplete turns true once the attempt ends either way, and m_disconnected marks a
 * failure or loss. Received packets collect as BasicMessages in a list that FetchMessages hands
 * over whole. Sends go reliably ordered through one reused writer.
 */
using System.Collections.Generic;
using System.Net;
using Dvm;
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Brivabex.Network
{
    internal class UdpNetStream : Dvm.DisposableObject, INetStream
    {
        /// <summary>
        /// disconnectTimeout is in milliseconds and is cast to int for the manager. The default is
        /// 5000.
        /// </summary>
        public UdpNetStream(IPEndPoint remote, string connectKey = "cm", long disconnectTimeout = 5 * 1000)
        {
            m_remoteEndPoint = remote;

            EventBasedNetListener listener = new EventBasedNetListener();
            listener.PeerConnectedEvent += Listener_PeerConnectedEvent;
            listener.PeerDisconnectedEvent += Listener_PeerDisconnectedEvent;
            listener.NetworkReceiveEvent += Listener_NetworkReceiveEvent;
            listener.NetworkErrorEvent += Listener_NetworkErrorEvent;

            m_netManager = new NetManager(listener);
            m_netManager.EnableStatistics = true;
            m_netManager.DisconnectTimeout = (int)disconnectTimeout;
            m_netManager.Start();

            m_netManager.Connect(m_remoteEndPoint.Address.ToString(), m_remoteEndPoint.Port, connectKey);
        }

        protected override void DisposeManaged()
        {
            m_netManager.Stop();
            base.DisposeManaged();
        }

        private void Listener_PeerConnectedEvent(NetPeer peer)
        {
            m_netPeer = peer;
            m_connectComplete = true;
        }

        private void Listener_PeerDisconnectedEvent(NetPeer peer, DisconnectInfo disconnectInfo)
        {
            m_disconnected = true;
            m_connectComplete = true;
        }
        
        private void Listener_NetworkReceiveEvent(NetPeer peer, NetPacketReader reader, byte channel, DeliveryMethod deliveryMethod)
        {
            // The list is created only when a packet arrives, so FetchMessages returns null when
            // nothing came in.
            if (m_receiveQueue == null)
            {
                m_receiveQueue = new List<BasicMessage>();
            }
            m_receiveQueue.Add(BasicMessage.Create(reader.GetRemainingBytes()));
        }
        
        private void Listener_NetworkErrorEvent(IPEndPoint endPoint, System.Net.Sockets.SocketError socketErrorCode)
        {
            Debug.LogErrorFormat("Listener_NetworkErrorEvent: ep: {0}, errorCode: {1}, connectComplete: {2}", endPoint, socketErrorCode, m_connectComplete);
            m_disconnected = true;
            m_connectComplete = true;
        }
        
        /// <summary>
        /// True means the connection attempt has ended, not that it succeeded, because a disconnect
        /// or network error also sets the flag. Connected tells the two apart.
        /// </summary>
        public bool FetchConnection()
        {
            m_netManager.PollEvents();
            return m_connectComplete;
        }
        
        public IEnumerable<BasicMessage> FetchMessages()
        {
            m_netManager.PollEvents();
            // The caller takes the whole list and the next packet starts a new one, so each
            // message is returned once.
            var msgs = m_receiveQueue;
            if (msgs != null)
            {
                m_receiveQueue = null;
            }
            return msgs;
        }

        public void Send(Message message)
        {
            // Reset clears the previous message from the shared writer before the new bytes are
            // written.
            m_dataWriter.Reset();
            m_dataWriter.Put(message.BasicMessage.ToBytes());
            m_netPeer.Send(m_dataWriter, DeliveryMethod.ReliableOrdered);
        }

        public bool Connected
        {
            // Requires a peer, the library's connected state, and no disconnect or error seen.
            get { return m_netPeer != null && m_netPeer.ConnectionState == ConnectionState.Connected && !m_disconnected; }
        }

        public ulong ReceivedBytes
        {
            get { return (ulong)m_netPeer.NetManager.Statistics.BytesReceived; }
        }

        public ulong SentBytes
        {
            get { return (ulong)m_netPeer.NetManager.Statistics.BytesSent; }
        }

        private IPEndPoint m_remoteEndPoint;
        private NetManager m_netManager;
        private NetPeer m_netPeer;
        private bool m_connectComplete;
        private bool m_disconnected;
        private List<BasicMessage> m_receiveQueue;
        private NetDataWriter m_dataWriter = new NetDataWriter();
    }
}
