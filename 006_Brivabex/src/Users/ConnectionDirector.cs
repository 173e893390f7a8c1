/*
 * Runs the connection to host:port as a ProcDirector iterator. It yields itself each frame while a
 * Connector tries to connect, and each attempt has its own timeout. On success it wraps the
 * connection in a TcpNetStream and ends. On failure it shows a timeout or failure message with one
 * Retry button, waits until the box is gone and tries again, unless tryOneTime is set.
 */
using Brivabex.App;
using Brivabex.Network;
using Brivabex.UI;
using System.Collections.Generic;
using System.Diagnostics;

namespace Brivabex.Users
{
    internal class ConnectionDirector : ProcDirector
    {
        private string m_host;
        private ushort m_port;
        private bool m_tryOneTime;

        private INetStream m_netStream;

        public static ConnectionDirector Create(string host, ushort port, bool tryOneTime)
        {
            var p = CreateDefault<ConnectionDirector>();
            p.Initialize(host, port, tryOneTime);
            return p;
        }

        private void Initialize(string host, ushort port, bool tryOneTime)
        {
            m_host = host;
            m_port = port;
            m_tryOneTime = tryOneTime;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        protected override IEnumerable<GameDirector> Proc()
        {
            var config = new Connection.Config
            {
                ReceiveBufferSize = AppRuntime.ClientConfig.ReceiveBufferSize,
                SendBufferSize = AppRuntime.ClientConfig.SendBufferSize,
                SocketReceiveBufferSize = AppRuntime.ClientConfig.SocketReceiveBufferSize,
                SocketSendBufferSize = AppRuntime.ClientConfig.SocketSendBufferSize,
            };
            for (;;)
            {
                // The stopwatch restarts for each attempt, so each retry gets the full timeout.
                var stopwatch = Stopwatch.StartNew();
                Connection connection;
                using (var connector = new Connector(m_host, m_port, config))
                {
                    // The connection is fetched before the time is checked, so a connection that
                    // completes on the last frame is still picked up.
                    while (!connector.FetchConnection(out connection) &&
                        stopwatch.Elapsed.TotalSeconds < AppRuntime.ClientConfig.ConnectionTimeoutSeconds)
                    {
                        yield return this;
                    }
                }
                // The Connector has been disposed at this point, but a fetched connection is kept
                // and wrapped in the stream.
                if (connection != null)
                {
                    m_netStream = new TcpNetStream(connection);
                    break;
                }
                
                // The elapsed time decides the message: reaching the limit means a timeout, and an
                // earlier exit means the connect failed.
                var messageKey = (stopwatch.Elapsed.TotalSeconds >= AppRuntime.ClientConfig.ConnectionTimeoutSeconds) ?
                    "ConnectionDirector.Timeout" : "ConnectionDirector.ConnectFailed";
                var buttons = new string[] { AppRuntime.StringTable["PopupBox.Retry"] };
                var msgBox = MessageBox.Create(AppRuntime.StringTable[messageKey], buttons, 0, null, false, null, false);
                // Waits while the message box still evaluates as true, which ends once the box is
                // closed.
                while (msgBox)
                {
                    yield return this;
                }
                // With tryOneTime set, a failure ends the procedure and NetStream stays null.
                if (m_tryOneTime) break;
            }
        }

        public INetStream NetStream
        {
            get { return m_netStream; }
        }
    }
}
