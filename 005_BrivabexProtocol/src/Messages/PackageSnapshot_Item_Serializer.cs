using System;
using System.Linq;

#pragma warning disable 0008, 0219

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.Item"/>.
    /// </summary>
    [global::ProtoSharp.ProtoSerializerImpl("d9568a78-9829-3446-b411-efd1295d1c24", 1, 0)]
    public class PackageSnapshot_Item_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.PackageSnapshot.Item>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Creates a serializer.
        /// </summary>
        public PackageSnapshot_Item_Serializer() { }

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static readonly global::Brivabex.Protocol.Messages.PackageSnapshot_Item_Serializer Instance = new global::Brivabex.Protocol.Messages.PackageSnapshot_Item_Serializer();

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.Item"/>.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("d9568a78-9829-3446-b411-efd1295d1c24");

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.Item"/>.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        /// <summary>
        /// The meta providers of referenced types.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.Item"/>.
        /// </summary>
        public System.Guid MetaId
        {
            get
            {
                // The GUID returned here is the same one given to the ProtoSerializerImpl
                // attribute on this class. Changing one without the other leaves the two
                // identifiers disagreeing.
                return MetaId_Static;
            }
        }

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.Item"/>.
        /// </summary>
        public byte[] MetaData
        {
            get
            {
                // MetaData_Static is null, so this getter always returns null for Item.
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
                // Always null as well, since ReferenceMetaProviders_Static is never assigned
                // anything else.
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.PackageSnapshot.Item message)
        {
            // A null message is a caller error and surfaces as ArgumentNullException. A message
            // with a null Id instead surfaces as a missing required field.
            if (message == null)
            {
                throw new global::System.ArgumentNullException("message");
            }

            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();

            // Id is required, and the check runs before anything is written for it. A null Id
            // therefore throws here rather than producing a buffer that the reader would reject
            // for lacking tag 1.
            if (message.Id == null)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.Item), 1, "Id");
            }
            writer.WriteString(1, message.Id, global::ProtoSharp.ProtoFieldEncoding.Chars);
            // Amount and ValueAfterChanged are uint values with no null state, so they are always
            // written, zero included. This is why every buffer built here passes the
            // required-field checks when read back. VarInt keeps small counts short: 0 to 127 take
            // one byte, and 300 takes two.
            writer.WriteUInt32(2, message.Amount, global::ProtoSharp.ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(3, message.ValueAfterChanged, global::ProtoSharp.ProtoFieldEncoding.VarInt);

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] SerializeObject_Static(object message)
        {
            // An object of another type fails the cast with InvalidCastException. A null passes
            // the cast and then reaches the ArgumentNullException in Serialize_Static.
            return Serialize_Static((global::Brivabex.Protocol.Messages.PackageSnapshot.Item)message);
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public byte[] Serialize(global::Brivabex.Protocol.Messages.PackageSnapshot.Item message)
        {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.PackageSnapshot.Item)message);
        }

        /// <summary>
        /// Deserializes the specified message from a reader.
        /// </summary>
        /// <param name="message">The messsage to be deserialized.</param>
        /// <param name="reader">The reader.</param>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.PackageSnapshot.Item message, global::ProtoSharp.ProtoReader reader)
        {
            // Each flag only records that its tag was seen at least once. The checks after the
            // loop rely on these flags, so fields may arrive in any order.
            bool hasId = false;
            bool hasAmount = false;
            bool hasValueAfterChanged = false;

            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // If a tag appears more than once, each occurrence overwrites the last, so
                        // the final value wins.
                        message.Id = fieldReader.ToString(global::ProtoSharp.ProtoFieldEncoding.Chars);
                        hasId = true;
                        break;

                    case 2:
                        message.Amount = fieldReader.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.VarInt);
                        hasAmount = true;
                        break;

                    case 3:
                        message.ValueAfterChanged = fieldReader.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.VarInt);
                        hasValueAfterChanged = true;
                        break;

                    // Unknown tags are skipped, so a buffer that carries extra fields still reads.
                    default:
                        break;
                }
            }

            // The checks run in tag order, so a buffer missing several fields reports Id first.
            // When this method is called directly, the caller's message may already hold the
            // fields read before the throw.
            if (!hasId)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.Item), 1, "Id");
            }

            if (!hasAmount)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.Item), 2, "Amount");
            }

            if (!hasValueAfterChanged)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.Item), 3, "ValueAfterChanged");
            }


        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <param name="start">The starting position of the message.</param>
        /// <param name="length">The length of the message.</param>
        /// <returns>The deserialized message.</returns>
        public static global::Brivabex.Protocol.Messages.PackageSnapshot.Item Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input carries no fields, so it is reported as the first required field
            // missing rather than as a bad argument. This check must stay first, because the range
            // checks below read buffer.Length and would fail on null.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.Item), 1, "Id");
            }

            // start must point inside the buffer, and start equal to buffer.Length is rejected.
            // This applies even though length is known to be non-zero here.
            if (start < 0 || start >= buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("start");
            }

            // For example, a 10-byte buffer with start 4 accepts a length of up to 6, while a
            // length of 7 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("length");
            }

            global::Brivabex.Protocol.Messages.PackageSnapshot.Item message = new global::Brivabex.Protocol.Messages.PackageSnapshot.Item();
            // The reader is given only the start and length window, not the whole buffer.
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
        public global::Brivabex.Protocol.Messages.PackageSnapshot.Item Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <returns>The deserialized message.</returns>
        public global::Brivabex.Protocol.Messages.PackageSnapshot.Item Deserialize(byte[] buffer)
        {
            // A null buffer is forwarded as (null, 0, 0) so it hits the same missing-field
            // exception, instead of a NullReferenceException on buffer.Length.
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
            // This uses the same null handling as the typed overload, so both routes fail alike.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
