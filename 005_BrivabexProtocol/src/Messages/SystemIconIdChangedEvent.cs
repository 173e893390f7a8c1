/*
 * Defines the event reporting a system icon change: a result (Ok 0, InvalidSystemIconId 1) and the
 * icon id string, both with the default field rule.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class SystemIconIdChangedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok,

            InvalidSystemIconId,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public string SystemIconId;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public SystemIconIdChangedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
