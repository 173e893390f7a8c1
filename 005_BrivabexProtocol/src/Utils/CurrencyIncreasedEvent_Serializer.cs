using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// ProtoSharp generated serializer of type `CurrencyIncreasedEvent`.
    /// </summary>
    /// \brief `__Cm.Protocol.Utils.CurrencyIncreasedEvent__ { uint ValueIncreased/* [T:1];1 */; }`<para/>
    public class CurrencyIncreasedEvent_Serializer : IProtoSerializer<CurrencyIncreasedEvent>, IProtoSerializer, IProtoMetaProvider {
        /// <summary>
        /// Singleton instance of the serializer.
        /// </summary>
        public static readonly CurrencyIncreasedEvent_Serializer Instance = new CurrencyIncreasedEvent_Serializer();

        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in Guid type.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in static Guid type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("b66a08fe-59e0-3928-97bf-4f1282a73303");

        /// <summary>
        /// The protocol meta data of the protocol message this serializer supports. 
        /// </summary>
        public byte[] MetaData { get { return MetaData_Static; } }
        /// <summary>
        /// The protocol meta data of the protocol message this serializer supports in static byte array.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        /// <summary>
        /// The reference protocol meta providers. 
        /// </summary>
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// The reference protocol meta providers in static array.
        /// </summary>
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Serializes object of type `CurrencyIncreasedEvent`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyIncreasedEvent` message.
        /// \param message[in] The `CurrencyIncreasedEvent` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyIncreasedEvent` message.
        public static byte[] Serialize_Static(CurrencyIncreasedEvent message) {
            // A null message is rejected before the writer is created.
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // The base here is CurrencyEvent, nested under tag 127, and it nests Event under its
            // own tag 127 in turn, giving two levels. Nesting keeps ValueIncreased on tag 1 apart
            // from CurrencyType, which also uses tag 1.
            writer.WriteBytes(127, Brivabex.Protocol.Utils.CurrencyEvent_Serializer.Serialize_Static(message));
            // This is written even when zero, because the reader requires tag 1.
            writer.WriteUInt32(1, message.ValueIncreased, ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes object of type `CurrencyIncreasedEvent` in object type.
        /// </summary>
        /// <param name="message">The `CurrencyIncreasedEvent` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyIncreasedEvent` message in object type.
        /// \param message[in] The `CurrencyIncreasedEvent` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyIncreasedEvent` message.
        public static byte[] SerializeObject_Static(object message) {
            // A wrong type throws InvalidCastException. A null goes on to Serialize_Static and
            // throws ArgumentNullException.
            var serializer = Instance;
            return serializer.Serialize((CurrencyIncreasedEvent)message);
        }

        /// <summary>
        /// Serializes object of type `CurrencyIncreasedEvent`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyIncreasedEvent` message.
        /// \param message[in] The `CurrencyIncreasedEvent` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyIncreasedEvent` message.
        public byte[] Serialize(CurrencyIncreasedEvent message) {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Serializes object of type `CurrencyIncreasedEvent` in object type.
        /// </summary>
        /// <param name="message">The `CurrencyIncreasedEvent` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyIncreasedEvent` message in object type.
        /// \param message[in] The `CurrencyIncreasedEvent` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyIncreasedEvent` message.
        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((CurrencyIncreasedEvent)message);
        }

       /// <summary>
       /// Deserializes fields of object of type `CurrencyIncreasedEvent` from the reader.
       /// </summary>
       /// <param name="message">The `CurrencyIncreasedEvent` message object to be filled from the reader.</param>
       /// <param name="reader">The reader that will be read from.</param>
        /// \brief Deserialize the fields of the message of type `CurrencyIncreasedEvent`.
        /// \param message[in/out] `CurrencyIncreasedEvent` message object to be filled from the reader.
        /// \param reader[in] The reader that will be read from.
        public static void DeserializeFields_Static(CurrencyIncreasedEvent message, ProtoReader reader) {
            // Zero is a valid increase, so a flag is what tells "sent as zero" apart from "not
            // sent".
            bool isValueIncreasedAssigned = false;
            // Tags may come in any order. A repeated tag 1 keeps its last value, and tags without
            // a case are skipped.
            foreach (var fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        message.ValueIncreased = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        isValueIncreasedAssigned = true;
                        break;
                    }
                    case 127: {
                        var bufferRef = fieldReader.ToBytesRef();
                        // A zero-length base block is skipped, so CurrencyEvent's required-field
                        // checks do not run for it.
                        if (bufferRef.Length > 0) {
                            var subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            // A base block that is present but incomplete throws here, because
                            // CurrencyEvent's field reader enforces its own three required fields.
                            Brivabex.Protocol.Utils.CurrencyEvent_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        break;
                    }
                }
            }
            // Only ValueIncreased is checked at this level. If tag 127 is absent altogether,
            // CurrencyType and both values stay at their defaults without an error.
            if (!isValueIncreasedAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(CurrencyIncreasedEvent), 1, "ValueIncreased");
            }
        }

       /// <summary>
       /// Deserializes object of type `CurrencyIncreasedEvent` from buffer.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `CurrencyIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyIncreasedEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyIncreasedEvent` message.
        public static CurrencyIncreasedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty or null input has no tag 1, so it is reported as a missing ValueIncreased
            // rather than as a range error.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(CurrencyIncreasedEvent), 1, "ValueIncreased");
            }
            // The length is non-zero here, so start must index an existing byte of the buffer.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            // For example, with a 10-byte buffer and start 4, length may be at most 6.
            if (length < 0 || start + length > buffer.Length) {
                throw new ArgumentOutOfRangeException("length");
            }
            // A fresh instance is created per call and then filled by both this reader and the
            // base readers.
            var message = new CurrencyIncreasedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

       /// <summary>
       /// Deserializes object of type `CurrencyIncreasedEvent` from buffer to an object.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `CurrencyIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyIncreasedEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyIncreasedEvent` message object in `Object` type.
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            var serializer = Instance;
            return serializer.Deserialize(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyIncreasedEvent` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `CurrencyIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyIncreasedEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyIncreasedEvent` message.
        public CurrencyIncreasedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyIncreasedEvent` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `CurrencyIncreasedEvent` message.</returns>
        /// \brief Deserialize the message of type `CurrencyIncreasedEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `CurrencyIncreasedEvent` message.
        public CurrencyIncreasedEvent Deserialize(byte[] buffer) {
            // A null buffer is forwarded as (null, 0, 0) so it fails the same way as an empty one.
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyIncreasedEvent` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `CurrencyIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyIncreasedEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyIncreasedEvent` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyIncreasedEvent` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `CurrencyIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyIncreasedEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `CurrencyIncreasedEvent` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer) {
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }
    }
}
