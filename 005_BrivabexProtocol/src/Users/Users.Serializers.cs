// Serializers for types that existing serializers call by name, written in the style of the
// generated ones.
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Utils;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Serializer for ChatRoomTemplate. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class ChatRoomTemplate_Serializer : IProtoSerializer<ChatRoomTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// A single shared object, because every method below forwards to the static versions and
        /// keeps nothing in fields.
        /// </summary>
        public static readonly ChatRoomTemplate_Serializer Instance = new ChatRoomTemplate_Serializer();
        /// <summary>
        /// A fixed identifier that the MetaId property returns unchanged for every call.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("57f2fdf9-4d01-8111-9244-0e674df29003");
        /// <summary>
        /// This serializer supplies no metadata bytes and no referenced providers, so MetaData and
        /// ReferenceMetaProviders both return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes the three fields in ascending tag order, 1, 2 and then 4. Every write call runs
        /// regardless of the field's value.
        /// </summary>
        public static byte[] Serialize_Static(ChatRoomTemplate message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The enum is cast to int for the varint, and DeserializeFields_Static casts it back
            // to ChatRoomType. Both directions must use the same cast.
            writer.WriteInt32(1, (int)message.Id, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(2, message.OnlineTimeoutMinutes, ProtoFieldEncoding.Varint);
            // Tag 3 is neither written nor read by this class, so a tag 3 field in the input is
            // passed over by the switch without effect.
            writer.WriteUInt32(4, message.MaxNotificationUserCount, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casting a value of another type throws InvalidCastException. A null passes the cast and
        /// then hits the ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ChatRoomTemplate)message);
        }

        public byte[] Serialize(ChatRoomTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ChatRoomTemplate)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(ChatRoomTemplate message, ProtoReader reader)
        {
            // One flag per required field. A flag is set only when its tag is actually seen, even
            // if the decoded value is zero.
            bool has_Id = false;
            bool has_OnlineTimeoutMinutes = false;
            bool has_MaxNotificationUserCount = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // Any integer is accepted and cast, so a number that is not a named
                        // ChatRoomType member is stored as it is.
                        message.Id = (Brivabex.Protocol.Chat.ChatRoomType)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_Id = true;
                        break;
                    }
                    case 2:
                    {
                        message.OnlineTimeoutMinutes = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_OnlineTimeoutMinutes = true;
                        break;
                    }
                    case 4:
                    {
                        message.MaxNotificationUserCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_MaxNotificationUserCount = true;
                        break;
                    }
                }
            }
            // The checks run in tag order and stop at the first missing field. For example, input
            // that holds only tag 2 reports Id (tag 1), even though tag 4 is also missing.
            if (!has_Id) throw new ProtoMissingRequiredFieldException(typeof(ChatRoomTemplate), 1, "Id");
            if (!has_OnlineTimeoutMinutes) throw new ProtoMissingRequiredFieldException(typeof(ChatRoomTemplate), 2, "OnlineTimeoutMinutes");
            if (!has_MaxNotificationUserCount) throw new ProtoMissingRequiredFieldException(typeof(ChatRoomTemplate), 4, "MaxNotificationUserCount");
        }

        /// <summary>
        /// Validates the slice and then fills a new ChatRoomTemplate. For example, with a 10-byte
        /// buffer, start 8 and length 3 give 8 + 3 = 11, which is greater than 10, so "length" is
        /// rejected. Start 8 and length 2 fit exactly.
        /// </summary>
        public static ChatRoomTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ChatRoomTemplate), 1, "Id");
            // start equal to buffer.Length is rejected. A zero length has already been handled by
            // the empty-input check above.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new ChatRoomTemplate();
            // The reader is limited to the given slice, so bytes outside start and length are
            // never parsed.
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChatRoomTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChatRoomTemplate Deserialize(byte[] buffer)
        {
            // A null buffer goes through the empty-input path, so the caller gets the missing Id
            // exception rather than an ArgumentNullException.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            // This routes through the public single-argument overload, so null is handled the same
            // way as in that method.
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// Serializer for GmConfig. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class GmConfig_Serializer : IProtoSerializer<GmConfig>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared like the other serializer; every call builds its own ProtoWriter or ProtoReader.
        /// </summary>
        public static readonly GmConfig_Serializer Instance = new GmConfig_Serializer();
        public static readonly Guid MetaId_Static = new Guid("e64807f7-d91e-20ef-58c6-36bbe8f74807");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// All three fields are uint varints with contiguous tags 1 to 3, written unconditionally
        /// in that order.
        /// </summary>
        public static byte[] Serialize_Static(GmConfig message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The value is written as it is; no unit conversion happens here, despite the field
            // name.
            writer.WriteUInt32(1, message.ReloadAnnouncementIntervalMinutes, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(2, message.ReloadUserRestrictionIntervalMinutes, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(3, message.ReloadServerRestrictionIntervalMinutes, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Any type other than GmConfig throws InvalidCastException at the cast, before any bytes
        /// are written.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((GmConfig)message);
        }

        public byte[] Serialize(GmConfig message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((GmConfig)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(GmConfig message, ProtoReader reader)
        {
            // Each flag is raised only when its tag appears. A later duplicate of the same tag
            // overwrites the value but does not change the flag.
            bool has_ReloadAnnouncementIntervalMinutes = false;
            bool has_ReloadUserRestrictionIntervalMinutes = false;
            bool has_ReloadServerRestrictionIntervalMinutes = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.ReloadAnnouncementIntervalMinutes = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_ReloadAnnouncementIntervalMinutes = true;
                        break;
                    }
                    case 2:
                    {
                        message.ReloadUserRestrictionIntervalMinutes = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_ReloadUserRestrictionIntervalMinutes = true;
                        break;
                    }
                    case 3:
                    {
                        message.ReloadServerRestrictionIntervalMinutes = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_ReloadServerRestrictionIntervalMinutes = true;
                        break;
                    }
                }
            }
            // Checked in tag order, so when several fields are missing, the lowest tag is the one
            // reported.
            if (!has_ReloadAnnouncementIntervalMinutes) throw new ProtoMissingRequiredFieldException(typeof(GmConfig), 1, "ReloadAnnouncementIntervalMinutes");
            if (!has_ReloadUserRestrictionIntervalMinutes) throw new ProtoMissingRequiredFieldException(typeof(GmConfig), 2, "ReloadUserRestrictionIntervalMinutes");
            if (!has_ReloadServerRestrictionIntervalMinutes) throw new ProtoMissingRequiredFieldException(typeof(GmConfig), 3, "ReloadServerRestrictionIntervalMinutes");
        }

        /// <summary>
        /// The same slice rules as ChatRoomTemplate apply. A null or empty buffer reports field 1,
        /// ReloadAnnouncementIntervalMinutes, as missing.
        /// </summary>
        public static GmConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(GmConfig), 1, "ReloadAnnouncementIntervalMinutes");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new GmConfig();
            // If a required tag is absent, DeserializeFields_Static throws, so a partly filled
            // GmConfig is never returned.
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public GmConfig Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public GmConfig Deserialize(byte[] buffer)
        {
            // A null buffer is turned into an empty read and fails with the missing-field
            // exception rather than a null-argument error.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }
}
