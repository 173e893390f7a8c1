/*
 * Measures round-trip time to a host with a raw ICMP echo request. IcmpPacket lays out the
 * eight-byte echo header and computes its one's-complement checksum. Ping builds that packet once
 * in its constructor and resends the same bytes on every Send. Send creates the raw socket and
 * resolves endpoints on demand, keeps the target until the host changes, and times the
 * SendTo/ReceiveFrom pair with a Stopwatch. An exception is logged, the socket is closed and
 * dropped so the next call recreates it, and 0 is returned.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using Dvm;
using UnityEngine;

namespace Brivabex.Battle
{
    internal struct IcmpPacket
    {
        public byte Type;
        public byte SubCode;
        public ushort CheckSum;
        public ushort Identifier;
        public ushort SequenceNumber;
        /// <summary>
        /// Writes Type and SubCode, then CheckSum, Identifier and SequenceNumber in BitConverter's
        /// machine byte order, and returns the byte count 1+1+2+2+2 = 8. The buffer must hold at
        /// least that many bytes.
        /// </summary>
        public int Serialize(byte[] buffer)
        {
            int cursor = 0;
            buffer[0] = Type;
            cursor += 1;
            buffer[1] = SubCode;
            cursor += 1;
            var bChkSum = BitConverter.GetBytes(CheckSum);
            var bIdentifier = BitConverter.GetBytes(Identifier);
            var bSequenceNumber = BitConverter.GetBytes(SequenceNumber);
            Array.Copy(bChkSum, 0, buffer, cursor, bChkSum.Length);
            cursor += bChkSum.Length;
            Array.Copy(bIdentifier, 0, buffer, cursor, bIdentifier.Length);
            cursor += bIdentifier.Length;
            Array.Copy(bSequenceNumber, 0, buffer, cursor, bSequenceNumber.Length);
            cursor += bSequenceNumber.Length;
            return cursor;
        }
        /// <summary>
        /// Sums the buffer as 16-bit words, folds the carries back into the low 16 bits and stores
        /// the complement. For example, a sum of 0x12345 folds to 0x1 + 0x2345 = 0x2346, whose
        /// complement cut to a ushort is 0xDCB9. The one's-complement sum does not depend on byte
        /// order, so reading words with BitConverter still gives the right bytes on the wire.
        /// </summary>
        public void SetChecksum(byte[] icmpBuffer)
        {
            int cksum_buffer_length = icmpBuffer.Length;
            int packetIndex = 0;
            int cksum = 0;
            while (packetIndex < cksum_buffer_length) // Loop
            {
                ushort chk = BitConverter.ToUInt16(icmpBuffer, packetIndex);
                cksum += chk;
                packetIndex += 2;
            }
            cksum = (cksum >> 16) + (cksum & 65535);
            cksum += (cksum >> 16);
            CheckSum = (ushort)~cksum;
        }
    }
    internal class Ping : DisposableObject
    {
        private const int ICMP_ECHO = 8;
        private const int RECEIVE_BUFFER = 32;
        private IcmpPacket m_packet;
        private int m_packetSize;
        private byte[] m_icmpBuffer;
        private byte[] m_receiveBuffer = new byte[RECEIVE_BUFFER];
        private Stopwatch m_stopWatch = new Stopwatch();
        private Socket m_socket;
        private EndPoint m_from;
        private EndPoint m_to;
        private string m_lastHost;
        public unsafe Ping()
        {
            // sizeof on a struct needs an unsafe context; with these five fields it is 8 bytes,
            // which matches what Serialize writes.
            m_packetSize = sizeof(IcmpPacket);
            m_icmpBuffer = new byte[m_packetSize];
            m_packet.Type = ICMP_ECHO;
            m_packet.SubCode = 0;
            m_packet.CheckSum = 0;
            m_packet.Identifier = 88;
            m_packet.SequenceNumber = 0;
            // Serialize to icmpBuffer to calc checksum
            m_packet.Serialize(m_icmpBuffer);
            // CheckSum is still 0 here, so the sum does not include an old checksum value.
            m_packet.SetChecksum(m_icmpBuffer);
            // Serialize to icmpBuffer and so send
            m_packet.Serialize(m_icmpBuffer);
        }
        /// <summary>
        /// Send
        /// </summary>
        /// <param name="host"></param>
        /// <param name="timeout">ms</param>
        /// <returns>delay time in ms</returns>
        public long Send(string host, int timeout)
        {
            try
            {
                if (m_socket == null)
                {
                    m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);
                    // Timeouts are applied only when the socket is created, so later calls keep
                    // the first timeout until an error forces a new socket.
                    m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeout);
                    m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, timeout);
                }
                if (m_from == null)
                {
                    m_from = GetEndPoint(Dns.GetHostName());
                }
                if (m_to == null || m_lastHost != host)
                {
                    m_to = GetEndPoint(host);
                    m_lastHost = host;
                }
                m_stopWatch.Reset();
                m_stopWatch.Start();
                m_socket.SendTo(m_icmpBuffer, SocketFlags.None, m_to);
                // ReceiveFrom overwrites m_from with the sender's endpoint. A positive size is
                // taken as the reply, and the elapsed milliseconds are returned.
                int size = m_socket.ReceiveFrom(m_receiveBuffer, RECEIVE_BUFFER, SocketFlags.None, ref m_from);
                if (size > 0)
                {
                    return m_stopWatch.ElapsedMilliseconds;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                if (m_socket != null)
                {
                    m_socket.Close();
                    m_socket = null;
                }
                return 0;
            }
        }
        static IPEndPoint GetEndPoint(string addressOrHost)
        {
            if (!IPAddress.TryParse(addressOrHost, out var address))
            {
                var host = Dns.GetHostEntry(addressOrHost);
                // A literal address skips DNS. Otherwise the first IPv4 address is taken; First
                // throws if there is none, and Send's catch turns that into a 0 result. Port 0 is
                // used because ICMP has no ports.
                address = host.AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork);
            }
            return new IPEndPoint(address, 0);
        }
        protected override void DisposeManaged()
        {
            if (m_socket != null)
            {
                m_socket.Close();
            }
            base.DisposeManaged();
        }
    }
}
