using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 0008, 0219

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for <see cref="Brivabex.Protocol.Messages.AddStepLogs"/>.
    /// </summary>
    [global::ProtoSharp.ProtoSerializerImpl("73766988-0d03-3d81-8576-f57c70e45fc4", 1, 0)]
    public class AddStepLogs_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.AddStepLogs>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Creates a serializer.
        /// </summary>
        public AddStepLogs_Serializer() { }

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static readonly global::Brivabex.Protocol.Messages.AddStepLogs_Serializer Instance = new global::Brivabex.Protocol.Messages.AddStepLogs_Serializer();

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.AddStepLogs"/>.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("73766988-0d03-3d81-8576-f57c70e45fc4");

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.AddStepLogs"/>.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        /// <summary>
        /// The meta providers of referenced types.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Determines meta id for <see cref="Brivabex.Protocol.Messages.AddStepLogs"/>.
        /// </summary>
        public System.Guid MetaId
        {
            get
            {
                // This GUID must remain equal to the one on the ProtoSerializerImpl attribute of
                // this class.
                return MetaId_Static;
            }
        }

        /// <summary>
        /// The meta data for <see cref="Brivabex.Protocol.Messages.AddStepLogs"/>.
        /// </summary>
        public byte[] MetaData
        {
            get
            {
                // MetaData_Static is null, so this getter always returns null for AddStepLogs.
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
                // Always null, since ReferenceMetaProviders_Static is null.
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.AddStepLogs message)
        {
            // Only a null message is rejected here, because AddStepLogs has no required fields.
            if (message == null)
            {
                throw new global::System.ArgumentNullException("message");
            }

            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();

            // A null StepLogs and an empty list both write nothing. Either way the result is an
            // empty buffer, which reads back through the empty-input path of Deserialize_Static.
            if (message.StepLogs != null)
            {
                // Each entry is written as its own tag-1 field in list order, and the reader
                // appends them in that same order.
                foreach (global::Brivabex.Protocol.Messages.StepLog value in message.StepLogs)
                {
                    // A null entry cannot be encoded, so it stops the whole message with
                    // ProtoNullValueException. The writer is local, so no partial buffer is
                    // returned.
                    if (value == null)
                    {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }

                    // Each StepLog is serialized on its own and then stored as a bytes field, so
                    // each entry carries its own length.
                    writer.WriteBytes(1, global::Brivabex.Protocol.Messages.StepLog_Serializer.Serialize_Static(value));
                }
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
            return Serialize_Static((global::Brivabex.Protocol.Messages.AddStepLogs)message);
        }

        /// <summary>
        /// Serializes the specified message.
        /// </summary>
        /// <param name="message">The messsage.</param>
        /// <returns>The serialized data.</returns>
        public byte[] Serialize(global::Brivabex.Protocol.Messages.AddStepLogs message)
        {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.AddStepLogs)message);
        }

        /// <summary>
        /// Deserializes the specified message from a reader.
        /// </summary>
        /// <param name="message">The messsage to be deserialized.</param>
        /// <param name="reader">The reader.</param>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.AddStepLogs message, global::ProtoSharp.ProtoReader reader)
        {
            // Any list already on the message is replaced, so entries are never appended to a
            // caller's existing list.
            message.StepLogs = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Messages.StepLog>();
            global::System.Collections.Generic.ICollection<global::Brivabex.Protocol.Messages.StepLog> collection = message.StepLogs;

            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // Each tag-1 field holds one complete StepLog, and the reference gives its
                        // buffer, start and length for StepLog_Serializer.
                        global::ProtoSharp.ProtoBufferRef bufferRef2 = fieldReader.ToBytesRef();
                        // StepLog_Serializer applies its own checks here, and any exception from
                        // it ends the whole read.
                        collection.Add(global::Brivabex.Protocol.Messages.StepLog_Serializer.Deserialize_Static(bufferRef2.Buffer, bufferRef2.Start, bufferRef2.Length));
                        break;

                    // Other tags are skipped. There are no required-field checks after the loop,
                    // because this message has none.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <param name="start">The starting position of the message.</param>
        /// <param name="length">The length of the message.</param>
        /// <returns>The deserialized message.</returns>
        public static global::Brivabex.Protocol.Messages.AddStepLogs Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input is a valid message with no step logs, so it returns a new instance
            // instead of throwing. DeserializeFields_Static does not run in this case, so StepLogs
            // keeps whatever the new instance holds rather than the fresh list that a non-empty
            // read assigns.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                return new global::Brivabex.Protocol.Messages.AddStepLogs();
            }

            // start must lie inside the buffer, so start equal to buffer.Length throws.
            if (start < 0 || start >= buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("start");
            }

            // For example, a 20-byte buffer with start 15 accepts a length of up to 5, and a
            // length of 6 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new global::System.ArgumentOutOfRangeException("length");
            }

            global::Brivabex.Protocol.Messages.AddStepLogs message = new global::Brivabex.Protocol.Messages.AddStepLogs();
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
        public global::Brivabex.Protocol.Messages.AddStepLogs Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes the specified message.
        /// </summary>
        /// <param name="buffer">The buffer containing the message.</param>
        /// <returns>The deserialized message.</returns>
        public global::Brivabex.Protocol.Messages.AddStepLogs Deserialize(byte[] buffer)
        {
            // A null buffer is routed as (null, 0, 0), which returns an empty AddStepLogs rather
            // than throwing.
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
            // This uses the same null routing as the typed overload, so both return an empty
            // message for null.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
