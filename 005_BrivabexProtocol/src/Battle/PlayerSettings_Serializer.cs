/*
 * Converts PlayerSettings messages to and from ProtoSharp tagged-field bytes, using tags 1 to 10.
 * Every Serialize overload, typed or object-based, forwards to Serialize_Static. Nested Character
 * and RunePage entries are encoded by their own serializers and embedded as byte fields. On the
 * reading side, the Deserialize overloads go through Deserialize_Static, which checks the slice,
 * creates a fresh PlayerSettings and passes it with a ProtoReader to DeserializeFields_Static.
 * That method fills the message as tags arrive, then rejects it if any required scalar tag never
 * appeared.
 */
namespace Brivabex.Protocol.Battle
{
    using System;
    using System.Linq;
    using ProtoSharp;

    public class PlayerSettings_Serializer : global::ProtoSharp.IProtoSerializer<PlayerSettings>, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need an IProtoSerializer object; the class keeps no
        /// per-call state, so one instance serves all calls.
        /// </summary>
        public static readonly PlayerSettings_Serializer Instance = new PlayerSettings_Serializer();

        public static readonly Guid MetaId_Static = new Guid("91e5ba36-22e5-38d8-8b9e-89641d777a4c");
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public static readonly byte[] MetaData_Static = null;
        /// <summary>
        /// The interface properties only return the static fields, which hold null here for
        /// MetaData and ReferenceMetaProviders.
        /// </summary>
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// Writes tags in order 1 to 10 and returns the writer's buffer. A null required string at
        /// tag 2, 5 or 7 throws partway through, but the writer is local and is dropped, so the
        /// caller never gets partial bytes.
        /// </summary>
        public static byte[] Serialize_Static(PlayerSettings message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // UserId uses the fixed little-endian encoding, not VarInt, and tag 1 must be read
            // with the same encoding for the value to decode.
            writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.LittleEndian);
            if (message.UserDisplayName == null)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 2, "UserDisplayName");
            writer.WriteString(2, message.UserDisplayName, ProtoFieldEncoding.LengthDelimited);
            writer.WriteUInt32(3, message.Level, ProtoFieldEncoding.VarInt);
            // A null list and an empty list both write no tag 4, and both read back as an empty
            // array, so a null list comes back as an empty array.
            if (message.AvailableCharacters != null)
                foreach (var item in message.AvailableCharacters)
                {
                    if (item == null)
                        throw new ProtoNullValueException();
                    // Each character becomes one tag 4 entry holding its own serialized bytes; the
                    // repeated tag forms the list, and the reader appends in arrival order.
                    writer.WriteBytes(4, PlayerSettings_Character_Serializer.Serialize_Static(item));
                }
            if (message.DefaultCharacterTemplateId == null)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 5, "DefaultCharacterTemplateId");
            writer.WriteString(5, message.DefaultCharacterTemplateId, ProtoFieldEncoding.LengthDelimited);
            writer.WriteBool(6, message.IsAI);
            if (message.AIAgentTemplateId == null)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 7, "AIAgentTemplateId");
            writer.WriteString(7, message.AIAgentTemplateId, ProtoFieldEncoding.LengthDelimited);
            // The enum is written as its Int32 value, and the reader casts the number straight
            // back, so numeric values without a named member also round-trip.
            writer.WriteInt32(8, (System.Int32)message.TeamId, ProtoFieldEncoding.VarInt);
            if (message.RunePages != null)
                foreach (var item in message.RunePages)
                {
                    if (item == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(9, PlayerSettings_RunePage_Serializer.Serialize_Static(item));
                }
            writer.WriteUInt32(10, message.DefaultRunePageIndex, ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// A value of another type fails the cast with InvalidCastException; null casts to null and
        /// then hits the ArgumentNullException check.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((PlayerSettings)message);
        }

        public byte[] Serialize(PlayerSettings message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((PlayerSettings)message);
        }

        /// <summary>
        /// Tags outside the switch are skipped, and a scalar tag that appears twice keeps the last
        /// value. Repeated tags 4 and 9 collect into local lists. The hasRead flags are checked
        /// only after the loop, so the order of fields on the wire does not matter.
        /// </summary>
        public static void DeserializeFields_Static(PlayerSettings message, ProtoReader reader)
        {
            bool hasReadUserId = false;
            bool hasReadUserDisplayName = false;
            bool hasReadLevel = false;
            System.Collections.Generic.ICollection<PlayerSettings.Character> readAvailableCharacters = new System.Collections.Generic.List<PlayerSettings.Character>();
            bool hasReadDefaultCharacterTemplateId = false;
            bool hasReadIsAI = false;
            bool hasReadAIAgentTemplateId = false;
            bool hasReadTeamId = false;
            System.Collections.Generic.ICollection<PlayerSettings.RunePage> readRunePages = new System.Collections.Generic.List<PlayerSettings.RunePage>();
            bool hasReadDefaultRunePageIndex = false;
            foreach (var fieldReader in reader)
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.LittleEndian);
                        hasReadUserId = true;
                        break;
                    }
                    case 2:
                    {
                        message.UserDisplayName = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        hasReadUserDisplayName = true;
                        break;
                    }
                    case 3:
                    {
                        message.Level = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadLevel = true;
                        break;
                    }
                    case 4:
                        {
                            // The reference gives a range inside the outer buffer, and the nested
                            // character is decoded from that Buffer, Start and Length.
                            var refer = fieldReader.ToBytesRef();
                            readAvailableCharacters.Add(PlayerSettings_Character_Serializer.Deserialize_Static(refer.Buffer, refer.Start, refer.Length));
                            break;
                        }
                    case 5:
                    {
                        message.DefaultCharacterTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        hasReadDefaultCharacterTemplateId = true;
                        break;
                    }
                    case 6:
                    {
                        message.IsAI = fieldReader.ToBool();
                        hasReadIsAI = true;
                        break;
                    }
                    case 7:
                    {
                        message.AIAgentTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        hasReadAIAgentTemplateId = true;
                        break;
                    }
                    case 8:
                    {
                        message.TeamId = (BattleTeamId)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);
                        hasReadTeamId = true;
                        break;
                    }
                    case 9:
                        {
                            var refer = fieldReader.ToBytesRef();
                            readRunePages.Add(PlayerSettings_RunePage_Serializer.Deserialize_Static(refer.Buffer, refer.Start, refer.Length));
                            break;
                        }
                    case 10:
                    {
                        message.DefaultRunePageIndex = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadDefaultRunePageIndex = true;
                        break;
                    }
                }

            // Checks run in tag order, so the exception names the lowest missing tag; for example,
            // input holding only tags 1 and 3 reports tag 2, UserDisplayName.
            if (!hasReadUserId)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 1, "UserId");
            if (!hasReadUserDisplayName)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 2, "UserDisplayName");
            if (!hasReadLevel)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 3, "Level");
            // This is set between the checks, so if a check above throws, the property is never
            // assigned. When no tag 4 was read it becomes an empty array, not null.
            message.AvailableCharacters = readAvailableCharacters.ToArray();
            if (!hasReadDefaultCharacterTemplateId)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 5, "DefaultCharacterTemplateId");
            if (!hasReadIsAI)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 6, "IsAI");
            if (!hasReadAIAgentTemplateId)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 7, "AIAgentTemplateId");
            if (!hasReadTeamId)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 8, "TeamId");
            message.RunePages = readRunePages.ToArray();
            if (!hasReadDefaultRunePageIndex)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 10, "DefaultRunePageIndex");
        }

        /// <summary>
        /// An empty slice counts as a message with no fields and is reported as missing tag 1,
        /// UserId, not as an argument error.
        /// </summary>
        public static PlayerSettings Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings), 1, "UserId");

            // For a 10-byte buffer, start 4 with length 6 passes because 4 + 6 = 10; length 7
            // gives 11 and throws for length. Start 10 fails here before the length is checked.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            var result = new PlayerSettings();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public PlayerSettings Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public PlayerSettings Deserialize(byte[] buffer)
        {
            // A null buffer is sent on with length 0, so it throws the same missing UserId
            // exception as an empty buffer.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
