/*
 * Converts a RuneUpgradedEvent to and from tagged binary fields with ProtoSharp. Serialize_Static
 * nests the base Event fields under tag 127 and then writes the required result R. It follows with
 * the optional template id, the level (written unconditionally) and the optional currency
 * decrease, which is encoded by its own serializer. Deserialize_Static validates the slice and
 * passes a new message to DeserializeFields_Static, which reads tags in any order and requires R.
 * The instance and object-typed members forward to these static methods.
 */
namespace Brivabex.Protocol.Messages
{
    using System;

    using ProtoSharp;
    using Brivabex.Protocol.EventSourcing;
    using Brivabex.Protocol.Utils;

    public class RuneUpgradedEvent_Serializer : IProtoSerializer<RuneUpgradedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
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

        public static byte[] Serialize_Static(RuneUpgradedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");


            // Write order is base blob (127), R (1), TemplateId (2), Level (3), CurrencyDecreased
            // (4). Level is non-nullable and always sent, even when 0, while tags 2 and 4 are
            // skipped for null values.
            var @__writer = new ProtoWriter();

            // Event _super
            @__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));

            // Result R (required)
            @__writer.WriteInt32(1, 
                (Int32)message.R, ProtoFieldEncoding.Base128Signed);

            // String? TemplateId
            if (message.TemplateId != null)
            {
                // An empty TemplateId is not null, so it is still written as a zero-length field.
                @__writer.WriteString(2, message.TemplateId, ProtoFieldEncoding.LengthPrefixed);
            }

            // UInt32 Level
            @__writer.WriteUInt32(3, message.Level, ProtoFieldEncoding.Base128Signed);

            // CurrencyDecreasedEvent? CurrencyDecreased
            if (message.CurrencyDecreased != null)
            {
                // A null CurrencyDecreased writes no tag 4.
                @__writer.WriteBytes(4, 
                    Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Serialize_Static(message.CurrencyDecreased));
            }

            return @__writer.ToBytesBuffer();
        }

        /// <summary>
        /// A wrong runtime type throws InvalidCastException, and null reaches Serialize_Static's
        /// ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((RuneUpgradedEvent)message);
        }

        public byte[] Serialize(RuneUpgradedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RuneUpgradedEvent)message);
        }


        /// <summary>
        /// Unknown tags are ignored because the switch has no default. A repeated tag overwrites
        /// the earlier value, so the last one read wins.
        /// </summary>
        public static void DeserializeFields_Static(RuneUpgradedEvent message, ProtoReader reader)
        {
            var @__required = new bool[1];

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    // Result R (required)
                    case 1:
                        // The integer is cast to Result without a range check, so an undefined
                        // value is kept.
                        message.R = (RuneUpgradedEvent.Result)
                            field.ToInt32(ProtoFieldEncoding.Base128Signed);
                        @__required[0] = true;
                        break;

                    // String? TemplateId
                    case 2:
                        message.TemplateId = field.ToString(ProtoFieldEncoding.LengthPrefixed);
                        break;

                    // UInt32 Level
                    case 3:
                        // The decode uses Base128Signed, matching the encoding of tag 3 in
                        // Serialize_Static. If tag 3 is missing, Level keeps the value of the
                        // newly constructed message.
                        message.Level = field.ToUInt32(ProtoFieldEncoding.Base128Signed);
                        break;

                    // CurrencyDecreasedEvent? CurrencyDecreased
                    case 4:
                        var @__field_CurrencyDecreased = field.ToBytesRef();
                        message.CurrencyDecreased = Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Deserialize_Static(
                            @__field_CurrencyDecreased.Buffer,
                            @__field_CurrencyDecreased.Start,
                            @__field_CurrencyDecreased.Length);
                        break;

                    // Event _super
                    case 127:
                        // The base Event fields are decoded into this same message. A zero-length
                        // payload creates no reader and leaves them as constructed.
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

            // R can follow any other field, so its presence is checked only after the loop. A
            // stream with tags 2, 3 and 127 but no tag 1 fails here.
            if (!@__required[0])
            {
                throw new ProtoMissingRequiredFieldException(
                    typeof (RuneUpgradedEvent), 1, "R");
            }
            
        }

        public static RuneUpgradedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer cannot carry R, so it is reported as missing R before any
            // range check.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof (RuneUpgradedEvent), 1, "R");
            }

            // For a 5-byte buffer, start 5 throws for "start", and start 1 with length 5 throws
            // for "length" because 1 + 5 > 5.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new RuneUpgradedEvent();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RuneUpgradedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes Deserialize_Static(null, 0, 0) and raises the missing-R exception.
        /// </summary>
        public RuneUpgradedEvent Deserialize(byte[] buffer)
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
        /// This is the shared instance, and the class holds no state of its own.
        /// </summary>
        public static readonly RuneUpgradedEvent_Serializer Instance = 
            new RuneUpgradedEvent_Serializer();


        public static readonly Guid MetaId_Static = new Guid("99280185-aa21-378d-8baf-b9b469a5deef");

        /// <summary>
        /// MetaData and ReferenceMetaProviders return these nulls.
        /// </summary>
        public static readonly byte[] MetaData_Static =
            null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
    }
}
