/*
 * Converts IconProcessorSnapshot messages to and from the ProtoSharp wire format, splitting each
 * message into the fields handled by ObjectProcessorSnapshot_Serializer and its own ProcessStatus.
 * Serialization nests the former as a byte block under tag 127 and writes ProcessStatus as a
 * varint under tag 1. Deserialization reverses this on one message object, letting the other
 * serializer fill its fields in place. Deserialize_Static validates the input range, and
 * ProcessStatus is required.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class IconProcessorSnapshot_Serializer : IProtoSerializer<IconProcessorSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly IconProcessorSnapshot_Serializer Instance = new IconProcessorSnapshot_Serializer();
        public static readonly Guid MetaId_Static = new Guid("bf58f464-53e4-3181-b543-d89f47e23eb2");
        public static readonly Byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId
        {
            get {
                return MetaId_Static;
            }
        }
        public Byte[] MetaData
        {
            get {
                return MetaData_Static;
            }
        }
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get {
                return ReferenceMetaProviders_Static;
            }
        }
        public static Byte[] Serialize_Static(IconProcessorSnapshot message)
        {
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // The same message object is serialized by ObjectProcessorSnapshot_Serializer into a
            // nested block written before tag 1; the reader accepts either order because it
            // dispatches on the tag.
            writer.WriteBytes(  127, ObjectProcessorSnapshot_Serializer.Serialize_Static(message));
            // The enum is stored as its Int32 value, and on reading any Int32 is cast back to
            // IconStatus as is.
            writer.WriteInt32(  1, (Int32) message.ProcessStatus, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }
        public static Byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((IconProcessorSnapshot) message);
        }
        public Byte[] Serialize(IconProcessorSnapshot message)
        {
            return Serialize_Static(message);
        }
        /// <summary>
        /// Explicit interface form: casting an object of another type throws InvalidCastException,
        /// while null passes the cast and reaches the ArgumentNullException in Serialize_Static.
        /// </summary>
        Byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((IconProcessorSnapshot) message);
        }
        public static void DeserializeFields_Static(IconProcessorSnapshot  message, ProtoReader reader)
        {
            // Tracks whether tag 1 arrived, since the enum property alone cannot show whether it
            // was set.
            Boolean ProcessStatus_1 = false;
            foreach (ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        message.ProcessStatus = (IconStatus) fieldReader.ToInt32(ProtoFieldEncoding.Varint);
                        ProcessStatus_1 = true;
                        break;
                    }
                    case 127: {
                        ProtoBufferRef data_1 = fieldReader.ToBytesRef();
                        // An empty nested block is skipped, so those fields keep the values a new
                        // IconProcessorSnapshot has; calling DeserializeFields_Static rather than
                        // Deserialize_Static writes into this message instead of creating a
                        // separate object.
                        if (data_1.Length > 0) {
                            ProtoReader r_1 = new ProtoReader(data_1.Buffer, data_1.Start, data_1.Length);
                            ObjectProcessorSnapshot_Serializer.DeserializeFields_Static(message, r_1);
                        }
                        break;
                    }
                }
            }
            if (!ProcessStatus_1) {
                throw new ProtoMissingRequiredFieldException(typeof(IconProcessorSnapshot), 1, "ProcessStatus");
            }
        }
        public static IconProcessorSnapshot Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            // Null or empty input is reported as missing ProcessStatus, the only required field,
            // before any range check runs.
            if (buffer == null || (buffer.Length == 0) || (length == 0)) {
                throw new ProtoMissingRequiredFieldException(typeof(IconProcessorSnapshot), 1, "ProcessStatus");
            }
            // start must index inside the buffer, and start plus length must not pass its end; for
            // a 5-byte buffer, start 2 with length 3 is accepted and length 4 throws.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || ((start + length) > buffer.Length)) {
                throw new ArgumentOutOfRangeException("length");
            }
            IconProcessorSnapshot message = new IconProcessorSnapshot();
            ProtoReader r = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, r);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public IconProcessorSnapshot Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public IconProcessorSnapshot Deserialize(Byte[] buffer)
        {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            } else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
        Object IProtoSerializer.Deserialize(Byte[] buffer, Int32 start, Int32 length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        Object IProtoSerializer.Deserialize(Byte[] buffer)
        {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            } else {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
