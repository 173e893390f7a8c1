/*
 * Converts a RuneUnlockedEvent to and from tagged binary fields with ProtoSharp. Serialize_Static
 * nests the base Event fields under tag 127. It then writes the required result R, the optional
 * template id as a length-prefixed string and the optional currency decrease, which is encoded by
 * its own serializer. Deserialize_Static validates the buffer slice and passes a new message to
 * DeserializeFields_Static, which reads tags in any order and enforces R. Every other public or
 * interface member forwards to these static methods.
 */
namespace Brivabex.Protocol.Messages
{
    using System;

    using ProtoSharp;
    using Brivabex.Protocol.EventSourcing;
    using Brivabex.Protocol.Utils;

    public class RuneUnlockedEvent_Serializer : IProtoSerializer<RuneUnlockedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Gets the unique identifier of the serialized message class.
        /// </summary>
        public Guid MetaId => MetaId_Static;

        /// <summary>
        /// Gets the meta data of the serialized message class.
        /// </summary>
        public byte[] MetaData => MetaData_Static;

        /// <summary>
        /// Gets the providers of meta data for the types that
        /// the message class references.
        /// </summary>
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

        public static byte[] Serialize_Static(RuneUnlockedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");


            // Write order is base blob (127), R (1), TemplateId (2), CurrencyDecreased (3), but
            // the reader matches fields by tag only.
            var @__writer = new ProtoWriter();

            // Event _super
            @__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));

            // Result R (required)
            @__writer.WriteInt32(1, 
                (Int32)message.R, ProtoFieldEncoding.Base128Signed);

            // String? TemplateId
            if (message.TemplateId != null)
            {
                // Only null skips the field. An empty string is not null, so it is still written
                // as a zero-length field.
                @__writer.WriteString(2, message.TemplateId, ProtoFieldEncoding.LengthPrefixed);
            }

            // CurrencyDecreasedEvent? CurrencyDecreased
            if (message.CurrencyDecreased != null)
            {
                // A null CurrencyDecreased writes no tag 3.
                @__writer.WriteBytes(3, 
                    Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Serialize_Static(message.CurrencyDecreased));
            }

            return @__writer.ToBytesBuffer();
        }

        /// <summary>
        /// A wrong runtime type throws InvalidCastException, and null passes the cast and is
        /// rejected by Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((RuneUnlockedEvent)message);
        }

        public byte[] Serialize(RuneUnlockedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RuneUnlockedEvent)message);
        }


        /// <summary>
        /// Tags outside 1, 2, 3 and 127 are ignored, and a repeated tag overwrites, so the last one
        /// wins.
        /// </summary>
        public static void DeserializeFields_Static(RuneUnlockedEvent message, ProtoReader reader)
        {
            var @__required = new bool[1];

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    // Result R (required)
                    case 1:
                        // The cast to Result does no range check, so an undefined value is stored
                        // as it is.
                        message.R = (RuneUnlockedEvent.Result)
                            field.ToInt32(ProtoFieldEncoding.Base128Signed);
                        @__required[0] = true;
                        break;

                    // String? TemplateId
                    case 2:
                        // The decode uses the same LengthPrefixed encoding as the write of tag 2.
                        // Without tag 2, TemplateId stays as constructed.
                        message.TemplateId = field.ToString(ProtoFieldEncoding.LengthPrefixed);
                        break;

                    // CurrencyDecreasedEvent? CurrencyDecreased
                    case 3:
                        var @__field_CurrencyDecreased = field.ToBytesRef();
                        message.CurrencyDecreased = Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Deserialize_Static(
                            @__field_CurrencyDecreased.Buffer,
                            @__field_CurrencyDecreased.Start,
                            @__field_CurrencyDecreased.Length);
                        break;

                    // Event _super
                    case 127:
                        // The base Event fields are filled into this same object. A zero-length
                        // payload is skipped, so no reader is built for it.
                        var @__field__super = field.ToBytesRef();
                        if (@__field__super.Length > 0)
                        {
                            var @__reader__super = new ProtoReader(
                                @__field__super.Buffer,
                                @__field__super.Start,
                                @__field__super.Length);

                            Event_Serializer.DeserializeFields_Static(message, @__reader__super);
                        }
                        break;
                }
            }

            // R is verified only after every field has been read, since it can appear at any
            // position.
            if (!@__required[0])
            {
                throw new ProtoMissingRequiredFieldException(
                    typeof (RuneUnlockedEvent), 1, "R");
            }
            
        }

        public static RuneUnlockedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An absent or empty buffer cannot contain R, so this check comes first and reports
            // missing R.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof (RuneUnlockedEvent), 1, "R");
            }

            // The slice must satisfy 0 <= start < buffer.Length and start + length <=
            // buffer.Length. For example, start 3 and length 2 on a 4-byte buffer throws for
            // "length".
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new RuneUnlockedEvent();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RuneUnlockedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer goes through Deserialize_Static(null, 0, 0), so it fails as missing R.
        /// </summary>
        public RuneUnlockedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }


        /// <summary>
        /// This is the shared instance, and the class keeps no per-instance fields.
        /// </summary>
        public static readonly RuneUnlockedEvent_Serializer Instance = 
            new RuneUnlockedEvent_Serializer();


        public static readonly Guid MetaId_Static = new Guid("5f77b088-edc7-321c-82aa-b10e130809bc");

        /// <summary>
        /// MetaData and ReferenceMetaProviders return these nulls.
        /// </summary>
        public static readonly byte[] MetaData_Static =
            null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
    }
}
