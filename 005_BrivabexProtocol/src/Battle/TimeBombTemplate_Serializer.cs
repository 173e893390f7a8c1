/*
 * Converts TimeBombTemplate messages to and from ProtoSharp tagged-field bytes. Serialize_Static
 * first hands the same message to SkillItemTemplate_Serializer and embeds that output under tag
 * 127. It then writes this type's own tags 1 to 7, 10, 11 and 14 to 17. When reading,
 * DeserializeFields_Static passes any tag 127 payload back to SkillItemTemplate_Serializer with a
 * sub-reader over the same message object, so the base fields and this type's own fields end up on
 * one instance. All Deserialize overloads funnel through Deserialize_Static, which checks the
 * slice range first.
 */
namespace Brivabex.Protocol.Battle
{
    using System;
    using System.Linq;
    using ProtoSharp;

    public class TimeBombTemplate_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Battle.TimeBombTemplate>, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for interface-based callers; all state the class holds is static and
        /// read-only.
        /// </summary>
        public static readonly TimeBombTemplate_Serializer Instance = new TimeBombTemplate_Serializer();

        public static readonly Guid MetaId_Static = new Guid("71f2c9ae-5525-3489-a454-0f04f473f636");
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        /// <summary>
        /// MetaData and ReferenceMetaProviders are null here, and the instance properties return
        /// these static fields.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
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
        /// A null message throws ArgumentNullException. A null ExplosionBuffTemplateId throws after
        /// earlier tags are written, but the local writer is dropped, so no bytes are returned.
        /// </summary>
        public static byte[] Serialize_Static(TimeBombTemplate message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // Tag 127 is written first and unconditionally, even if the base part produces an
            // empty array; the reader skips a zero-length payload, leaving the base fields as
            // constructed.
            writer.WriteBytes(127, global::Brivabex.Protocol.Battle.SkillItemTemplate_Serializer.Serialize_Static(message));
            writer.WriteUInt32(1, message.ExistenceDuration, ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(2, message.CountdownDuration, ProtoFieldEncoding.VarInt);
            // The four filter enums at tags 3, 4, 14 and 15 are written as Int32 VarInts and read
            // back by a plain cast, so any numeric value round-trips.
            writer.WriteInt32(3, (System.Int32)message.ExplosionTargetTeam, ProtoFieldEncoding.VarInt);
            writer.WriteInt32(4, (System.Int32)message.ExplosionTargetRole, ProtoFieldEncoding.VarInt);
            // This float is written with no encoding argument, and the reader uses ToFloat with
            // none either; the two sides must stay matched.
            writer.WriteFloat(5, message.ExplosionRadius);
            if (message.ExplosionBuffTemplateId == null)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 6, "ExplosionBuffTemplateId");
            writer.WriteString(6, message.ExplosionBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
            writer.WriteUInt32(7, message.ExplosionBuffDuration, ProtoFieldEncoding.VarInt);
            // Tags 10 and 11 repeat once per string. A null or empty list writes nothing for that
            // tag, and either one reads back as an empty array.
            if (message.CanInterruptSkillsOnBody != null)
                foreach (var item in message.CanInterruptSkillsOnBody)
                    writer.WriteString(10, item, ProtoFieldEncoding.LengthDelimited);
            if (message.CanInterruptSkillsOnGround != null)
                foreach (var item in message.CanInterruptSkillsOnGround)
                    writer.WriteString(11, item, ProtoFieldEncoding.LengthDelimited);
            // Tags 8, 9, 12 and 13 are neither written here nor handled by the reader's switch, so
            // if they appear in input they are skipped.
            writer.WriteInt32(14, (System.Int32)message.HitTargetTeam, ProtoFieldEncoding.VarInt);
            writer.WriteInt32(15, (System.Int32)message.HitTargetRole, ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(16, message.Damage, ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(17, message.TransporterExplosionBuffDuration, ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// A value of another type fails the cast with InvalidCastException; null reaches the
        /// ArgumentNullException check.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((TimeBombTemplate)message);
        }

        public byte[] Serialize(TimeBombTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((TimeBombTemplate)message);
        }

        /// <summary>
        /// Scalar tags set the property and raise a flag, tags 10 and 11 append to local lists, and
        /// tag 127 delegates to the base serializer. Unknown tags fall through the switch, and a
        /// repeated scalar keeps its last value. After the loop, the flags are checked in tag order
        /// and the lists are stored as arrays.
        /// </summary>
        public static void DeserializeFields_Static(TimeBombTemplate message, ProtoReader reader)
        {
            bool hasReadExistenceDuration = false;
            bool hasReadCountdownDuration = false;
            bool hasReadExplosionTargetTeam = false;
            bool hasReadExplosionTargetRole = false;
            bool hasReadExplosionRadius = false;
            bool hasReadExplosionBuffTemplateId = false;
            bool hasReadExplosionBuffDuration = false;
            System.Collections.Generic.ICollection<string> readCanInterruptSkillsOnBody = new System.Collections.Generic.List<string>();
            System.Collections.Generic.ICollection<string> readCanInterruptSkillsOnGround = new System.Collections.Generic.List<string>();
            bool hasReadHitTargetTeam = false;
            bool hasReadHitTargetRole = false;
            bool hasReadDamage = false;
            bool hasReadTransporterExplosionBuffDuration = false;
            foreach (var fieldReader in reader)
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        message.ExistenceDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadExistenceDuration = true;
                        break;
                    }
                    case 2:
                    {
                        message.CountdownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadCountdownDuration = true;
                        break;
                    }
                    case 3:
                    {
                        message.ExplosionTargetTeam = (global::Brivabex.Protocol.Battle.TargetTeamFilter)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);
                        hasReadExplosionTargetTeam = true;
                        break;
                    }
                    case 4:
                    {
                        message.ExplosionTargetRole = (global::Brivabex.Protocol.Battle.TargetRoleFilter)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);
                        hasReadExplosionTargetRole = true;
                        break;
                    }
                    case 5:
                    {
                        message.ExplosionRadius = fieldReader.ToFloat();
                        hasReadExplosionRadius = true;
                        break;
                    }
                    case 6:
                    {
                        message.ExplosionBuffTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        hasReadExplosionBuffTemplateId = true;
                        break;
                    }
                    case 7:
                    {
                        message.ExplosionBuffDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadExplosionBuffDuration = true;
                        break;
                    }
                    case 10:
                        // Each tag 10 entry is one string. The list keeps the order of arrival,
                        // and ToArray preserves it.
                        readCanInterruptSkillsOnBody.Add(fieldReader.ToString(ProtoFieldEncoding.LengthDelimited));
                        break;
                    case 11:
                        readCanInterruptSkillsOnGround.Add(fieldReader.ToString(ProtoFieldEncoding.LengthDelimited));
                        break;
                    case 14:
                    {
                        message.HitTargetTeam = (global::Brivabex.Protocol.Battle.TargetTeamFilter)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);
                        hasReadHitTargetTeam = true;
                        break;
                    }
                    case 15:
                    {
                        message.HitTargetRole = (global::Brivabex.Protocol.Battle.TargetRoleFilter)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);
                        hasReadHitTargetRole = true;
                        break;
                    }
                    case 16:
                    {
                        message.Damage = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadDamage = true;
                        break;
                    }
                    case 17:
                    {
                        message.TransporterExplosionBuffDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadTransporterExplosionBuffDuration = true;
                        break;
                    }
                    // The base fields arrive as one nested byte range. A sub-reader bounded to
                    // that range decodes them into this same message, so the base tag numbers
                    // cannot collide with this type's own tags 1 to 17 in the outer switch.
                    case 127:
                    {
                        var refer = fieldReader.ToBytesRef();
                        if (refer.Length > 0)
                        {
                            var subReader = new ProtoReader(refer.Buffer, refer.Start, refer.Length);
                            global::Brivabex.Protocol.Battle.SkillItemTemplate_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        break;
                    }
                }

