/*
 * Converts four lobby-team message types (LobbyTeamUid, TeamMemberPref, LobbyTeamTemplate and
 * LobbyTeamTemplateList) to and from tagged ProtoSharp byte buffers. Each serializer keeps its
 * logic in static methods, and its instance and explicit-interface members only forward to them.
 * The list writes each template as a bytes field built by the template serializer, and each
 * template does the same for its member prefs; decoding follows the same chain over sub-slices of
 * one buffer. Required fields are tracked with flags and reported after the whole field loop, and
 * tags not handled in the switch are skipped. Empty input throws for the first three types but
 * gives an empty object for the list.
 */
namespace Brivabex.Protocol.LobbyTeams
{
    using Brivabex.Protocol.Lobbies;
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using System;
    using System.Linq;

    /// <summary>
    /// Wire layout: tag 1 holds Type as a varint and tag 4 holds Id in fixed-width form; both are
    /// required, and the reader must use the same tags and encodings as the writer.
    /// </summary>
    public class LobbyTeamUid_Serializer : IProtoSerializer<LobbyTeamUid>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; the class has no instance fields, so every caller can use this one
        /// object.
        /// </summary>
        public static readonly LobbyTeamUid_Serializer Instance = new LobbyTeamUid_Serializer();
        /// <summary>
        /// Returned by MetaId; MetaData and ReferenceMetaProviders are null for this type, so no
        /// schema bytes or referenced providers are supplied.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid(0x30eda862, 0x671e, 0x339e, 0x97, 0x4b, 0x1f, 0xfb, 0x2c, 0x6a, 0xd4, 0xa1);
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// A null message throws before any writing; the enum is cast to int and written as a
        /// varint, while Id uses fixed-width encoding rather than a varint.
        /// </summary>
        public static byte[] Serialize_Static(LobbyTeamUid message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            writer.WriteInt32(1, (int) message.Type, ProtoFieldEncoding.VariableInt);
            writer.WriteUInt64(4, message.Id, ProtoFieldEncoding.FixedInt);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// The cast throws InvalidCastException for an object of another type; a null object passes
        /// the cast and then hits the ArgumentNullException check.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTeamUid) message);
        }

