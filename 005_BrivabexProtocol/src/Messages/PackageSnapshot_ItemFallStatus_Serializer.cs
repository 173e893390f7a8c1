using System;
using System.Linq;

#pragma warning disable 0008, 0219

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus"/>.
    /// </summary>
    [global::ProtoSharp.ProtoSerializerImpl("4c8930e1-228d-3e1b-84e0-da21b0b4f6cc", 1, 0)]
    public class PackageSnapshot_ItemFallStatus_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Creates a serializer.
        /// </summary>
        public PackageSnapshot_ItemFallStatus_Serializer() { }

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static readonly global::Brivabex.Protocol.Messages.PackageSnapshot_ItemFallStatus_Serializer Instance = new global::Brivabex.Protocol.Messages.PackageSnapshot_ItemFallStatus_Serializer();

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus"/>.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("4c8930e1-228d-3e1b-84e0-da21b0b4f6cc");

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus"/>.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        /// <summary>
        /// The meta providers of referenced types.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus"/>.
        /// </summary>
        public System.Guid MetaId
        {
            get
            {
                // Keep this GUID equal to the one on the ProtoSerializerImpl attribute; the two
                // are meant to name the same type.
                return MetaId_Static;
            }
        }

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus"/>.
        /// </summary>
        public byte[] MetaData
        {
            get
            {
                // This getter always returns null for ItemFallStatus, because MetaData_Static is
                // null.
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus message)
        {
            // A null message is an argument error, distinct from the missing-field error raised
            // for a null Key.
            if (message == null)
            {
                throw new global::System.ArgumentNullException("message");
            }

            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();

            // Key is required. Checking it before the write means a null Key throws and no buffer
            // lacking tag 1 is returned.
            if (message.Key == null)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus), 1, "Key");
            }
            writer.WriteString(1, message.Key, global::ProtoSharp.ProtoFieldEncoding.Chars);
            // MissCount is a uint and is always written, even when it is zero. A reader that
            // requires tag 2 therefore accepts every buffer from here. A count of 127 takes one
            // VarInt byte, and 128 takes two.
            writer.WriteUInt32(2, message.MissCount, global::ProtoSharp.ProtoFieldEncoding.VarInt);

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] SerializeObject_Static(object message)
        {
            // A wrong type gives InvalidCastException, and null reaches the ArgumentNullException.
            return Serialize_Static((global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus)message);
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public byte[] Serialize(global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus message)
        {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus)message);
        }

        /// <summary>
        /// Deserializes the specified message from a reader.
        /// </summary>
        /// <param name="message">The messsage to be deserialized.</param>
        /// <param name="reader">The reader.</param>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus message, global::ProtoSharp.ProtoReader reader)
        {
            // The flags note that a tag was seen. They are checked only after the loop, so Key and
            // MissCount may come in either order.
            bool hasKey = false;
            bool hasMissCount = false;

            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // A repeated tag overwrites the earlier value, so the last one wins.
                        message.Key = fieldReader.ToString(global::ProtoSharp.ProtoFieldEncoding.Chars);
                        hasKey = true;
                        break;

                    case 2:
                        message.MissCount = fieldReader.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.VarInt);
                        hasMissCount = true;
                        break;

                    // Tags other than 1 and 2 are skipped rather than rejected.
                    default:
                        break;
                }
            }

            // Key is checked before MissCount, so a buffer lacking both reports Key. If this
            // method is called directly, the caller's message may be partly filled when it throws.
            if (!hasKey)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus), 1, "Key");
            }

            if (!hasMissCount)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus), 2, "MissCount");
            }


        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <param name="start">The starting position of the message.</param>
        /// <param name="length">The length of the message.</param>
        /// <returns>The deserialized message.</returns>
        public static global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input is reported as missing Key, since no fields can be read from it. It
            // must be tested before the range checks, which dereference buffer.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus), 1, "Key");
            }

            // start has to index a real byte, so start equal to buffer.Length fails.
            if (start < 0 || start >= buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("start");
            }

            // For example, a 6-byte buffer with start 2 accepts a length of up to 4, and a length
            // of 5 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("length");
            }

            global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus message = new global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus();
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
        public global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <returns>The deserialized message.</returns>
        public global::Brivabex.Protocol.Messages.PackageSnapshot.ItemFallStatus Deserialize(byte[] buffer)
        {
            // Null becomes (null, 0, 0) so that the empty-input check reports it, instead of a
            // NullReferenceException from buffer.Length.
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
