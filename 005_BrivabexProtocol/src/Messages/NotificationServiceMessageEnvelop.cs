/*
 * Addresses a serialized message to one user by pairing a user id with the message's BasicMessage.
 * The two-argument constructor unwraps a Dvm.Message, and the parameterless one leaves both fields
 * at their defaults.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class NotificationServiceMessageEnvelop: Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public ulong UserId;

        [ProtoField(2)]
        [FbField(2)]
        public BasicMessage Message;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public NotificationServiceMessageEnvelop(ulong userId, Dvm.Message message)
        {
            UserId = userId;
            Message = message.BasicMessage;
        }

        public NotificationServiceMessageEnvelop()
        {
        }

        public override string ToString()
        {
            // Uses the runtime type name. For example, user 42 gives
            // "NotificationServiceMessageEnvelop(#42, Msg: ...)", and a null Message prints as
            // empty.
            return string.Format("{0}(#{1}, Msg: {2})",
                GetType().Name, UserId, Message);
        }

        public static MetaInfo s_metaInfo = null;
    }
}
