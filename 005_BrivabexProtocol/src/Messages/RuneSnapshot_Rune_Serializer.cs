using System;
using System.Linq;
using System.Text;

#pragma warning disable 0008, 0219

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.Rune"/>.
    /// </summary>
    [global::ProtoSharp.ProtoSerializerImpl("060d3ba0-07be-3773-95d8-fd115c4c1886", 1, 0)]
    public class RuneSnapshot_Rune_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.RuneSnapshot.Rune>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Creates a serializer.
        /// </summary>
        public RuneSnapshot_Rune_Serializer() { }

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static readonly global::Brivabex.Protocol.Messages.RuneSnapshot_Rune_Serializer Instance = new global::Brivabex.Protocol.Messages.RuneSnapshot_Rune_Serializer();

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.Rune"/>.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("060d3ba0-07be-3773-95d8-fd115c4c1886");

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.Rune"/>.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        /// <summary>
        /// The meta providers of referenced types.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.Rune"/>.
        /// </summary>
        public System.Guid MetaId
        {
            get
            {
                // This GUID is the same one named on the ProtoSerializerImpl attribute, and the
                // two must stay equal.
                return MetaId_Static;
            }
        }

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.RuneSnapshot.Rune"/>.
        /// </summary>
        public byte[] MetaData
        {
            get
            {
                // MetaData_Static is null, so this getter always returns null for Rune.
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
                // Always null, because ReferenceMetaProviders_Static is null.
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.RuneSnapshot.Rune message)
        {
            // A null message is an argument error, kept distinct from the missing-field error
            // raised for a null TemplateId.
            if (message == null)
            {
                throw new global::System.ArgumentNullException("message");
            }

            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();

            // TemplateId is required and is checked before the write, so a null TemplateId throws
            // and no buffer lacking tag 1 is produced.
            if (message.TemplateId == null)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.RuneSnapshot.Rune), 1, "TemplateId");
            }
            writer.WriteString(1, message.TemplateId, global::ProtoSharp.ProtoFieldEncoding.Chars);
            // Level is a uint and is always written, zero included, which satisfies the reader's
            // required check for tag 2. A level of 127 takes one VarInt byte, and 128 takes two.
            writer.WriteUInt32(2, message.Level, global::ProtoSharp.ProtoFieldEncoding.VarInt);

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] SerializeObject_Static(object message)
        {
            // The wrong type throws InvalidCastException, and null reaches the
            // ArgumentNullException.
            return Serialize_Static((global::Brivabex.Protocol.Messages.RuneSnapshot.Rune)message);
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public byte[] Serialize(global::Brivabex.Protocol.Messages.RuneSnapshot.Rune message)
        {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.RuneSnapshot.Rune)message);
        }

        /// <summary>
        /// Deserializes the specified message from a reader.
        /// </summary>
        /// <param name="message">The messsage to be deserialized.</param>
        /// <param name="reader">The reader.</param>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.RuneSnapshot.Rune message, global::ProtoSharp.ProtoReader reader)
        {
            // Both flags are checked only after the loop, so the order of tags in the buffer does
            // not matter.
            bool hasTemplateId = false;
            bool hasLevel = false;

            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // When a tag repeats, the last value read wins.
                        message.TemplateId = fieldReader.ToString(global::ProtoSharp.ProtoFieldEncoding.Chars);
                        hasTemplateId = true;
                        break;

                    case 2:
                        message.Level = fieldReader.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.VarInt);
                        hasLevel = true;
                        break;

                    // Unknown tags are skipped, so a buffer with extra fields still reads.
                    default:
                        break;
                }
            }

            // TemplateId is checked before Level, so a buffer lacking both reports TemplateId. If
            // this method is called directly, the caller's message may be partly filled when it
            // throws.
            if (!hasTemplateId)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.RuneSnapshot.Rune), 1, "TemplateId");
            }

            if (!hasLevel)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.RuneSnapshot.Rune), 2, "Level");
            }


        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <param name="start">The starting position of the message.</param>
        /// <param name="length">The length of the message.</param>
        /// <returns>The deserialized message.</returns>
        public static global::Brivabex.Protocol.Messages.RuneSnapshot.Rune Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input holds no fields and is reported as missing TemplateId. This check
            // must precede the range checks, which dereference buffer.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.RuneSnapshot.Rune), 1, "TemplateId");
            }

            // start must index a byte in the buffer, so start equal to buffer.Length is rejected.
            if (start < 0 || start >= buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("start");
            }

            // For example, a 9-byte buffer with start 4 accepts a length of up to 5, and a length
            // of 6 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("length");
            }

            global::Brivabex.Protocol.Messages.RuneSnapshot.Rune message = new global::Brivabex.Protocol.Messages.RuneSnapshot.Rune();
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
        public global::Brivabex.Protocol.Messages.RuneSnapshot.Rune Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <returns>The deserialized message.</returns>
        public global::Brivabex.Protocol.Messages.RuneSnapshot.Rune Deserialize(byte[] buffer)
        {
            // Null is forwarded as (null, 0, 0) so it meets the missing-field exception rather
            // than a NullReferenceException.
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
