/*
 * Converts a BattleRoomSnapshot.AIPlayer to and from a tagged field buffer with the ProtoSharp
 * writer and reader. The message has four required fields: team preference (tag 1), character
 * preference (tag 2), Count (tag 3) and WinRate (tag 4). Serialize_Static and Deserialize_Static
 * hold all the logic, and every other Serialize or Deserialize member, whether static, instance or
 * explicit interface, forwards to them after at most a cast or a null-buffer substitution.
 * Deserialize_Static checks the buffer range, creates an empty message and hands it to
 * DeserializeFields_Static, which fills it tag by tag and then throws if any required tag never
 * appeared.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref = "Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer" />.
    /// </summary>
    public class BattleRoomSnapshot_AIPlayer_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer>, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; the class has no instance fields, and every member reads only static
        /// readonly values or locals created per call.
        /// </summary>
        public static readonly BattleRoomSnapshot_AIPlayer_Serializer Instance = new BattleRoomSnapshot_AIPlayer_Serializer();
        /// <summary>
        /// Fixed identifier handed out through the MetaId property for the IProtoMetaProvider
        /// contract.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("4f8738e7-0d2d-3e5a-a702-d04b9e41e41d");
        /// <summary>
        /// Both metadata members stay null, so anything reading MetaData or ReferenceMetaProviders
        /// gets null, not an empty array.
        /// </summary>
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer message)
        {
            // A null message is rejected before any writer exists, so no partial buffer is built.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // Fields go out in tag order 1 to 4; the two enum preferences are cast to Int32 and
            // written as their numeric value, and DeserializeFields_Static casts them back to
            // BattleTeamId and CharacterRole.
            writer.WriteInt32(1, (Int32)message.BattleTeamPref, ProtoFieldEncoding.Int32);
            writer.WriteInt32(2, (Int32)message.BattleCharacterPref, ProtoFieldEncoding.Int32);
            // Count is unsigned but uses the Int32 encoding, and the reader decodes it with
            // ToUInt32 under that same encoding, so both sides must change together.
            writer.WriteUInt32(3, message.Count, ProtoFieldEncoding.Int32);
            writer.WriteFloat(4, message.WinRate);
            return writer.ToBytesBuffer();
        }
        /// <summary>
        /// Untyped entry point: a non-AIPlayer argument fails the cast with InvalidCastException,
        /// while null passes the cast and then hits the ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer message)
        {
            return Serialize_Static(message);
        }
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer)message);
        }
        /// <summary>
        /// Deserializes the fields from a stream.
        /// </summary>
        /// <remarks>
        /// This method is used when we need to deserialize message from a stream.
        /// </remarks>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer message, ProtoReader reader)
        {
            // Each flag is set only when its own tag is read, so presence is tracked apart from
            // the value, and a field sent with a default value such as 0 still counts as present.
            bool hasRequiredBattleTeamPref = false;
            bool hasRequiredBattleCharacterPref = false;
            bool hasRequiredCount = false;
            bool hasRequiredWinRate = false;
            // Tags the switch does not list are skipped without error, and a tag seen twice is
            // assigned twice, so its last occurrence wins.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        message.BattleTeamPref = (Brivabex.Protocol.Battle.BattleTeamId)fieldReader.ToInt32(ProtoFieldEncoding.Int32);
                        hasRequiredBattleTeamPref = true;
                        break;
                    }
                    case 2:
                    {
                        message.BattleCharacterPref = (Brivabex.Protocol.Characters.CharacterRole)fieldReader.ToInt32(ProtoFieldEncoding.Int32);
                        hasRequiredBattleCharacterPref = true;
                        break;
                    }
                    case 3:
                    {
                        message.Count = fieldReader.ToUInt32(ProtoFieldEncoding.Int32);
                        hasRequiredCount = true;
                        break;
                    }
                    case 4:
                    {
                        message.WinRate = fieldReader.ToFloat();
                        hasRequiredWinRate = true;
                        break;
                    }
                }
            }
            // The checks run in tag order and throw on the first gap. A buffer missing tags 2 and
            // 4 reports only BattleCharacterPref, and by then the message already holds every
            // field that was read.
            if (!hasRequiredBattleTeamPref)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer), 1, "BattleTeamPref");
            }
            if (!hasRequiredBattleCharacterPref)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer), 2, "BattleCharacterPref");
            }
            if (!hasRequiredCount)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer), 3, "Count");
            }
            if (!hasRequiredWinRate)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer), 4, "WinRate");
            }
        }
        /// <summary>
        /// <see cref = "Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer" />
        /// </summary>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // An empty input cannot hold any field, so it gets the same missing tag 1 error the
            // field loop would raise. This runs before the range checks, so a null buffer never
            // reaches them.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer), 1, "BattleTeamPref");
            }
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // The range must end inside the buffer. With a 10-byte buffer, start 4 and length 6
            // pass because 4 + 6 = 10, while length 7 gives 11 and throws for "length".
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer();
            // Deserialize fields.
            var reader = new ProtoReader(buffer, start, length);
            // The new message is filled in place and returned only if all four tags were found;
            // otherwise the exception propagates and the caller never receives the object.
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.BattleRoomSnapshot.AIPlayer Deserialize(Byte[] buffer)
        {
            // A null buffer is passed on as (null, 0, 0), so it fails with the tag 1 missing-field
            // error, as an empty array does, rather than failing on buffer.Length.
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
        /// <summary>
        /// Same null handling as the typed Deserialize(Byte[]), with the message returned as
        /// Object.
        /// </summary>
        Object IProtoSerializer.Deserialize(Byte[] buffer)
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
