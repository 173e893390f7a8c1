/*
 * Converts lobby and matchmaking messages to and from ProtoSharp's tagged-field format, with one
 * serializer class per message type. In every class, the typed, object-typed and interface entry
 * points all lead to two static methods. Serialize_Static fills a new ProtoWriter field by field.
 * Deserialize_Static validates the buffer range, creates an empty message and passes a ProtoReader
 * to DeserializeFields_Static. Parent serializers call the child static methods directly, so
 * MatchMakerConfig carries Step payloads and GameplayTemplate carries AvailableSceneList payloads
 * as byte fields. Required fields are tracked with flags while reading and checked only after the
 * whole input has been read.
 */
using System.Linq;
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Battle;
namespace Brivabex.Protocol.Lobbies
{
    /// <summary>
    /// Serializer for LobbyUid, whose two fields, LobbyType and LobbyId, are both required on read.
    /// </summary>
    public class LobbyUid_Serializer : IProtoSerializer<LobbyUid>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need the serializer as an IProtoSerializer or
        /// IProtoMetaProvider object; all the real work is in the static methods.
        /// </summary>
        public static readonly LobbyUid_Serializer Instance = new LobbyUid_Serializer();
        public static readonly Guid MetaId_Static = new Guid("be82489c-5fb4-354b-9a93-f0085caf2194");
        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// No metadata bytes and no referenced providers are supplied for this type, so both
        /// properties return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// Writes LobbyType as tag 1 through an Int32 cast of the enum, and LobbyId as tag 2. Both
        /// are written on every call, which keeps this output consistent with the two
        /// required-field checks made on read.
        /// </summary>
        public static byte[] Serialize_Static(LobbyUid message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteInt32(1, (Int32)message.LobbyType, ProtoFieldEncoding.Default);
            writer.WriteUInt32(2, message.LobbyId, ProtoFieldEncoding.Default);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// A null argument casts to null and reaches the ArgumentNullException in Serialize_Static;
        /// an object of another type fails at the cast with InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyUid)(message));
        }

