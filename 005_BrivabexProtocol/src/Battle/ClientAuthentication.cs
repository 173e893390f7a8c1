/*
 * Tracks whether each client instance is connected, as a component whose State is a
 * ClientAuthenticationSnapshot holding one ClientStatus per instance ID. Connected and
 * disconnected events reach OnEventApplied through Component.ApplyEvent. Each event looks up or
 * creates the matching status and sets its flag. ClientStatuses and snapshots read the same State
 * object, so a list restored from a snapshot replaces the one that later events update.
 */
using System.Collections.Generic;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 客户端状态。
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ClientStatus
    {
        /// <summary>
        /// 实例ID。
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint InstanceId;

        /// <summary>
        /// 是否已连接。
        /// </summary>
        [ProtoField(2), FbField(2)]
        public bool Connected;
    }

    /// <summary>
    /// 客户端授权状态快照。
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ClientAuthenticationSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 客户端状态列表。
        /// </summary>
        [ProtoField(1), FbField(1)]
        public List<ClientStatus> ClientStatuses = new List<ClientStatus>();
    }

    /// <summary>
    /// 客户端连接事件。
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ClientConnectedEvent : Event.IArgs
    {
        /// <summary>
        /// 实例ID。
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint InstanceId;
    }

    /// <summary>
    /// 客户端断开连接事件。
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ClientDisconnectedEvent : Event.IArgs
    {
        /// <summary>
        /// 实例ID。
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint InstanceId;
    }

    /// <summary>
    /// 客户端授权。
    /// </summary>
    public sealed class ClientAuthentication : Component
    {
        /// <summary>
        /// 客户端状态列表。
        /// </summary>
        public IEnumerable<ClientStatus> ClientStatuses
        {
            // The cast relies on State having been set in OnInitialize or by snapshot recovery;
            // while State is null, reading ClientStatuses throws NullReferenceException.
            get { return ((ClientAuthenticationSnapshot)State).ClientStatuses; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Each component starts with an empty status list, and GetStatus adds entries only as
            // events name new instances.
            State = new ClientAuthenticationSnapshot();
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Only the two connection events are handled, and any other args type throws
            // NotSupportedException, so a new event kind for this component needs its own case
            // here.
            switch (args)
            {
                case ClientConnectedEvent e:
                {
                    // An unseen instance ID gets a new entry before the flag is set.
                    var status = GetStatus(e.InstanceId);
                    status.Connected = true;
                    break;
                }
                case ClientDisconnectedEvent e:
                {
                    // A disconnect for an instance never seen before still creates an entry: ID 7
                    // gets a status with Connected false.
                    var status = GetStatus(e.InstanceId);
                    status.Connected = false;
                    break;
                }
                default:
                    throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// 获取指定客户端状态。
        /// </summary>
        /// <param name="instanceId">实例ID。</param>
        /// <returns>返回指定实例ID客户端状态，如果未找到将创建一个新客户端状态信息。</returns>
        private ClientStatus GetStatus(uint instanceId)
        {
            // This is a linear search. IDs stay unique in the list because a new entry is appended
            // only after no existing entry matched.
            var statuses = ((ClientAuthenticationSnapshot)State).ClientStatuses;
            foreach (var status in statuses)
            {
                if (status.InstanceId == instanceId)
                    return status;
            }

            var e = new ClientStatus() { InstanceId = instanceId };
            statuses.Add(e);
            return e;
        }
    }
}
