/*
 * Converts a SignatureChangedEvent to tagged ProtoSharp bytes and back. The inherited event part
 * is written as a nested blob under tag 127, the result code under tag 1, and the signature string
 * under tag 2 only when it is non-null. The reader sets each field as its tag appears, sends tag
 * 127 to Event_Serializer, and requires only the result code.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using ProtoSharp;


    public class SignatureChangedEvent_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.SignatureChangedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly global::Brivabex.Protocol.Messages.SignatureChangedEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.SignatureChangedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid(0x6c63a5c0, 0x8989, 0x357d, 0xbf, 0x5a, 0x88, 0xe9, 0x7f, 0xbf, 0xc9, 0x4c);

        /// <summary>
        /// The unique id of this message structure.
        /// </summary>
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        /// <summary>
        /// Null, so MetaData offers no description bytes for this message.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        public static Byte[] Serialize_Static(global::Brivabex.Protocol.Messages.SignatureChangedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter writer = new ProtoWriter();

            // The message's inherited part is serialized by Event_Serializer and embedded whole as
            // tag 127.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // The result code is always sent as a varint because decoding fails without tag 1.
            writer.WriteInt32(1, (Int32)message.R, ProtoFieldEncoding.Variable);
            // Only null is skipped, so an empty signature string is still written as tag 2.
            if (message.Signature != null)
            {
                // The string is length-delimited, which lets the reader find its end without a
                // terminator.
                writer.WriteString(2, message.Signature, ProtoFieldEncoding.LengthDelimited);
            }

            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) => Serialize_Static((SignatureChangedEvent)message);
        public byte[] Serialize(global::Brivabex.Protocol.Messages.SignatureChangedEvent message) => Serialize_Static(message);
        byte[] IProtoSerializer.Serialize(object message) => Serialize_Static((SignatureChangedEvent)message);

        /// <summary>
        /// The signature is optional, so R is the only required field tracked while reading.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.SignatureChangedEvent message, ProtoReader reader)
        {
            bool is_R_Found = false;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (global::Brivabex.Protocol.Messages.SignatureChangedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        is_R_Found = true;
                        break;
                    case 2:
                        // Read with the same LengthDelimited encoding used when writing, and a
                        // repeated tag 2 replaces the earlier signature.
                        message.Signature = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        break;
                    case 127:
                        {
                            global::ProtoSharp.ProtoBufferRef buffer = fieldReader.ToBytesRef();
                            // An empty tag 127 leaves the inherited fields untouched.
                            if (buffer.Length > 0)
                            {
                                ProtoReader buffer_reader = new ProtoReader(buffer.Buffer, buffer.Start, buffer.Length);

                                // Base fields are read into this same message, combining both
                                // parts in one object.
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, buffer_reader);
                            }
                        }
                        break;
                }
            }

            // Checked after every tag has been consumed, so a stream lacking tag 1 throws, naming
            // tag 1 and R.
            if (!is_R_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.SignatureChangedEvent), 1, "R");
        }
        public static Brivabex.Protocol.Messages.SignatureChangedEvent Deserialize_Static(Byte[] buffer, int start, int length)
        {
            // Null or zero-length input fails before any reader is created, reported as the
            // missing R.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.SignatureChangedEvent), 1, "R");
            // start must lie inside the array: with 5 bytes, start 5 throws.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            // start + length must stay within the array: start 1 with length 5 on 5 bytes ends at
            // 6 and throws.
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            global::Brivabex.Protocol.Messages.SignatureChangedEvent message = new global::Brivabex.Protocol.Messages.SignatureChangedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        public global::Brivabex.Protocol.Messages.SignatureChangedEvent Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        /// <summary>
        /// A null array yields the missing-R exception rather than ArgumentNullException; any other
        /// array is decoded from index 0 to its end.
        /// </summary>
        public global::Brivabex.Protocol.Messages.SignatureChangedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);

        /// <summary>
        /// Same path as the typed single-array overload, with the result returned as object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