        public byte[] Serialize(LobbyTeamUid message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTeamUid) message);
        }

        /// <summary>
        /// Fields may come in any order; a repeated tag overwrites the earlier value, and unknown
        /// tags are ignored. Missing fields are checked only after the loop, Type before Id, so a
        /// message lacking both reports Type.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamUid message, ProtoReader reader)
        {
            bool hasType = false;
            bool hasId = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // The enum cast does not check the number, so a value with no named
                        // LobbyType member is stored as it is.
                        message.Type = (LobbyType) fieldReader.ToInt32(ProtoFieldEncoding.VariableInt);
                        hasType = true;
                        break;

                    case 4:
                        message.Id = fieldReader.ToUInt64(ProtoFieldEncoding.FixedInt);
                        hasId = true;
                        break;
                }
            }
            if (!hasType)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamUid), 1, "Type");
            }
            if (!hasId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamUid), 4, "Id");
            }
        }

        /// <summary>
        /// Empty input (null array, zero-length array or length 0) is reported as a missing
        /// required field, not as an argument error. The null test comes first so buffer.Length is
        /// never read on null. Because of this order, length 0 throws the missing-field error even
        /// when start is out of range. Example: a 10-byte buffer with start 4 and length 7 gives 11
        /// &gt; 10, so it throws on length.
        /// </summary>
        public static LobbyTeamUid Deserialize_Static(byte[] buffer, int start, int length)
        {
            if ((buffer == null) || (buffer.Length == 0) || (length == 0))
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamUid), 1, "Type");
            }
            if ((start < 0) || (start >= buffer.Length))
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if ((length < 0) || ((start + length) > buffer.Length))
            {
                throw new ArgumentOutOfRangeException("length");
            }
            // The message is filled in place; if a required field is missing, the exception leaves
            // this method and the partly filled object is never returned.
            LobbyTeamUid message = new LobbyTeamUid();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamUid Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is passed on as (null, 0, 0), so it gives the same missing-field exception
        /// as an empty buffer instead of a NullReferenceException on buffer.Length.
        /// </summary>
        public LobbyTeamUid Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Untyped entry points for callers holding only IProtoSerializer; they behave exactly like
        /// the typed overloads.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Wire layout: Team (tag 1) and Character (tag 2) are enums written as varints, and MaxCount
    /// (tag 3) is an unsigned varint; all three are required.
    /// </summary>
    public class LobbyTeamTemplate_TeamMemberPref_Serializer : IProtoSerializer<LobbyTeamTemplate.TeamMemberPref>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LobbyTeamTemplate_TeamMemberPref_Serializer Instance = new LobbyTeamTemplate_TeamMemberPref_Serializer();
        public static readonly Guid MetaId_Static = new Guid(0x6ba9ed88, 0x13b2, 0x3bf4, 0xb9, 0x44, 0xd6, 0xf2, 0x95, 0xb9, 0x3e, 0x51);
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        public static byte[] Serialize_Static(LobbyTeamTemplate.TeamMemberPref message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            writer.WriteInt32(1, (int) message.Team, ProtoFieldEncoding.VariableInt);
            writer.WriteInt32(2, (int) message.Character, ProtoFieldEncoding.VariableInt);
            // MaxCount is unsigned, so it is written with WriteUInt32 and read back with ToUInt32;
            // mixing in the signed calls would change how large values decode.
            writer.WriteUInt32(3, message.MaxCount, ProtoFieldEncoding.VariableInt);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTeamTemplate.TeamMemberPref) message);
        }

        public byte[] Serialize(LobbyTeamTemplate.TeamMemberPref message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTeamTemplate.TeamMemberPref) message);
        }

        /// <summary>
        /// The last value wins for a repeated tag. The missing-field checks run in the order Team,
        /// Character, MaxCount, so input holding only MaxCount reports Team.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamTemplate.TeamMemberPref message, ProtoReader reader)
        {
            bool hasTeam = false;
            bool hasCharacter = false;
            bool hasMaxCount = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.Team = (BattleTeamPref) fieldReader.ToInt32(ProtoFieldEncoding.VariableInt);
                        hasTeam = true;
                        break;

                    case 2:
                        message.Character = (BattleCharacterPref) fieldReader.ToInt32(ProtoFieldEncoding.VariableInt);
                        hasCharacter = true;
                        break;

                    case 3:
                        message.MaxCount = fieldReader.ToUInt32(ProtoFieldEncoding.VariableInt);
                        hasMaxCount = true;
                        break;
                }
            }
            if (!hasTeam)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamTemplate.TeamMemberPref), 1, "Team");
            }
            if (!hasCharacter)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamTemplate.TeamMemberPref), 2, "Character");
            }
            if (!hasMaxCount)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamTemplate.TeamMemberPref), 3, "MaxCount");
            }
        }

        /// <summary>
        /// Same bounds rules as the other serializers. An empty slice is reported as missing Team,
        /// the first required field, since it has no fields at all.
        /// </summary>
        public static LobbyTeamTemplate.TeamMemberPref Deserialize_Static(byte[] buffer, int start, int length)
        {
            if ((buffer == null) || (buffer.Length == 0) || (length == 0))
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamTemplate.TeamMemberPref), 1, "Team");
            }
            if ((start < 0) || (start >= buffer.Length))
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if ((length < 0) || ((start + length) > buffer.Length))
            {
                throw new ArgumentOutOfRangeException("length");
            }
            LobbyTeamTemplate.TeamMemberPref message = new LobbyTeamTemplate.TeamMemberPref();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamTemplate.TeamMemberPref Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes (null, 0, 0) and so throws the missing-Team exception, like an
        /// empty array.
        /// </summary>
        public LobbyTeamTemplate.TeamMemberPref Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Wire layout: Id (a LobbyType enum, tag 1, required) and zero or more MemberPrefs, each a
    /// nested TeamMemberPref message stored as a tag-3 bytes field.
    /// </summary>
    public class LobbyTeamTemplate_Serializer : IProtoSerializer<LobbyTeamTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LobbyTeamTemplate_Serializer Instance = new LobbyTeamTemplate_Serializer();
        public static readonly Guid MetaId_Static = new Guid(0xf52aa76f, 0x2276, 0x38ea, 0xb9, 0x40, 0xb4, 0x1e, 0x40, 0xe0, 0x2b, 0xfc);
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        public static byte[] Serialize_Static(LobbyTeamTemplate message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // A null MemberPrefs array writes no tag-3 fields, so after a round trip it comes back
            // as an empty array, not null.
            if (message.MemberPrefs != null)
            {
                foreach (LobbyTeamTemplate.TeamMemberPref pref in message.MemberPrefs)
                {
                    // A null element throws even if earlier prefs have already been written; the
                    // writer is local, so its partial output is dropped with the exception.
                    if (pref == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    // Each pref is serialized into its own byte array first and then embedded
                    // whole as one bytes field, so the reader can decode it from that slice on its
                    // own.
                    writer.WriteBytes(3, LobbyTeamTemplate_TeamMemberPref_Serializer.Serialize_Static(pref));
                }
            }
            // Id is written after the prefs, so the output tag order is 3, 3, …, 1; the reader
            // matches by tag, so this order does not affect decoding.
            writer.WriteInt32(1, (int) message.Id, ProtoFieldEncoding.VariableInt);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTeamTemplate) message);
        }

        public byte[] Serialize(LobbyTeamTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTeamTemplate) message);
        }

        public static void DeserializeFields_Static(LobbyTeamTemplate message, ProtoReader reader)
        {
            // Prefs are collected in wire order and turned into an array only once all fields are
            // read.
            System.Collections.Generic.ICollection<LobbyTeamTemplate.TeamMemberPref> collection = new System.Collections.Generic.List<LobbyTeamTemplate.TeamMemberPref>();
            bool hasId = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 3:
                    {
                        ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                        // The nested decode reads straight from the parent buffer through the
                        // slice reference. A bad or empty nested pref throws out of the whole
                        // template decode; for example, a zero-length tag-3 field reports missing
                        // Team.
                        collection.Add(LobbyTeamTemplate_TeamMemberPref_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }
                    case 1:
                        message.Id = (LobbyType) fieldReader.ToInt32(ProtoFieldEncoding.VariableInt);
                        hasId = true;
                        break;
                }
            }
            // MemberPrefs is assigned before the Id check, so a template with no tag-3 fields gets
            // an empty array.
            message.MemberPrefs = collection.ToArray();
            if (!hasId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamTemplate), 1, "Id");
            }
        }

        /// <summary>
        /// Empty input is reported as missing Id, the only required field; the start and length
        /// checks then guard the slice as in the other serializers.
        /// </summary>
        public static LobbyTeamTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if ((buffer == null) || (buffer.Length == 0) || (length == 0))
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamTemplate), 1, "Id");
            }
            if ((start < 0) || (start >= buffer.Length))
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if ((length < 0) || ((start + length) > buffer.Length))
            {
                throw new ArgumentOutOfRangeException("length");
            }
            LobbyTeamTemplate message = new LobbyTeamTemplate();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// The list has a single repeated field, tag 1, each holding a serialized LobbyTeamTemplate,
    /// and no required fields.
    /// </summary>
    public class LobbyTeamTemplateList_Serializer : IProtoSerializer<LobbyTeamTemplateList>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LobbyTeamTemplateList_Serializer Instance = new LobbyTeamTemplateList_Serializer();
        public static readonly Guid MetaId_Static = new Guid(0x7975497f, 0xbc9d, 0x3d54, 0xae, 0xa8, 0x61, 0x39, 0x8f, 0x16, 0x41, 0x22);
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        public static byte[] Serialize_Static(LobbyTeamTemplateList message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // A null Teams array writes no fields, so the output carries no templates at all.
            if (message.Teams != null)
            {
                foreach (LobbyTeamTemplate template in message.Teams)
                {
                    // A null template throws ProtoNullValueException, which discards everything
                    // written so far, because the writer is local.
                    if (template == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(1, LobbyTeamTemplate_Serializer.Serialize_Static(template));
                }
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTeamTemplateList) message);
        }

        public byte[] Serialize(LobbyTeamTemplateList message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTeamTemplateList) message);
        }

        /// <summary>
        /// Templates other than tag 1 are skipped. A nested template missing its Id throws out of
        /// the whole list decode, so one bad entry rejects the list.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamTemplateList message, ProtoReader reader)
        {
            System.Collections.Generic.ICollection<LobbyTeamTemplate> collection = new System.Collections.Generic.List<LobbyTeamTemplate>();
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                        collection.Add(LobbyTeamTemplate_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }
                }
            }
            // Teams is always replaced with a new array here: empty when no tag-1 fields were
            // seen, otherwise in wire order.
            message.Teams = collection.ToArray();
        }

        /// <summary>
        /// Unlike the other serializers, empty input is valid here and returns a new list without
        /// running DeserializeFields_Static, so Teams keeps whatever value the constructor gives
        /// it. The empty test also comes before the start check, so for example a 5-byte buffer
        /// with start 9 and length 0 returns an empty list instead of throwing.
        /// </summary>
        public static LobbyTeamTemplateList Deserialize_Static(byte[] buffer, int start, int length)
        {
            if ((buffer == null) || (buffer.Length == 0) || (length == 0))
            {
                return new LobbyTeamTemplateList();
            }
            if ((start < 0) || (start >= buffer.Length))
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if ((length < 0) || ((start + length) > buffer.Length))
            {
                throw new ArgumentOutOfRangeException("length");
            }
            LobbyTeamTemplateList message = new LobbyTeamTemplateList();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamTemplateList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes (null, 0, 0) and so returns an empty list rather than throwing.
        /// </summary>
        public LobbyTeamTemplateList Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
