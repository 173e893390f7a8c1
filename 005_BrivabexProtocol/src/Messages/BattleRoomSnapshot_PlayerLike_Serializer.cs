/*
 * Encodes and decodes a BattleRoomSnapshot.PlayerLike, which holds two user ids and an IsAI flag,
 * as a ProtoSharp tagged buffer. The whole path runs through Serialize_Static, which writes tags 1
 * to 3, and Deserialize_Static, which checks the range, builds an empty message and lets
 * DeserializeFields_Static fill it. The remaining Serialize and Deserialize members only forward
 * to these two, some with a cast to or from Object. All three fields are required, so a decoded
 * message either has all of them set or the call throws.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref = "Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike" />.
    /// </summary>
    public class BattleRoomSnapshot_PlayerLike_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike>, IProtoMetaProvider
    {
        /// <summary>
        /// Single shared instance; the serializer holds no instance state of its own.
        /// </summary>
        public static readonly BattleRoomSnapshot_PlayerLike_Serializer Instance = new BattleRoomSnapshot_PlayerLike_Serializer();
        /// <summary>
        /// Constant identifier reported by MetaId; MetaData and ReferenceMetaProviders below are
        /// always null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("b36f1f05-a291-3a89-93a0-1efb83404ebb");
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike message)
        {
            // Null is refused up front with ArgumentNullException, before any writer is created.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // Both ids are 64-bit unsigned values written with the UInt64 encoding, which the
            // reader must match with ToUInt64 under the same encoding.
            writer.WriteUInt64(1, message.FromUserId, ProtoFieldEncoding.UInt64);
            writer.WriteUInt64(2, message.ToUserId, ProtoFieldEncoding.UInt64);
            // IsAI is written even when false, so the required-field check on the reading side is
            // met for either value.
            writer.WriteBool(3, message.IsAI);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(Object message)
        {
            // The cast throws InvalidCastException for any other type; null slips through the cast
            // and is rejected by Serialize_Static.
            return Serialize_Static((global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike message)
        {
            return Serialize_Static(message);
        }
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike)message);
        }
        /// <summary>
        /// Deserializes the fields from a stream.
        /// </summary>
        /// <remarks>
        /// This method is used when we need to deserialize message from a stream.
        /// </remarks>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike message, ProtoReader reader)
        {
            // Presence flags, one per required tag, are separate from the values so that a zero id
            // or a false IsAI still counts as received.
            bool hasRequiredFromUserId = false;
            bool hasRequiredToUserId = false;
            bool hasRequiredIsAI = false;
            // Fields are handled in whatever order the reader yields them; unknown tags drop
            // through the switch, and a repeated tag overwrites the earlier value.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        message.FromUserId = fieldReader.ToUInt64(ProtoFieldEncoding.UInt64);
                        hasRequiredFromUserId = true;
                        break;
                    }
                    case 2:
                    {
                        message.ToUserId = fieldReader.ToUInt64(ProtoFieldEncoding.UInt64);
                        hasRequiredToUserId = true;
                        break;
                    }
                    case 3:
                    {
                        message.IsAI = fieldReader.ToBool();
                        hasRequiredIsAI = true;
                        break;
                    }
                }
            }
            // After the loop, missing tags are reported lowest first. If FromUserId and IsAI are
            // both absent, only FromUserId is named.
            if (!hasRequiredFromUserId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike), 1, "FromUserId");
            }
            if (!hasRequiredToUserId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike), 2, "ToUserId");
            }
            if (!hasRequiredIsAI)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike), 3, "IsAI");
            }
        }
        /// <summary>
        /// <see cref = "Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike" />
        /// </summary>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // Null, an empty array or a zero length are all reported as missing FromUserId, the
            // first required tag, because no field could have been read.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike), 1, "FromUserId");
            }
            // start must point at an existing byte: for a 5-byte buffer, any start from 0 to 4
            // passes, and 5 throws for "start".
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // The end of the range, start + length, may equal but not exceed buffer.Length.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike();
            // Deserialize fields.
            var reader = new ProtoReader(buffer, start, length);
            // Decoding fills the freshly created message; if a required tag is missing, the
            // exception leaves this method and nothing is returned.
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike Deserialize(Byte[] buffer)
        {
            // A null buffer is rewritten as (null, 0, 0) so the caller gets the missing FromUserId
            // error, not an error from reading buffer.Length.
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
                // Matches the typed overload: a null buffer ends in the FromUserId missing-field
                // error.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
