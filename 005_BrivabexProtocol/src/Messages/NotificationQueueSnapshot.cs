/*
 * A snapshot of a notification queue. Each entry holds a sequence number, a serialized message and
 * a creation time, and the snapshot also keeps a MaxNotificationSequence. Entries decode their
 * message on first access and cache the result.
 */
using System.Collections.Generic;
using Brivabex.Protocol.EventSourcing;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// 通知队列的快照
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class NotificationQueueSnapshot: Snapshot
    {
        [ProtoMessage]
        [FbMessage]
        public class Notification
        {
            [ProtoField(1)]
            [FbField(1)]
            public ulong Sequence;

            [ProtoField(2)]
            [FbField(2)]
            public BasicMessage Message;

            [ProtoField(3)]
            [FbField(3)]
            public long CreateTime;
            
            /// <summary>
            /// Carries no field attributes, unlike the serialized fields around it.
            /// </summary>
            private Dvm.Message m_deserializedMessage;

            public Dvm.Message DeserializedMessage
            {
                get
                {
                    // Locking the entry makes concurrent first reads deserialize only once. After
                    // that the cached object is returned even if Message is reassigned. If
                    // Deserialize returns null, it is called again on the next read.
                    lock (this)
                    {
                        if (m_deserializedMessage == null)
                            m_deserializedMessage = ProtocolMessages.Serializers.Deserialize(Message);
                    }
                    return m_deserializedMessage;
                }
            }
        }
        
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public List<Notification> Notifications = new List<Notification>();

        [ProtoField(2)]
        [FbField(2)]
        public ulong MaxNotificationSequence;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
