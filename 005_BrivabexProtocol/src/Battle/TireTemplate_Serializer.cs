/*
 * Converts TireTemplate messages to and from ProtoSharp tagged-field bytes. Serialize_Static
 * embeds the base part, produced from the same message by PickableItemTemplate_Serializer, under
 * tag 127 and then writes tags 1 to 7. DeserializeFields_Static reverses this: it passes the tag
 * 127 bytes to PickableItemTemplate_Serializer through a sub-reader, so the base fields land on
 * the same instance. All seven of this type's own fields are required, and none repeat. The
 * Deserialize overloads go through Deserialize_Static, which checks the slice range first.
 */
namespace Brivabex.Protocol.Battle
{
    using System;
    using ProtoSharp;

    public class TireTemplate_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Battle.TireTemplate>, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for interface-based callers; the class keeps no per-call state.
        /// </summary>
        public static readonly TireTemplate_Serializer Instance = new TireTemplate_Serializer();

        public static readonly Guid MetaId_Static = new Guid("fb6afe75-f595-375d-bbf6-6e9767d24005");
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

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
        /// The buff template ids at tags 1, 4 and 6 must be non-null and are checked just before
        /// each is written. A null at tag 4 throws after tags 127, 1, 2 and 3 were written, but the
        /// writer is local, so the caller gets no bytes.
        /// </summary>
        public static byte[] Serialize_Static(TireTemplate message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The base part is written first and always, even when empty; the reader skips a
            // zero-length tag 127.
            writer.WriteBytes(127, global::Brivabex.Protocol.Battle.PickableItemTemplate_Serializer.Serialize_Static(message));
            if (message.KnockbackBuffTemplateId == null)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 1, "KnockbackBuffTemplateId");
            writer.WriteString(1, message.KnockbackBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
            // The distance is a float with no encoding argument, matched on the reader side by
            // ToFloat.
            writer.WriteFloat(2, message.KnockbackDistance);
            writer.WriteUInt32(3, message.KnockbackDuration, ProtoFieldEncoding.VarInt);
            if (message.StunBuffTemplateId == null)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 4, "StunBuffTemplateId");
            writer.WriteString(4, message.StunBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
            writer.WriteUInt32(5, message.StunDuration, ProtoFieldEncoding.VarInt);
            if (message.InvincibleBuffTemplateId == null)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 6, "InvincibleBuffTemplateId");
            writer.WriteString(6, message.InvincibleBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
            writer.WriteUInt32(7, message.ReleaseDuration, ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((TireTemplate)message);
        }

        public byte[] Serialize(TireTemplate message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// A value of another type fails the cast; null reaches the ArgumentNullException check.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((TireTemplate)message);
        }

        /// <summary>
        /// Every case sets its property and flag, and a repeated tag keeps the last value. Tags not
        /// listed, including any base-class numbers outside 127, are skipped.
        /// </summary>
        public static void DeserializeFields_Static(TireTemplate message, ProtoReader reader)
        {
            bool hasReadKnockbackBuffTemplateId = false;
            bool hasReadKnockbackDistance = false;
            bool hasReadKnockbackDuration = false;
            bool hasReadStunBuffTemplateId = false;
            bool hasReadStunDuration = false;
            bool hasReadInvincibleBuffTemplateId = false;
            bool hasReadReleaseDuration = false;
            foreach (var fieldReader in reader)
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        message.KnockbackBuffTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        hasReadKnockbackBuffTemplateId = true;
                        break;
                    }
                    case 2:
                    {
                        message.KnockbackDistance = fieldReader.ToFloat();
                        hasReadKnockbackDistance = true;
                        break;
                    }
                    case 3:
                    {
                        message.KnockbackDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadKnockbackDuration = true;
                        break;
                    }
                    case 4:
                    {
                        message.StunBuffTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        hasReadStunBuffTemplateId = true;
                        break;
                    }
                    case 5:
                    {
                        message.StunDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadStunDuration = true;
                        break;
                    }
                    case 6:
                    {
                        message.InvincibleBuffTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        hasReadInvincibleBuffTemplateId = true;
                        break;
                    }
                    case 7:
                    {
                        message.ReleaseDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        hasReadReleaseDuration = true;
                        break;
                    }
                    // A sub-reader limited to the tag 127 range lets
                    // PickableItemTemplate_Serializer decode into this same message, so its tag
                    // numbers stay apart from tags 1 to 7 here.
                    case 127:
                    {
                        var refer = fieldReader.ToBytesRef();
                        if (refer.Length > 0)
                        {
                            var subReader = new ProtoReader(refer.Buffer, refer.Start, refer.Length);
                            global::Brivabex.Protocol.Battle.PickableItemTemplate_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        break;
                    }
                }

            // Checks go in tag order, so input with only tags 127, 1, 2 and 4 fails on tag 3,
            // KnockbackDuration, even though 5, 6 and 7 are missing too. Only the absence of a tag
            // fails; an empty string at tag 1 still counts as read.
            if (!hasReadKnockbackBuffTemplateId)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 1, "KnockbackBuffTemplateId");
            if (!hasReadKnockbackDistance)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 2, "KnockbackDistance");
            if (!hasReadKnockbackDuration)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 3, "KnockbackDuration");
            if (!hasReadStunBuffTemplateId)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 4, "StunBuffTemplateId");
            if (!hasReadStunDuration)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 5, "StunDuration");
            if (!hasReadInvincibleBuffTemplateId)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 6, "InvincibleBuffTemplateId");
            if (!hasReadReleaseDuration)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 7, "ReleaseDuration");
        }

        /// <summary>
        /// A null or empty slice is reported as missing tag 1, KnockbackBuffTemplateId. Start must
        /// lie inside the buffer, and start plus length must not pass its end.
        /// </summary>
        public static TireTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(TireTemplate), 1, "KnockbackBuffTemplateId");

            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            var result = new TireTemplate();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TireTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer goes on with length 0 and gets the same missing-field exception as an
        /// empty one.
        /// </summary>
        public TireTemplate Deserialize(byte[] buffer)
        {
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
