/*
 * Adapts a Connection to INetStream. Received byte chunks are pushed under a lock into a
 * MessageBlockBuffer, and FetchMessages later drains the messages it yields and wraps each one as
 * a BasicMessage. Outgoing messages are serialized and sent along with the data MessageSizeData
 * derives from those bytes. Disposal shuts down and then disposes the connection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brivabex.Network
{
    internal class TcpNetStream : Dvm.DisposableObject, INetStream
    {
        public TcpNetStream(Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            m_connection = connection;
            // Receiving starts in the constructor, so data can be pushed before the first fetch.
            // The same lock guards pushing and fetching, so the two never interleave on the
            // buffer.
            m_connection.Receive(OnReceive, null);
        }

        protected override void DisposeManaged()
        {
            if (m_connection != null)
            {
                m_connection.Shutdown();
                m_connection.Dispose();
            }
            base.DisposeManaged();
        }

        private bool OnReceive(byte[] data)
        {
            lock (m_receiveQueueLock)
            {
                m_receiveQueue.PushData(data);
            }
            return true;
        }
        
        public IEnumerable<Dvm.BasicMessage> FetchMessages()
        {
            // Returns null rather than an empty sequence when nothing is ready, so callers must
            // check for null.
            List<Dvm.BasicMessage> result = null;
            
            lock (m_receiveQueueLock)
            {
                foreach (byte[] msg in m_receiveQueue.FetchMessages())
                {
                    Dvm.BasicMessage basicMessage = Dvm.BasicMessage.Create(msg);
                    if (result == null)
                    {
                        result = new List<Dvm.BasicMessage>();
                    }
                    result.Add(basicMessage);
                }
            }

            return result;
        }

        public void Send(Dvm.Message message)
        {
            SendHelper(message.BasicMessage.ToBytes());
        }
        
        private void SendHelper(byte[] data)
        {
            // A message sent on a disconnected or disposed connection is dropped without error. An
            // ObjectDisposedException from disposal racing the send is logged instead of thrown.
            if (!m_connection.Connected || m_connection.Disposed)
            {
                return;
            }

            try
            {
                m_connection.Send(Dvm.MessageBlockBuffer.MessageSizeData(data), data);
            }
            catch (ObjectDisposedException e)
            {
                Debug.LogErrorFormat("Connection send failure: {0}", e);
            }
        }

        public Connection Connection
        {
            get { return m_connection; }
        }
        
        public bool Connected
        {
            get { return m_connection.Connected; }
        }

        public ulong ReceivedBytes
        {
            get { return m_connection.Stat.ReceivedBytes; }
        }

        public ulong SentBytes
        {
            get { return m_connection.Stat.SentBytes; }
        }
        
        private Connection m_connection;
        private object m_receiveQueueLock = new object();
        private Dvm.MessageBlockBuffer m_receiveQueue = new Dvm.MessageBlockBuffer();
    }
}
