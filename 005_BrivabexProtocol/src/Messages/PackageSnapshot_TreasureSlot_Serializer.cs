using System;
using System.Linq;

#pragma warning disable 0008, 0219

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot"/>.
    /// </summary>
    [global::ProtoSharp.ProtoSerializerImpl("16a4b0fe-c1d1-3e68-b168-dd81cbffd01b", 1, 0)]
    public class PackageSnapshot_TreasureSlot_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Creates a serializer.
        /// </summary>
        public PackageSnapshot_TreasureSlot_Serializer() { }

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static readonly global::Brivabex.Protocol.Messages.PackageSnapshot_TreasureSlot_Serializer Instance = new global::Brivabex.Protocol.Messages.PackageSnapshot_TreasureSlot_Serializer();

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot"/>.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("16a4b0fe-c1d1-3e68-b168-dd81cbffd01b");

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot"/>.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        /// <summary>
        /// The meta providers of referenced types.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot"/>.
        /// </summary>
        public System.Guid MetaId
        {
            get
            {
                // This GUID must stay equal to the one on the ProtoSerializerImpl attribute of
                // this class.
                return MetaId_Static;
            }
        }

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot"/>.
        /// </summary>
        public byte[] MetaData
        {
            get
            {
                // MetaData_Static is null, so this getter always returns null for TreasureSlot.
                return MetaData_Static;
            }
        }

        /// <summary>
        /// The meta providers of referenced types.
        /// </summary>
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                // Always null, as ReferenceMetaProviders_Static is never set otherwise.
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot message)
        {
            // A null message throws ArgumentNullException, while a null TreasureTemplateId is
            // reported as a missing field.
            if (message == null)
            {
                throw new global::System.ArgumentNullException("message");
            }

            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();

            // Index is a uint and is always written, zero included, which keeps its required check
            // on the read side satisfied. VarInt stores 0 to 127 in one byte.
            writer.WriteUInt32(1, message.Index, global::ProtoSharp.ProtoFieldEncoding.VarInt);
            // TreasureTemplateId is required. A null value throws before tag 2 is written, so no
            // buffer is ever produced without it.
            if (message.TreasureTemplateId == null)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot), 2, "TreasureTemplateId");
            }
            writer.WriteString(2, message.TreasureTemplateId, global::ProtoSharp.ProtoFieldEncoding.Chars);
            // StartOpenTime is optional: when it has no value, tag 3 is left out entirely rather
            // than written as zero. ZigZag keeps small negative values short, mapping -1 to 1 and
            // 1 to 2, so both fit in one byte.
            if (message.StartOpenTime != null)
            {
                writer.WriteInt64(3, message.StartOpenTime.Value, global::ProtoSharp.ProtoFieldEncoding.ZigZag);
            }

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] SerializeObject_Static(object message)
        {
            // An object of the wrong type throws InvalidCastException, and null falls through to
            // the ArgumentNullException.
            return Serialize_Static((global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot)message);
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public byte[] Serialize(global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot message)
        {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot)message);
        }

        /// <summary>
        /// Deserializes the specified message from a reader.
        /// </summary>
        /// <param name="message">The messsage to be deserialized.</param>
        /// <param name="reader">The reader.</param>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot message, global::ProtoSharp.ProtoReader reader)
        {
            // StartOpenTime has no flag because it is optional. If tag 3 is absent, the property
            // keeps whatever the new instance holds.
            bool hasIndex = false;
            bool hasTreasureTemplateId = false;

            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // When a tag repeats, the last occurrence wins, because each one
                        // overwrites the property.
                        message.Index = fieldReader.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.VarInt);
                        hasIndex = true;
                        break;

                    case 2:
                        message.TreasureTemplateId = fieldReader.ToString(global::ProtoSharp.ProtoFieldEncoding.Chars);
                        hasTreasureTemplateId = true;
                        break;

                    case 3:
                        message.StartOpenTime = fieldReader.ToInt64(global::ProtoSharp.ProtoFieldEncoding.ZigZag);
                        break;

                    // Unknown tags are skipped, so extra fields in a buffer do not stop the read.
                    default:
                        break;
                }
            }

            // The checks run after the loop, so field order in the buffer does not matter. Index
            // is reported first when both required fields are missing.
            if (!hasIndex)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot), 1, "Index");
            }

            if (!hasTreasureTemplateId)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot), 2, "TreasureTemplateId");
            }


        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <param name="start">The starting position of the message.</param>
        /// <param name="length">The length of the message.</param>
        /// <returns>The deserialized message.</returns>
        public static global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input holds no fields, so it is reported as missing Index, the lowest
            // required tag. This check must precede the range checks, which read buffer.Length.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot), 1, "Index");
            }

            // start must lie inside the buffer, so start equal to buffer.Length is rejected.
            if (start < 0 || start >= buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("start");
            }

            // For example, an 8-byte buffer with start 3 accepts a length of up to 5, and a length
            // of 6 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("length");
            }

            global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot message = new global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot();
            global::ProtoSharp.ProtoReader reader = new global::ProtoSharp.ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <param name="start">The starting position of the message.</param>
        /// <param name="length">The length of the message.</param>
        /// <returns>The deserialized message.</returns>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <param name="start">The starting position of the message.</param>
        /// <param name="length">The length of the message.</param>
        /// <returns>The deserialized message.</returns>
        public global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <returns>The deserialized message.</returns>
        public global::Brivabex.Protocol.Messages.PackageSnapshot.TreasureSlot Deserialize(byte[] buffer)
        {
            // Null is routed as (null, 0, 0) so it raises the missing-field exception rather than
            // a NullReferenceException.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            // This is the same null routing as the typed overload.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
