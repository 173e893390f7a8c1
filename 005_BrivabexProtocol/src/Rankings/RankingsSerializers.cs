/*
 * Binary serializers for the best-player template, the template list and the full rankings
 * configuration, built on ProtoWriter and ProtoReader. A type that inherits serialized fields has
 * its base written by the base serializer into a byte field under tag 127. Reading that field
 * hands the same object to the base's DeserializeFields_Static, so base and derived fields fill
 * one instance. Repeated fields travel as one entry per element and are collected into lists, and
 * required fields are tracked by flags and checked after the whole message is read. Each instance,
 * object and interface entry point forwards to Serialize_Static or Deserialize_Static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Rankings
{
    /// <summary>
    /// Field tags match the ProtoField numbers on BestPlayerRankingsTemplate, and the inherited
    /// RankingsTemplate fields are carried under tag 127.
    /// </summary>
    public class BestPlayerRankingsTemplate_Serializer : IProtoSerializer<BestPlayerRankingsTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// The class keeps no per-instance state, so this one shared object can serve all callers.
        /// </summary>
        public static readonly BestPlayerRankingsTemplate_Serializer Instance = new BestPlayerRankingsTemplate_Serializer();
        /// <summary>
        /// Fixed identifier returned by MetaId; this class supplies no metadata bytes or referenced
        /// providers, so both are null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("c595ecdf-95f4-314b-b0b7-a5d3d6a36683");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(BestPlayerRankingsTemplate message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The base part goes first as one byte blob produced by RankingsTemplate_Serializer
            // from the same object.
            writer.WriteBytes(127, RankingsTemplate_Serializer.Serialize_Static(message));
            if (message.Rounds != null)
            {
                foreach (var round in message.Rounds)
                {
                    // A null element throws rather than being dropped, so the entries written
                    // match the array.
                    if (round == null) throw new ProtoNullValueException();
                    writer.WriteBytes(1, BestPlayerRankingsTemplate_Round_Serializer.Serialize_Static(round));
                }
            }
            // Rewards is required: a null value fails here, and the writer already filled with
            // earlier fields is discarded.
            if (message.Rewards == null) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate), 2, "Rewards");
            writer.WriteBytes(2, RewardList_Serializer.Serialize_Static(message.Rewards));
            // WinScore and LikedScore are written even when zero, because the reader demands both.
            writer.WriteUInt32(3, message.WinScore, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(4, message.LikedScore, ProtoFieldEncoding.Varint);
            if (message.RewardIds != null)
            {
                foreach (var rewardId in message.RewardIds)
                {
                    // Each id becomes its own tag-5 entry in array order, which matters because
                    // FindReward treats position as the ranking.
                    writer.WriteString(5, rewardId, ProtoFieldEncoding.Utf8);
                }
            }
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casts an untyped message: a wrong type throws InvalidCastException, while null passes
        /// the cast and reaches the ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BestPlayerRankingsTemplate)message);
        }

        public byte[] Serialize(BestPlayerRankingsTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BestPlayerRankingsTemplate)message);
        }

        /// <summary>
        /// Fields may arrive in any order; unlisted tags are ignored, and a repeated single-valued
        /// tag such as 2 keeps the last value read.
        /// </summary>
        public static void DeserializeFields_Static(BestPlayerRankingsTemplate message, ProtoReader reader)
        {
            var rounds = new List<BestPlayerRankingsTemplate.Round>();
            var hasRewards = false;
            var hasWinScore = false;
            var hasLikedScore = false;
            var rewardIds = new List<string>();
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        var bytes = field.ToBytesRef();
                        // Every tag-1 entry adds one round, so wire order becomes array order.
                        rounds.Add(BestPlayerRankingsTemplate_Round_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    }
                    case 2:
                    {
                        var bytes = field.ToBytesRef();
                        message.Rewards = RewardList_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length);
                        hasRewards = true;
                        break;
                    }
                    case 3:
                        message.WinScore = field.ToUInt32(ProtoFieldEncoding.Varint);
                        hasWinScore = true;
                        break;
                    case 4:
                        message.LikedScore = field.ToUInt32(ProtoFieldEncoding.Varint);
                        hasLikedScore = true;
                        break;
                    case 5:
                        rewardIds.Add(field.ToString(ProtoFieldEncoding.Utf8));
                        break;
                    // Tag 127 holds the inherited RankingsTemplate fields, which are read into
                    // this same message; an empty blob is skipped.
                    case 127:
                    {
                        var bytes = field.ToBytesRef();
                        if (bytes.Length > 0)
                        {
                            var baseReader = new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length);
                            RankingsTemplate_Serializer.DeserializeFields_Static(message, baseReader);
                        }
                        break;
                    }
                }
            }
            // Rounds is replaced even when no tag 1 arrived, becoming an empty array rather than
            // null.
            message.Rounds = rounds.ToArray();
            // The required checks come after the loop so field order does not matter; the message
            // is already partly filled when one of them throws.
            if (!hasRewards) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate), 2, "Rewards");
            if (!hasWinScore) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate), 3, "WinScore");
            if (!hasLikedScore) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate), 4, "LikedScore");
            // RewardIds likewise ends as an empty array when the stream had none.
            message.RewardIds = rewardIds.ToArray();
        }

        public static BestPlayerRankingsTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input cannot carry the required Rewards field, so it raises that
            // missing-field error rather than a null-argument error.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(BestPlayerRankingsTemplate), 2, "Rewards");
            // start must point inside buffer and the span must end within it: for a 10-byte
            // buffer, start 8 with length 3 fails.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            // Fields absent from the stream keep the values of a newly constructed template.
            var message = new BestPlayerRankingsTemplate();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BestPlayerRankingsTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BestPlayerRankingsTemplate Deserialize(byte[] buffer)
        {
            // A null buffer is routed through Deserialize_Static so it yields the same
            // missing-field exception as an empty one.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Forwards to the one-argument overload so its null handling also applies through the
        /// interface.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// RankingsTemplateList has no serialized base, so unlike the other two serializers this one
    /// writes no tag 127.
    /// </summary>
    public class RankingsTemplateList_Serializer : IProtoSerializer<RankingsTemplateList>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly RankingsTemplateList_Serializer Instance = new RankingsTemplateList_Serializer();
        /// <summary>
        /// Fixed identifier for MetaId; no metadata bytes or referenced providers are supplied.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("ecda1de0-7888-30ca-9ab1-b8fcb283c6e7");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(RankingsTemplateList message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            if (message.LadderRankings != null)
            {
                foreach (var ladderRanking in message.LadderRankings)
                {
                    // A null ladder template throws rather than being skipped.
                    if (ladderRanking == null) throw new ProtoNullValueException();
                    // Each ladder template is nested whole under its own tag-1 entry.
                    writer.WriteBytes(1, LadderRankingsTemplate_Serializer.Serialize_Static(ladderRanking));
                }
            }
            // BestPlayerRankings is required, and its own serializer then requires Rewards inside
            // it.
            if (message.BestPlayerRankings == null) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplateList), 2, "BestPlayerRankings");
            writer.WriteBytes(2, BestPlayerRankingsTemplate_Serializer.Serialize_Static(message.BestPlayerRankings));
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((RankingsTemplateList)message);
        }

        public byte[] Serialize(RankingsTemplateList message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RankingsTemplateList)message);
        }

        /// <summary>
        /// Only tags 1 and 2 are read; any other tag is ignored.
        /// </summary>
        public static void DeserializeFields_Static(RankingsTemplateList message, ProtoReader reader)
        {
            var ladderRankings = new List<LadderRankingsTemplate>();
            var hasBestPlayerRankings = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        var bytes = field.ToBytesRef();
                        // Each tag-1 entry is a full ladder template decoded by its own
                        // serializer, which enforces that template's required fields.
                        ladderRankings.Add(LadderRankingsTemplate_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    }
                    case 2:
                    {
                        var bytes = field.ToBytesRef();
                        message.BestPlayerRankings = BestPlayerRankingsTemplate_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length);
                        hasBestPlayerRankings = true;
                        break;
                    }
                }
            }
            // LadderRankings becomes an empty array when no ladder templates were read.
            message.LadderRankings = ladderRankings.ToArray();
            // The check runs after the loop, so tag 2 may appear anywhere in the stream.
            if (!hasBestPlayerRankings) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplateList), 2, "BestPlayerRankings");
        }

        public static RankingsTemplateList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input lacks the required BestPlayerRankings field and reports that.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(RankingsTemplateList), 2, "BestPlayerRankings");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new RankingsTemplateList();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RankingsTemplateList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RankingsTemplateList Deserialize(byte[] buffer)
        {
            // Null is passed on as an empty span so it reports the same missing-field error.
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
    /// RankingsConfig inherits RankingsTemplateList, so its template list travels under tag 127 and
    /// its own tuning values under tags 1 to 5.
    /// </summary>
    public class RankingsConfig_Serializer : IProtoSerializer<RankingsConfig>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly RankingsConfig_Serializer Instance = new RankingsConfig_Serializer();
        public static readonly Guid MetaId_Static = new Guid("8f14f2c5-3750-31f7-a2c3-c9a50143b313");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(RankingsConfig message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The inherited list is written first, and it throws when BestPlayerRankings is null,
            // so a config without a best-player template cannot be serialized.
            writer.WriteBytes(127, RankingsTemplateList_Serializer.Serialize_Static(message));
            // A null parameter array is left out of the stream; when reading, an absent tag 1
            // leaves the array at its constructor default.
            if (message.WorldRankingAdjustmentParams != null)
            {
                // All the floats go into one packed tag-1 field.
                writer.WritePackedFloats(1, message.WorldRankingAdjustmentParams);
            }
            // These four counts are written even when zero, because the reader requires each of
            // them.
            writer.WriteUInt32(2, message.RankingAdjustmentSamplePlayerCount, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(3, message.AllTimeRankingAdjustmentDefaultPlayerCount, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(4, message.QueryMaxTopCount, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(5, message.CheckGenerationIntervalMinutes, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((RankingsConfig)message);
        }

        public byte[] Serialize(RankingsConfig message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RankingsConfig)message);
        }

        public static void DeserializeFields_Static(RankingsConfig message, ProtoReader reader)
        {
            var hasSamplePlayerCount = false;
            var hasAllTimeDefaultPlayerCount = false;
            var hasQueryMaxTopCount = false;
            var hasCheckGenerationInterval = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        // The whole parameter array is replaced by what the packed field holds;
                        // its length is checked only later, by Validate.
                        message.WorldRankingAdjustmentParams = field.ToPackedFloats().ToArray();
                        break;
                    case 2:
                        message.RankingAdjustmentSamplePlayerCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                        hasSamplePlayerCount = true;
                        break;
                    case 3:
                        message.AllTimeRankingAdjustmentDefaultPlayerCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                        hasAllTimeDefaultPlayerCount = true;
                        break;
                    case 4:
                        message.QueryMaxTopCount = field.ToUInt32(ProtoFieldEncoding.Varint);
                        hasQueryMaxTopCount = true;
                        break;
                    case 5:
                        message.CheckGenerationIntervalMinutes = field.ToUInt32(ProtoFieldEncoding.Varint);
                        hasCheckGenerationInterval = true;
                        break;
                    case 127:
                    {
                        var bytes = field.ToBytesRef();
                        // A non-empty tag-127 blob fills the inherited template list on this same
                        // object, including that list's own BestPlayerRankings requirement.
                        if (bytes.Length > 0)
                        {
                            var baseReader = new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length);
                            RankingsTemplateList_Serializer.DeserializeFields_Static(message, baseReader);
                        }
                        break;
                    }
                }
            }
            // Tag 1 has no flag because the parameter array is optional on the wire, while these
            // four counts must all be present.
            if (!hasSamplePlayerCount) throw new ProtoMissingRequiredFieldException(typeof(RankingsConfig), 2, "RankingAdjustmentSamplePlayerCount");
            if (!hasAllTimeDefaultPlayerCount) throw new ProtoMissingRequiredFieldException(typeof(RankingsConfig), 3, "AllTimeRankingAdjustmentDefaultPlayerCount");
            if (!hasQueryMaxTopCount) throw new ProtoMissingRequiredFieldException(typeof(RankingsConfig), 4, "QueryMaxTopCount");
            if (!hasCheckGenerationInterval) throw new ProtoMissingRequiredFieldException(typeof(RankingsConfig), 5, "CheckGenerationIntervalMinutes");
        }

        public static RankingsConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input lacks the first required field, RankingAdjustmentSamplePlayerCount, and
            // reports that one.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(RankingsConfig), 2, "RankingAdjustmentSamplePlayerCount");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            // Constructing the config runs its field initializers, which supply the default
            // adjustment parameters when tag 1 is absent.
            var message = new RankingsConfig();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RankingsConfig Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RankingsConfig Deserialize(byte[] buffer)
        {
            // Null input goes through Deserialize_Static as an empty span and ends in the
            // missing-field exception.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Shares the null handling of the one-argument overload.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }
}
