// Serializers for types that existing serializers call by name, written in the style of the
// generated ones.
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.LobbyTeams;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol;
using Dvm;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for AppleInfo. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class AppleInfo_Serializer : IProtoSerializer<AppleInfo>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Stateless singleton; the instance members forward to the static methods, so holding
        /// Instance or calling the statics gives identical results and exceptions.
        /// </summary>
        public static readonly AppleInfo_Serializer Instance = new AppleInfo_Serializer();
        /// <summary>
        /// Fixed identifier returned by MetaId; it is the only metadata this serializer supplies,
        /// since MetaData_Static and ReferenceMetaProviders_Static are null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("4b0bd4ce-cc85-9084-01ea-03c407278b52");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Required numeric fields 1, 3, 5, 6 and 7 are always written; the four string fields 2,
        /// 4, 8 and 9 are optional and written only when non-null, so a null string is left out
        /// instead of failing, while an empty string is still written.
        /// </summary>
        public static byte[] Serialize_Static(AppleInfo message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // Attribution, CampaignId and AdgroupId are written with ZigZag and read back with
            // ZigZag in cases 1, 3 and 7; the two sides must name the same encoding for each tag.
            writer.WriteInt32(1, message.Attribution, ProtoFieldEncoding.ZigZag);
            if (message.OrgName != null)
                writer.WriteString(2, message.OrgName, ProtoFieldEncoding.LengthDelimited);
            writer.WriteInt32(3, message.CampaignId, ProtoFieldEncoding.ZigZag);
            if (message.CampaignName != null)
                writer.WriteString(4, message.CampaignName, ProtoFieldEncoding.LengthDelimited);
            // The two dates are signed 64-bit values written with Fixed64 and read back with
            // ToInt64 and Fixed64.
            writer.WriteInt64(5, message.ConversionDate, ProtoFieldEncoding.Fixed64);
            writer.WriteInt64(6, message.ClickDate, ProtoFieldEncoding.Fixed64);
            writer.WriteInt32(7, message.AdgroupId, ProtoFieldEncoding.ZigZag);
            if (message.AdgroupName != null)
                writer.WriteString(8, message.AdgroupName, ProtoFieldEncoding.LengthDelimited);
            if (message.KeyWord != null)
                writer.WriteString(9, message.KeyWord, ProtoFieldEncoding.LengthDelimited);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// The cast runs first: a wrong type throws InvalidCastException, and null reaches the
        /// ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((AppleInfo)message);
        }

        public byte[] Serialize(AppleInfo message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((AppleInfo)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(AppleInfo message, ProtoReader reader)
        {
            // One flag per required field; the four optional strings have none because their
            // absence is not an error.
            bool has_Attribution = false;
            bool has_CampaignId = false;
            bool has_ConversionDate = false;
            bool has_ClickDate = false;
            bool has_AdgroupId = false;
            // Fields are assigned on message as they are decoded, so when a required check later
            // throws, Deserialize_Static never returns the half-filled instance.
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.Attribution = field.ToInt32(ProtoFieldEncoding.ZigZag);
                        has_Attribution = true;
                        break;
                    }
                    case 2:
                    {
                        // An absent tag 2 leaves OrgName as the new AppleInfo left it; nothing in
                        // this method assigns null.
                        message.OrgName = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        break;
                    }
                    case 3:
                    {
                        message.CampaignId = field.ToInt32(ProtoFieldEncoding.ZigZag);
                        has_CampaignId = true;
                        break;
                    }
                    case 4:
                    {
                        message.CampaignName = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        break;
                    }
                    case 5:
                    {
                        message.ConversionDate = field.ToInt64(ProtoFieldEncoding.Fixed64);
                        has_ConversionDate = true;
                        break;
                    }
                    case 6:
                    {
                        message.ClickDate = field.ToInt64(ProtoFieldEncoding.Fixed64);
                        has_ClickDate = true;
                        break;
                    }
                    case 7:
                    {
                        message.AdgroupId = field.ToInt32(ProtoFieldEncoding.ZigZag);
                        has_AdgroupId = true;
                        break;
                    }
                    case 8:
                    {
                        message.AdgroupName = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        break;
                    }
                    case 9:
                    {
                        message.KeyWord = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        break;
                    }
                }
            }
            // The checks run in tag order and stop at the first failure, so a payload holding only
            // tag 1 reports CampaignId (3), not the later missing fields.
            if (!has_Attribution) throw new ProtoMissingRequiredFieldException(typeof(AppleInfo), 1, "Attribution");
            if (!has_CampaignId) throw new ProtoMissingRequiredFieldException(typeof(AppleInfo), 3, "CampaignId");
            if (!has_ConversionDate) throw new ProtoMissingRequiredFieldException(typeof(AppleInfo), 5, "ConversionDate");
            if (!has_ClickDate) throw new ProtoMissingRequiredFieldException(typeof(AppleInfo), 6, "ClickDate");
            if (!has_AdgroupId) throw new ProtoMissingRequiredFieldException(typeof(AppleInfo), 7, "AdgroupId");
        }

        public static AppleInfo Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(AppleInfo), 1, "Attribution");
            // start must be inside the buffer and start + length must not pass its end; with a
            // 20-byte buffer, start 5 and length 15 pass, while length 16 throws for length.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new AppleInfo();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Typed instance entry point for a slice of a larger buffer; same checks and exceptions as
        /// Deserialize_Static.
        /// </summary>
        public AppleInfo Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public AppleInfo Deserialize(byte[] buffer)
        {
            // Null is sent to Deserialize_Static with a zero length, so it fails as a missing
            // Attribution, the same error an empty array gives.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Calls the typed single-argument overload, so null handling matches it.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// Serializer for BattleRoomSnapshot.HumanPlayer. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class BattleRoomSnapshot_HumanPlayer_Serializer : IProtoSerializer<BattleRoomSnapshot.HumanPlayer>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Serializer for the nested BattleRoomSnapshot.HumanPlayer type; all five of its fields
        /// are required and value-typed, so serialization never skips or rejects a field.
        /// </summary>
        public static readonly BattleRoomSnapshot_HumanPlayer_Serializer Instance = new BattleRoomSnapshot_HumanPlayer_Serializer();
        public static readonly Guid MetaId_Static = new Guid("6d43710a-4d74-9f46-128a-040a17931b43");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes every field unconditionally: the two ids as Fixed64, the two enum preferences as
        /// their int values with Varint, and WinRate as a float; only a null message can make it
        /// throw.
        /// </summary>
        public static byte[] Serialize_Static(BattleRoomSnapshot.HumanPlayer message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.Fixed64);
            writer.WriteUInt64(2, message.ApplicationId, ProtoFieldEncoding.Fixed64);
            // Enum values are cast to int for the wire; cases 3 and 4 cast the decoded int back to
            // BattleTeamId and CharacterRole.
            writer.WriteInt32(3, (int)message.BattleTeamPref, ProtoFieldEncoding.Varint);
            writer.WriteInt32(4, (int)message.BattleCharacterPref, ProtoFieldEncoding.Varint);
            // WriteFloat takes no encoding argument, and ToFloat in case 5 takes none either.
            writer.WriteFloat(5, message.WinRate);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BattleRoomSnapshot.HumanPlayer)message);
        }

        /// <summary>
        /// Typed instance entry point; same result and exceptions as Serialize_Static.
        /// </summary>
        public byte[] Serialize(BattleRoomSnapshot.HumanPlayer message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit interface member for callers typed as IProtoSerializer; the cast rejects
        /// objects of other types with InvalidCastException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattleRoomSnapshot.HumanPlayer)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(BattleRoomSnapshot.HumanPlayer message, ProtoReader reader)
        {
            // Since every field is required, a payload missing even one tag throws after the loop,
            // even though the other fields were already assigned.
            bool has_UserId = false;
            bool has_ApplicationId = false;
            bool has_BattleTeamPref = false;
            bool has_BattleCharacterPref = false;
            bool has_WinRate = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        has_UserId = true;
                        break;
                    }
                    case 2:
                    {
                        message.ApplicationId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        has_ApplicationId = true;
                        break;
                    }
                    case 3:
                    {
                        // Casting an int to an enum does not check the value, so a number with no
                        // matching BattleTeamId member is stored as is.
                        message.BattleTeamPref = (BattleTeamId)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_BattleTeamPref = true;
                        break;
                    }
                    case 4:
                    {
                        // Same unchecked cast: an unknown CharacterRole number is kept rather than
                        // rejected.
                        message.BattleCharacterPref = (Characters.CharacterRole)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_BattleCharacterPref = true;
                        break;
                    }
                    case 5:
                    {
                        message.WinRate = field.ToFloat();
                        has_WinRate = true;
                        break;
                    }
                }
            }
            // Reported in tag order, so a payload carrying only UserId fails on ApplicationId (2).
            if (!has_UserId) throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot.HumanPlayer), 1, "UserId");
            if (!has_ApplicationId) throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot.HumanPlayer), 2, "ApplicationId");
            if (!has_BattleTeamPref) throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot.HumanPlayer), 3, "BattleTeamPref");
            if (!has_BattleCharacterPref) throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot.HumanPlayer), 4, "BattleCharacterPref");
            if (!has_WinRate) throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot.HumanPlayer), 5, "WinRate");
        }

        public static BattleRoomSnapshot.HumanPlayer Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot.HumanPlayer), 1, "UserId");
            // Rejects a start at or past the end and a range that runs past the buffer; start 0
            // with length equal to buffer.Length always passes these checks.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new BattleRoomSnapshot.HumanPlayer();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleRoomSnapshot.HumanPlayer Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleRoomSnapshot.HumanPlayer Deserialize(byte[] buffer)
        {
            // A null buffer is treated like empty input and reported as a missing UserId.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Delegates to the typed overload above, so a null buffer gets the same missing-UserId
        /// exception.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// Serializer for ChatSender. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class ChatSender_Serializer : IProtoSerializer<ChatSender>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Serializer for a two-field message in which Type is required and UserId is an optional
        /// nullable value.
        /// </summary>
        public static readonly ChatSender_Serializer Instance = new ChatSender_Serializer();
        public static readonly Guid MetaId_Static = new Guid("85f8b011-c66a-da13-f264-39f9dcc9481f");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Type is always written; UserId goes out as tag 2 only when it has a value, so a sender
        /// without a user id produces a payload holding tag 1 alone.
        /// </summary>
        public static byte[] Serialize_Static(ChatSender message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The ChatSenderType value is sent as its int, e.g. System as 1.
            writer.WriteInt32(1, (int)message.Type, ProtoFieldEncoding.Varint);
            if (message.UserId.HasValue)
                writer.WriteUInt64(2, message.UserId.Value, ProtoFieldEncoding.Fixed64);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ChatSender)message);
        }

        public byte[] Serialize(ChatSender message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Casts before delegating, so a non-ChatSender argument throws InvalidCastException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ChatSender)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(ChatSender message, ProtoReader reader)
        {
            // UserId has no flag: a missing tag 2 is not an error and leaves the property as the
            // constructor left it.
            bool has_Type = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // The cast accepts any int, including numbers outside ChatSenderType's 0
                        // and 1.
                        message.Type = (Brivabex.Protocol.Messages.ChatSenderType)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_Type = true;
                        break;
                    }
                    case 2:
                    {
                        // Assigning the ulong to the nullable property gives it a value, so a
                        // present tag 2 round-trips with HasValue true.
                        message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        break;
                    }
                }
            }
            // Only Type is enforced, so a payload with just tag 2 throws here after UserId has
            // already been set.
            if (!has_Type) throw new ProtoMissingRequiredFieldException(typeof(ChatSender), 1, "Type");
        }

        public static ChatSender Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ChatSender), 1, "Type");
            // Bounds checks: start within [0, buffer.Length) and the range not past the end.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new ChatSender();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChatSender Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ChatSender Deserialize(byte[] buffer)
        {
            // Null becomes Deserialize_Static(null, 0, 0), which throws the missing-Type exception
            // before any range check.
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

    /// <summary>
    /// Serializer for DefaultCharacterUpdatedEvent. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class DefaultCharacterUpdatedEvent_Serializer : IProtoSerializer<DefaultCharacterUpdatedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Serializer for an event type whose inherited fields are written by Event_Serializer and
        /// nested under tag 127, beside its own fields 1 to 3.
        /// </summary>
        public static readonly DefaultCharacterUpdatedEvent_Serializer Instance = new DefaultCharacterUpdatedEvent_Serializer();
        public static readonly Guid MetaId_Static = new Guid("36995d6d-6f9a-052a-36aa-85530dfe20de");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes the inherited block first, then R and the two required template ids; a null
        /// CharacterTemplateId or SkinTemplateId throws ProtoMissingRequiredFieldException and no
        /// bytes are returned.
        /// </summary>
        public static byte[] Serialize_Static(DefaultCharacterUpdatedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // Event_Serializer.Serialize_Static is given this message as its base type and its
            // bytes are embedded as one block rather than merged, which is why reading needs the
            // separate case 127.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Varint);
            // Only null is rejected; an empty string passes and is written.
            if (message.CharacterTemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(DefaultCharacterUpdatedEvent), 2, "CharacterTemplateId");
            writer.WriteString(2, message.CharacterTemplateId, ProtoFieldEncoding.LengthDelimited);
            if (message.SkinTemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(DefaultCharacterUpdatedEvent), 3, "SkinTemplateId");
            writer.WriteString(3, message.SkinTemplateId, ProtoFieldEncoding.LengthDelimited);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((DefaultCharacterUpdatedEvent)message);
        }

        public byte[] Serialize(DefaultCharacterUpdatedEvent message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit interface form; the cast fails for any object that is not a
        /// DefaultCharacterUpdatedEvent.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((DefaultCharacterUpdatedEvent)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(DefaultCharacterUpdatedEvent message, ProtoReader reader)
        {
            // No flag tracks tag 127, so this method itself does not require the inherited block;
            // only tags 1 to 3 are enforced after the loop.
            bool has_R = false;
            bool has_CharacterTemplateId = false;
            bool has_SkinTemplateId = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // Result is the nested enum of this event type; the cast accepts any int.
                        message.R = (DefaultCharacterUpdatedEvent.Result)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_R = true;
                        break;
                    }
                    case 2:
                    {
                        // Tags 2 and 3 are read as length-delimited strings, the same encoding
                        // Serialize_Static uses for them.
                        message.CharacterTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        has_CharacterTemplateId = true;
                        break;
                    }
                    case 3:
                    {
                        message.SkinTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        has_SkinTemplateId = true;
                        break;
                    }
                    case 127:
                    {
                        // Tag 127 carries the inherited event fields; they are decoded straight
                        // into this same message object, so the base members are filled in place
                        // rather than in a separate instance.
                        var bytes = field.ToBytesRef();
                        // A zero-length block is skipped rather than passed to Event_Serializer.
                        if (bytes.Length > 0)
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    }
                }
            }
            // Reported in the order R, CharacterTemplateId, SkinTemplateId, so the lowest missing
            // tag is named.
            if (!has_R) throw new ProtoMissingRequiredFieldException(typeof(DefaultCharacterUpdatedEvent), 1, "R");
            if (!has_CharacterTemplateId) throw new ProtoMissingRequiredFieldException(typeof(DefaultCharacterUpdatedEvent), 2, "CharacterTemplateId");
            if (!has_SkinTemplateId) throw new ProtoMissingRequiredFieldException(typeof(DefaultCharacterUpdatedEvent), 3, "SkinTemplateId");
        }

        public static DefaultCharacterUpdatedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(DefaultCharacterUpdatedEvent), 1, "R");
            // Bounds rule as elsewhere: start inside the buffer and the range ending at or before
            // buffer.Length.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new DefaultCharacterUpdatedEvent();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public DefaultCharacterUpdatedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public DefaultCharacterUpdatedEvent Deserialize(byte[] buffer)
        {
            // Null and zero-length input both come out as a missing R.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Goes through the typed overload, so the null case matches it.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// Serializer for DefaultRunePageIndexUpdatedEvent. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class DefaultRunePageIndexUpdatedEvent_Serializer : IProtoSerializer<DefaultRunePageIndexUpdatedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Serializer for an event type with two value fields of its own plus the inherited event
        /// block under tag 127.
        /// </summary>
        public static readonly DefaultRunePageIndexUpdatedEvent_Serializer Instance = new DefaultRunePageIndexUpdatedEvent_Serializer();
        public static readonly Guid MetaId_Static = new Guid("bf8615a3-4dcd-0b9b-141a-dbc2a312c451");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Both own fields are value types, so unlike the template ids of
        /// DefaultCharacterUpdatedEvent they need no null check and are always written.
        /// </summary>
        public static byte[] Serialize_Static(DefaultRunePageIndexUpdatedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The inherited block is written first here, but the reader takes tags in any order,
            // so placement does not affect decoding.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Varint);
            // RunePageIndex is unsigned and written with Varint; case 2 reads it with ToUInt32 and
            // the same encoding.
            writer.WriteUInt32(2, message.RunePageIndex, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((DefaultRunePageIndexUpdatedEvent)message);
        }

        public byte[] Serialize(DefaultRunePageIndexUpdatedEvent message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit interface form; an object of another type fails the cast.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((DefaultRunePageIndexUpdatedEvent)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(DefaultRunePageIndexUpdatedEvent message, ProtoReader reader)
        {
            // Both own fields are required; tag 127 has no flag and so is not enforced by this
            // method.
            bool has_R = false;
            bool has_RunePageIndex = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // The decoded int is cast to DefaultRunePageIndexUpdatedEvent.Result
                        // without any range check.
                        message.R = (DefaultRunePageIndexUpdatedEvent.Result)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_R = true;
                        break;
                    }
                    case 2:
                    {
                        message.RunePageIndex = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_RunePageIndex = true;
                        break;
                    }
                    case 127:
                    {
                        // Fills the inherited members of this message from the nested block; a
                        // zero-length block is ignored, and a repeated block is decoded again over
                        // the same object.
                        var bytes = field.ToBytesRef();
                        if (bytes.Length > 0)
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    }
                }
            }
            // R is checked before RunePageIndex, so a payload missing both reports R.
            if (!has_R) throw new ProtoMissingRequiredFieldException(typeof(DefaultRunePageIndexUpdatedEvent), 1, "R");
            if (!has_RunePageIndex) throw new ProtoMissingRequiredFieldException(typeof(DefaultRunePageIndexUpdatedEvent), 2, "RunePageIndex");
        }

        public static DefaultRunePageIndexUpdatedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(DefaultRunePageIndexUpdatedEvent), 1, "R");
            // Rejects a negative start, a start at or beyond buffer.Length, a negative length, and
            // a range whose end passes the buffer.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new DefaultRunePageIndexUpdatedEvent();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public DefaultRunePageIndexUpdatedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public DefaultRunePageIndexUpdatedEvent Deserialize(byte[] buffer)
        {
            // A null buffer reports a missing R, like an empty one.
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

    /// <summary>
    /// Serializer for LobbyTeamStatusChangedEvent. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class LobbyTeamStatusChangedEvent_Serializer : IProtoSerializer<LobbyTeamStatusChangedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Serializer for an event holding a result, a nested LobbyTeamUid message and a removal
        /// flag, all required, plus the inherited block under tag 127.
        /// </summary>
        public static readonly LobbyTeamStatusChangedEvent_Serializer Instance = new LobbyTeamStatusChangedEvent_Serializer();
        public static readonly Guid MetaId_Static = new Guid("6613d4c6-a2b1-049c-b0e7-f31dfff96884");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes tag 127, then R, the nested LobbyTeamUid as a byte block and IsTeamRemoved; only
        /// LobbyTeamUid can be null, and a null there throws before any bytes are returned.
        /// </summary>
        public static byte[] Serialize_Static(LobbyTeamStatusChangedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Varint);
            if (message.LobbyTeamUid == null) throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamStatusChangedEvent), 2, "LobbyTeamUid");
            // The nested message is serialized by the generic ProtoSerializer<LobbyTeamUid> and
            // embedded whole under tag 2; case 2 decodes it from the matching slice.
            writer.WriteBytes(2, ProtoSerializer<LobbyTeamUid>.Serialize(message.LobbyTeamUid));
            // The bool is always written, so false still appears on the wire and satisfies the
            // required check when read back.
            writer.WriteBool(3, message.IsTeamRemoved);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casts the object first; another type fails with InvalidCastException and null is
        /// rejected by Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTeamStatusChangedEvent)message);
        }

        public byte[] Serialize(LobbyTeamStatusChangedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTeamStatusChangedEvent)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamStatusChangedEvent message, ProtoReader reader)
        {
            // Three flags for the three own fields; the inherited block under tag 127 is not
            // tracked.
            bool has_R = false;
            bool has_LobbyTeamUid = false;
            bool has_IsTeamRemoved = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.R = (LobbyTeamStatusChangedEvent.Result)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_R = true;
                        break;
                    }
                    case 2:
                    {
                        // The slice from ToBytesRef is decoded by ProtoSerializer<LobbyTeamUid>;
                        // an exception there propagates and has_LobbyTeamUid stays false.
                        var bytes = field.ToBytesRef();
                        message.LobbyTeamUid = ProtoSerializer<LobbyTeamUid>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_LobbyTeamUid = true;
                        break;
                    }
                    case 3:
                    {
                        // ToBool takes no encoding argument, matching WriteBool in
                        // Serialize_Static.
                        message.IsTeamRemoved = field.ToBool();
                        has_IsTeamRemoved = true;
                        break;
                    }
                    case 127:
                    {
                        // The inherited fields are decoded into this message itself; an empty
                        // block is skipped.
                        var bytes = field.ToBytesRef();
                        if (bytes.Length > 0)
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    }
                }
            }
            // Missing tags are reported in the order R, LobbyTeamUid, IsTeamRemoved.
            if (!has_R) throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamStatusChangedEvent), 1, "R");
            if (!has_LobbyTeamUid) throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamStatusChangedEvent), 2, "LobbyTeamUid");
            if (!has_IsTeamRemoved) throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamStatusChangedEvent), 3, "IsTeamRemoved");
        }

        public static LobbyTeamStatusChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamStatusChangedEvent), 1, "R");
            // Range checks as in the other serializers; with an 8-byte buffer, start 8 and length
            // 1 throw for start before length is looked at.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new LobbyTeamStatusChangedEvent();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamStatusChangedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamStatusChangedEvent Deserialize(byte[] buffer)
        {
            // Null input is reported as a missing R.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Forwards to the typed overload, keeping its null behavior.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// Serializer for LobbyBattleStatusChangedEvent. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class LobbyBattleStatusChangedEvent_Serializer : IProtoSerializer<LobbyBattleStatusChangedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Serializer for the largest event here: nine required fields of its own, including a
        /// nested LobbyUid and three required strings, plus the inherited block under tag 127.
        /// </summary>
        public static readonly LobbyBattleStatusChangedEvent_Serializer Instance = new LobbyBattleStatusChangedEvent_Serializer();
        public static readonly Guid MetaId_Static = new Guid("d234623e-4a58-0167-3ced-f3db5124f9fa");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Value fields are always written; LobbyUid, LoginToken, SceneName and ServerAddress are
        /// each checked for null just before being written, so the first null among them in tag
        /// order is the one reported.
        /// </summary>
        public static byte[] Serialize_Static(LobbyBattleStatusChangedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Varint);
            if (message.LobbyUid == null) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 2, "LobbyUid");
            // LobbyUid is embedded as a byte block produced by the generic
            // ProtoSerializer<LobbyUid>; case 2 hands the same slice back to it.
            writer.WriteBytes(2, ProtoSerializer<LobbyUid>.Serialize(message.LobbyUid));
            // The three ids are unsigned 64-bit values written with Fixed64 and read back with
            // ToUInt64 and the same encoding.
            writer.WriteUInt64(3, message.ApplicationId, ProtoFieldEncoding.Fixed64);
            writer.WriteUInt64(4, message.BattleRoomId, ProtoFieldEncoding.Fixed64);
            writer.WriteUInt64(5, message.ChatRoomId, ProtoFieldEncoding.Fixed64);
            if (message.LoginToken == null) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 6, "LoginToken");
            writer.WriteString(6, message.LoginToken, ProtoFieldEncoding.LengthDelimited);
            if (message.SceneName == null) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 7, "SceneName");
            writer.WriteString(7, message.SceneName, ProtoFieldEncoding.LengthDelimited);
            if (message.ServerAddress == null) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 8, "ServerAddress");
            writer.WriteString(8, message.ServerAddress, ProtoFieldEncoding.LengthDelimited);
            // ServerPort is written as a UInt32 with Varint; case 9 narrows the decoded value to
            // ushort.
            writer.WriteUInt32(9, message.ServerPort, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyBattleStatusChangedEvent)message);
        }

        public byte[] Serialize(LobbyBattleStatusChangedEvent message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit interface form; a wrong type throws InvalidCastException at the cast.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyBattleStatusChangedEvent)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(LobbyBattleStatusChangedEvent message, ProtoReader reader)
        {
            // Nine flags, one per own field; tag 127 has none, so a payload without the inherited
            // block can still pass these checks.
            bool has_R = false;
            bool has_LobbyUid = false;
            bool has_ApplicationId = false;
            bool has_BattleRoomId = false;
            bool has_ChatRoomId = false;
            bool has_LoginToken = false;
            bool has_SceneName = false;
            bool has_ServerAddress = false;
            bool has_ServerPort = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.R = (LobbyBattleStatusChangedEvent.Result)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_R = true;
                        break;
                    }
                    case 2:
                    {
                        var bytes = field.ToBytesRef();
                        // The nested LobbyUid is decoded from the slice of the outer buffer that
                        // ToBytesRef describes; an exception there leaves has_LobbyUid false.
                        message.LobbyUid = ProtoSerializer<LobbyUid>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_LobbyUid = true;
                        break;
                    }
                    case 3:
                    {
                        message.ApplicationId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        has_ApplicationId = true;
                        break;
                    }
                    case 4:
                    {
                        message.BattleRoomId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        has_BattleRoomId = true;
                        break;
                    }
                    case 5:
                    {
                        message.ChatRoomId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        has_ChatRoomId = true;
                        break;
                    }
                    case 6:
                    {
                        // The three strings are required, but an empty string read from the wire
                        // still counts as present.
                        message.LoginToken = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        has_LoginToken = true;
                        break;
                    }
                    case 7:
                    {
                        message.SceneName = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        has_SceneName = true;
                        break;
                    }
                    case 8:
                    {
                        message.ServerAddress = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        has_ServerAddress = true;
                        break;
                    }
                    case 9:
                    {
                        // In an unchecked context the cast keeps only the low 16 bits of the
                        // decoded uint: 443 stays 443, but 70000 becomes 4464 (70000 - 65536).
                        message.ServerPort = (ushort)field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_ServerPort = true;
                        break;
                    }
                    case 127:
                    {
                        // Inherited fields are filled in on this same object; a zero-length block
                        // leaves them untouched.
                        var bytes = field.ToBytesRef();
                        if (bytes.Length > 0)
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    }
                }
            }
            // Reported in tag order 1 to 9, so the lowest missing tag wins; a payload lacking tags
            // 4 and 8 throws for BattleRoomId.
            if (!has_R) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 1, "R");
            if (!has_LobbyUid) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 2, "LobbyUid");
            if (!has_ApplicationId) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 3, "ApplicationId");
            if (!has_BattleRoomId) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 4, "BattleRoomId");
            if (!has_ChatRoomId) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 5, "ChatRoomId");
            if (!has_LoginToken) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 6, "LoginToken");
            if (!has_SceneName) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 7, "SceneName");
            if (!has_ServerAddress) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 8, "ServerAddress");
            if (!has_ServerPort) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 9, "ServerPort");
        }

        public static LobbyBattleStatusChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleStatusChangedEvent), 1, "R");
            // Bounds checks: start from 0 to buffer.Length - 1 and start + length no greater than
            // buffer.Length.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new LobbyBattleStatusChangedEvent();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyBattleStatusChangedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyBattleStatusChangedEvent Deserialize(byte[] buffer)
        {
            // Null input surfaces as a missing R, not as ArgumentNullException.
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

    /// <summary>
    /// Serializer for PlayerIcon. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class PlayerIcon_Serializer : IProtoSerializer<PlayerIcon>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Serializer for a player icon: IconType and SystemIconId are required, while UserIconId
        /// (nullable) and ChannelIconUrl (string) are optional.
        /// </summary>
        public static readonly PlayerIcon_Serializer Instance = new PlayerIcon_Serializer();
        public static readonly Guid MetaId_Static = new Guid("4fda12d1-eb13-fb4c-a418-d6a32d1b789b");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// SystemIconId is required whatever IconType holds, so a null SystemIconId always throws;
        /// UserIconId is written only when it has a value and ChannelIconUrl only when non-null.
        /// </summary>
        public static byte[] Serialize_Static(PlayerIcon message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // IconType goes out as its int, e.g. Channel as 2; a number with no IconType member
            // reads back unchanged through the cast in case 1.
            writer.WriteInt32(1, (int)message.IconType, ProtoFieldEncoding.Varint);
            if (message.SystemIconId == null) throw new ProtoMissingRequiredFieldException(typeof(PlayerIcon), 2, "SystemIconId");
            writer.WriteString(2, message.SystemIconId, ProtoFieldEncoding.LengthDelimited);
            if (message.UserIconId.HasValue)
                writer.WriteUInt64(3, message.UserIconId.Value, ProtoFieldEncoding.Fixed64);
            if (message.ChannelIconUrl != null)
                writer.WriteString(4, message.ChannelIconUrl, ProtoFieldEncoding.LengthDelimited);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Object form: casts and forwards, so null still reaches the ArgumentNullException in
        /// Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((PlayerIcon)message);
        }

        public byte[] Serialize(PlayerIcon message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((PlayerIcon)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(PlayerIcon message, ProtoReader reader)
        {
            // Only the two required fields get flags; tags 3 and 4 may be absent.
            bool has_IconType = false;
            bool has_SystemIconId = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.IconType = (Brivabex.Protocol.Messages.IconType)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_IconType = true;
                        break;
                    }
                    case 2:
                    {
                        message.SystemIconId = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        has_SystemIconId = true;
                        break;
                    }
                    case 3:
                    {
                        // Assigning to the nullable UserIconId makes HasValue true, so presence
                        // survives a round trip.
                        message.UserIconId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        break;
                    }
                    case 4:
                    {
                        // A present tag 4 sets ChannelIconUrl; an absent one leaves it as
                        // constructed.
                        message.ChannelIconUrl = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        break;
                    }
                }
            }
            // IconType is checked before SystemIconId, so a payload holding only tags 3 and 4
            // reports IconType.
            if (!has_IconType) throw new ProtoMissingRequiredFieldException(typeof(PlayerIcon), 1, "IconType");
            if (!has_SystemIconId) throw new ProtoMissingRequiredFieldException(typeof(PlayerIcon), 2, "SystemIconId");
        }

        public static PlayerIcon Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(PlayerIcon), 1, "IconType");
            // start must lie in [0, buffer.Length) and the range must fit inside the buffer.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new PlayerIcon();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public PlayerIcon Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public PlayerIcon Deserialize(byte[] buffer)
        {
            // A null buffer is reported as a missing IconType.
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

    /// <summary>
    /// Serializer for StepLog. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class StepLog_Serializer : IProtoSerializer<StepLog>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Serializer for a step record with seven required fields and two optional ones,
        /// IsCatScore (nullable bool, tag 6) and Arg1 (string, tag 9).
        /// </summary>
        public static readonly StepLog_Serializer Instance = new StepLog_Serializer();
        public static readonly Guid MetaId_Static = new Guid("ffdc123e-255e-5e8d-c61c-ac211bfe95f4");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Required values are written unconditionally; IsCatScore only when HasValue and Arg1 only
        /// when non-null, so those two tags may be missing from the output.
        /// </summary>
        public static byte[] Serialize_Static(StepLog message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // StepGroupId and StepId are enums from the Analytics namespace, sent as int with
            // Varint and cast back without range checks when read.
            writer.WriteInt32(1, (int)message.StepGroupId, ProtoFieldEncoding.Varint);
            writer.WriteInt32(2, (int)message.StepId, ProtoFieldEncoding.Varint);
            // Timestamp is a signed 64-bit Fixed64 value; the two scores and GameTime are unsigned
            // Varint values.
            writer.WriteInt64(3, message.Timestamp, ProtoFieldEncoding.Fixed64);
            writer.WriteUInt32(4, message.CatScore, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(5, message.MouseScore, ProtoFieldEncoding.Varint);
            if (message.IsCatScore.HasValue)
                writer.WriteBool(6, message.IsCatScore.Value);
            writer.WriteBool(7, message.IsFirst);
            writer.WriteUInt32(8, message.GameTime, ProtoFieldEncoding.Varint);
            if (message.Arg1 != null)
                writer.WriteString(9, message.Arg1, ProtoFieldEncoding.LengthDelimited);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((StepLog)message);
        }

        /// <summary>
        /// Typed instance entry point; forwards with no extra checks.
        /// </summary>
        public byte[] Serialize(StepLog message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((StepLog)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(StepLog message, ProtoReader reader)
        {
            // The flags skip tags 6 and 9, the optional fields.
            bool has_StepGroupId = false;
            bool has_StepId = false;
            bool has_Timestamp = false;
            bool has_CatScore = false;
            bool has_MouseScore = false;
            bool has_IsFirst = false;
            bool has_GameTime = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.StepGroupId = (Analytics.StepGroupId)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_StepGroupId = true;
                        break;
                    }
                    case 2:
                    {
                        message.StepId = (Analytics.StepId)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_StepId = true;
                        break;
                    }
                    case 3:
                    {
                        message.Timestamp = field.ToInt64(ProtoFieldEncoding.Fixed64);
                        has_Timestamp = true;
                        break;
                    }
                    case 4:
                    {
                        message.CatScore = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_CatScore = true;
                        break;
                    }
                    case 5:
                    {
                        message.MouseScore = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_MouseScore = true;
                        break;
                    }
                    case 6:
                    {
                        // A present tag 6 gives IsCatScore a value, false included; only an absent
                        // tag leaves it as constructed.
                        message.IsCatScore = field.ToBool();
                        break;
                    }
                    case 7:
                    {
                        message.IsFirst = field.ToBool();
                        has_IsFirst = true;
                        break;
                    }
                    case 8:
                    {
                        message.GameTime = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_GameTime = true;
                        break;
                    }
                    case 9:
                    {
                        message.Arg1 = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        break;
                    }
                }
            }
            // Checked in tag order with 6 skipped, so a payload with only tags 1 to 5 reports
            // IsFirst (7).
            if (!has_StepGroupId) throw new ProtoMissingRequiredFieldException(typeof(StepLog), 1, "StepGroupId");
            if (!has_StepId) throw new ProtoMissingRequiredFieldException(typeof(StepLog), 2, "StepId");
            if (!has_Timestamp) throw new ProtoMissingRequiredFieldException(typeof(StepLog), 3, "Timestamp");
            if (!has_CatScore) throw new ProtoMissingRequiredFieldException(typeof(StepLog), 4, "CatScore");
            if (!has_MouseScore) throw new ProtoMissingRequiredFieldException(typeof(StepLog), 5, "MouseScore");
            if (!has_IsFirst) throw new ProtoMissingRequiredFieldException(typeof(StepLog), 7, "IsFirst");
            if (!has_GameTime) throw new ProtoMissingRequiredFieldException(typeof(StepLog), 8, "GameTime");
        }

        public static StepLog Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(StepLog), 1, "StepGroupId");
            // Rejects a start outside [0, buffer.Length) and any range ending past the buffer.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new StepLog();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public StepLog Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public StepLog Deserialize(byte[] buffer)
        {
            // Null input is reported as a missing StepGroupId, the first required field.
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

    /// <summary>
    /// Serializer for UserSnapshot. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class UserSnapshot_Serializer : IProtoSerializer<UserSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Serializer for the composite user snapshot: the inherited Snapshot fields nest under tag
        /// 127, a repeated event queue uses tag 2, and fourteen required sub-snapshots use tags 10
        /// to 23.
        /// </summary>
        public static readonly UserSnapshot_Serializer Instance = new UserSnapshot_Serializer();
        public static readonly Guid MetaId_Static = new Guid("1d29847b-a418-02c0-202d-0db7369ee6c0");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes the inherited block, UserId and the queue, then each sub-snapshot after its own
        /// null check; the checks run in tag order, so with both Chat and Rune null the exception
        /// names Chat (14).
        /// </summary>
        public static byte[] Serialize_Static(UserSnapshot message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // Snapshot_Serializer.Serialize_Static receives this message as a Snapshot and writes
            // only EntityId and Sequence; those bytes are embedded under tag 127.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Snapshot_Serializer.Serialize_Static(message));
            writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.Fixed64);
            // A null EventQueue produces no tag-2 entries at all, which reads back as an empty
            // array rather than null.
            if (message.EventQueue != null)
            {
                foreach (var item in message.EventQueue)
                {
                    // A null entry aborts the whole serialization; otherwise each entry is written
                    // as its own tag-2 block, in queue order.
                    if (item == null) throw new ProtoNullValueException();
                    writer.WriteBytes(2, ProtoSerializer<Dvm.BasicMessage>.Serialize(item));
                }
            }
            // Each sub-snapshot is serialized by the generic ProtoSerializer for its type and
            // embedded whole; the matching case decodes it from its slice.
            if (message.Channel == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 10, "Channel");
            writer.WriteBytes(10, ProtoSerializer<Brivabex.Protocol.Messages.ChannelSnapshot>.Serialize(message.Channel));
            if (message.Player == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 11, "Player");
            writer.WriteBytes(11, ProtoSerializer<Brivabex.Protocol.Messages.PlayerSnapshot>.Serialize(message.Player));
            if (message.Battle == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 12, "Battle");
            writer.WriteBytes(12, ProtoSerializer<Brivabex.Protocol.Messages.BattleSnapshot>.Serialize(message.Battle));
            if (message.Characters == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 13, "Characters");
            writer.WriteBytes(13, ProtoSerializer<Brivabex.Protocol.Messages.CharactersSnapshot>.Serialize(message.Characters));
            if (message.Chat == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 14, "Chat");
            writer.WriteBytes(14, ProtoSerializer<Brivabex.Protocol.Messages.ChatSnapshot>.Serialize(message.Chat));
            if (message.ObjectStorage == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 15, "ObjectStorage");
            writer.WriteBytes(15, ProtoSerializer<Brivabex.Protocol.Messages.ObjectStorageSnapshot>.Serialize(message.ObjectStorage));
            if (message.Contacts == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 16, "Contacts");
            writer.WriteBytes(16, ProtoSerializer<Brivabex.Protocol.Messages.ContactsSnapshot>.Serialize(message.Contacts));
            if (message.Notifications == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 17, "Notifications");
            writer.WriteBytes(17, ProtoSerializer<Brivabex.Protocol.Messages.NotificationsSnapshot>.Serialize(message.Notifications));
            if (message.FreestyleMatch == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 18, "FreestyleMatch");
            writer.WriteBytes(18, ProtoSerializer<Brivabex.Protocol.Messages.FreestyleMatchSnapshot>.Serialize(message.FreestyleMatch));
            if (message.LadderTournament == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 19, "LadderTournament");
            writer.WriteBytes(19, ProtoSerializer<Brivabex.Protocol.Messages.LadderTournamentSnapshot>.Serialize(message.LadderTournament));
            if (message.Rankings == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 20, "Rankings");
            writer.WriteBytes(20, ProtoSerializer<Brivabex.Protocol.Messages.RankingsSnapshot>.Serialize(message.Rankings));
            if (message.Missions == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 21, "Missions");
            writer.WriteBytes(21, ProtoSerializer<Brivabex.Protocol.Messages.MissionSnapshot>.Serialize(message.Missions));
            if (message.Package == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 22, "Package");
            writer.WriteBytes(22, ProtoSerializer<Brivabex.Protocol.Messages.PackageSnapshot>.Serialize(message.Package));
            if (message.Rune == null) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 23, "Rune");
            writer.WriteBytes(23, ProtoSerializer<Brivabex.Protocol.Messages.RuneSnapshot>.Serialize(message.Rune));
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casts the object and forwards, so a wrong type throws InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((UserSnapshot)message);
        }

        public byte[] Serialize(UserSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((UserSnapshot)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(UserSnapshot message, ProtoReader reader)
        {
            // One flag per required own field; EventQueue and tag 127 have none, so the absence of
            // either is not an error here.
            bool has_UserId = false;
            bool has_Channel = false;
            bool has_Player = false;
            bool has_Battle = false;
            bool has_Characters = false;
            bool has_Chat = false;
            bool has_ObjectStorage = false;
            bool has_Contacts = false;
            bool has_Notifications = false;
            bool has_FreestyleMatch = false;
            bool has_LadderTournament = false;
            bool has_Rankings = false;
            bool has_Missions = false;
            bool has_Package = false;
            bool has_Rune = false;
            // Queue entries are collected in a list as tag-2 fields appear and turned into an
            // array after the loop, so their wire order is kept.
            var list_EventQueue = new List<Dvm.BasicMessage>();
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        has_UserId = true;
                        break;
                    }
                    case 2:
                    {
                        var bytes = field.ToBytesRef();
                        // Each tag-2 block adds one element; three such blocks, even spread among
                        // other tags, give an array of three in the order read.
                        list_EventQueue.Add(ProtoSerializer<Dvm.BasicMessage>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    }
                    case 10:
                    {
                        var bytes = field.ToBytesRef();
                        // Each sub-snapshot is decoded by ProtoSerializer for its own type; any
                        // exception it throws escapes before the matching flag is set.
                        message.Channel = ProtoSerializer<Brivabex.Protocol.Messages.ChannelSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Channel = true;
                        break;
                    }
                    case 11:
                    {
                        var bytes = field.ToBytesRef();
                        message.Player = ProtoSerializer<Brivabex.Protocol.Messages.PlayerSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Player = true;
                        break;
                    }
                    case 12:
                    {
                        var bytes = field.ToBytesRef();
                        message.Battle = ProtoSerializer<Brivabex.Protocol.Messages.BattleSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Battle = true;
                        break;
                    }
                    case 13:
                    {
                        var bytes = field.ToBytesRef();
                        message.Characters = ProtoSerializer<Brivabex.Protocol.Messages.CharactersSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Characters = true;
                        break;
                    }
                    case 14:
                    {
                        var bytes = field.ToBytesRef();
                        message.Chat = ProtoSerializer<Brivabex.Protocol.Messages.ChatSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Chat = true;
                        break;
                    }
                    case 15:
                    {
                        var bytes = field.ToBytesRef();
                        message.ObjectStorage = ProtoSerializer<Brivabex.Protocol.Messages.ObjectStorageSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_ObjectStorage = true;
                        break;
                    }
                    case 16:
                    {
                        var bytes = field.ToBytesRef();
                        message.Contacts = ProtoSerializer<Brivabex.Protocol.Messages.ContactsSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Contacts = true;
                        break;
                    }
                    case 17:
                    {
                        var bytes = field.ToBytesRef();
                        message.Notifications = ProtoSerializer<Brivabex.Protocol.Messages.NotificationsSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Notifications = true;
                        break;
                    }
                    case 18:
                    {
                        var bytes = field.ToBytesRef();
                        message.FreestyleMatch = ProtoSerializer<Brivabex.Protocol.Messages.FreestyleMatchSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_FreestyleMatch = true;
                        break;
                    }
                    case 19:
                    {
                        var bytes = field.ToBytesRef();
                        message.LadderTournament = ProtoSerializer<Brivabex.Protocol.Messages.LadderTournamentSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_LadderTournament = true;
                        break;
                    }
                    case 20:
                    {
                        var bytes = field.ToBytesRef();
                        message.Rankings = ProtoSerializer<Brivabex.Protocol.Messages.RankingsSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Rankings = true;
                        break;
                    }
                    case 21:
                    {
                        var bytes = field.ToBytesRef();
                        message.Missions = ProtoSerializer<Brivabex.Protocol.Messages.MissionSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Missions = true;
                        break;
                    }
                    case 22:
                    {
                        var bytes = field.ToBytesRef();
                        message.Package = ProtoSerializer<Brivabex.Protocol.Messages.PackageSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Package = true;
                        break;
                    }
                    case 23:
                    {
                        var bytes = field.ToBytesRef();
                        message.Rune = ProtoSerializer<Brivabex.Protocol.Messages.RuneSnapshot>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Rune = true;
                        break;
                    }
                    case 127:
                    {
                        // Tag 127 holds the inherited EntityId and Sequence;
                        // Snapshot_Serializer.DeserializeFields_Static writes them into this
                        // message and throws if either is missing from the block.
                        var bytes = field.ToBytesRef();
                        // A zero-length block is skipped, so those inner checks do not run and
                        // EntityId and Sequence stay as constructed; a payload with no tag 127
                        // behaves the same way.
                        if (bytes.Length > 0)
                            Brivabex.Protocol.EventSourcing.Snapshot_Serializer.DeserializeFields_Static(message, new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    }
                }
            }
            // Assigned before the required checks, so a returned snapshot always has a non-null
            // EventQueue, at worst empty.
            message.EventQueue = list_EventQueue.ToArray();
            // Fifteen checks in tag order; the first missing tag among 1 and 10 to 23 is the one
            // reported.
            if (!has_UserId) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 1, "UserId");
            if (!has_Channel) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 10, "Channel");
            if (!has_Player) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 11, "Player");
            if (!has_Battle) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 12, "Battle");
            if (!has_Characters) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 13, "Characters");
            if (!has_Chat) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 14, "Chat");
            if (!has_ObjectStorage) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 15, "ObjectStorage");
            if (!has_Contacts) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 16, "Contacts");
            if (!has_Notifications) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 17, "Notifications");
            if (!has_FreestyleMatch) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 18, "FreestyleMatch");
            if (!has_LadderTournament) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 19, "LadderTournament");
            if (!has_Rankings) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 20, "Rankings");
            if (!has_Missions) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 21, "Missions");
            if (!has_Package) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 22, "Package");
            if (!has_Rune) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 23, "Rune");
        }

        public static UserSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(UserSnapshot), 1, "UserId");
            // start must fall inside the buffer and start + length must not exceed buffer.Length.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new UserSnapshot();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public UserSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public UserSnapshot Deserialize(byte[] buffer)
        {
            // Null input becomes a missing UserId error, the same as an empty array.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Forwards to the typed overload, so null input gets the same missing-UserId exception.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }
}
