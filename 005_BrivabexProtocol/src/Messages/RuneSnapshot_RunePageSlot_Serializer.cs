using System;
using System.Linq;

#pragma warning disable 0008, 0219

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot"/>.
    /// </summary>
    [global::ProtoSharp.ProtoSerializerImpl("b8796336-08ae-3438-9303-8a8e6264ffd9", 1, 0)]
    public class RuneSnapshot_RunePageSlot_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Creates a serializer.
        /// </summary>
        public RuneSnapshot_RunePageSlot_Serializer() { }

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static readonly global::Brivabex.Protocol.Messages.RuneSnapshot_RunePageSlot_Serializer Instance = new global::Brivabex.Protocol.Messages.RuneSnapshot_RunePageSlot_Serializer();

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot"/>.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("b8796336-08ae-3438-9303-8a8e6264ffd9");

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot"/>.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        /// <summary>
        /// The meta providers of referenced types.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot"/>.
        /// </summary>
        public System.Guid MetaId
        {
            get
            {
                // This GUID matches the ProtoSerializerImpl attribute on this class, and the two
                // must change together.
                return MetaId_Static;
            }
        }

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot"/>.
        /// </summary>
        public byte[] MetaData
        {
            get
            {
                // MetaData_Static is null, so this getter always returns null for RunePageSlot.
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
                // Always null, as ReferenceMetaProviders_Static is null.
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot message)
        {
            // A null message throws ArgumentNullException, while a null RuneTemplateId is reported
            // as a missing field.
            if (message == null)
            {
                throw new global::System.ArgumentNullException("message");
            }

            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();

            // Index is a uint with no null state, so it is always written, even as zero, and the
            // reader's required check for tag 1 always passes. VarInt keeps slot numbers below 128
            // in one byte.
            writer.WriteUInt32(1, message.Index, global::ProtoSharp.ProtoFieldEncoding.VarInt);
            // RuneTemplateId is required. A null value throws before tag 2 is written, so a buffer
            // without it is never returned.
            if (message.RuneTemplateId == null)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot), 2, "RuneTemplateId");
            }
            writer.WriteString(2, message.RuneTemplateId, global::ProtoSharp.ProtoFieldEncoding.Chars);

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] SerializeObject_Static(object message)
        {
            // An object of another type throws InvalidCastException, and null reaches the
            // ArgumentNullException.
            return Serialize_Static((global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot)message);
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public byte[] Serialize(global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot message)
        {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot)message);
        }

        /// <summary>
        /// Deserializes the specified message from a reader.
        /// </summary>
        /// <param name="message">The messsage to be deserialized.</param>
        /// <param name="reader">The reader.</param>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot message, global::ProtoSharp.ProtoReader reader)
        {
            // The flags record which required tags were seen. Because they are checked after the
            // loop, Index and RuneTemplateId may arrive in either order.
            bool hasIndex = false;
            bool hasRuneTemplateId = false;

            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // A repeated tag overwrites the earlier value, so the last one wins.
                        message.Index = fieldReader.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.VarInt);
                        hasIndex = true;
                        break;

                    case 2:
                        message.RuneTemplateId = fieldReader.ToString(global::ProtoSharp.ProtoFieldEncoding.Chars);
                        hasRuneTemplateId = true;
                        break;

                    // Unknown tags are skipped, so extra fields do not break the read.
                    default:
                        break;
                }
            }

            // Index is checked first, so a buffer lacking both fields reports Index. A caller's
            // message passed in directly may already hold the fields read before the throw.
            if (!hasIndex)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot), 1, "Index");
            }

            if (!hasRuneTemplateId)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot), 2, "RuneTemplateId");
            }


        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <param name="start">The starting position of the message.</param>
        /// <param name="length">The length of the message.</param>
        /// <returns>The deserialized message.</returns>
        public static global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input is reported as missing Index, the lowest required tag. This must come
            // before the range checks, which read buffer.Length and would fail on null.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot), 1, "Index");
            }

            // start must point at a byte inside the buffer, so start equal to buffer.Length
            // throws.
            if (start < 0 || start >= buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("start");
            }

            // For example, a 12-byte buffer with start 5 accepts a length of up to 7, and a length
            // of 8 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("length");
            }

            global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot message = new global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot();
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
        public global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <returns>The deserialized message.</returns>
        public global::Brivabex.Protocol.Messages.RuneSnapshot.RunePageSlot Deserialize(byte[] buffer)
        {
            // A null buffer is passed on as (null, 0, 0) and so reaches the missing-field
            // exception, not a NullReferenceException.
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
            // This uses the same null routing as the typed overload.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
