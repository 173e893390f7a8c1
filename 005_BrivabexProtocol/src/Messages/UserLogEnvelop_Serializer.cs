/*
 * Converts a UserLogEnvelop to and from a tagged binary buffer. Serialize_Static writes the
 * required LoginCredentials, UserId, Message and PlayerLevel under tags 1 to 4. It then writes the
 * optional Channel and Player snapshots under tags 11 and 12. Message goes through the shared
 * BasicMessageSerializer.Instance, while the other nested values use their generated static
 * serializers. DeserializeFields_Static accepts tags in any order and ignores unmapped ones. After
 * the loop it throws for the first of the four required fields that never appeared. No tag-127
 * base blob is involved.
 */
using System;
using Dvm;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Holds no state, so the static Instance can be shared.
    /// </summary>
    public class UserLogEnvelop_Serializer : IProtoSerializer<UserLogEnvelop>
    {
        public static readonly UserLogEnvelop_Serializer Instance = new UserLogEnvelop_Serializer();

        /// <summary>
        /// Constant returned by MetaId; MetaData and ReferenceMetaProviders below stay null.
        /// </summary>
        public static readonly Guid MetaId_Static = new System.Guid("3afc2204-8926-35a5-a770-a4e4b2df7b80");
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.UserLogEnvelop message)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            var writer = new ProtoWriter();
            // Checked before writing, so null credentials fail with the same tag 1 and name the
            // reader uses.
            if (message.LoginCredentials == null) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.UserLogEnvelop), 1, "LoginCredentials"); }
            writer.WriteBytes(1, global::Brivabex.Protocol.Messages.LoginCredentials_Serializer.Serialize_Static(message.LoginCredentials));
            // UserId is written on every call with LittleEndian encoding, so a value of 0 still
            // satisfies the tag-2 check.
            writer.WriteUInt64(2, message.UserId, ProtoFieldEncoding.LittleEndian); 
            // Message is required like LoginCredentials, and its tag 3 and name match the reader's
            // check.
            if (message.Message == null) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.UserLogEnvelop), 3, "Message"); }
            // Serialized through the instance Serialize of BasicMessageSerializer.Instance. The
            // reader decodes the same tag through that instance's Deserialize over the tag-3
            // slice.
            writer.WriteBytes(3, BasicMessageSerializer.Instance.Serialize(message.Message)); 
            // Always written as a VarInt, matching the reader's ToUInt32 with the same encoding
            // and its tag-4 requirement.
            writer.WriteUInt32(4, message.PlayerLevel, ProtoFieldEncoding.VarInt); 
            // Optional: a null Channel omits tag 11, and on read Channel keeps its constructor
            // value.
            if (message.Channel != null)
            {
                writer.WriteBytes(11, global::Brivabex.Protocol.Messages.ChannelSnapshot_Serializer.Serialize_Static(message.Channel));
            }
            // Optional in the same way, under tag 12.
            if (message.Player != null)
            {
                writer.WriteBytes(12, global::Brivabex.Protocol.Messages.PlayerSnapshot_Serializer.Serialize_Static(message.Player));
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.UserLogEnvelop)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.UserLogEnvelop message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.UserLogEnvelop)message);
        }
        /// <summary>
        /// One flag per required tag. A repeated tag overwrites the earlier value, so the last
        /// occurrence wins.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.UserLogEnvelop message, ProtoReader reader)
        {
            bool validate_LoginCredentials = false;
            bool validate_UserId = false;
            bool validate_Message = false;
            bool validate_PlayerLevel = false;
            {
                foreach (var fr in reader)
                {
                    switch (fr.Tag)
                    {
                        case 1:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            message.LoginCredentials = global::Brivabex.Protocol.Messages.LoginCredentials_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                            validate_LoginCredentials = true;
                            break;
                        }
                        case 2:
                        {
                            message.UserId = fr.ToUInt64(ProtoFieldEncoding.LittleEndian);
                            validate_UserId = true;
                            break;
                        }
                        case 3:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            // Decodes only the tag-3 slice of the shared buffer, using its start
                            // and length, rather than the whole input.
                            message.Message = BasicMessageSerializer.Instance.Deserialize(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                            validate_Message = true;
                            break;
                        }
                        case 4:
                        {
                            message.PlayerLevel = fr.ToUInt32(ProtoFieldEncoding.VarInt);
                            validate_PlayerLevel = true;
                            break;
                        }
                        case 11:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            message.Channel = global::Brivabex.Protocol.Messages.ChannelSnapshot_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                            break;
                        }
                        case 12:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            message.Player = global::Brivabex.Protocol.Messages.PlayerSnapshot_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                            break;
                        }
                        // Tags 5 to 10 and any tag above 12 are ignored.
                        default:
                            break;
                    }
                }
            }
            // The checks run in tag order, so a buffer holding only tag 2 reports LoginCredentials
            // (tag 1) rather than Message or PlayerLevel.
            if (validate_LoginCredentials == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.UserLogEnvelop), 1, "LoginCredentials"); }
            if (validate_UserId == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.UserLogEnvelop), 2, "UserId"); }
            if (validate_Message == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.UserLogEnvelop), 3, "Message"); }
            if (validate_PlayerLevel == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.UserLogEnvelop), 4, "PlayerLevel"); }
        }
        public static global::Brivabex.Protocol.Messages.UserLogEnvelop Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as missing LoginCredentials, the first
            // required field, before any range check.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.UserLogEnvelop), 1, "LoginCredentials"); }
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            // Example: with a 16-byte buffer, start 10 and length 6 end at 16 and pass; length 7
            // gives 17 > 16 and throws for "length".
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
            var message = new global::Brivabex.Protocol.Messages.UserLogEnvelop();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.UserLogEnvelop Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.UserLogEnvelop Deserialize(byte[] buffer)
        {
            // A null buffer is routed as (null, 0, 0), so it ends in the missing-LoginCredentials
            // exception.
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
