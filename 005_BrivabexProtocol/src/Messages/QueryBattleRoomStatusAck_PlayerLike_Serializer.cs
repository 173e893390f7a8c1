/*
 * Converts a QueryBattleRoomStatusAck.PlayerLike, a user id paired with a like count, to and from
 * a ProtoSharp tagged buffer. Serialize_Static writes tag 1 (UserId) and tag 2 (LikeCount).
 * Deserialize_Static checks the range, creates an empty message and fills it through
 * DeserializeFields_Static, which throws unless both tags were read. The remaining members are
 * thin typed, untyped and interface wrappers over these two methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref = "Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike" />.
    /// </summary>
    public class QueryBattleRoomStatusAck_PlayerLike_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike>, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; the class has no instance state, so this one object can be reused for
        /// every call.
        /// </summary>
        public static readonly QueryBattleRoomStatusAck_PlayerLike_Serializer Instance = new QueryBattleRoomStatusAck_PlayerLike_Serializer();
        /// <summary>
        /// Identifier returned by MetaId, alongside the null MetaData and ReferenceMetaProviders
        /// values.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("132b05c2-f879-3a49-82e5-8634b80ccdb3");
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike message)
        {
            // Null is refused with ArgumentNullException before anything is written.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // UserId uses the UInt64 encoding and LikeCount the Int32 encoding;
            // DeserializeFields_Static decodes each with the same encoding it was written with.
            writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.UInt64);
            writer.WriteUInt32(2, message.LikeCount, ProtoFieldEncoding.Int32);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(Object message)
        {
            // A value of another type fails this cast with InvalidCastException; null passes it
            // and is rejected in Serialize_Static.
            return Serialize_Static((global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike message)
        {
            return Serialize_Static(message);
        }
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike)message);
        }
        /// <summary>
        /// Deserializes the fields from a stream.
        /// </summary>
        /// <remarks>
        /// This method is used when we need to deserialize message from a stream.
        /// </remarks>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike message, ProtoReader reader)
        {
            // Two presence flags, set on read, so a LikeCount of 0 still satisfies the required
            // check.
            bool hasRequiredUserId = false;
            bool hasRequiredLikeCount = false;
            // Any tag other than 1 or 2 is skipped, and a repeated tag overwrites the earlier
            // value.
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
                        message.LikeCount = fieldReader.ToUInt32(ProtoFieldEncoding.Int32);
                        hasRequiredLikeCount = true;
                        break;
                    }
                }
            }
            // UserId is checked first, so if both tags are missing the error names only UserId.
            if (!hasRequiredUserId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike), 1, "UserId");
            }
            if (!hasRequiredLikeCount)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike), 2, "LikeCount");
            }
        }
        /// <summary>
        /// <see cref = "Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike" />
        /// </summary>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // Null, empty or zero-length input has no fields and is reported as missing UserId
            // before the range is checked.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike), 1, "UserId");
            }
            // On a 4-byte buffer, start 4 throws for "start"; start 3 is the last valid position.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // The range end must not pass the buffer: start 3 with length 2 on 4 bytes gives 5 and
            // throws for "length".
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike();
            // Deserialize fields.
            var reader = new ProtoReader(buffer, start, length);
            // The message is returned only after both required tags have been confirmed.
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike Deserialize(Byte[] buffer)
        {
            // Null is turned into (null, 0, 0), giving the same missing UserId error as an empty
            // array.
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
                // Mirrors the typed overload's null handling and returns the message as Object.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
