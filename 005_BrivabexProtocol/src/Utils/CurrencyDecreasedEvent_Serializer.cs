using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// ProtoSharp generated serializer of type `CurrencyDecreasedEvent`.
    /// </summary>
    /// \brief `__Cm.Protocol.Utils.CurrencyDecreasedEvent__ { uint ValueDecreased/* [T:1];1 */; }`<para/>
    public class CurrencyDecreasedEvent_Serializer : IProtoSerializer<CurrencyDecreasedEvent>, IProtoSerializer, IProtoMetaProvider {
        /// <summary>
        /// Singleton instance of the serializer.
        /// </summary>
        public static readonly CurrencyDecreasedEvent_Serializer Instance = new CurrencyDecreasedEvent_Serializer();

        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in Guid type.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in static Guid type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("52ded784-41c3-3db9-bd44-ff1407dd4374");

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
        /// Serializes object of type `CurrencyDecreasedEvent`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyDecreasedEvent` message.
        /// \param message[in] The `CurrencyDecreasedEvent` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyDecreasedEvent` message.
        public static byte[] Serialize_Static(CurrencyDecreasedEvent message) {
            // Null is rejected before any output exists, so no partial buffer is returned.
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // The CurrencyEvent base, which itself holds the Event base, is nested under tag 127.
            // ValueDecreased can then use tag 1 without clashing with the base's CurrencyType.
            writer.WriteBytes(127, Brivabex.Protocol.Utils.CurrencyEvent_Serializer.Serialize_Static(message));
            // This is always written, zero included, since the reader treats a missing tag 1 as an
            // error.
            writer.WriteUInt32(1, message.ValueDecreased, ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes object of type `CurrencyDecreasedEvent` in object type.
        /// </summary>
        /// <param name="message">The `CurrencyDecreasedEvent` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyDecreasedEvent` message in object type.
        /// \param message[in] The `CurrencyDecreasedEvent` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyDecreasedEvent` message.
        public static byte[] SerializeObject_Static(object message) {
            var serializer = Instance;
            // InvalidCastException follows for a wrong type. A null reaches Serialize_Static and
            // throws ArgumentNullException.
            return serializer.Serialize((CurrencyDecreasedEvent)message);
        }

        /// <summary>
        /// Serializes object of type `CurrencyDecreasedEvent`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyDecreasedEvent` message.
        /// \param message[in] The `CurrencyDecreasedEvent` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyDecreasedEvent` message.
        public byte[] Serialize(CurrencyDecreasedEvent message) {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Serializes object of type `CurrencyDecreasedEvent` in object type.
        /// </summary>
        /// <param name="message">The `CurrencyDecreasedEvent` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyDecreasedEvent` message in object type.
        /// \param message[in] The `CurrencyDecreasedEvent` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyDecreasedEvent` message.
        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((CurrencyDecreasedEvent)message);
        }

       /// <summary>
       /// Deserializes fields of object of type `CurrencyDecreasedEvent` from the reader.
       /// </summary>
       /// <param name="message">The `CurrencyDecreasedEvent` message object to be filled from the reader.</param>
       /// <param name="reader">The reader that will be read from.</param>
        /// \brief Deserialize the fields of the message of type `CurrencyDecreasedEvent`.
        /// \param message[in/out] `CurrencyDecreasedEvent` message object to be filled from the reader.
        /// \param reader[in] The reader that will be read from.
        public static void DeserializeFields_Static(CurrencyDecreasedEvent message, ProtoReader reader) {
            // The flag records whether tag 1 was seen, because a decrease of zero is still a valid
            // value.
            bool isValueDecreasedAssigned = false;
            // Order is free. The last occurrence of a repeated tag wins, and tags without a case
            // are skipped without error.
            foreach (var fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        message.ValueDecreased = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        isValueDecreasedAssigned = true;
                        break;
                    }
                    case 127: {
                        var bufferRef = fieldReader.ToBytesRef();
                        // An empty base block is ignored, which leaves the base fields at their
                        // defaults and bypasses the base's required checks.
                        if (bufferRef.Length > 0) {
                            var subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            // A non-empty base block missing CurrencyType or either value throws
                            // ProtoMissingRequiredFieldException from inside this call.
                            Brivabex.Protocol.Utils.CurrencyEvent_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        break;
                    }
                }
            }
            // Only the field owned by this type is checked here. The base fields are checked only
            // when a non-empty tag 127 block was present.
            if (!isValueDecreasedAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(CurrencyDecreasedEvent), 1, "ValueDecreased");
            }
        }

       /// <summary>
       /// Deserializes object of type `CurrencyDecreasedEvent` from buffer.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `CurrencyDecreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyDecreasedEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyDecreasedEvent` message.
        public static CurrencyDecreasedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input cannot carry ValueDecreased, so it is reported as that missing field. A
            // null buffer passed by the one-argument overloads also lands here.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(CurrencyDecreasedEvent), 1, "ValueDecreased");
            }
            // Reached only with a non-empty buffer and a non-zero length, so start must index an
            // existing byte.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            // For example, with a 10-byte buffer and start 4, length may be at most 6.
            if (length < 0 || start + length > buffer.Length) {
                throw new ArgumentOutOfRangeException("length");
            }
            // A separate instance is created for every decode, so messages never share state.
            var message = new CurrencyDecreasedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

       /// <summary>
       /// Deserializes object of type `CurrencyDecreasedEvent` from buffer to an object.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `CurrencyDecreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyDecreasedEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyDecreasedEvent` message object in `Object` type.
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            var serializer = Instance;
            return serializer.Deserialize(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyDecreasedEvent` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `CurrencyDecreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyDecreasedEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyDecreasedEvent` message.
        public CurrencyDecreasedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyDecreasedEvent` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `CurrencyDecreasedEvent` message.</returns>
        /// \brief Deserialize the message of type `CurrencyDecreasedEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `CurrencyDecreasedEvent` message.
        public CurrencyDecreasedEvent Deserialize(byte[] buffer) {
            // Null is sent down the three-argument path so that it fails like an empty buffer.
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyDecreasedEvent` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `CurrencyDecreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyDecreasedEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyDecreasedEvent` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyDecreasedEvent` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `CurrencyDecreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyDecreasedEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `CurrencyDecreasedEvent` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer) {
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }
    }
}
