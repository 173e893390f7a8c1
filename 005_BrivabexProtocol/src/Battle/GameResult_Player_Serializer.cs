/*
 * Converts a GameResult.Player to and from a byte buffer. Field 1 is an unsigned 64-bit UserId in
 * fixed encoding. Fields 2 to 18 hold a bool, two enums written as varint integers, two UTF-8
 * strings and a run of unsigned 32-bit values. Field 19 is an optional rune page nested through
 * PlayerSettings_RunePage_Serializer. Serialize_Static writes every field except 19
 * unconditionally, and DeserializeFields_Static requires each of 1 to 18 back, so both sides must
 * agree on field numbers and encodings. The static, instance and interface entry points all
 * forward to Serialize_Static or Deserialize_Static.
 */
#pragma warning disable 1591

namespace Brivabex.Protocol.Battle
{
    using System;
    using Brivabex.Protocol;
    using Brivabex.Protocol.Characters;
    using ProtoSharp;
    using ProtoSharp.Extensions;
    using ProtoSharp.Inspection;

    public class GameResult_Player_Serializer :
        ProtoSharp.IProtoSerializer<GameResult.Player>, ProtoSharp.IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// One shared instance; the class has no instance state.
        /// </summary>
        public static readonly GameResult_Player_Serializer Instance =
            new GameResult_Player_Serializer();