            // No check covers tag 127, so input without a base part still passes these checks,
            // with the base fields left as constructed.
            if (!hasReadExistenceDuration)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 1, "ExistenceDuration");
            if (!hasReadCountdownDuration)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 2, "CountdownDuration");
            if (!hasReadExplosionTargetTeam)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 3, "ExplosionTargetTeam");
            if (!hasReadExplosionTargetRole)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 4, "ExplosionTargetRole");
            if (!hasReadExplosionRadius)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 5, "ExplosionRadius");
            if (!hasReadExplosionBuffTemplateId)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 6, "ExplosionBuffTemplateId");
            if (!hasReadExplosionBuffDuration)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 7, "ExplosionBuffDuration");
            // The arrays are assigned only after the checks for tags 1 to 7 pass; if one of those
            // throws, both lists stay unset on the message.
            message.CanInterruptSkillsOnBody = readCanInterruptSkillsOnBody.ToArray();
            message.CanInterruptSkillsOnGround = readCanInterruptSkillsOnGround.ToArray();
            if (!hasReadHitTargetTeam)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 14, "HitTargetTeam");
            if (!hasReadHitTargetRole)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 15, "HitTargetRole");
            if (!hasReadDamage)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 16, "Damage");
            if (!hasReadTransporterExplosionBuffDuration)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 17, "TransporterExplosionBuffDuration");
        }

        /// <summary>
        /// Empty input is reported as missing tag 1, ExistenceDuration. For an 8-byte buffer, start
        /// 2 with length 6 covers bytes 2 to 7; length 7 gives 2 + 7 = 9, which exceeds 8 and
        /// throws for length.
        /// </summary>
        public static TimeBombTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(TimeBombTemplate), 1, "ExistenceDuration");

            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            var result = new TimeBombTemplate();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TimeBombTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TimeBombTemplate Deserialize(byte[] buffer)
        {
            // A null buffer is mapped to length 0, so it gives the same missing ExistenceDuration
            // exception as an empty array.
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
