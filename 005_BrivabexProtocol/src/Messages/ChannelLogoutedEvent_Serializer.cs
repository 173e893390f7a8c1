/*
 * Converts a ChannelLogoutedEvent to and from a tagged binary buffer. Serialize_Static embeds the
 * base event bytes from Event_Serializer under tag 127 and writes the required R result under tag
 * 1. It then writes whichever of OnlineTime, TotalOnlineTime and FriendCount are not null, under
 * tags 2 to 4. Deserialize_Static validates the range and hands a new message to
 * DeserializeFields_Static, which sets each property from its tag and routes tag 127 back through
 * Event_Serializer. Every other Serialize and Deserialize member forwards to these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class ChannelLogoutedEvent_Serializer : IProtoSerializer<ChannelLogoutedEvent>, IProtoMetaProvider
    {
        /// <summary>
        /// The class has no instance fields, so one shared object serves every caller of the
        /// interface members.
        /// </summary>
        public static readonly ChannelLogoutedEvent_Serializer Instance = new ChannelLogoutedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("1d527b7c-2f57-3490-87d0-00c39770e56f");

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        /// <summary>
        /// Readonly and null, like ReferenceMetaProviders_Static, so both meta properties always
        /// return null here.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        public static byte[] Serialize_Static(ChannelLogoutedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
            // Each of the three optional values is written only when set. The two times use
            // fixed-length encoding and FriendCount uses variable encoding, and
            // DeserializeFields_Static must read each tag with the same encoding.
            if (message.OnlineTime != null)
                writer.WriteInt64(2, message.OnlineTime.Value, ProtoFieldEncoding.FixedLength);
            if (message.TotalOnlineTime != null)
                writer.WriteInt64(3, message.TotalOnlineTime.Value, ProtoFieldEncoding.FixedLength);
            if (message.FriendCount != null)
                writer.WriteUInt32(4, message.FriendCount.Value, ProtoFieldEncoding.Variable);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ChannelLogoutedEvent)message);
        }

        public byte[] Serialize(ChannelLogoutedEvent message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// A non-null argument of another type fails the cast with InvalidCastException. A null
        /// argument passes the cast and then reaches the ArgumentNullException check.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ChannelLogoutedEvent)message);
        }

        public static void DeserializeFields_Static(ChannelLogoutedEvent message, ProtoReader reader)
        {
            // Only R is tracked, because tags 2 to 4 are optional and their properties stay
            // untouched when absent.
            var msg_HasField_R = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        // The cast to the enum does not validate the number, so unknown result
                        // codes pass through unchanged.
                        message.R = (ChannelLogoutedEvent.Result)field.ToInt32(ProtoFieldEncoding.Variable);
                        msg_HasField_R = true;
                        break;
                    case 2:
                        message.OnlineTime = field.ToInt64(ProtoFieldEncoding.FixedLength);
                        break;
                    case 3:
                        message.TotalOnlineTime = field.ToInt64(ProtoFieldEncoding.FixedLength);
                        break;
                    case 4:
                        message.FriendCount = field.ToUInt32(ProtoFieldEncoding.Variable);
                        break;
                    case 127:
                        var fieldBytes = field.ToBytesRef();
                        // An empty nested field is skipped, so the base event fields keep their
                        // constructed values.
                        if (fieldBytes.Length > 0)
                        {
                            var fieldReader = new ProtoReader(fieldBytes.Buffer, fieldBytes.Start, fieldBytes.Length);
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, fieldReader);
                        }

                        break;
                }

            }

            if (!msg_HasField_R)
                throw new ProtoMissingRequiredFieldException(typeof(ChannelLogoutedEvent), 1, "R");
        }

        public static ChannelLogoutedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty input, including the null passed on by Deserialize(byte[]), ends
            // here as a missing-R exception.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(ChannelLogoutedEvent), 1, "R");
            // start must index an existing byte, so start equal to buffer.Length throws.
            if (start < 0 || !(start < buffer.Length))
                throw new ArgumentOutOfRangeException("start");
            // Example: with a 12-byte buffer, start 2 and length 10 pass because 2 + 10 = 12,
            // while length 11 gives 13 and throws.
            if (length < 0 || (start + length) > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var message = new ChannelLogoutedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChannelLogoutedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChannelLogoutedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
