/*
 * Serializes and deserializes a ChatRoomSnapshot.User, which has a user id, a minimum message
 * sequence and an update time, through ProtoSharp. Serialize_Static writes tags 1 to 3 into a new
 * ProtoWriter. Deserialize_Static checks the buffer range, creates a blank User and passes it with
 * a ProtoReader to DeserializeFields_Static, which assigns each tag it meets and finally throws if
 * any of the three never arrived. All other members are typed, untyped or explicit-interface
 * wrappers around these two methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref = "Brivabex.Protocol.Messages.ChatRoomSnapshot.User" />.
    /// </summary>
    public class ChatRoomSnapshot_User_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User>, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance, usable in place of constructing one; the class keeps no per-instance
        /// data.
        /// </summary>
        public static readonly ChatRoomSnapshot_User_Serializer Instance = new ChatRoomSnapshot_User_Serializer();
        /// <summary>
        /// Identifier returned by MetaId; the metadata array and reference providers next to it are
        /// null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("2afbd82a-00e6-361a-899d-c32d54f28982");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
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
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        /// <summary>
        /// Serializes a message.
        /// </summary>
        /// <param name = "message">The message to serialize (required)</param>
        /// <returns>An array of bytes containing the serialized data.</returns>
        /// <exception cref = "System.ArgumentNullException">The message is null.</exception>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User message)
        {
            // The null check comes first, so a null User never reaches the writer.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // UserId and MinMessageSequence are unsigned 64-bit and use the UInt64 encoding on
            // both write and read.
            writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.UInt64);
            writer.WriteUInt64(2, message.MinMessageSequence, ProtoFieldEncoding.UInt64);
            // UpdateTime is a signed Int64 but is written with the UInt64 encoding;
            // DeserializeFields_Static reads it with ToInt64 and the same encoding, and the two
            // must stay paired.
            writer.WriteInt64(3, message.UpdateTime, ProtoFieldEncoding.UInt64);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(Object message)
        {
            // Object overload: a wrong runtime type fails here with InvalidCastException, and null
            // goes on to the ArgumentNullException.
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User message)
        {
            return Serialize_Static(message);
        }
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User)message);
        }
        /// <summary>
        /// Deserializes the fields from a stream.
        /// </summary>
        /// <remarks>
        /// This method is used when we need to deserialize message from a stream.
        /// </remarks>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User message, ProtoReader reader)
        {
            // One flag per required tag, so a field carrying 0 is still recorded as present.
            bool hasRequiredUserId = false;
            bool hasRequiredMinMessageSequence = false;
            bool hasRequiredUpdateTime = false;
            // Each field the reader yields is matched by tag. Unlisted tags are ignored, and a
            // duplicate tag replaces the value read before it.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.UInt64);
                        hasRequiredUserId = true;
                        break;
                    }
                    case 2:
                    {
                        message.MinMessageSequence = fieldReader.ToUInt64(ProtoFieldEncoding.UInt64);
                        hasRequiredMinMessageSequence = true;
                        break;
                    }
                    case 3:
                    {
                        message.UpdateTime = fieldReader.ToInt64(ProtoFieldEncoding.UInt64);
                        hasRequiredUpdateTime = true;
                        break;
                    }
                }
            }
            // The checks follow tag order and stop at the first absent field; fields already read
            // stay assigned on the message passed in.
            if (!hasRequiredUserId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User), 1, "UserId");
            }
            if (!hasRequiredMinMessageSequence)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User), 2, "MinMessageSequence");
            }
            if (!hasRequiredUpdateTime)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User), 3, "UpdateTime");
            }
        }
        /// <summary>
        /// <see cref = "Brivabex.Protocol.Messages.ChatRoomSnapshot.User" />
        /// </summary>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // No bytes means no fields, so null, empty or zero-length input reports UserId, tag 1,
            // as missing before the start and length are examined.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User), 1, "UserId");
            }
            // Example: for an 8-byte buffer, start 8 is out of range and throws for "start", and
            // start 7 is accepted.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // Rejects a negative length or a range that runs past the end: start 7 with length 2
            // on an 8-byte buffer gives 9 and throws for "length".
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User();
            // Deserialize fields.
            var reader = new ProtoReader(buffer, start, length);
            // Only a User that passed all three presence checks is returned to the caller.
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.ChatRoomSnapshot.User Deserialize(Byte[] buffer)
        {
            // Null is routed through (null, 0, 0), giving the same missing UserId error as an
            // empty array.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        Object IProtoSerializer.Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        Object IProtoSerializer.Deserialize(Byte[] buffer)
        {
            if (buffer == null)
            {
                // Same substitution as the typed overload, with the result boxed as Object.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
