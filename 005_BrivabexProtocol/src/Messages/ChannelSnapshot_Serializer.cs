/*
 * Converts ChannelSnapshot messages to and from the ProtoSharp tagged wire format.
 * Serialize_Static writes four required 64-bit times as ZigZag fields 1 to 4, then the optional
 * strings and the nested DeviceInfo and LoginCredentials messages, handing the nested ones to
 * their own serializers. Every Deserialize overload funnels into Deserialize_Static, which
 * validates the range, builds a fresh message and lets DeserializeFields_Static fill it tag by tag
 * before enforcing the required fields. The serializer keeps no per-call state, so the shared
 * Instance and the static methods can be used interchangeably.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class ChannelSnapshot_Serializer : IProtoSerializer<ChannelSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// One shared instance for callers that need an IProtoSerializer object; every member
        /// forwards to the static methods, so it carries no state of its own.
        /// </summary>
        public static readonly ChannelSnapshot_Serializer Instance = new ChannelSnapshot_Serializer();
        /// <summary>
        /// Fixed identifier returned through MetaId; MetaData and ReferenceMetaProviders below are
        /// null, so this serializer exposes no schema bytes or referenced providers.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("03963316-c0d6-3df6-8bb8-67a49dc64da0");
        public static readonly Byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId
        {
            get {
                return MetaId_Static;
            }
        }
        public Byte[] MetaData
        {
            get {
                return MetaData_Static;
            }
        }
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get {
                return ReferenceMetaProviders_Static;
            }
        }
        public static Byte[] Serialize_Static(ChannelSnapshot message)
        {
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // Fields 1 to 4 are written unconditionally because the reader rejects a message
            // lacking any of them; ZigZag here must match the ToInt64 calls in
            // DeserializeFields_Static or values would decode wrongly.
            writer.WriteInt64(  1, message.LastLoginTime, ProtoFieldEncoding.ZigZag);
            writer.WriteInt64(  2, message.LastLogoutTime, ProtoFieldEncoding.ZigZag);
            writer.WriteInt64(  3, message.LastOnlineTime, ProtoFieldEncoding.ZigZag);
            writer.WriteInt64(  4, message.TotalOnlineTime, ProtoFieldEncoding.ZigZag);
            // A null SessionToken leaves tag 5 out entirely, so after a round trip the property
            // holds whatever a new ChannelSnapshot starts with.
            if (((System.Object) (message.SessionToken)) != null) {
                writer.WriteString(  5, message.SessionToken, ProtoFieldEncoding.TaggedLength);
            }
            if (message.DeviceInfo != null) {
                // The nested message is serialized into its own byte array first and stored as a
                // length-delimited field, which DeserializeFields_Static later hands back to
                // DeviceInfo_Serializer.
                writer.WriteBytes(  6, DeviceInfo_Serializer.Serialize_Static(message.DeviceInfo));
            }
            if (((System.Object) (message.ClientGuid)) != null) {
                writer.WriteString(  7, message.ClientGuid, ProtoFieldEncoding.TaggedLength);
            }
            if (message.LoginCredentials != null) {
                writer.WriteBytes(  8, LoginCredentials_Serializer.Serialize_Static(message.LoginCredentials));
            }
            return writer.ToBytesBuffer();
        }
        public static Byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((ChannelSnapshot) message);
        }
        public Byte[] Serialize(ChannelSnapshot message)
        {
            return Serialize_Static(message);
        }
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((ChannelSnapshot) message);
        }
        public static void DeserializeFields_Static(ChannelSnapshot  message, ProtoReader reader)
        {
            // These flags record which required fields appeared, because a long property cannot
            // tell a decoded 0 from one never set.
            Boolean LastLoginTime_1 = false;
            Boolean LastLogoutTime_1 = false;
            Boolean LastOnlineTime_1 = false;
            Boolean TotalOnlineTime_1 = false;
            // Fields are handled in wire order; a repeated scalar tag overwrites the earlier
            // value, and tags other than 1 to 8 are ignored by this switch.
            foreach (ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        message.LastLoginTime = fieldReader.ToInt64(ProtoFieldEncoding.ZigZag);
                        LastLoginTime_1 = true;
                        break;
                    }
                    case 2: {
                        message.LastLogoutTime = fieldReader.ToInt64(ProtoFieldEncoding.ZigZag);
                        LastLogoutTime_1 = true;
                        break;
                    }
                    case 3: {
                        message.LastOnlineTime = fieldReader.ToInt64(ProtoFieldEncoding.ZigZag);
                        LastOnlineTime_1 = true;
                        break;
                    }
                    case 4: {
                        message.TotalOnlineTime = fieldReader.ToInt64(ProtoFieldEncoding.ZigZag);
                        TotalOnlineTime_1 = true;
                        break;
                    }
                    case 5: {
                        message.SessionToken = fieldReader.ToString(ProtoFieldEncoding.TaggedLength);
                        break;
                    }
                    case 6: {
                        // ToBytesRef gives the nested payload as buffer, start and length, and
                        // DeviceInfo_Serializer reads it at that offset in the same buffer.
                        ProtoBufferRef data_1 = fieldReader.ToBytesRef();
                        message.DeviceInfo = DeviceInfo_Serializer.Deserialize_Static(data_1.Buffer, data_1.Start, data_1.Length);
                        break;
                    }
                    case 7: {
                        message.ClientGuid = fieldReader.ToString(ProtoFieldEncoding.TaggedLength);
                        break;
                    }
                    case 8: {
                        ProtoBufferRef data_2 = fieldReader.ToBytesRef();
                        message.LoginCredentials = LoginCredentials_Serializer.Deserialize_Static(data_2.Buffer, data_2.Start, data_2.Length);
                        break;
                    }
                }
            }
            // Checks run in tag order, so the first missing field is the one reported; for
            // example, a payload carrying only tags 1 and 3 throws for tag 2, LastLogoutTime.
            if (!LastLoginTime_1) {
                throw new ProtoMissingRequiredFieldException(typeof(ChannelSnapshot), 1, "LastLoginTime");
            }
            if (!LastLogoutTime_1) {
                throw new ProtoMissingRequiredFieldException(typeof(ChannelSnapshot), 2, "LastLogoutTime");
            }
            if (!LastOnlineTime_1) {
                throw new ProtoMissingRequiredFieldException(typeof(ChannelSnapshot), 3, "LastOnlineTime");
            }
            if (!TotalOnlineTime_1) {
                throw new ProtoMissingRequiredFieldException(typeof(ChannelSnapshot), 4, "TotalOnlineTime");
            }
        }
        public static ChannelSnapshot Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // Empty input cannot contain the required fields, so it is reported as missing tag 1
            // rather than as a range error; Deserialize(Byte[]) routes a null buffer here too.
            if (buffer == null || (buffer.Length == 0) || (length == 0)) {
                throw new ProtoMissingRequiredFieldException(typeof(ChannelSnapshot), 1, "LastLoginTime");
            }
            // Example: with a 10-byte buffer, start 4 and length 6 pass (4 + 6 = 10), while length
            // 7 throws for length and start 10 throws for start.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || ((start + length) > buffer.Length)) {
                throw new ArgumentOutOfRangeException("length");
            }
            ChannelSnapshot message = new ChannelSnapshot();
            ProtoReader r = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, r);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public ChannelSnapshot Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public ChannelSnapshot Deserialize(Byte[] buffer)
        {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            } else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        Object IProtoSerializer.Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        Object IProtoSerializer.Deserialize(Byte[] buffer)
        {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            } else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