        public byte[] Serialize(LobbyUid message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyUid)(message));
        }

        /// <summary>
        /// Reads every field in the input. A tag outside the switch matches no case and is ignored.
        /// A repeated tag overwrites the earlier value, so the last occurrence wins. When both
        /// fields are missing, LobbyType is the one reported, because it is checked first.
        /// </summary>
        public static void DeserializeFields_Static(LobbyUid message, ProtoReader reader)
        {
            bool Have1 = false;
            bool Have2 = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        // The Int32 read from the wire is cast straight to the enum without a
                        // range check, so an undefined numeric value is stored as it is.
                        message.LobbyType = (LobbyType)field.ToInt32(ProtoFieldEncoding.Default);
                        Have1 = true;
                        break;
                    case 2:
                        message.LobbyId = field.ToUInt32(ProtoFieldEncoding.Default);
                        Have2 = true;
                        break;
                }
            }
            if (!Have1)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUid), 1, "LobbyType");
            if (!Have2)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUid), 2, "LobbyId");
        }

        /// <summary>
        /// Empty input is reported as a missing tag 1 rather than as a bad argument. That check
        /// comes before the range checks, so with a 10-byte buffer, start 10 and length 0 give the
        /// missing-field exception. Start 4 and length 7 give 4 + 7 = 11 &gt; 10, which fails on
        /// "length".
        /// </summary>
        public static LobbyUid Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyUid), 1, "LobbyType");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            LobbyUid message = new LobbyUid();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyUid Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is routed through Deserialize_Static(null, 0, 0). The result is the same
        /// missing-field exception as for an empty array, instead of a NullReferenceException from
        /// reading buffer.Length.
        /// </summary>
        public LobbyUid Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Same behaviour as the public overloads; the message is only returned typed as object for
        /// the non-generic interface.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
    /// <summary>
    /// Serializer for a list of scene names with a required Weight. The GameplayTemplate serializer
    /// embeds it as repeated tag 4.
    /// </summary>
    public class LobbyTemplate_AvailableSceneList_Serializer : IProtoSerializer<LobbyTemplate.AvailableSceneList>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LobbyTemplate_AvailableSceneList_Serializer Instance = new LobbyTemplate_AvailableSceneList_Serializer();
        public static readonly Guid MetaId_Static = new Guid("3e2689e1-a344-3f70-9ae0-33abf05cec54");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static byte[] Serialize_Static(LobbyTemplate.AvailableSceneList message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // A null Scenes array writes no tag-1 fields at all. On read it comes back as an empty
            // array, not null.
            if (message.Scenes != null)
            {
                foreach (string item in message.Scenes)
                {
                    // Each scene name is its own tag-1 field. For Scenes = ["a", "b"] and Weight
                    // 3, the output is two tag-1 strings followed by tag 2.
                    writer.WriteString(1, item, ProtoFieldEncoding.LengthDelimited);
                }
            }
            // Weight is written on every call, so a serialized list is never empty. This is why an
            // empty input can be treated as a missing Weight on read.
            writer.WriteUInt32(2, message.Weight, ProtoFieldEncoding.Default);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTemplate.AvailableSceneList)(message));
        }

        public byte[] Serialize(LobbyTemplate.AvailableSceneList message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTemplate.AvailableSceneList)(message));
        }

        public static void DeserializeFields_Static(LobbyTemplate.AvailableSceneList message, ProtoReader reader)
        {
            // Collects repeated tag-1 strings in the order they appear, so scene order survives a
            // round trip.
            var Item1 = new System.Collections.Generic.List<string>();
            bool Have2 = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        Item1.Add(field.ToString(ProtoFieldEncoding.LengthDelimited));
                        break;
                    case 2:
                        message.Weight = field.ToUInt32(ProtoFieldEncoding.Default);
                        Have2 = true;
                        break;
                }
            }
            // Assigned before the Weight check, so Scenes is an empty array rather than null when
            // no tag-1 field was present.
            message.Scenes = Item1.ToArray();
            if (!Have2)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTemplate.AvailableSceneList), 2, "Weight");
        }

        public static LobbyTemplate.AvailableSceneList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input throws the same missing-Weight exception that
            // DeserializeFields_Static would throw after finding no tag 2.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTemplate.AvailableSceneList), 2, "Weight");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            LobbyTemplate.AvailableSceneList message = new LobbyTemplate.AvailableSceneList();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTemplate.AvailableSceneList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTemplate.AvailableSceneList Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
    /// <summary>
    /// Serializer for one matchmaking step, whose three float criteria are all optional. Unlike the
    /// other classes, it has no required fields and accepts empty input.
    /// </summary>
    public class MatchMakerConfig_Step_Serializer : IProtoSerializer<MatchMakerConfig.Step>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly MatchMakerConfig_Step_Serializer Instance = new MatchMakerConfig_Step_Serializer();
        public static readonly Guid MetaId_Static = new Guid("981778d2-d410-35b1-96b2-655cbcf669c8");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static byte[] Serialize_Static(MatchMakerConfig.Step message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // Only criteria that have a value are written; a null criterion writes nothing. A Step
            // with all three criteria null serializes to zero bytes, which is why
            // Deserialize_Static returns a default Step for empty input.
            if (message.LadderCups != null)
            {
                writer.WriteFloat(1, message.LadderCups.Value);
            }
            if (message.WinRate != null)
            {
                writer.WriteFloat(2, message.WinRate.Value);
            }
            if (message.PlayerLevel != null)
            {
                writer.WriteFloat(3, message.PlayerLevel.Value);
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((MatchMakerConfig.Step)(message));
        }

        public byte[] Serialize(MatchMakerConfig.Step message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((MatchMakerConfig.Step)(message));
        }

        /// <summary>
        /// Tags that are absent leave the matching property as the Step constructor set it. Tags
        /// other than 1 to 3 are ignored, and a repeated tag keeps its last value.
        /// </summary>
        public static void DeserializeFields_Static(MatchMakerConfig.Step message, ProtoReader reader)
        {
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.LadderCups = field.ToFloat();
                        break;
                    case 2:
                        message.WinRate = field.ToFloat();
                        break;
                    case 3:
                        message.PlayerLevel = field.ToFloat();
                        break;
                }
            }
        }

        public static MatchMakerConfig.Step Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Returns a new Step for empty input instead of throwing, so an all-null Step survives
            // a round trip. This check runs before the start check. A zero-length nested Step at
            // the very end of its parent buffer can arrive with Start equal to buffer.Length, and
            // the start check would reject it.
            if (buffer == null || buffer.Length == 0 || length == 0)
                return new MatchMakerConfig.Step();
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            MatchMakerConfig.Step message = new MatchMakerConfig.Step();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public MatchMakerConfig.Step Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public MatchMakerConfig.Step Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
    /// <summary>
    /// Serializer for the matchmaking configuration: a repeated list of Step payloads plus six
    /// required scalar settings.
    /// </summary>
    public class MatchMakerConfig_Serializer : IProtoSerializer<MatchMakerConfig>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly MatchMakerConfig_Serializer Instance = new MatchMakerConfig_Serializer();
        public static readonly Guid MetaId_Static = new Guid("bc6941bd-f839-38f5-b926-961e8be1cdc7");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static byte[] Serialize_Static(MatchMakerConfig message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            if (message.Steps != null)
            {
                foreach (MatchMakerConfig.Step item in message.Steps)
                {
                    // A null element cannot be written as a Step payload, so it stops
                    // serialization with ProtoNullValueException instead of being skipped.
                    if (item == null)
                        throw new ProtoNullValueException();
                    // Each step is serialized on its own by the Step serializer and written as a
                    // separate tag-1 byte field. An all-null step therefore becomes an empty byte
                    // field.
                    writer.WriteBytes(1, MatchMakerConfig_Step_Serializer.Serialize_Static(item));
                }
            }
            // Tags 4 to 9 are written on every call, matching the six required-field flags on
            // read. Tags 2 and 3 are not used by this class, and any input fields with those tags
            // are ignored.
            writer.WriteUInt32(4, message.StepIntervalSeconds, ProtoFieldEncoding.Default);
            writer.WriteUInt32(5, message.MaxWaitingSeconds, ProtoFieldEncoding.Default);
            writer.WriteFloat(6, message.MaxAIRatio);
            writer.WriteUInt32(7, message.MaxLadderTierDifference, ProtoFieldEncoding.Default);
            writer.WriteUInt32(8, message.MatchStepTimeoutMs, ProtoFieldEncoding.Default);
            writer.WriteUInt32(9, message.StepSearchLimit, ProtoFieldEncoding.Default);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((MatchMakerConfig)(message));
        }

        public byte[] Serialize(MatchMakerConfig message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((MatchMakerConfig)(message));
        }

        public static void DeserializeFields_Static(MatchMakerConfig message, ProtoReader reader)
        {
            // Item1 gathers the steps from every tag-1 field in order. The six flags record which
            // required tags 4 to 9 were seen.
            var Item1 = new System.Collections.Generic.List<MatchMakerConfig.Step>();
            bool Have4 = false;
            bool Have5 = false;
            bool Have6 = false;
            bool Have7 = false;
            bool Have8 = false;
            bool Have9 = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        {
                            // ToBytesRef yields a buffer, start and length for the nested payload,
                            // which go straight to the Step deserializer. A zero-length payload
                            // becomes a default Step through that deserializer's early return.
                            var bytes = field.ToBytesRef();
                            Item1.Add(MatchMakerConfig_Step_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
                        }
                        break;
                    case 4:
                        message.StepIntervalSeconds = field.ToUInt32(ProtoFieldEncoding.Default);
                        Have4 = true;
                        break;
                    case 5:
                        message.MaxWaitingSeconds = field.ToUInt32(ProtoFieldEncoding.Default);
                        Have5 = true;
                        break;
                    case 6:
                        message.MaxAIRatio = field.ToFloat();
                        Have6 = true;
                        break;
                    case 7:
                        message.MaxLadderTierDifference = field.ToUInt32(ProtoFieldEncoding.Default);
                        Have7 = true;
                        break;
                    case 8:
                        message.MatchStepTimeoutMs = field.ToUInt32(ProtoFieldEncoding.Default);
                        Have8 = true;
                        break;
                    case 9:
                        message.StepSearchLimit = field.ToUInt32(ProtoFieldEncoding.Default);
                        Have9 = true;
                        break;
                }
            }
            // Steps is assigned before the required checks and is an empty array when no tag-1
            // field was read.
            message.Steps = Item1.ToArray();
            // Missing settings are checked in tag order, so only the lowest missing tag from 4 to
            // 9 is reported. For example, if tags 5 and 8 are absent, the exception names
            // MaxWaitingSeconds.
            if (!Have4)
                throw new ProtoMissingRequiredFieldException(typeof(MatchMakerConfig), 4, "StepIntervalSeconds");
            if (!Have5)
                throw new ProtoMissingRequiredFieldException(typeof(MatchMakerConfig), 5, "MaxWaitingSeconds");
            if (!Have6)
                throw new ProtoMissingRequiredFieldException(typeof(MatchMakerConfig), 6, "MaxAIRatio");
            if (!Have7)
                throw new ProtoMissingRequiredFieldException(typeof(MatchMakerConfig), 7, "MaxLadderTierDifference");
            if (!Have8)
                throw new ProtoMissingRequiredFieldException(typeof(MatchMakerConfig), 8, "MatchStepTimeoutMs");
            if (!Have9)
                throw new ProtoMissingRequiredFieldException(typeof(MatchMakerConfig), 9, "StepSearchLimit");
        }

        public static MatchMakerConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input is reported as a missing StepIntervalSeconds, the first required
            // tag checked.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(MatchMakerConfig), 4, "StepIntervalSeconds");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            MatchMakerConfig message = new MatchMakerConfig();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public MatchMakerConfig Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public MatchMakerConfig Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
    /// <summary>
    /// Serializer for a gameplay template: two byte-sized enums, a repeated list of
    /// AvailableSceneList payloads under tag 4, and a required Weight under tag 3.
    /// </summary>
    public class LobbyTemplate_GameplayTemplate_Serializer : IProtoSerializer<LobbyTemplate.GameplayTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LobbyTemplate_GameplayTemplate_Serializer Instance = new LobbyTemplate_GameplayTemplate_Serializer();
        public static readonly Guid MetaId_Static = new Guid("4e05c465-2349-3ca6-863b-8b96c779c38d");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static byte[] Serialize_Static(LobbyTemplate.GameplayTemplate message)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // Each enum is narrowed to Byte before widening to Int32, so only its low eight bits
            // go on the wire. In the default unchecked context, a value of 300 would be written as
            // 44.
            writer.WriteInt32(1, (Int32)(Byte)message.BattleGameplay, ProtoFieldEncoding.Default);
            writer.WriteInt32(2, (Int32)(Byte)message.BattleRoomSize, ProtoFieldEncoding.Default);
            if (message.AvailableScenes != null)
            {
                foreach (LobbyTemplate.AvailableSceneList item in message.AvailableScenes)
                {
                    // A null scene list cannot be written as a nested payload, so it stops
                    // serialization with ProtoNullValueException.
                    if (item == null)
                        throw new ProtoNullValueException();
                    writer.WriteBytes(4, LobbyTemplate_AvailableSceneList_Serializer.Serialize_Static(item));
                }
            }
            // Weight is written as tag 3 after the tag-4 scene lists. The reader dispatches on the
            // tag, not on position, so this order does not affect decoding.
            writer.WriteUInt32(3, message.Weight, ProtoFieldEncoding.Default);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTemplate.GameplayTemplate)(message));
        }

        public byte[] Serialize(LobbyTemplate.GameplayTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTemplate.GameplayTemplate)(message));
        }

        public static void DeserializeFields_Static(LobbyTemplate.GameplayTemplate message, ProtoReader reader)
        {
            bool Have1 = false;
            bool Have2 = false;
            // Item3 collects the tag-4 scene lists in order. Have5 is the flag for tag 3, Weight.
            var Item3 = new System.Collections.Generic.List<LobbyTemplate.AvailableSceneList>();
            bool Have5 = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        // The Int32 read from the wire is truncated to Byte before the enum cast,
                        // which mirrors the write side. In the default unchecked context, 256
                        // reads back as 0.
                        message.BattleGameplay = (BattleGameplay)(Byte)field.ToInt32(ProtoFieldEncoding.Default);
                        Have1 = true;
                        break;
                    case 2:
                        message.BattleRoomSize = (BattleRoomSize)(Byte)field.ToInt32(ProtoFieldEncoding.Default);
                        Have2 = true;
                        break;
                    case 4:
                        {
                            var bytes = field.ToBytesRef();
                            // Each nested scene list is decoded from its slice by the
                            // AvailableSceneList serializer. A nested list without Weight throws
                            // there, and that aborts the whole template.
                            Item3.Add(LobbyTemplate_AvailableSceneList_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
                        }
                        break;
                    case 3:
                        message.Weight = field.ToUInt32(ProtoFieldEncoding.Default);
                        Have5 = true;
                        break;
                }
            }
            // BattleGameplay and BattleRoomSize are checked before AvailableScenes is assigned,
            // and Weight is checked after it. Either way, a missing field throws, and the partly
            // filled message is not returned.
            if (!Have1)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTemplate.GameplayTemplate), 1, "BattleGameplay");
            if (!Have2)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTemplate.GameplayTemplate), 2, "BattleRoomSize");
            message.AvailableScenes = Item3.ToArray();
            if (!Have5)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTemplate.GameplayTemplate), 3, "Weight");
        }

        public static LobbyTemplate.GameplayTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input is reported as a missing BattleGameplay, the first required
            // field checked.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTemplate.GameplayTemplate), 1, "BattleGameplay");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            LobbyTemplate.GameplayTemplate message = new LobbyTemplate.GameplayTemplate();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTemplate.GameplayTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes (null, 0, 0) and produces the missing-BattleGameplay exception
        /// instead of a NullReferenceException.
        /// </summary>
        public LobbyTemplate.GameplayTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Same behaviour as the typed overload, returned as object for the non-generic interface.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
