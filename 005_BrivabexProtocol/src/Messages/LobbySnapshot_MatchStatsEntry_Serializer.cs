/*
 * Reads and writes a LobbySnapshot.MatchStatsEntry: a gameplay mode, a room size, a character role
 * and two counters. Serialize_Static emits tags 1 to 5 in order, and Deserialize_Static checks the
 * range, makes an empty entry and has DeserializeFields_Static fill it, which throws if any of the
 * five tags is absent. The gameplay and room-size enums go through Byte on both sides, while the
 * character role goes through Int32. Every other public or explicit-interface member delegates to
 * these methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref = "Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry" />.
    /// </summary>
    public class LobbySnapshot_MatchStatsEntry_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry>, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; the serializer stores nothing per instance, so this one object can be
        /// reused instead of creating new ones.
        /// </summary>
        public static readonly LobbySnapshot_MatchStatsEntry_Serializer Instance = new LobbySnapshot_MatchStatsEntry_Serializer();
        /// <summary>
        /// Identifier exposed by MetaId. MetaData and ReferenceMetaProviders return the null values
        /// declared here.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("259e2f57-9f20-3f27-ad75-13e127d2cb7d");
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry message)
        {
            // Throws ArgumentNullException for a null entry before creating the writer.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // BattleGameplay and BattleRoomSize are narrowed to Byte and then written as Int32, so
            // their wire value is always between 0 and 255.
            writer.WriteInt32(1, (Byte)message.BattleGameplay, ProtoFieldEncoding.Int32);
            writer.WriteInt32(2, (Byte)message.BattleRoomSize, ProtoFieldEncoding.Int32);
            // CharacterRole goes through Int32 without the Byte step, the same way the AIPlayer
            // serializer writes it.
            writer.WriteInt32(3, (Int32)message.CharacterRole, ProtoFieldEncoding.Int32);
            // WinCount and TotalCount are unsigned and use the Int32 encoding. This method does
            // not check any relation between the two, such as WinCount not exceeding TotalCount.
            writer.WriteUInt32(4, message.WinCount, ProtoFieldEncoding.Int32);
            writer.WriteUInt32(5, message.TotalCount, ProtoFieldEncoding.Int32);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(Object message)
        {
            // The cast rejects a non-MatchStatsEntry with InvalidCastException; null reaches
            // Serialize_Static and is rejected there.
            return Serialize_Static((global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry message)
        {
            return Serialize_Static(message);
        }
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry)message);
        }
        /// <summary>
        /// Deserializes the fields from a stream.
        /// </summary>
        /// <remarks>
        /// This method is used when we need to deserialize message from a stream.
        /// </remarks>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry message, ProtoReader reader)
        {
            // Five presence flags, one per required tag, set only when that tag is decoded, so a
            // count of 0 or a first enum value still counts as present.
            bool hasRequiredBattleGameplay = false;
            bool hasRequiredBattleRoomSize = false;
            bool hasRequiredCharacterRole = false;
            bool hasRequiredWinCount = false;
            bool hasRequiredTotalCount = false;
            // Tags outside 1 to 5 are ignored, and a tag seen more than once keeps only its last
            // value.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        // The decoded Int32 is cut to Byte before the enum cast. In C#'s default
                        // unchecked context only the low 8 bits survive, so a received 300 becomes
                        // 44 (300 - 256).
                        message.BattleGameplay = (Brivabex.Protocol.Battle.BattleGameplay)(Byte)fieldReader.ToInt32(ProtoFieldEncoding.Int32);
                        hasRequiredBattleGameplay = true;
                        break;
                    }
                    case 2:
                    {
                        message.BattleRoomSize = (Brivabex.Protocol.Battle.BattleRoomSize)(Byte)fieldReader.ToInt32(ProtoFieldEncoding.Int32);
                        hasRequiredBattleRoomSize = true;
                        break;
                    }
                    case 3:
                    {
                        // CharacterRole keeps the full Int32 without the Byte step, matching how
                        // Serialize_Static wrote it.
                        message.CharacterRole = (Brivabex.Protocol.Characters.CharacterRole)fieldReader.ToInt32(ProtoFieldEncoding.Int32);
                        hasRequiredCharacterRole = true;
                        break;
                    }
                    case 4:
                    {
                        // Counters are read back with ToUInt32 under the Int32 encoding, matching
                        // the write side.
                        message.WinCount = fieldReader.ToUInt32(ProtoFieldEncoding.Int32);
                        hasRequiredWinCount = true;
                        break;
                    }
                    case 5:
                    {
                        message.TotalCount = fieldReader.ToUInt32(ProtoFieldEncoding.Int32);
                        hasRequiredTotalCount = true;
                        break;
                    }
                }
            }
            // Missing tags are reported in order 1 to 5, and only the first one found is thrown.
            // If tags 3 and 5 are absent, the error names CharacterRole.
            if (!hasRequiredBattleGameplay)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry), 1, "BattleGameplay");
            }
            if (!hasRequiredBattleRoomSize)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry), 2, "BattleRoomSize");
            }
            if (!hasRequiredCharacterRole)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry), 3, "CharacterRole");
            }
            if (!hasRequiredWinCount)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry), 4, "WinCount");
            }
            if (!hasRequiredTotalCount)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry), 5, "TotalCount");
            }
        }
        /// <summary>
        /// <see cref = "Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry" />
        /// </summary>
        /// <exception cref = "ProtoSharp.ProtoException">Some required fields are missing.</exception>
        public static global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // An empty range carries no tags, so it is reported as missing BattleGameplay, tag 1,
            // which is what the field loop would report.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry), 1, "BattleGameplay");
            }
            // start has to index an existing byte; on a 6-byte buffer, start 6 throws for "start".
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // start + length may reach buffer.Length but not exceed it: start 2 with length 4 on 6
            // bytes passes, and length 5 throws for "length".
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message = new global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry();
            // Deserialize fields.
            var reader = new ProtoReader(buffer, start, length);
            // The entry is returned only if all five tags were present; otherwise the
            // missing-field exception propagates.
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.LobbySnapshot.MatchStatsEntry Deserialize(Byte[] buffer)
        {
            // Null becomes (null, 0, 0) so that it produces the missing BattleGameplay error
            // instead of failing on buffer.Length.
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
                // Same null handling as the typed single-argument Deserialize.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
