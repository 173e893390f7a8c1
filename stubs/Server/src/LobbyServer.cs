// Plain stand-in for the game's lobby server, which is not rebuilt: a TCP listener on this
// machine that hands each framed request to 005's entity logic and keeps all state in memory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dvm;
using Brivabex.Protocol.Messages;

namespace Brivabex.Server
{
    public sealed class LobbyServer : IDisposable
    {
        private readonly TcpListener m_listener;
        private readonly List<Session> m_sessions = new List<Session>();
        private Thread m_acceptThread;
        private volatile bool m_stopped;

        /// <summary>
        /// Listens on 127.0.0.1 only; port 0 picks a free port. The battle server stand-in listens
        /// beside it on battlePort and reads the scenes' maps from mapsDirectory (by default the
        /// Maps folder of the data copied beside the program) and saves each battle's replay in
        /// replaysDirectory (none when null). The announcement is the file Announcement.txt in the
        /// data folder that holds mapsDirectory.
        /// </summary>
        public LobbyServer(int port, int battlePort = 0, string mapsDirectory = null, string replaysDirectory = null)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            mapsDirectory = mapsDirectory ?? System.IO.Path.Combine(AppContext.BaseDirectory, "data", "Maps");
            AnnouncementFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(mapsDirectory), "Announcement.txt");
            Users = new UserService(this);
            Battles = new BattleServer(battlePort, mapsDirectory,
                (battleRoomId, result) => { lock (Sync) Users.CompleteBattleRoom(battleRoomId, result); }, replaysDirectory);
        }

        /// <summary>Every request runs under this lock, so the entities see one caller at a time.</summary>
        internal object Sync { get; } = new object();

        internal UserService Users { get; }

        /// <summary>The announcement an operator sets, read on each query; none when the file is missing or empty.</summary>
        internal string AnnouncementFile { get; }

        internal BattleServer Battles { get; }

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        /// <summary>The battle server's UDP port, which started battle rooms name to their players.</summary>
        public int BattlePort => Battles.Port;

        public void Start()
        {
            m_listener.Start();
            Battles.Start();
            m_acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "LobbyServer.Accept" };
            m_acceptThread.Start();
        }

        private void AcceptLoop()
        {
            while (!m_stopped)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }

                var session = new Session(this, client);
                lock (m_sessions)
                    m_sessions.Add(session);
                session.Start();
            }
        }

        internal void OnSessionClosed(Session session)
        {
            lock (m_sessions)
                m_sessions.Remove(session);
            lock (Sync)
                Users.OnSessionClosed(session);
        }

        /// <summary>
        /// Answers one request; null means no answer is sent. The answer is serialized here,
        /// under the lock, because it may be a snapshot the entities keep changing.
        /// </summary>
        internal ResponseMessage Handle(Session session, RequestMessage request)
        {
            var message = ProtocolMessages.Serializers.Deserialize(request.Message);
            lock (Sync)
            {
                try
                {
                    var response = Users.Handle(session, message);
                    if (response == null)
                    {
                        Log("No answer to {0} from {1}", message.GetType().Name, session);
                        return null;
                    }
                    return new ResponseMessage(request.Sequence, response);
                }
                catch (Exception e)
                {
                    // The entity logic failed on this request; the connection stays usable.
                    Log("{0} from {1} failed: {2}", message.GetType().Name, session, e);
                    return null;
                }
            }
        }

        internal static void Log(string format, params object[] args)
        {
            Console.WriteLine("[{0:HH:mm:ss.fff}] {1}", DateTime.Now, string.Format(format, args));
        }

        public void Dispose()
        {
            m_stopped = true;
            m_listener.Stop();
            Users.Stop();
            Battles.Dispose();
            Session[] sessions;
            lock (m_sessions)
                sessions = m_sessions.ToArray();
            foreach (var session in sessions)
                session.Dispose();
        }
    }
}
