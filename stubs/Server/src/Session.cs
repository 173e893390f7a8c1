// Plain stand-in for the game's lobby server, which is not rebuilt: one client connection.
// Frames are a varint size (Dvm.MessageBlockBuffer) followed by the Dvm.BasicMessage bytes,
// as the client's TcpNetStream writes them.
using System;
using System.Net.Sockets;
using System.Threading;
using Dvm;
using Brivabex.Protocol.Messages;

namespace Brivabex.Server
{
    internal sealed class Session : IDisposable
    {
        private static int s_nextId;

        private readonly LobbyServer m_server;
        private readonly TcpClient m_client;
        private readonly NetworkStream m_stream;
        private readonly MessageBlockBuffer m_receiveBuffer = new MessageBlockBuffer();
        private readonly object m_sendLock = new object();
        private readonly int m_id = Interlocked.Increment(ref s_nextId);
        private int m_closed;

        public Session(LobbyServer server, TcpClient client)
        {
            m_server = server;
            m_client = client;
            m_client.NoDelay = true;
            m_stream = client.GetStream();
        }

        /// <summary>The user this connection logged in as, with the session token it was given.</summary>
        public UserRecord User { get; set; }

        public string SessionToken { get; set; }

        public void Start()
        {
            new Thread(ReceiveLoop) { IsBackground = true, Name = "LobbyServer." + this }.Start();
        }

        private void ReceiveLoop()
        {
            var buffer = new byte[64 * 1024];
            try
            {
                int read;
                while ((read = m_stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var data = new byte[read];
                    Array.Copy(buffer, data, read);
                    m_receiveBuffer.PushData(data);
                    foreach (var block in m_receiveBuffer.FetchMessages())
                        Receive(BasicMessage.Create(block));
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is SocketException)
            {
            }
            catch (Exception e)
            {
                LobbyServer.Log("{0} dropped: {1}", this, e);
            }
            Dispose();
        }

        private void Receive(BasicMessage basic)
        {
            var message = ProtocolMessages.Serializers.Deserialize(basic);
            var request = message as RequestMessage;
            if (request == null)
            {
                LobbyServer.Log("{0} sent {1} outside a request", this, message.GetType().Name);
                return;
            }

            var response = m_server.Handle(this, request);
            if (response != null)
                Send(response);
        }

        public void Send(Message message)
        {
            var data = message.BasicMessage.ToBytes();
            var size = MessageBlockBuffer.MessageSizeData(data);
            lock (m_sendLock)
            {
                if (m_closed != 0)
                    return;
                try
                {
                    m_stream.Write(size, 0, size.Length);
                    m_stream.Write(data, 0, data.Length);
                }
                catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
                {
                }
            }
        }

        public bool Connected => m_closed == 0;

        public override string ToString() => "Session#" + m_id;

        public void Dispose()
        {
            if (Interlocked.Exchange(ref m_closed, 1) != 0)
                return;
            lock (m_sendLock)
                m_client.Close();
            m_server.OnSessionClosed(this);
        }
    }
}
