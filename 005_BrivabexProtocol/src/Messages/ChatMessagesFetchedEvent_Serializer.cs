/*
 * Converts a ChatMessagesFetchedEvent to tagged protobuf-style bytes and back. The base event
 * fields travel as a nested blob under tag 127, which Event_Serializer writes and reads.
 * Serialize_Static writes tag 127 first, then the result code, the room id, the optional room type
 * and sequence, and then one length-prefixed entry per chat message encoded by
 * ChatMessage_Serializer. Deserialize_Static checks the range, creates a fresh event and passes a
 * ProtoReader to DeserializeFields_Static, which fills the event and throws if tag 1 or tag 2
 * never appeared. The instance and object-typed members all forward to these static methods.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using System.Collections.Generic;
    using ProtoSharp;

    public class ChatMessagesFetchedEvent_Serializer : IProtoSerializer<ChatMessagesFetchedEvent>, IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// This object can be used as serializer and deserializer. The use purpose is memory saving.
        /// </summary>
        public static readonly ChatMessagesFetchedEvent_Serializer Instance = new ChatMessagesFetchedEvent_Serializer();

        /// <summary>
        /// A fixed value returned by MetaId. MetaData and ReferenceMetaProviders are both null for
        /// this type, so code that reads the IProtoMetaProvider members must allow null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("29173cd3-e121-327f-8c67-ca54c5f0a8bb");

        public static readonly byte[] MetaData_Static = null;

        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        /// <summary>
        /// Throws ArgumentNullException for a null event. Otherwise the buffer holds tag 127, then
        /// tags 1 and 2, then tags 3 and 4 when they have values, then one tag 5 per message.
        /// </summary>
        public static byte[] Serialize_Static(ChatMessagesFetchedEvent message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // The base part is serialized into its own array and embedded length-prefixed, so
            // DeserializeFields_Static can parse it with a separate ProtoReader.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // An enum goes on the wire as its int value. Reading casts it back without a range
            // check, so an unnamed value survives a round trip.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variant);
            writer.WriteUInt64(2, message.ChatRoomId, ProtoFieldEncoding.Fixed64);
            // A null optional value is left out of the buffer entirely and is not assigned when
            // the buffer is read back.
            if (message.ChatRoomType.HasValue)
            {
                writer.WriteInt32(3, (int)message.ChatRoomType.Value, ProtoFieldEncoding.Variant);
            }
            if (message.LastMessageSequence.HasValue)
            {
                writer.WriteUInt64(4, message.LastMessageSequence.Value, ProtoFieldEncoding.Fixed64);
            }
            // A null list writes nothing and reads back as an empty list, so null and empty look
            // the same after a round trip.
            if (message.Messages != null)
            {
                foreach (var item in message.Messages)
                {
                    // One null entry aborts the whole call with ProtoNullValueException, because a
                    // repeated message field cannot encode a missing item.
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(5, global::Brivabex.Protocol.Messages.ChatMessage_Serializer.Serialize_Static(item));
                }
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ChatMessagesFetchedEvent)message);
        }

        public byte[] Serialize(ChatMessagesFetchedEvent message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// A non-ChatMessagesFetchedEvent argument throws InvalidCastException. A null argument
        /// passes the cast and then throws ArgumentNullException in Serialize_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ChatMessagesFetchedEvent)message);
        }

        /// <summary>
        /// Tags may arrive in any order. A repeated scalar tag keeps its last value, each tag 5
        /// appends one message, and tags not listed in the switch leave the event unchanged.
        /// </summary>
        public static void DeserializeFields_Static(ChatMessagesFetchedEvent message, ProtoReader reader)
        {
            var fRequired = false;
            var fRequired2 = false;
            // The list is replaced before reading, so any messages already on the object are
            // dropped and a buffer with no tag 5 yields an empty list.
            message.Messages = new List<ChatMessage>();
            var messagesCollection = message.Messages;
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (ChatMessagesFetchedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variant);
                        fRequired = true;
                        break;
                    case 2:
                        message.ChatRoomId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed64);
                        fRequired2 = true;
                        break;
                    case 3:
                        message.ChatRoomType = (global::Brivabex.Protocol.Chat.ChatRoomType)fieldReader.ToInt32(ProtoFieldEncoding.Variant);
                        break;
                    case 4:
                        message.LastMessageSequence = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed64);
                        break;
                    case 5:
                        var messageRef5 = fieldReader.ToBytesRef();
                        messagesCollection.Add(global::Brivabex.Protocol.Messages.ChatMessage_Serializer.Deserialize_Static(messageRef5.Buffer, messageRef5.Start, messageRef5.Length));
                        break;
                    case 127:
                        var messageRef127 = fieldReader.ToBytesRef();
                        // The tag 127 fields are applied to this same object. An empty blob is
                        // skipped, so the base fields keep their current values.
                        if (messageRef127.Length > 0)
                        {
                            var whereReader127 = new ProtoReader(messageRef127.Buffer, messageRef127.Start, messageRef127.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, whereReader127);
                        }
                        break;
                }
            }
            // The required checks run only after the whole buffer is consumed, and R is checked
            // before ChatRoomId.
            if (!fRequired)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ChatMessagesFetchedEvent), 1, "R");
            }
            if (!fRequired2)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ChatMessagesFetchedEvent), 2, "ChatRoomId");
            }
        }

        /// <summary>
        /// Decodes bytes start through start + length - 1. For example, a 10-byte buffer with start
        /// 8 and length 3 reaches 11 and throws for length.
        /// </summary>
        public static ChatMessagesFetchedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or absent input is reported as a missing tag 1 rather than as an argument
            // error.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ChatMessagesFetchedEvent), 1, "R");
            }
            // start equal to buffer.Length is refused, which is consistent because length 0 was
            // already rejected above.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || (start + length) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message1 = new ChatMessagesFetchedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message1, reader);
            return message1;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChatMessagesFetchedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is sent through Deserialize_Static with length 0, so it throws
        /// ProtoMissingRequiredFieldException, not ArgumentNullException.
        /// </summary>
        public ChatMessagesFetchedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
