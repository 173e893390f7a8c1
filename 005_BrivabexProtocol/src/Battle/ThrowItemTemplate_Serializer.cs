/*
 * Converts two battle messages to and from a tagged binary form, each of which extends a base
 * message. The base part is encoded by its own serializer and nested under tag 127, and the
 * message's own fields use tags 1 and up. On decoding, tag 127 is read through a nested reader and
 * handed to the base serializer's field reader, which fills the same object, so base and derived
 * fields end up in a single instance. Required fields are tracked with flags during the read and
 * checked once the whole buffer has been consumed.
 */
using System;
using ProtoSharp;
using TargetTeamFilter = Brivabex.Protocol.Battle.TargetTeamFilter;
using TargetRoleFilter = Brivabex.Protocol.Battle.TargetRoleFilter;
using SkillTemplate = Brivabex.Protocol.Battle.SkillTemplate;
using SkillReleasingStartedEvent = Brivabex.Protocol.Battle.SkillReleasingStartedEvent;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Stateless serializer for ThrowItemTemplate; its instance and interface members forward to
    /// the static methods.
    /// </summary>
    public class ThrowItemTemplate_Serializer : IProtoSerializer<ThrowItemTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Shared instance; the static methods can also be called without it.
        /// </summary>
        public static readonly ThrowItemTemplate_Serializer Instance = new ThrowItemTemplate_Serializer();

        public static readonly Guid MetaId_Static = new Guid("4796cb00-3ad6-3b60-9e22-c9784062a5ed");

        public static readonly byte[] MetaData_Static = null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Writes the SkillTemplate part first, then tags 1 to 12, which are always written, and
        /// tag 13 only when it is set.
        /// </summary>
        public static byte[] Serialize_Static(ThrowItemTemplate message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var serializer = new ProtoWriter();

            // The message is passed where a SkillTemplate is expected, and the whole encoded base
            // is stored as one length-delimited field under tag 127, kept clear of the derived
            // tags 1 to 13.
            serializer.WriteBytes( 127, SkillTemplate_Serializer.Serialize_Static(message) );
            // Checked before writing, because a null string has no encoding and decoding treats
            // tag 1 as required.
            if (message.ItemTemplateId == null)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 1, "ItemTemplateId");
            serializer.WriteString( 1, message.ItemTemplateId, ProtoFieldEncoding.Length );
            // The value types below are written even when they are zero, because decoding requires
            // every tag from 1 to 12 and a skipped zero would fail that check.
            serializer.WriteUInt32( 2, message.ReleaseDuration, ProtoFieldEncoding.Varint );
            serializer.WriteFloat( 3, message.ThrowDistance );
            serializer.WriteFloat( 4, message.ThrowSpeed );
            serializer.WriteFloat( 5, message.ThrowMinAngle );
            serializer.WriteFloat( 6, message.ThrowMaxAngle );
            serializer.WriteUInt32( 7, message.PrepareDuration, ProtoFieldEncoding.Varint );
            serializer.WriteUInt32( 8, message.ItemExistenceDuration, ProtoFieldEncoding.Varint );
            // Enum values are cast to int and written as plain varints, so the decoder must cast
            // the int back to the same enum type.
            serializer.WriteInt32( 9, (int)message.QueryTargetTeam, ProtoFieldEncoding.Varint );
            serializer.WriteInt32( 10, (int)message.QueryTargetRole, ProtoFieldEncoding.Varint );
            serializer.WriteFloat( 11, message.QueryRadius );
            serializer.WriteUInt32( 12, message.ContinuousThrowInterval, ProtoFieldEncoding.Varint );
            // Tag 13 is optional: a null id writes nothing, and decoding leaves the property
            // untouched when the tag is absent.
            if (message.ReleasingBuffTemplateId != null)
                serializer.WriteString( 13, message.ReleasingBuffTemplateId, ProtoFieldEncoding.Length );

            return serializer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ThrowItemTemplate)message);
        }

        public byte[] Serialize(ThrowItemTemplate message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// A wrong type throws InvalidCastException; a null object casts to null and reaches the
        /// ArgumentNullException above.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ThrowItemTemplate)message);
        }

        /// <summary>
        /// Each required tag has its own flag; tag 13 and tag 127 have none, so missing them is
        /// allowed.
        /// </summary>
        public static void DeserializeFields_Static(ThrowItemTemplate message, ProtoReader reader)
        {
            bool ItemTemplateId_init = false;
            bool ReleaseDuration_init = false;
            bool ThrowDistance_init = false;
            bool ThrowSpeed_init = false;
            bool ThrowMinAngle_init = false;
            bool ThrowMaxAngle_init = false;
            bool PrepareDuration_init = false;
            bool ItemExistenceDuration_init = false;
            bool QueryTargetTeam_init = false;
            bool QueryTargetRole_init = false;
            bool QueryRadius_init = false;
            bool ContinuousThrowInterval_init = false;

            // Fields are matched by tag, not by position, so any order of tags decodes the same
            // way; unknown tags are skipped and a repeated tag overwrites the earlier value.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.ItemTemplateId = fieldReader.ToString(ProtoFieldEncoding.Length);
                        ItemTemplateId_init = true;
                        break;
                    case 2:
                        message.ReleaseDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        ReleaseDuration_init = true;
                        break;
                    case 3:
                        message.ThrowDistance = fieldReader.ToFloat();
                        ThrowDistance_init = true;
                        break;
                    case 4:
                        message.ThrowSpeed = fieldReader.ToFloat();
                        ThrowSpeed_init = true;
                        break;
                    case 5:
                        message.ThrowMinAngle = fieldReader.ToFloat();
                        ThrowMinAngle_init = true;
                        break;
                    case 6:
                        message.ThrowMaxAngle = fieldReader.ToFloat();
                        ThrowMaxAngle_init = true;
                        break;
                    case 7:
                        message.PrepareDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        PrepareDuration_init = true;
                        break;
                    case 8:
                        message.ItemExistenceDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        ItemExistenceDuration_init = true;
                        break;
                    case 9:
                        // The int is cast to the enum as read, so a number the enum does not name
                        // is stored as that number.
                        message.QueryTargetTeam = (TargetTeamFilter)fieldReader.ToInt32(ProtoFieldEncoding.Varint);
                        QueryTargetTeam_init = true;
                        break;
                    case 10:
                        message.QueryTargetRole = (TargetRoleFilter)fieldReader.ToInt32(ProtoFieldEncoding.Varint);
                        QueryTargetRole_init = true;
                        break;
                    case 11:
                        message.QueryRadius = fieldReader.ToFloat();
                        QueryRadius_init = true;
                        break;
                    case 12:
                        message.ContinuousThrowInterval = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        ContinuousThrowInterval_init = true;
                        break;
                    case 13:
                        message.ReleasingBuffTemplateId = fieldReader.ToString(ProtoFieldEncoding.Length);
                        break;
                    // The SkillTemplate part is decoded from its byte range inside this buffer
                    // with a separate reader, and the base field reader writes into the same
                    // message object.
                    case 127:
                        var ReferenceMetaProvider = fieldReader.ToBytesRef();
                        // An empty payload is skipped, so the base field reader is not called at
                        // all and none of its own required-field checks run.
                        if (ReferenceMetaProvider.Length > 0)
                        {
                            var referenceReader = new ProtoReader(ReferenceMetaProvider.Buffer, ReferenceMetaProvider.Start, ReferenceMetaProvider.Length);
                            SkillTemplate_Serializer.DeserializeFields_Static(message, referenceReader);
                        }
                        break;
                }
            }

            // The checks run in tag order, so when several fields are missing only the lowest tag
            // is reported; with tags 3 and 7 both absent, the exception names ThrowDistance.
            if (!ItemTemplateId_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 1, "ItemTemplateId");
            if (!ReleaseDuration_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 2, "ReleaseDuration");
            if (!ThrowDistance_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 3, "ThrowDistance");
            if (!ThrowSpeed_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 4, "ThrowSpeed");
            if (!ThrowMinAngle_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 5, "ThrowMinAngle");
            if (!ThrowMaxAngle_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 6, "ThrowMaxAngle");
            if (!PrepareDuration_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 7, "PrepareDuration");
            if (!ItemExistenceDuration_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 8, "ItemExistenceDuration");
            if (!QueryTargetTeam_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 9, "QueryTargetTeam");
            if (!QueryTargetRole_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 10, "QueryTargetRole");
            if (!QueryRadius_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 11, "QueryRadius");
            if (!ContinuousThrowInterval_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 12, "ContinuousThrowInterval");
        }

        /// <summary>
        /// The bounds checks run before any reading. A null or empty input is reported as missing
        /// ItemTemplateId, the first required tag, and not as an argument error.
        /// </summary>
        public static ThrowItemTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemTemplate), 1, "ItemTemplateId");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            var t = new ThrowItemTemplate();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(t, reader);

            return t;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ThrowItemTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes a zero-length call, which ends in the missing ItemTemplateId
        /// exception.
        /// </summary>
        public ThrowItemTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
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
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Serializer for ThrowItemReleasingStartedEvent, which nests its SkillReleasingStartedEvent
    /// part under tag 127 in the same way as the template serializer above.
    /// </summary>
    public class ThrowItemReleasingStartedEvent_Serializer : IProtoSerializer<ThrowItemReleasingStartedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static readonly ThrowItemReleasingStartedEvent_Serializer Instance = new ThrowItemReleasingStartedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("56ca174a-f112-3c57-96f0-70010a7bd7c0");

        public static readonly byte[] MetaData_Static = null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Writes the base event under tag 127 first, then the optional tag 1 and the required tag
        /// 2.
        /// </summary>
        public static byte[] Serialize_Static(ThrowItemReleasingStartedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var serializer = new ProtoWriter();

            serializer.WriteBytes( 127, SkillReleasingStartedEvent_Serializer.Serialize_Static(message) );
            // NextThrowTime is nullable: tag 1 is written only when it has a value, so a null and
            // a missing field look the same on the wire.
            if (message.NextThrowTime.HasValue)
                serializer.WriteUInt32( 1, message.NextThrowTime.Value, ProtoFieldEncoding.Varint );
            // Written even when it is zero, because decoding requires tag 2.
            serializer.WriteUInt32( 2, message.ItemEntityId, ProtoFieldEncoding.Varint );

            return serializer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ThrowItemReleasingStartedEvent)message);
        }

        public byte[] Serialize(ThrowItemReleasingStartedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ThrowItemReleasingStartedEvent)message);
        }

        /// <summary>
        /// Only ItemEntityId has a flag; tag 1 and the base part may be absent.
        /// </summary>
        public static void DeserializeFields_Static(ThrowItemReleasingStartedEvent message, ProtoReader reader)
        {
            bool ItemEntityId_init = false;

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // The uint read is stored into the nullable property, so any tag 1
                        // present, including 0, gives HasValue true.
                        message.NextThrowTime = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        break;
                    case 2:
                        message.ItemEntityId = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        ItemEntityId_init = true;
                        break;
                    case 127:
                        // The base event fields are decoded with a nested reader into this same
                        // object; an empty payload is skipped.
                        var ReferenceMetaProvider = fieldReader.ToBytesRef();
                        if (ReferenceMetaProvider.Length > 0)
                        {
                            var referenceReader = new ProtoReader(ReferenceMetaProvider.Buffer, ReferenceMetaProvider.Start, ReferenceMetaProvider.Length);
                            SkillReleasingStartedEvent_Serializer.DeserializeFields_Static(message, referenceReader);
                        }
                        break;
                }
            }

            // Runs after the loop, so tag 2 may appear before or after tag 127 and tag 1.
            if (!ItemEntityId_init)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemReleasingStartedEvent), 2, "ItemEntityId");
        }

        public static ThrowItemReleasingStartedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty or null input is reported as missing ItemEntityId, the only required field
            // of this type.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(ThrowItemReleasingStartedEvent), 2, "ItemEntityId");
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            var t = new ThrowItemReleasingStartedEvent();
            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(t, reader);

            return t;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ThrowItemReleasingStartedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes a zero-length call and so throws the missing ItemEntityId
        /// exception.
        /// </summary>
        public ThrowItemReleasingStartedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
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
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
