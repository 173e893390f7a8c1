// Serializers for types that existing serializers call by name, written in the style of the
// generated ones.
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using System.Linq;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Rankings
{
    /// <summary>
    /// Serializer for RankingsUid. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class RankingsUid_Serializer : IProtoSerializer<RankingsUid>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance exposed through IProtoSerializer. It only forwards to the static
        /// methods, which hold all the logic.
        /// </summary>
        public static readonly RankingsUid_Serializer Instance = new RankingsUid_Serializer();
        /// <summary>
        /// Fixed identifier returned by MetaId. MetaData and ReferenceMetaProviders stay null for
        /// this type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("d52f9c74-da5e-83cb-cb0b-0ef3cb90a60c");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes TemplateId as required tag 1, then writes each nullable field only when it holds
        /// a value. An unset season id or date is therefore absent on the wire rather than written
        /// as zero.
        /// </summary>
        public static byte[] Serialize_Static(RankingsUid message)
        {
            // A null message throws ArgumentNullException. This is separate from the
            // required-field exception raised for a null TemplateId.
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            if (message.TemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(RankingsUid), 1, "TemplateId");
            writer.WriteString(1, message.TemplateId, ProtoFieldEncoding.LengthDelimited);
            if (message.LadderTournamentSeasonId.HasValue)
                writer.WriteUInt32(2, message.LadderTournamentSeasonId.Value, ProtoFieldEncoding.Varint);
            if (message.CreateDate.HasValue)
                writer.WriteBytes(3, ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance.Serialize(message.CreateDate.Value));
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((RankingsUid)message);
        }

        public byte[] Serialize(RankingsUid message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit interface member: an argument that is not a RankingsUid fails the cast with
        /// InvalidCastException before any writing, while a null argument reaches the null check.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RankingsUid)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(RankingsUid message, ProtoReader reader)
        {
            // Only TemplateId is tracked, because tags 2 and 3 are optional and a message without
            // them is still complete.
            bool has_TemplateId = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // If tag 1 appears twice, the later string replaces the earlier one and
                        // the flag stays set.
                        message.TemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        has_TemplateId = true;
                        break;
                    }
                    case 2:
                    {
                        // Assigning sets HasValue, so a season id of 0 on the wire reads back as
                        // present with value 0, not as absent.
                        message.LadderTournamentSeasonId = field.ToUInt32(ProtoFieldEncoding.Varint);
                        break;
                    }
                    case 3:
                    {
                        var bytes = field.ToBytesRef();
                        // The embedded block is handed to ProtoDateTimeSerializer together with
                        // its offset and length inside the shared buffer.
                        message.CreateDate = ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        break;
                    }
                }
            }
            // An input holding only tags 2 and 3 decodes both of them and then fails here.
            if (!has_TemplateId) throw new ProtoMissingRequiredFieldException(typeof(RankingsUid), 1, "TemplateId");
        }

        public static RankingsUid Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(RankingsUid), 1, "TemplateId");
            // The range checks run only for non-empty input. With a 10-byte buffer, start 10 fails
            // here; start 4 with length 7 fails on the next line because 4 + 7 > 10, while length
            // 6 fits exactly.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            // Created empty, then filled by DeserializeFields_Static, which also performs the
            // required-field check on it.
            var message = new RankingsUid();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RankingsUid Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RankingsUid Deserialize(byte[] buffer)
        {
            // A null buffer takes the empty-input path, which for RankingsUid throws the
            // missing-TemplateId error.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Routes through the public one-argument overload so that a null buffer gets the same
        /// handling.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// Serializer for BestPlayerRankingsTemplate.Time. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class BestPlayerRankingsTemplate_Time_Serializer : IProtoSerializer<BestPlayerRankingsTemplate.Time>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared forwarding instance, following the same pattern as the other serializers here.
        /// </summary>
        public static readonly BestPlayerRankingsTemplate_Time_Serializer Instance = new BestPlayerRankingsTemplate_Time_Serializer();
        public static readonly Guid MetaId_Static = new Guid("91076aa3-00fd-4709-ea2f-f1d625a40e8e");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// All three parts are required value types, so they are written unconditionally with no
        /// null checks, and 0 is written as a real field rather than skipped.
        /// </summary>
        public static byte[] Serialize_Static(BestPlayerRankingsTemplate.Time message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            writer.WriteUInt32(1, message.Hour, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(2, message.Minute, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(3, message.Second, ProtoFieldEncoding.Varint);
            // The buffer holds just three varint fields. A time of 0:00:00 still produces three
            // tagged entries.
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BestPlayerRankingsTemplate.Time)message);
        }

        public byte[] Serialize(BestPlayerRankingsTemplate.Time message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BestPlayerRankingsTemplate.Time)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(BestPlayerRankingsTemplate.Time message, ProtoReader reader)
        {
            // One flag per field, because a uint value of 0 cannot tell a missing field from a
            // sent zero.
            bool has_Hour = false;
            bool has_Minute = false;
            bool has_Second = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.Hour = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_Hour = true;
                        break;
                    }
                    case 2:
                    {
                        message.Minute = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_Minute = true;
                        break;
                    }
                    case 3:
                    {
                        message.Second = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_Second = true;
                        break;
                    }
                }
            }
            // Checked in tag order, so the lowest missing field is reported. For example, an input
            // with only Hour and Second fails on Minute.
            if (!has_Hour) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Time), 1, "Hour");
            if (!has_Minute) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Time), 2, "Minute");
            if (!has_Second) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Time), 3, "Second");
        }

        /// <summary>
        /// Empty input is reported as a missing Hour, the first required field, even though all
        /// three fields are absent.
        /// </summary>
        public static BestPlayerRankingsTemplate.Time Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Time), 1, "Hour");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new BestPlayerRankingsTemplate.Time();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BestPlayerRankingsTemplate.Time Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BestPlayerRankingsTemplate.Time Deserialize(byte[] buffer)
        {
            // A null buffer ends in the missing-Hour error through the empty-input path.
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
    /// Serializer for RankingsTemplate. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class RankingsTemplate_Serializer : IProtoSerializer<RankingsTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly RankingsTemplate_Serializer Instance = new RankingsTemplate_Serializer();
        /// <summary>
        /// Each serializer has its own fixed MetaId, which is only returned and never computed.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("60691208-08fa-c052-e10d-c268f16502b1");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes six required fields in tag order. Only Id can be null, and the two enums go out
        /// as their underlying int values in varint form.
        /// </summary>
        public static byte[] Serialize_Static(RankingsTemplate message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            if (message.Id == null) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplate), 1, "Id");
            writer.WriteString(1, message.Id, ProtoFieldEncoding.LengthDelimited);
            // Because of the cast, the enum's numeric value is what travels. Renumbering
            // WorldRankingType members would change how already-encoded data reads back.
            writer.WriteInt32(2, (int)message.RankingType, ProtoFieldEncoding.Varint);
            writer.WriteInt32(3, (int)message.RankingTime, ProtoFieldEncoding.Varint);
            // The interval, notify count and cache expiration are plain uints, so 0 is written as
            // a real value and reads back as present.
            writer.WriteUInt32(4, message.GenerateIntervalMinutes, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(5, message.NotifyTopPlayerCount, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(6, message.CacheExpirationMinutes, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((RankingsTemplate)message);
        }

        public byte[] Serialize(RankingsTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RankingsTemplate)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(RankingsTemplate message, ProtoReader reader)
        {
            // Every field is required, so each tag has its own flag. A zero value, such as a
            // CacheExpirationMinutes of 0, still counts as present once its tag is seen.
            bool has_Id = false;
            bool has_RankingType = false;
            bool has_RankingTime = false;
            bool has_GenerateIntervalMinutes = false;
            bool has_NotifyTopPlayerCount = false;
            bool has_CacheExpirationMinutes = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.Id = field.ToString(ProtoFieldEncoding.LengthDelimited);
                        has_Id = true;
                        break;
                    }
                    case 2:
                    {
                        // The int is cast back without checking it against the enum, so a number
                        // with no named WorldRankingType member is kept as that raw value.
                        message.RankingType = (WorldRankingType)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_RankingType = true;
                        break;
                    }
                    case 3:
                    {
                        message.RankingTime = (WorldRankingTime)field.ToInt32(ProtoFieldEncoding.Varint);
                        has_RankingTime = true;
                        break;
                    }
                    case 4:
                    {
                        message.GenerateIntervalMinutes = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_GenerateIntervalMinutes = true;
                        break;
                    }
                    case 5:
                    {
                        message.NotifyTopPlayerCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_NotifyTopPlayerCount = true;
                        break;
                    }
                    case 6:
                    {
                        message.CacheExpirationMinutes = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_CacheExpirationMinutes = true;
                        break;
                    }
                }
            }
            // Reported in tag order, so an input missing both RankingTime and
            // CacheExpirationMinutes fails on RankingTime, tag 3.
            if (!has_Id) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplate), 1, "Id");
            if (!has_RankingType) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplate), 2, "RankingType");
            if (!has_RankingTime) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplate), 3, "RankingTime");
            if (!has_GenerateIntervalMinutes) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplate), 4, "GenerateIntervalMinutes");
            if (!has_NotifyTopPlayerCount) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplate), 5, "NotifyTopPlayerCount");
            if (!has_CacheExpirationMinutes) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplate), 6, "CacheExpirationMinutes");
        }

        public static RankingsTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplate), 1, "Id");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            // The fields land directly on the instance passed in. This is how
            // LadderRankingsTemplate reuses DeserializeFields_Static for its nested block.
            var message = new RankingsTemplate();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RankingsTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RankingsTemplate Deserialize(byte[] buffer)
        {
            // A null buffer ends in the missing-Id error.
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
    /// Serializer for LadderRankingsTemplate. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class LadderRankingsTemplate_Serializer : IProtoSerializer<LadderRankingsTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LadderRankingsTemplate_Serializer Instance = new LadderRankingsTemplate_Serializer();
        public static readonly Guid MetaId_Static = new Guid("43d7781a-3f2c-51a8-f2f2-3126ac96b5eb");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Has no fields of its own. All inherited RankingsTemplate data is written as one embedded
        /// block under tag 127, so the base serializer's null-Id check applies here too.
        /// </summary>
        public static byte[] Serialize_Static(LadderRankingsTemplate message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The nested call returns the complete base encoding, which is then wrapped
            // length-delimited under tag 127.
            writer.WriteBytes(127, RankingsTemplate_Serializer.Serialize_Static(message));
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LadderRankingsTemplate)message);
        }

        public byte[] Serialize(LadderRankingsTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LadderRankingsTemplate)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(LadderRankingsTemplate message, ProtoReader reader)
        {
            // Only tag 127 is recognised and any other tag is skipped. If 127 never appears, no
            // required-field check runs and the inherited fields stay at their defaults.
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 127:
                    {
                        var bytes = field.ToBytesRef();
                        // A zero-length block is skipped, so the base's required-field checks run
                        // only when the block has content. A non-empty block is decoded straight
                        // into this message.
                        if (bytes.Length > 0)
                            RankingsTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    }
                }
            }
        }

        public static LadderRankingsTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input returns a fresh LadderRankingsTemplate instead of throwing, because the
            // only field is the base block. RankingsTemplate's own required fields are not checked
            // on this path.
            if (buffer == null || buffer.Length == 0 || length == 0) return new LadderRankingsTemplate();
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            // Created empty and filled from the single tag 127 block, so everything decoded
            // belongs to the RankingsTemplate part.
            var message = new LadderRankingsTemplate();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LadderRankingsTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LadderRankingsTemplate Deserialize(byte[] buffer)
        {
            // A null buffer therefore yields an empty template rather than an error.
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
    /// Serializer for BestPlayerRankingsTemplate.Round. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class BestPlayerRankingsTemplate_Round_Serializer : IProtoSerializer<BestPlayerRankingsTemplate.Round>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly BestPlayerRankingsTemplate_Round_Serializer Instance = new BestPlayerRankingsTemplate_Round_Serializer();
        public static readonly Guid MetaId_Static = new Guid("fe96c795-3970-fdbf-cca1-1c7cbcf1debe");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// BeginTime and EndTime are required embedded Time messages, each checked for null just
        /// before it is written. A null EndTime throws after BeginTime has already gone into the
        /// writer, which is then discarded.
        /// </summary>
        public static byte[] Serialize_Static(BestPlayerRankingsTemplate.Round message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            if (message.BeginTime == null) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Round), 1, "BeginTime");
            writer.WriteBytes(1, ProtoSerializer<BestPlayerRankingsTemplate.Time>.Serialize(message.BeginTime));
            if (message.EndTime == null) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Round), 2, "EndTime");
            writer.WriteBytes(2, ProtoSerializer<BestPlayerRankingsTemplate.Time>.Serialize(message.EndTime));
            // Days is a required uint and is written even when it is 0.
            writer.WriteUInt32(3, message.Days, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BestPlayerRankingsTemplate.Round)message);
        }

        public byte[] Serialize(BestPlayerRankingsTemplate.Round message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BestPlayerRankingsTemplate.Round)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(BestPlayerRankingsTemplate.Round message, ProtoReader reader)
        {
            // Presence flags for all three required fields. For Days, a flag is the only way to
            // tell an absent tag from a sent 0.
            bool has_BeginTime = false;
            bool has_EndTime = false;
            bool has_Days = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        var bytes = field.ToBytesRef();
                        // The embedded bytes are decoded as a whole Time through
                        // ProtoSerializer<Time>. If tag 1 repeats, the last decoded Time wins.
                        message.BeginTime = ProtoSerializer<BestPlayerRankingsTemplate.Time>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_BeginTime = true;
                        break;
                    }
                    case 2:
                    {
                        var bytes = field.ToBytesRef();
                        message.EndTime = ProtoSerializer<BestPlayerRankingsTemplate.Time>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_EndTime = true;
                        break;
                    }
                    case 3:
                    {
                        message.Days = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_Days = true;
                        break;
                    }
                }
            }
            // Reported in tag order: a round with only Days fails on BeginTime, and one with
            // BeginTime and Days fails on EndTime.
            if (!has_BeginTime) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Round), 1, "BeginTime");
            if (!has_EndTime) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Round), 2, "EndTime");
            if (!has_Days) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Round), 3, "Days");
        }

        public static BestPlayerRankingsTemplate.Round Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate.Round), 1, "BeginTime");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new BestPlayerRankingsTemplate.Round();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BestPlayerRankingsTemplate.Round Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BestPlayerRankingsTemplate.Round Deserialize(byte[] buffer)
        {
            // A null buffer ends in the missing-BeginTime error through the empty-input path.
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
}
