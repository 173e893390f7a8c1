using System;
using System.Collections.Generic;

namespace Brivabex.Network
{
    /// <summary>
    /// 数据流
    /// </summary>
    public interface INetStream : IDisposable
    {
        /// <summary>
        /// 是否已连接
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// 从流中读取所有消息
        /// </summary>
        IEnumerable<Dvm.BasicMessage> FetchMessages();

        /// <summary>
        /// 发送一个消息
        /// </summary>
        void Send(Dvm.Message message);

        /// <summary>
        /// Running byte totals for traffic statistics.
        /// </summary>
        ulong ReceivedBytes { get; }

        ulong SentBytes { get; }
    }
}
