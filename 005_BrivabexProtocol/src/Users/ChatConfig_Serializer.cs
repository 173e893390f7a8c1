/*
 * Converts ChatConfig messages to and from ProtoSharp byte buffers. The message holds a repeated
 * list of ChatRoomTemplate entries and eleven required unsigned integer settings under tags 2 to
 * 12. Each chat room is serialized by ChatRoomTemplate_Serializer and embedded as its own tag 1
 * field. On read, each tag 1 field is decoded back into a list through that serializer's
 * Deserialize_Static. DeserializeFields_Static tracks which required tags were seen and validates
 * them in tag order only after the whole buffer has been consumed. Deserialize_Static adds bounds
 * checks and creates the message that gets filled.
 */
#pragma warning disable 1591, 1573, 0612

namespace Brivabex.Protocol.Users
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ProtoSharp;
    using ProtoSharp.Inspection;

    public class ChatConfig_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.ChatConfig>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Fixed identifier returned by MetaId; no metadata bytes or referenced providers are
        /// supplied, so both of those properties return null.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("5752b530-c7e0-3852-b2de-24733fcaa9d8");
        public System.Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Shared stateless instance; every instance member forwards to the static implementation.
        /// </summary>
        public static readonly ChatConfig_Serializer Instance = new ChatConfig_Serializer();

        public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.ChatConfig message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter _writer = new ProtoWriter();

            // A null ChatRooms collection writes no tag 1 fields and later reads back as an empty
            // array.
            if (message.ChatRooms != null)
            {
                foreach (var _item_ChatRooms in message.ChatRooms)
                {
                    // A null entry aborts the whole serialization with ProtoNullValueException;
                    // nothing is returned, not even the entries already written.
                    if (_item_ChatRooms == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    // Each room becomes its own length-delimited tag 1 field, so list order is
                    // preserved on read.
                    _writer.@WriteBytes(1, ChatRoomTemplate_Serializer.Serialize_Static(_item_ChatRooms));
                }
            }

            // The eleven settings are value types and are always written, even when zero, which
            // satisfies the reader's required-field checks.
            _writer.@WriteUInt32(2, message.MaxMessageContentLength, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(3, message.MaxWorldChannelCount, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(4, message.WorldChatCooldownDuration, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(5, message.UpdateBlockListIntervalMinutes, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(6, message.WorldInvitationCooldownDuration, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(7, message.MaxQueryMessageCount, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(8, message.ChatMessageExpirationDays, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(9, message.ExpirationIntervalMinutes, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(10, message.NotificationIntervalSeconds, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(11, message.MaxStoreMessageCount, (ProtoSharp.ProtoFieldEncoding)(1));
            _writer.@WriteUInt32(12, message.MaxNotifyMessageContentLength, (ProtoSharp.ProtoFieldEncoding)(1));
            return _writer.@ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.ChatConfig)message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Users.ChatConfig message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.ChatConfig)message);
        }

        public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.ChatConfig message, ProtoReader reader)
        {
            // Rooms are buffered in a list while reading and become an array only after the loop
            // ends.
            ICollection<global::Brivabex.Protocol.Users.ChatRoomTemplate> _collection_ChatRooms = new List<global::Brivabex.Protocol.Users.ChatRoomTemplate>();
            // One flag per required tag records whether that field appeared at least once; the
            // loop never clears a flag once it is set.
            bool _has_MaxMessageContentLength = false;
            bool _has_MaxWorldChannelCount = false;
            bool _has_WorldChatCooldownDuration = false;
            bool _has_UpdateBlockListIntervalMinutes = false;
            bool _has_WorldInvitationCooldownDuration = false;
            bool _has_MaxQueryMessageCount = false;
            bool _has_ChatMessageExpirationDays = false;
            bool _has_ExpirationIntervalMinutes = false;
            bool _has_NotificationIntervalSeconds = false;
            bool _has_MaxStoreMessageCount = false;
            bool _has_MaxNotifyMessageContentLength = false;
            foreach (ProtoFieldReader _fieldReader in reader)
            {
                switch (_fieldReader.@Tag)
                {
                    case 1:
                    {
                        // Each room's bytes are decoded in place from the shared buffer through
                        // ChatRoomTemplate_Serializer.
                        ProtoBufferRef _sub_ref_ChatRooms = _fieldReader.@ToBytesRef();
                        // There is no zero-length guard here, unlike the base-type payloads in the
                        // item serializers, so an empty room entry is passed to
                        // ChatRoomTemplate_Serializer.Deserialize_Static as it is.
                        _collection_ChatRooms.Add(ChatRoomTemplate_Serializer.Deserialize_Static(_sub_ref_ChatRooms.Buffer, _sub_ref_ChatRooms.Start, _sub_ref_ChatRooms.Length));
                        break;
                    }
                    case 2:
                    {
                        // A scalar tag that repeats overwrites its earlier value, so the last one
                        // wins; tags outside 1 to 12 are ignored.
                        message.@MaxMessageContentLength = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_MaxMessageContentLength = true;
                        break;
                    }
                    case 3:
                    {
                        message.@MaxWorldChannelCount = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_MaxWorldChannelCount = true;
                        break;
                    }
                    case 4:
                    {
                        message.@WorldChatCooldownDuration = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_WorldChatCooldownDuration = true;
                        break;
                    }
                    case 5:
                    {
                        message.@UpdateBlockListIntervalMinutes = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_UpdateBlockListIntervalMinutes = true;
                        break;
                    }
                    case 6:
                    {
                        message.@WorldInvitationCooldownDuration = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_WorldInvitationCooldownDuration = true;
                        break;
                    }
                    case 7:
                    {
                        message.@MaxQueryMessageCount = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_MaxQueryMessageCount = true;
                        break;
                    }
                    case 8:
                    {
                        message.@ChatMessageExpirationDays = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_ChatMessageExpirationDays = true;
                        break;
                    }
                    case 9:
                    {
                        message.@ExpirationIntervalMinutes = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_ExpirationIntervalMinutes = true;
                        break;
                    }
                    case 10:
                    {
                        message.@NotificationIntervalSeconds = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_NotificationIntervalSeconds = true;
                        break;
                    }
                    case 11:
                    {
                        message.@MaxStoreMessageCount = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_MaxStoreMessageCount = true;
                        break;
                    }
                    case 12:
                    {
                        message.@MaxNotifyMessageContentLength = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_MaxNotifyMessageContentLength = true;
                        break;
                    }
                }
            }

            // ChatRooms and every scalar read so far are already set on the message when a
            // required check below throws, which matters when the caller supplied the message.
            message.@ChatRooms = _collection_ChatRooms.ToArray();
            // Missing fields are checked in ascending tag order, so only the lowest missing tag is
            // reported: with tags 3 and 7 both absent, the exception names tag 3,
            // MaxWorldChannelCount.
            if (!_has_MaxMessageContentLength)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 2, "MaxMessageContentLength");
            }
            if (!_has_MaxWorldChannelCount)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 3, "MaxWorldChannelCount");
            }
            if (!_has_WorldChatCooldownDuration)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 4, "WorldChatCooldownDuration");
            }
            if (!_has_UpdateBlockListIntervalMinutes)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 5, "UpdateBlockListIntervalMinutes");
            }
            if (!_has_WorldInvitationCooldownDuration)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 6, "WorldInvitationCooldownDuration");
            }
            if (!_has_MaxQueryMessageCount)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 7, "MaxQueryMessageCount");
            }
            if (!_has_ChatMessageExpirationDays)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 8, "ChatMessageExpirationDays");
            }
            if (!_has_ExpirationIntervalMinutes)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 9, "ExpirationIntervalMinutes");
            }
            if (!_has_NotificationIntervalSeconds)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 10, "NotificationIntervalSeconds");
            }
            if (!_has_MaxStoreMessageCount)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 11, "MaxStoreMessageCount");
            }
            if (!_has_MaxNotifyMessageContentLength)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 12, "MaxNotifyMessageContentLength");
            }
        }

        public static global::Brivabex.Protocol.Users.ChatConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                // Null, empty or zero-length input is reported as the first required field,
                // MaxMessageContentLength (tag 2), missing.
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.ChatConfig), 2, "MaxMessageContentLength");
            }
            // Start must point at an existing byte of the buffer.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // The slice must end within the buffer: on a 20-byte buffer, start 5 with length 15
            // passes, but length 16 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            Brivabex.Protocol.Users.ChatConfig _message = new Brivabex.Protocol.Users.ChatConfig();
            ProtoReader _reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(_message, _reader);

            return _message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.ChatConfig Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.ChatConfig Deserialize(byte[] buffer)
        {
            // A null buffer is forwarded with length 0, so it raises the missing-field exception
            // rather than failing on buffer.Length.
            if (buffer == null)
            {
                return Deserialize_Static(buffer, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(buffer, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