        /// <summary>
        /// Identifier returned by MetaId. The metadata bytes and the reference provider list are
        /// both null for this type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("ffecbda4-cec6-35af-8d1f-14cb3b857a04");
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Only the two strings are null-checked, and UsedRunePage is skipped when null. A null
        /// CharacterTemplateId throws after fields 1 to 5 have been written, but the exception
        /// means no buffer is returned.
        /// </summary>
        public static byte[] Serialize_Static(GameResult.Player message)
        {
            if (message == null) throw new ArgumentNullException("message");
            var __writer = new ProtoWriter();
            // Field 1 is the only one written with the fixed encoding; every other integer in this
            // method is a varint.
            __writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.Fixed);
            __writer.WriteBool(2, message.IsAI);
            // Enums are cast to int and written as varints, and the reader turns each int back
            // with Enum.ToObject.
            __writer.WriteInt32(3, (int)message.TeamId, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(4, message.PlayerScore, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(5, message.TeamScore, ProtoFieldEncoding.Varint);

            // The string fields are null-checked before writing. A null value reports the same
            // field number and name that the reader uses when that field is missing.
            if (message.CharacterTemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 6, @"CharacterTemplateId");
            __writer.WriteString(6, message.CharacterTemplateId, ProtoFieldEncoding.Utf8);
            __writer.WriteInt32(7, (int)message.CharacterRole, ProtoFieldEncoding.Varint);

            if (message.CharacterSkinTemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 8, @"CharacterSkinTemplateId");
            __writer.WriteString(8, message.CharacterSkinTemplateId, ProtoFieldEncoding.Utf8);
            __writer.WriteUInt32(9, message.KillCount, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(10, message.CheeseTransportCount, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(11, message.EatCheeseCount, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(12, message.EatEnergyPotionCount, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(13, message.PickEnergyPotionCount, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(14, message.AttackTreasureCount, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(15, message.SupplyTreasureCount, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(16, message.DeathCount, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(17, message.TransportEnergyPotionCount, ProtoFieldEncoding.Varint);
            __writer.WriteUInt32(18, message.RunePageIndex, ProtoFieldEncoding.Varint);
            // UsedRunePage is the only optional field. When it is null, field 19 is left out and
            // the reader leaves the property untouched.
            if (message.UsedRunePage != null)
            {
                __writer.WriteBytes(19, global::Brivabex.Protocol.Battle.PlayerSettings_RunePage_Serializer.Serialize_Static(message.UsedRunePage));
            }

            return __writer.ToBytesBuffer();
        }

        /// <summary>
        /// Untyped static entry point; it casts and forwards to Serialize_Static, so it raises the
        /// same null and type errors.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((GameResult.Player)message);
        }

        public byte[] Serialize(GameResult.Player message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// A null object casts to a null GameResult.Player and is rejected with
        /// ArgumentNullException. An object of another type throws InvalidCastException at the
        /// cast.
        /// </summary>
        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((GameResult.Player)message);
        }

        /// <summary>
        /// Keeps one flag per required field, 1 to 18, set only when that tag is seen, because a
        /// zero counter or a false IsAI read back cannot otherwise be told from a field that never
        /// arrived. Unmatched tags are skipped, and a tag seen twice keeps its last value.
        /// </summary>
        public static void DeserializeFields_Static(GameResult.Player message, ProtoReader reader)
        {
            bool UserId__found = false;
            bool IsAI__found = false;
            bool TeamId__found = false;
            bool PlayerScore__found = false;
            bool TeamScore__found = false;
            bool CharacterTemplateId__found = false;
            bool CharacterRole__found = false;
            bool CharacterSkinTemplateId__found = false;
            bool KillCount__found = false;
            bool CheeseTransportCount__found = false;
            bool EatCheeseCount__found = false;
            bool EatEnergyPotionCount__found = false;
            bool PickEnergyPotionCount__found = false;
            bool AttackTreasureCount__found = false;
            bool SupplyTreasureCount__found = false;
            bool DeathCount__found = false;
            bool TransportEnergyPotionCount__found = false;
            bool RunePageIndex__found = false;
            
            foreach (var field in reader)
            {
                int tag = (int)field.Tag;
                switch(tag)
                {
                    case 1:
                        {
                            // Decoded with the fixed encoding to match how Serialize_Static wrote
                            // it.
                            message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed);
                            UserId__found = true;
                            break;
                        }
                    case 2:
                        {
                            message.IsAI = field.ToBool();
                            IsAI__found = true;
                            break;
                        }
                    case 3:
                        {
                            // Enum.ToObject accepts any integer, so a number with no matching
                            // BattleTeamId member, such as 99, is stored as that raw value rather
                            // than rejected.
                            message.TeamId = (global::Brivabex.Protocol.Battle.BattleTeamId)Enum.ToObject(typeof(global::Brivabex.Protocol.Battle.BattleTeamId), field.ToInt32(ProtoFieldEncoding.Varint));
                            TeamId__found = true;
                            break;
                        }
                    case 4:
                        {
                            message.PlayerScore = field.ToUInt32(ProtoFieldEncoding.Varint);
                            PlayerScore__found = true;
                            break;
                        }
                    case 5:
                        {
                            message.TeamScore = field.ToUInt32(ProtoFieldEncoding.Varint);
                            TeamScore__found = true;
                            break;
                        }
                    case 6:
                        {
                            // Decoded as UTF-8, matching the encoding passed to WriteString for
                            // fields 6 and 8.
                            message.CharacterTemplateId = field.ToString(ProtoFieldEncoding.Utf8);
                            CharacterTemplateId__found = true;
                            break;
                        }
                    case 7:
                        {
                            // Same conversion as TeamId, so an undefined CharacterRole number is
                            // kept as is.
                            message.CharacterRole = (global::Brivabex.Protocol.Characters.CharacterRole)Enum.ToObject(typeof(global::Brivabex.Protocol.Characters.CharacterRole), field.ToInt32(ProtoFieldEncoding.Varint));
                            CharacterRole__found = true;
                            break;
                        }
                    case 8:
                        {
                            message.CharacterSkinTemplateId = field.ToString(ProtoFieldEncoding.Utf8);
                            CharacterSkinTemplateId__found = true;
                            break;
                        }
                    // Fields 9 to 18 all follow this pattern: decode a varint UInt32, store it,
                    // and set the matching flag.
                    case 9:
                        {
                            message.KillCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                            KillCount__found = true;
                            break;
                        }
                    case 10:
                        {
                            message.CheeseTransportCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                            CheeseTransportCount__found = true;
                            break;
                        }
                    case 11:
                        {
                            message.EatCheeseCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                            EatCheeseCount__found = true;
                            break;
                        }
                    case 12:
                        {
                            message.EatEnergyPotionCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                            EatEnergyPotionCount__found = true;
                            break;
                        }
                    case 13:
                        {
                            message.PickEnergyPotionCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                            PickEnergyPotionCount__found = true;
                            break;
                        }
                    case 14:
                        {
                            message.AttackTreasureCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                            AttackTreasureCount__found = true;
                            break;
                        }
                    case 15:
                        {
                            message.SupplyTreasureCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                            SupplyTreasureCount__found = true;
                            break;
                        }
                    case 16:
                        {
                            message.DeathCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                            DeathCount__found = true;
                            break;
                        }
                    case 17:
                        {
                            message.TransportEnergyPotionCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                            TransportEnergyPotionCount__found = true;
                            break;
                        }
                    case 18:
                        {
                            message.RunePageIndex = field.ToUInt32(ProtoFieldEncoding.Varint);
                            RunePageIndex__found = true;
                            break;
                        }
                    // The nested rune page is decoded from the Buffer, Start and Length given by
                    // ToBytesRef. No flag is kept because the field is optional.
                    case 19:
                        {
                            var __value = field.ToBytesRef();
                            message.UsedRunePage = global::Brivabex.Protocol.Battle.PlayerSettings_RunePage_Serializer.Deserialize_Static(__value.Buffer, __value.Start, __value.Length);
                            break;
                        }
                }
            }
            
            // Checks run in field-number order, so only the lowest missing field is reported. For
            // instance, input holding everything except fields 4 and 9 throws for PlayerScore (4).
            // UsedRunePage is never checked.
            if (!UserId__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 1, @"UserId");
            if (!IsAI__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 2, @"IsAI");
            if (!TeamId__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 3, @"TeamId");
            if (!PlayerScore__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 4, @"PlayerScore");
            if (!TeamScore__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 5, @"TeamScore");
            if (!CharacterTemplateId__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 6, @"CharacterTemplateId");
            if (!CharacterRole__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 7, @"CharacterRole");
            if (!CharacterSkinTemplateId__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 8, @"CharacterSkinTemplateId");
            if (!KillCount__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 9, @"KillCount");
            if (!CheeseTransportCount__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 10, @"CheeseTransportCount");
            if (!EatCheeseCount__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 11, @"EatCheeseCount");
            if (!EatEnergyPotionCount__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 12, @"EatEnergyPotionCount");
            if (!PickEnergyPotionCount__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 13, @"PickEnergyPotionCount");
            if (!AttackTreasureCount__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 14, @"AttackTreasureCount");
            if (!SupplyTreasureCount__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 15, @"SupplyTreasureCount");
            if (!DeathCount__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 16, @"DeathCount");
            if (!TransportEnergyPotionCount__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 17, @"TransportEnergyPotionCount");
            if (!RunePageIndex__found) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 18, @"RunePageIndex");
        }

        /// <summary>
        /// A null or empty buffer, or a zero length, is reported as a missing UserId (field 1),
        /// since no required field can be present. Otherwise start must be a valid index and start
        /// + length must not pass the end. For a 20-byte buffer, start 5 with length 15 passes,
        /// while length 16 throws for length.
        /// </summary>
        public static GameResult.Player Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(GameResult.Player), 1, @"UserId");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new GameResult.Player();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        /// <summary>
        /// Untyped static counterpart of Deserialize_Static; when no exception is thrown, the
        /// returned object is a GameResult.Player.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public GameResult.Player Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is passed on as (null, 0, 0), so it fails with the same missing-UserId error as an
        /// empty array.
        /// </summary>
        public GameResult.Player Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Same null handling as the typed Deserialize(byte[]), with the result returned as object.
        /// </summary>
        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
