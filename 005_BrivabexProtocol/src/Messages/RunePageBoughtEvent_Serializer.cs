/*
 * Converts a RunePageBoughtEvent to and from tagged binary fields with ProtoSharp.
 * Serialize_Static nests the base Event fields under tag 127 through Event_Serializer. It then
 * writes the required result R, the optional page index and the optional currency decrease, which
 * is encoded by its own serializer. Deserialize_Static validates the slice and passes a new
 * message to DeserializeFields_Static, which fills fields in arrival order and requires R. The
 * instance and object-typed members forward to these static methods.
 */
namespace Brivabex.Protocol.Messages
{
    using System;

    using ProtoSharp;
    using Brivabex.Protocol.EventSourcing;
    using Brivabex.Protocol.Utils;

    public class RunePageBoughtEvent_Serializer : IProtoSerializer<RunePageBoughtEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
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

        public static byte[] Serialize_Static(RunePageBoughtEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");


            // Write order is base blob (127), R (1), NewPageIndex (2), CurrencyDecreased (3).
            // Reading matches by tag, so the order is not relied on.
            var @__writer = new ProtoWriter();

            // Event _super
            @__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));

            // Result R (required)
            @__writer.WriteInt32(1, 
                (Int32)message.R, ProtoFieldEncoding.Base128Signed);

            // UInt32? NewPageIndex
            if (message.NewPageIndex.HasValue)
            {
                // The value is written only when HasValue, so 0 is still sent and differs from an
                // absent value. Without tag 2, the reader leaves NewPageIndex as the new message
                // holds it.
                @__writer.WriteUInt32(2, message.NewPageIndex.Value, ProtoFieldEncoding.Base128Signed);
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
        /// Another runtime type throws InvalidCastException, and null reaches Serialize_Static's
        /// ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((RunePageBoughtEvent)message);
        }

        public byte[] Serialize(RunePageBoughtEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RunePageBoughtEvent)message);
        }


        /// <summary>
        /// Unknown tags are ignored because the switch has no default. A repeated tag overwrites
        /// the earlier value.
        /// </summary>
        public static void DeserializeFields_Static(RunePageBoughtEvent message, ProtoReader reader)
        {
            var @__required = new bool[1];

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    // Result R (required)
                    case 1:
                        // The integer becomes a Result without a range check, so an undefined
                        // value is kept.
                        message.R = (RunePageBoughtEvent.Result)
                            field.ToInt32(ProtoFieldEncoding.Base128Signed);
                        @__required[0] = true;
                        break;

                    // UInt32? NewPageIndex
                    case 2:
                        // The decode uses Base128Signed, matching the encoding used for tag 2 in
                        // Serialize_Static. Both sides must change together.
                        message.NewPageIndex = field.ToUInt32(ProtoFieldEncoding.Base128Signed);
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
                        // The base fields are decoded into this same message. An empty payload
                        // builds no reader and leaves them as constructed.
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

            // The check runs after the loop because R may arrive after tag 127 or any other tag. A
            // stream lacking tag 1 fails here.
            if (!@__required[0])
            {
                throw new ProtoMissingRequiredFieldException(
                    typeof (RunePageBoughtEvent), 1, "R");
            }
            
        }

        public static RunePageBoughtEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A missing or empty buffer cannot hold R, so it is reported as missing R before start
            // is checked.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof (RunePageBoughtEvent), 1, "R");
            }

            // For a 6-byte buffer, start 6 throws for "start", and start 2 with length 5 throws
            // for "length" because 2 + 5 > 6.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new RunePageBoughtEvent();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RunePageBoughtEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is routed to Deserialize_Static(null, 0, 0) and fails as missing R.
        /// </summary>
        public RunePageBoughtEvent Deserialize(byte[] buffer)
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
        /// This is the shared instance, and no per-instance state exists.
        /// </summary>
        public static readonly RunePageBoughtEvent_Serializer Instance = 
            new RunePageBoughtEvent_Serializer();


        public static readonly Guid MetaId_Static = new Guid("fdf59377-9bb1-3d5b-9fca-fb052d3fc386");

        /// <summary>
        /// MetaData and ReferenceMetaProviders return these nulls.
        /// </summary>
        public static readonly byte[] MetaData_Static =
            null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
    }
}
