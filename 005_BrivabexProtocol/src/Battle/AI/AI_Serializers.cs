/*
 * Converts two AI action parameter records, SimpleAgentTemplate.UseSkillAction and
 * SimpleAgentTemplate.UseItemAction, to and from tagged binary fields using ProtoSharp's
 * ProtoWriter and ProtoReader. Each serializer class holds only static readonly data, and every
 * instance and interface method forwards to a static counterpart, so the shared Instance and
 * direct static calls give the same result. Serialization writes every field in ascending tag
 * order and embeds the nested EnemyScore record, produced by
 * SimpleAgentTemplate_EnemyScore_Serializer, as the bytes of field 3. Deserialization checks the
 * buffer slice, fills a new record by tag in any order, and then requires every listed tag to have
 * been seen, throwing ProtoMissingRequiredFieldException otherwise.
 */
using Brivabex.Protocol;
using Brivabex.Protocol.Battle.AI;
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Maps SimpleAgentTemplate.UseSkillAction to and from bytes and exposes that logic three ways:
    /// the generic interface, the object-based IProtoSerializer, and the inspection metadata
    /// provider. Its tags come in groups of 1–3, 11–14, 21, 31–34, 41–46, 51–53 and 61–66, and any
    /// new field needs a matching write, a matching case, a presence flag and a final check.
    /// </summary>
    public class SimpleAgentTemplate_UseSkillAction_Serializer : IProtoSerializer<SimpleAgentTemplate.UseSkillAction>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need an interface reference; the class keeps no
        /// per-instance fields, so one instance serves every caller.
        /// </summary>
        public static readonly SimpleAgentTemplate_UseSkillAction_Serializer Instance = new SimpleAgentTemplate_UseSkillAction_Serializer();

        /// <summary>
        /// Fixed identifier returned by MetaId; the literal is parsed once, when the type is
        /// initialized, and stays the same across runs.
        /// </summary>
        public readonly static Guid MetaId_Static = new Guid("a686c044-55bb-30ad-99cd-d6d7111e6412");

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        /// <summary>
        /// No metadata bytes are supplied, so MetaData returns null and callers of the inspection
        /// interface receive null.
        /// </summary>
        public readonly static byte[] MetaData_Static = null;

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        /// <summary>
        /// No referenced providers are listed; ReferenceMetaProviders returns this null.
        /// </summary>
        public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Builds the bytes by writing each field into a fresh ProtoWriter in ascending tag order
        /// and returning its buffer. A null message throws ArgumentNullException before any write.
        /// Each value-type field is written unconditionally; only the EnemyScore reference can be
        /// absent, and that case throws.
        /// </summary>
        public static byte[] Serialize_Static(SimpleAgentTemplate.UseSkillAction message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();

            // Integer scores and durations use varint encoding, and DeserializeFields_Static
            // decodes them with the same ProtoFieldEncoding.Varint, so the encoding must be
            // changed on both sides together.
            writer.WriteUInt32(1, message.BaseScore, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(2, message.ExtraCooldownDuration, ProtoFieldEncoding.Varint);

            // EnemyScore is required: null throws ProtoMissingRequiredFieldException naming tag 3.
            // Fields 1 and 2 were written only to the local writer, which is dropped with the
            // exception, so no partial buffer is returned.
            if (message.EnemyScore == null) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 3, "EnemyScore");
            // The nested record is first serialized to its own byte array and then written as a
            // single bytes field; reading reverses this with ToBytesRef and the EnemyScore
            // deserializer.
            writer.WriteBytes(3, SimpleAgentTemplate_EnemyScore_Serializer.Serialize_Static(message.EnemyScore));

            writer.WriteUInt32(11, message.UseAnywhereScore, ProtoFieldEncoding.Varint);

            // Floats use WriteFloat with no encoding argument and are read back with item.ToFloat.
            writer.WriteFloat(12, message.UseAnywhereMinDistance);

            writer.WriteUInt32(13, message.AnywhereTriggerMinStartTime, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(14, message.AnywhereTriggerMaxStartTime, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(21, message.ClimbOverWallScore, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(31, message.TunnelScore, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(32, message.TunnelActionStepCount, ProtoFieldEncoding.Varint);

            writer.WriteFloat(33, message.TunnelActionStep);

            writer.WriteFloat(34, message.TunnelActionWallLength);

            writer.WriteFloat(41, message.FlashRandomMinAngle);

            writer.WriteFloat(42, message.FlashRandomMaxAngle);

            // Booleans use WriteBool here and ToBool on the read side.
            writer.WriteBool(43, message.FlashRaycastCheck);

            writer.WriteFloat(44, message.FlashRaycastCheckDistancePercent);

            writer.WriteFloat(45, message.FlashMinDistance);

            writer.WriteFloat(46, message.FlashMaxDistance);

            writer.WriteBool(51, message.ThrowItemRaycastCheck);

            writer.WriteFloat(52, message.ThrowItemMinAngle);

            writer.WriteFloat(53, message.ThrowItemMaxAngle);

            writer.WriteFloat(61, message.RushRandomMinAngle);

            writer.WriteFloat(62, message.RushRandomMaxAngle);

            writer.WriteBool(63, message.RushRaycastCheck);

            writer.WriteFloat(64, message.RushRaycastCheckDistancePercent);

            writer.WriteFloat(65, message.RushMinDistance);

            writer.WriteFloat(66, message.RushMaxDistance);

            // Passing this array back to Deserialize_Static with start 0 and its full length gives
            // a new record with every field set again.
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Untyped entry point: an object of another type throws InvalidCastException at the cast,
        /// while null passes the cast and then fails with ArgumentNullException in
        /// Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.UseSkillAction)message);
        }

        public byte[] Serialize(SimpleAgentTemplate.UseSkillAction message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit interface form, reachable only through an IProtoSerializer reference; it
        /// behaves like SerializeObject_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.UseSkillAction)message);
        }

        /// <summary>
        /// Fills an existing message from the reader's items. Tags may arrive in any order. A
        /// repeated tag overwrites the earlier value, so the last one wins. A tag with no matching
        /// case assigns nothing. After the loop every tag must have been seen, and the lowest
        /// missing tag is reported. If it throws, the message keeps whatever was assigned before
        /// the throw.
        /// </summary>
        public static void DeserializeFields_Static(SimpleAgentTemplate.UseSkillAction message, ProtoReader reader)
        {
            // One presence flag per tag, because a zero or false value read from the stream looks
            // the same as a property that was never set.
            var has1 = false;
            var has2 = false;
            var has3 = false;
            var has11 = false;
            var has12 = false;
            var has13 = false;
            var has14 = false;
            var has21 = false;
            var has31 = false;
            var has32 = false;
            var has33 = false;
            var has34 = false;
            var has41 = false;
            var has42 = false;
            var has43 = false;
            var has44 = false;
            var has45 = false;
            var has46 = false;
            var has51 = false;
            var has52 = false;
            var has53 = false;
            var has61 = false;
            var has62 = false;
            var has63 = false;
            var has64 = false;
            var has65 = false;
            var has66 = false;
            // Each item carries its tag and raw value; the To... call chosen by the case decides
            // how the value is decoded.
            foreach (var item in reader)
            {
                switch (item.Tag)
                {
                    case 1:
                        message.BaseScore = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has1 = true;
                        break;
                    case 2:
                        message.ExtraCooldownDuration = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has2 = true;
                        break;
                    case 3:
                        // ToBytesRef gives a buffer, start and length, which go straight to the
                        // slice-based entry point of the EnemyScore deserializer.
                        var tmp3 = item.ToBytesRef();
                        message.EnemyScore = SimpleAgentTemplate_EnemyScore_Serializer.Deserialize_Static(tmp3.Buffer, tmp3.Start, tmp3.Length);
                        has3 = true;
                        break;
                    case 11:
                        message.UseAnywhereScore = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has11 = true;
                        break;
                    case 12:
                        message.UseAnywhereMinDistance = item.ToFloat();
                        has12 = true;
                        break;
                    case 13:
                        message.AnywhereTriggerMinStartTime = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has13 = true;
                        break;
                    case 14:
                        message.AnywhereTriggerMaxStartTime = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has14 = true;
                        break;
                    case 21:
                        message.ClimbOverWallScore = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has21 = true;
                        break;
                    case 31:
                        message.TunnelScore = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has31 = true;
                        break;
                    case 32:
                        message.TunnelActionStepCount = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has32 = true;
                        break;
                    case 33:
                        message.TunnelActionStep = item.ToFloat();
                        has33 = true;
                        break;
                    case 34:
                        message.TunnelActionWallLength = item.ToFloat();
                        has34 = true;
                        break;
                    case 41:
                        message.FlashRandomMinAngle = item.ToFloat();
                        has41 = true;
                        break;
                    case 42:
                        message.FlashRandomMaxAngle = item.ToFloat();
                        has42 = true;
                        break;
                    case 43:
                        message.FlashRaycastCheck = item.ToBool();
                        has43 = true;
                        break;
                    case 44:
                        message.FlashRaycastCheckDistancePercent = item.ToFloat();
                        has44 = true;
                        break;
                    case 45:
                        message.FlashMinDistance = item.ToFloat();
                        has45 = true;
                        break;
                    case 46:
                        message.FlashMaxDistance = item.ToFloat();
                        has46 = true;
                        break;
                    case 51:
                        message.ThrowItemRaycastCheck = item.ToBool();
                        has51 = true;
                        break;
                    case 52:
                        message.ThrowItemMinAngle = item.ToFloat();
                        has52 = true;
                        break;
                    case 53:
                        message.ThrowItemMaxAngle = item.ToFloat();
                        has53 = true;
                        break;
                    case 61:
                        message.RushRandomMinAngle = item.ToFloat();
                        has61 = true;
                        break;
                    case 62:
                        message.RushRandomMaxAngle = item.ToFloat();
                        has62 = true;
                        break;
                    case 63:
                        message.RushRaycastCheck = item.ToBool();
                        has63 = true;
                        break;
                    case 64:
                        message.RushRaycastCheckDistancePercent = item.ToFloat();
                        has64 = true;
                        break;
                    case 65:
                        message.RushMinDistance = item.ToFloat();
                        has65 = true;
                        break;
                    case 66:
                        message.RushMaxDistance = item.ToFloat();
                        has66 = true;
                        break;
                }
            }
            // The checks run in ascending tag order, so a stream missing tags 2 and 11 reports tag
            // 2. The exception carries the record type, the tag number and the property name.
            if (!has1) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 1, "BaseScore");
            if (!has2) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 2, "ExtraCooldownDuration");
            if (!has3) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 3, "EnemyScore");
            if (!has11) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 11, "UseAnywhereScore");
            if (!has12) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 12, "UseAnywhereMinDistance");
            if (!has13) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 13, "AnywhereTriggerMinStartTime");
            if (!has14) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 14, "AnywhereTriggerMaxStartTime");
            if (!has21) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 21, "ClimbOverWallScore");
            if (!has31) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 31, "TunnelScore");
            if (!has32) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 32, "TunnelActionStepCount");
            if (!has33) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 33, "TunnelActionStep");
            if (!has34) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 34, "TunnelActionWallLength");
            if (!has41) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 41, "FlashRandomMinAngle");
            if (!has42) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 42, "FlashRandomMaxAngle");
            if (!has43) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 43, "FlashRaycastCheck");
            if (!has44) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 44, "FlashRaycastCheckDistancePercent");
            if (!has45) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 45, "FlashMinDistance");
            if (!has46) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 46, "FlashMaxDistance");
            if (!has51) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 51, "ThrowItemRaycastCheck");
            if (!has52) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 52, "ThrowItemMinAngle");
            if (!has53) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 53, "ThrowItemMaxAngle");
            if (!has61) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 61, "RushRandomMinAngle");
            if (!has62) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 62, "RushRandomMaxAngle");
            if (!has63) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 63, "RushRaycastCheck");
            if (!has64) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 64, "RushRaycastCheckDistancePercent");
            if (!has65) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 65, "RushMinDistance");
            if (!has66) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 66, "RushMaxDistance");
        }

        /// <summary>
        /// Checks the slice, then creates a new message, wraps the slice in a ProtoReader and fills
        /// it. A null or empty buffer, or a zero length, is reported as missing field 1, BaseScore,
        /// rather than as an argument error, and this test runs before the range checks.
        /// </summary>
        public static SimpleAgentTemplate.UseSkillAction Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseSkillAction), 1, "BaseScore");
            // start must index inside the buffer. With a 10-byte buffer, start 9 passes and start
            // 10 throws.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The slice must end within the buffer. With 10 bytes and start 4, length 6 ends
            // exactly at the last byte and passes, while length 7 throws.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new SimpleAgentTemplate.UseSkillAction();
            // The reader is built over the checked slice bounds, not over the whole buffer.
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        /// <summary>
        /// Returns the record typed as object, with the same checks and exceptions as
        /// Deserialize_Static.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SimpleAgentTemplate.UseSkillAction Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Whole-array form: a null buffer is passed on as an empty slice, so it throws the
        /// missing-BaseScore exception, not a NullReferenceException on buffer.Length.
        /// </summary>
        public SimpleAgentTemplate.UseSkillAction Deserialize(byte[] buffer)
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

        /// <summary>
        /// Explicit interface form of the slice overload; same checks and exceptions.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Explicit interface counterpart of Deserialize(byte[]), with the same null handling.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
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

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Same pattern for SimpleAgentTemplate.UseItemAction. Tags 1–3 use the same property names and
    /// encodings as the skill action, and tags 11–17, 21–22 and 31–32 hold item values.
    /// </summary>
    public class SimpleAgentTemplate_UseItemAction_Serializer : IProtoSerializer<SimpleAgentTemplate.UseItemAction>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; like the skill serializer, this class keeps no per-instance fields.
        /// </summary>
        public static readonly SimpleAgentTemplate_UseItemAction_Serializer Instance = new SimpleAgentTemplate_UseItemAction_Serializer();

        /// <summary>
        /// Fixed identifier for this record type, different from the skill action's value, parsed
        /// once when the type is initialized.
        /// </summary>
        public readonly static Guid MetaId_Static = new Guid("e60c8060-cdc0-3242-8371-48be42338a5b");

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        /// <summary>
        /// No metadata bytes; MetaData returns null.
        /// </summary>
        public readonly static byte[] MetaData_Static = null;

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        /// <summary>
        /// No referenced providers are listed; ReferenceMetaProviders returns null.
        /// </summary>
        public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Writes all fields in ascending tag order. After field 3, only field 21 is a varint
        /// integer and every other field is a float. A null message throws before any write.
        /// </summary>
        public static byte[] Serialize_Static(SimpleAgentTemplate.UseItemAction message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();

            writer.WriteUInt32(1, message.BaseScore, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(2, message.ExtraCooldownDuration, ProtoFieldEncoding.Varint);

            // A null EnemyScore throws with tag 3, and the writer already holding fields 1 and 2
            // is dropped.
            if (message.EnemyScore == null) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 3, "EnemyScore");
            // Embeds the nested record's own serialized bytes as field 3.
            writer.WriteBytes(3, SimpleAgentTemplate_EnemyScore_Serializer.Serialize_Static(message.EnemyScore));

            // Every use distance and radius from tag 11 to 17 is written with WriteFloat, each
            // call made unconditionally.
            writer.WriteFloat(11, message.CatcherUseDistance);

            writer.WriteFloat(12, message.BananaPeelUseDistance);

            writer.WriteFloat(13, message.GluePuddleUseDistance);

            writer.WriteFloat(14, message.PushUseDistance);

            writer.WriteFloat(15, message.SlingshotUseDistance);

            writer.WriteFloat(16, message.TireUseDistance);

            writer.WriteFloat(17, message.CatcherOverlapRadius);

            // FakeScore is the only varint integer after field 3 and must be read back with the
            // same encoding.
            writer.WriteUInt32(21, message.FakeScore, ProtoFieldEncoding.Varint);

            writer.WriteFloat(22, message.FakeNearbyDistance);

            writer.WriteFloat(31, message.ThrowItemMinAngle);

            writer.WriteFloat(32, message.ThrowItemMaxAngle);

            // Feeding this array back through Deserialize_Static with start 0 and full length
            // restores every field.
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// An object of another type throws InvalidCastException, and null ends in
        /// ArgumentNullException from Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.UseItemAction)message);
        }

        public byte[] Serialize(SimpleAgentTemplate.UseItemAction message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit interface form; reachable only through an IProtoSerializer reference.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.UseItemAction)message);
        }

        /// <summary>
        /// Reads tags in any order, lets a repeated tag overwrite the earlier value, and assigns
        /// nothing for tags outside the switch. It then requires all fourteen listed tags. A throw
        /// leaves the message partly filled with the values read so far.
        /// </summary>
        public static void DeserializeFields_Static(SimpleAgentTemplate.UseItemAction message, ProtoReader reader)
        {
            // Presence flags, because a read value of zero cannot be told apart from a property
            // that was never set.
            var has1 = false;
            var has2 = false;
            var has3 = false;
            var has11 = false;
            var has12 = false;
            var has13 = false;
            var has14 = false;
            var has15 = false;
            var has16 = false;
            var has17 = false;
            var has21 = false;
            var has22 = false;
            var has31 = false;
            var has32 = false;
            foreach (var item in reader)
            {
                switch (item.Tag)
                {
                    case 1:
                        message.BaseScore = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has1 = true;
                        break;
                    case 2:
                        message.ExtraCooldownDuration = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has2 = true;
                        break;
                    case 3:
                        // The nested EnemyScore bytes are passed as buffer, start and length to
                        // the EnemyScore deserializer's slice entry point.
                        var tmp3 = item.ToBytesRef();
                        message.EnemyScore = SimpleAgentTemplate_EnemyScore_Serializer.Deserialize_Static(tmp3.Buffer, tmp3.Start, tmp3.Length);
                        has3 = true;
                        break;
                    case 11:
                        message.CatcherUseDistance = item.ToFloat();
                        has11 = true;
                        break;
                    case 12:
                        message.BananaPeelUseDistance = item.ToFloat();
                        has12 = true;
                        break;
                    case 13:
                        message.GluePuddleUseDistance = item.ToFloat();
                        has13 = true;
                        break;
                    case 14:
                        message.PushUseDistance = item.ToFloat();
                        has14 = true;
                        break;
                    case 15:
                        message.SlingshotUseDistance = item.ToFloat();
                        has15 = true;
                        break;
                    case 16:
                        message.TireUseDistance = item.ToFloat();
                        has16 = true;
                        break;
                    case 17:
                        message.CatcherOverlapRadius = item.ToFloat();
                        has17 = true;
                        break;
                    case 21:
                        message.FakeScore = item.ToUInt32(ProtoFieldEncoding.Varint);
                        has21 = true;
                        break;
                    case 22:
                        message.FakeNearbyDistance = item.ToFloat();
                        has22 = true;
                        break;
                    case 31:
                        message.ThrowItemMinAngle = item.ToFloat();
                        has31 = true;
                        break;
                    case 32:
                        message.ThrowItemMaxAngle = item.ToFloat();
                        has32 = true;
                        break;
                }
            }
            // Checked in ascending tag order, so the lowest missing tag is the one reported.
            if (!has1) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 1, "BaseScore");
            if (!has2) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 2, "ExtraCooldownDuration");
            if (!has3) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 3, "EnemyScore");
            if (!has11) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 11, "CatcherUseDistance");
            if (!has12) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 12, "BananaPeelUseDistance");
            if (!has13) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 13, "GluePuddleUseDistance");
            if (!has14) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 14, "PushUseDistance");
            if (!has15) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 15, "SlingshotUseDistance");
            if (!has16) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 16, "TireUseDistance");
            if (!has17) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 17, "CatcherOverlapRadius");
            if (!has21) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 21, "FakeScore");
            if (!has22) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 22, "FakeNearbyDistance");
            if (!has31) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 31, "ThrowItemMinAngle");
            if (!has32) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 32, "ThrowItemMaxAngle");
        }

        /// <summary>
        /// Same flow as the skill version: an empty input counts as missing BaseScore, then the
        /// range checks run, and then a new message is filled.
        /// </summary>
        public static SimpleAgentTemplate.UseItemAction Deserialize_Static(byte[] buffer, int start, int length)
        {
            // The null, empty or zero-length test comes before the range checks, so a null buffer
            // never reaches buffer.Length below.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.UseItemAction), 1, "BaseScore");
            // With a 10-byte buffer, start 9 passes and start 10 throws
            // ArgumentOutOfRangeException.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // With 10 bytes and start 4, length 6 passes and length 7 throws.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new SimpleAgentTemplate.UseItemAction();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        /// <summary>
        /// Untyped wrapper with the same checks and exceptions.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SimpleAgentTemplate.UseItemAction Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes an empty slice and throws the missing-BaseScore exception.
        /// </summary>
        public SimpleAgentTemplate.UseItemAction Deserialize(byte[] buffer)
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

        /// <summary>
        /// Explicit interface form of the slice overload.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Explicit interface counterpart of the whole-array overload, with the same null handling.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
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
