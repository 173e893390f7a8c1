using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// ProtoSharp generated serializer of type `ExpIncreasedEvent`.
    /// </summary>
    /// \brief `__Cm.Protocol.Utils.ExpIncreasedEvent__ { uint ExpIncreased/* [P:-1];1 */; uint LevelIncreased/* [P:-1];2 */; uint ExpAfterIncreased/* [P:-1];3 */; uint LevelAfterIncreased/* [P:-1];4 */; }`<para/>
    public class ExpIncreasedEvent_Serializer : IProtoSerializer<ExpIncreasedEvent>, IProtoSerializer, IProtoMetaProvider {
        /// <summary>
        /// Singleton instance of the serializer.
        /// </summary>
        public static readonly ExpIncreasedEvent_Serializer Instance = new ExpIncreasedEvent_Serializer();

        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in Guid type.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in static Guid type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("5867752b-c64d-33ca-98ee-d4c6b94e43ad");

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
        /// Serializes object of type `ExpIncreasedEvent`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `ExpIncreasedEvent` message.
        /// \param message[in] The `ExpIncreasedEvent` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `ExpIncreasedEvent` message.
        public static byte[] Serialize_Static(ExpIncreasedEvent message) {
            // Null is rejected before any bytes are produced, so no partial buffer is ever
            // returned.
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            // The reader matches fields by tag, so the order of the writes below is not part of
            // the format.
            var writer = new ProtoWriter();
            // Tag 127 carries the Event base as its own nested message. This keeps the base out of
            // the way of tags 1 to 4, which this type uses for its own fields.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // All four values are written unconditionally, zeros included, because the reader
            // requires every one of them.
            writer.WriteUInt32(1, message.ExpIncreased, ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(2, message.LevelIncreased, ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(3, message.ExpAfterIncreased, ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(4, message.LevelAfterIncreased, ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes object of type `ExpIncreasedEvent` in object type.
        /// </summary>
        /// <param name="message">The `ExpIncreasedEvent` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `ExpIncreasedEvent` message in object type.
        /// \param message[in] The `ExpIncreasedEvent` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `ExpIncreasedEvent` message.
        public static byte[] SerializeObject_Static(object message) {
            // A wrong runtime type throws InvalidCastException here. A null reaches
            // Serialize_Static and throws ArgumentNullException there.
            var serializer = Instance;
            return serializer.Serialize((ExpIncreasedEvent)message);
        }

        /// <summary>
        /// Serializes object of type `ExpIncreasedEvent`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `ExpIncreasedEvent` message.
        /// \param message[in] The `ExpIncreasedEvent` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `ExpIncreasedEvent` message.
        public byte[] Serialize(ExpIncreasedEvent message) {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Serializes object of type `ExpIncreasedEvent` in object type.
        /// </summary>
        /// <param name="message">The `ExpIncreasedEvent` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `ExpIncreasedEvent` message in object type.
        /// \param message[in] The `ExpIncreasedEvent` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `ExpIncreasedEvent` message.
        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((ExpIncreasedEvent)message);
        }

       /// <summary>
       /// Deserializes fields of object of type `ExpIncreasedEvent` from the reader.
       /// </summary>
       /// <param name="message">The `ExpIncreasedEvent` message object to be filled from the reader.</param>
       /// <param name="reader">The reader that will be read from.</param>
        /// \brief Deserialize the fields of the message of type `ExpIncreasedEvent`.
        /// \param message[in/out] `ExpIncreasedEvent` message object to be filled from the reader.
        /// \param reader[in] The reader that will be read from.
        public static void DeserializeFields_Static(ExpIncreasedEvent message, ProtoReader reader) {
            // A flag is needed per field because zero is a legal value and cannot signal absence.
            bool isExpIncreasedAssigned = false;
            bool isLevelIncreasedAssigned = false;
            bool isExpAfterIncreasedAssigned = false;
            bool isLevelAfterIncreasedAssigned = false;
            // Field order is free. A repeated tag keeps its last value, and any tag without a case
            // is skipped.
            foreach (var fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        // All four fields are required on read, even though the schema note marks
                        // them differently from the currency fields.
                        message.ExpIncreased = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        isExpIncreasedAssigned = true;
                        break;
                    }
                    case 2: {
                        message.LevelIncreased = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        isLevelIncreasedAssigned = true;
                        break;
                    }
                    case 3: {
                        message.ExpAfterIncreased = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        isExpAfterIncreasedAssigned = true;
                        break;
                    }
                    case 4: {
                        message.LevelAfterIncreased = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        isLevelAfterIncreasedAssigned = true;
                        break;
                    }
                    case 127: {
                        var bufferRef = fieldReader.ToBytesRef();
                        // An empty base block is not parsed, so the base fields stay at their
                        // defaults.
                        if (bufferRef.Length > 0) {
                            var subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            // The base fields are decoded into this same instance, not into a
                            // separate object.
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        break;
                    }
                }
            }
            // These checks follow the loop so that fields can appear anywhere in the buffer. If
            // several fields are missing, only the lowest tag is reported.
            if (!isExpIncreasedAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(ExpIncreasedEvent), 1, "ExpIncreased");
            }
            if (!isLevelIncreasedAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(ExpIncreasedEvent), 2, "LevelIncreased");
            }
            if (!isExpAfterIncreasedAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(ExpIncreasedEvent), 3, "ExpAfterIncreased");
            }
            if (!isLevelAfterIncreasedAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(ExpIncreasedEvent), 4, "LevelAfterIncreased");
            }
        }

       /// <summary>
       /// Deserializes object of type `ExpIncreasedEvent` from buffer.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `ExpIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `ExpIncreasedEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `ExpIncreasedEvent` message.
        public static ExpIncreasedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // Null, zero-length arrays and a zero length cannot carry the four required fields.
            // They are therefore reported as a missing ExpIncreased, not as an argument error.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(ExpIncreasedEvent), 1, "ExpIncreased");
            }
            // The length is known to be non-zero here, so start has to index an existing byte.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            // For example, with a 10-byte buffer and start 4, the largest allowed length is 6.
            if (length < 0 || start + length > buffer.Length) {
                throw new ArgumentOutOfRangeException("length");
            }
            // Each call builds its own instance, so concurrent decodes do not share a message.
            var message = new ExpIncreasedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

       /// <summary>
       /// Deserializes object of type `ExpIncreasedEvent` from buffer to an object.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `ExpIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `ExpIncreasedEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `ExpIncreasedEvent` message object in `Object` type.
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            var serializer = Instance;
            return serializer.Deserialize(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `ExpIncreasedEvent` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `ExpIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `ExpIncreasedEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `ExpIncreasedEvent` message.
        public ExpIncreasedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `ExpIncreasedEvent` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `ExpIncreasedEvent` message.</returns>
        /// \brief Deserialize the message of type `ExpIncreasedEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `ExpIncreasedEvent` message.
        public ExpIncreasedEvent Deserialize(byte[] buffer) {
            // Null is forwarded as (null, 0, 0) so that it takes the same error path as an empty
            // buffer.
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }

        /// <summary>
        /// Deserializes object of type `ExpIncreasedEvent` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `ExpIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `ExpIncreasedEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `ExpIncreasedEvent` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `ExpIncreasedEvent` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `ExpIncreasedEvent` message object.</returns>
        /// \brief Deserialize the message of type `ExpIncreasedEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `ExpIncreasedEvent` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer) {
            // This is the same null routing as the typed overload, so both interfaces report empty
            // input identically.
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }
    }
}
