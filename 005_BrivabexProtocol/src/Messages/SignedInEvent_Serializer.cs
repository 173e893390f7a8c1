/*
 * Serializes a SignedInEvent, made up of a required result code, an optional sign-in time and
 * streak count, and four repeated lists of reward events, and parses it back. Tag 127 carries the
 * base event fields through Event_Serializer. Tags 4 and 5 hold currency rewards encoded by
 * CurrencyIncreasedEvent_Serializer, and tags 6 and 7 hold item rewards encoded by
 * ItemIncreasedEvent_Serializer. DeserializeFields_Static collects the repeated entries into
 * temporary lists while reading. It converts them to arrays only after the required check passes.
 * Deserialize_Static validates the range and supplies a fresh event to that method.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ProtoSharp;

    public class SignedInEvent_Serializer : IProtoSerializer<SignedInEvent>, IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// This object can be used as serializer and deserializer. The use purpose is memory saving.
        /// </summary>
        public static readonly SignedInEvent_Serializer Instance = new SignedInEvent_Serializer();

        /// <summary>
        /// Returned by MetaId. The metadata array and the reference providers below are null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("038dc4fc-17f5-3c22-8f85-26bbc19db2a0");

        public static readonly byte[] MetaData_Static = null;

        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        /// <summary>
        /// The output order is tag 127, tag 1, tags 2 and 3 when set, then all tag 4 entries, all
        /// tag 5, all tag 6 and all tag 7. A null event throws ArgumentNullException.
        /// </summary>
        public static byte[] Serialize_Static(SignedInEvent message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // The base part is encoded separately and embedded whole, so it can be parsed later
            // with its own reader.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variant);
            if (message.SignInTime.HasValue)
            {
                // SignInTime is a signed 64-bit value stored as 8 fixed bytes, and tag 2 must be
                // read with Fixed64 as well.
                writer.WriteInt64(2, message.SignInTime.Value, ProtoFieldEncoding.Fixed64);
            }
            if (message.ContinuousSignInCount.HasValue)
            {
                writer.WriteUInt32(3, message.ContinuousSignInCount.Value, ProtoFieldEncoding.Variant);
            }
            // Each list uses its own tag, and the tag alone tells the reader which list an entry
            // belongs to. A null list writes nothing.
            if (message.EveryDaySignCurrencyIncreaseds != null)
            {
                foreach (var item in message.EveryDaySignCurrencyIncreaseds)
                {
                    if (item == null)
                    {
                        // A single null entry in any list aborts serialization with
                        // ProtoNullValueException. The partly built writer is then discarded.
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(4, global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Serialize_Static(item));
                }
            }
            if (message.ContinuousSignCurrencyIncreaseds != null)
            {
                foreach (var item in message.ContinuousSignCurrencyIncreaseds)
                {
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(5, global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Serialize_Static(item));
                }
            }
            if (message.EveryDaySignItemIncreaseds != null)
            {
                foreach (var item in message.EveryDaySignItemIncreaseds)
                {
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    // The item reward lists use a different nested serializer from the currency
                    // lists, so tags 6 and 7 must not be swapped with tags 4 and 5.
                    writer.WriteBytes(6, global::Brivabex.Protocol.Messages.ItemIncreasedEvent_Serializer.Serialize_Static(item));
                }
            }
            if (message.ContinuousSignItemIncreaseds != null)
            {
                foreach (var item in message.ContinuousSignItemIncreaseds)
                {
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(7, global::Brivabex.Protocol.Messages.ItemIncreasedEvent_Serializer.Serialize_Static(item));
                }
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((SignedInEvent)message);
        }

        public byte[] Serialize(SignedInEvent message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// A non-SignedInEvent object throws InvalidCastException. A null object passes the cast
        /// and then throws ArgumentNullException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SignedInEvent)message);
        }

        /// <summary>
        /// Scalar tags overwrite on repeat. Each repeated tag appends to its own temporary list in
        /// wire order, and unknown tags are passed over.
        /// </summary>
        public static void DeserializeFields_Static(SignedInEvent message, ProtoReader reader)
        {
            var fRequired = false;
            // Entries are gathered here rather than on the event, because the event's lists are
            // assigned as arrays only after reading succeeds.
            ICollection<global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent> tempCollection4 = new List<global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent>();
            ICollection<global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent> tempCollection5 = new List<global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent>();
            ICollection<ItemIncreasedEvent> tempCollection6 = new List<ItemIncreasedEvent>();
            ICollection<ItemIncreasedEvent> tempCollection7 = new List<ItemIncreasedEvent>();
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (SignedInEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variant);
                        fRequired = true;
                        break;
                    case 2:
                        message.SignInTime = fieldReader.ToInt64(ProtoFieldEncoding.Fixed64);
                        break;
                    case 3:
                        message.ContinuousSignInCount = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        break;
                    case 4:
                        var messageRef4 = fieldReader.ToBytesRef();
                        // The nested range is decoded directly from the shared buffer by
                        // CurrencyIncreasedEvent_Serializer.
                        tempCollection4.Add(global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Deserialize_Static(messageRef4.Buffer, messageRef4.Start, messageRef4.Length));
                        break;
                    case 5:
                        var messageRef5 = fieldReader.ToBytesRef();
                        tempCollection5.Add(global::Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Deserialize_Static(messageRef5.Buffer, messageRef5.Start, messageRef5.Length));
                        break;
                    case 6:
                        var messageRef6 = fieldReader.ToBytesRef();
                        tempCollection6.Add(global::Brivabex.Protocol.Messages.ItemIncreasedEvent_Serializer.Deserialize_Static(messageRef6.Buffer, messageRef6.Start, messageRef6.Length));
                        break;
                    case 7:
                        var messageRef7 = fieldReader.ToBytesRef();
                        tempCollection7.Add(global::Brivabex.Protocol.Messages.ItemIncreasedEvent_Serializer.Deserialize_Static(messageRef7.Buffer, messageRef7.Start, messageRef7.Length));
                        break;
                    case 127:
                        var messageRef127 = fieldReader.ToBytesRef();
                        // An empty base blob is skipped. A non-empty one is parsed onto this same
                        // event by Event_Serializer.
                        if (messageRef127.Length > 0)
                        {
                            var whereReader127 = new ProtoReader(messageRef127.Buffer, messageRef127.Start, messageRef127.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, whereReader127);
                        }
                        break;
                }
            }
            // This throws before the four arrays are assigned, so a failed read never sets the
            // reward lists on the event.
            if (!fRequired)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SignedInEvent), 1, "R");
            }
            // Each list becomes an array even when nothing was read. For example, two tag 4
            // entries give an array of length 2, and no tag 5 gives an empty array, so null lists
            // read back as empty.
            message.EveryDaySignCurrencyIncreaseds = tempCollection4.ToArray();
            message.ContinuousSignCurrencyIncreaseds = tempCollection5.ToArray();
            message.EveryDaySignItemIncreaseds = tempCollection6.ToArray();
            message.ContinuousSignItemIncreaseds = tempCollection7.ToArray();
        }

        /// <summary>
        /// Validates the range and then fills a new event. An empty input fails as a missing R.
        /// </summary>
        public static SignedInEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SignedInEvent), 1, "R");
            }
            // start must lie inside the buffer. Length 0 has already been rejected, so no empty
            // range at the end needs to be allowed.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // Rejects a negative length or a range that runs past the buffer end. For example,
            // start 5 and length 6 on a 10-byte buffer ends at 11 and throws.
            if (length < 0 || (start + length) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message1 = new SignedInEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message1, reader);
            return message1;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SignedInEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is treated as zero length and produces ProtoMissingRequiredFieldException
        /// for R.
        /// </summary>
        public SignedInEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Same as the typed overload, but the result is returned as object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
