#region Using Directive

using System.Net;
using System;

#endregion

namespace Brivabex.Users
{
    internal class Server
    {
        private Server(string host, ushort port)
        {
            Host = host;
            Port = port;
        }

        /// <summary>
        /// 服务器地址
        /// </summary>
        public string Host
        {
            get;
            private set;
        }

        /// <summary>
        /// 服务器端口
        /// </summary>
        public ushort Port
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Host, Port);
        }

        /// <summary>
        /// Splitting on ':' makes the length check reject IPv6 literals. A hostname makes
        /// IPAddress.Parse throw FormatException, and a port above 65535 makes ushort.Parse throw
        /// OverflowException.
        /// </summary>
        public static Server Parse(string serverString)
        {
            string[] strings = serverString.Split(':');
            if (strings.Length != 2)
            {
                throw new FormatException(string.Format("Invalid server address  {0}!", serverString));
            }
            IPAddress host = IPAddress.Parse(strings[0]);
            ushort port = ushort.Parse(strings[1]);
            return new Server(host.ToString(), port);
        }
    }
}
