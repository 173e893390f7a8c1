using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// ProtoSharp generated serializer of type `CurrencyEvent`.
    /// </summary>
    /// \brief `__Cm.Protocol.Utils.CurrencyEvent__ { Brivabex.Protocol.CurrencyType CurrencyType/* [T:1];1 */; uint ValueBeforeChanged/* [T:2];2 */; uint ValueAfterChanged/* [T:3];3 */; }`<para/>
    public class CurrencyEvent_Serializer : IProtoSerializer<CurrencyEvent>, IProtoSerializer, IProtoMetaProvider {
        /// <summary>
        /// Singleton instance of the serializer.
        /// </summary>
        public static readonly CurrencyEvent_Serializer Instance = new CurrencyEvent_Serializer();

        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in Guid type.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in static Guid type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("333e3596-3b3d-3a15-9041-472c2ef571c6");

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
        /// Serializes object of type `CurrencyEvent`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyEvent` message.
        /// \param message[in] The `CurrencyEvent` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyEvent` message.
        public static byte[] Serialize_Static(CurrencyEvent message) {
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            // The writer keeps fields in call order. The reader matches by tag, so decoding does
            // not depend on this order.
            var writer = new ProtoWriter();
            // Base Event fields are nested as one bytes field under tag 127 instead of being
            // written inline. This message reuses tags 1 to 3 for its own fields, so inline base
            // fields could collide with them. Case 127 in the reader undoes this.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // The enum is widened to int for the wire and cast back on read. Any int round-trips
            // this way, even one that names no defined CurrencyType member.
            writer.WriteInt32(1, (int)message.CurrencyType, ProtoFieldEncoding.VarInt);
            // Both values are written even when zero, because the reader treats a missing tag 2 or
            // 3 as an error.
            writer.WriteUInt32(2, message.ValueBeforeChanged, ProtoFieldEncoding.VarInt);
            writer.WriteUInt32(3, message.ValueAfterChanged, ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes object of type `CurrencyEvent` in object type.
        /// </summary>
        /// <param name="message">The `CurrencyEvent` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyEvent` message in object type.
        /// \param message[in] The `CurrencyEvent` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyEvent` message.
        public static byte[] SerializeObject_Static(object message) {
            // A message of another type fails this cast with InvalidCastException. A null passes
            // the cast and is then rejected by Serialize_Static.
            var serializer = Instance;
            return serializer.Serialize((CurrencyEvent)message);
        }

        /// <summary>
        /// Serializes object of type `CurrencyEvent`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyEvent` message.
        /// \param message[in] The `CurrencyEvent` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyEvent` message.
        public byte[] Serialize(CurrencyEvent message) {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Serializes object of type `CurrencyEvent` in object type.
        /// </summary>
        /// <param name="message">The `CurrencyEvent` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `CurrencyEvent` message in object type.
        /// \param message[in] The `CurrencyEvent` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `CurrencyEvent` message.
        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((CurrencyEvent)message);
        }

       /// <summary>
       /// Deserializes fields of object of type `CurrencyEvent` from the reader.
       /// </summary>
       /// <param name="message">The `CurrencyEvent` message object to be filled from the reader.</param>
       /// <param name="reader">The reader that will be read from.</param>
        /// \brief Deserialize the fields of the message of type `CurrencyEvent`.
        /// \param message[in/out] `CurrencyEvent` message object to be filled from the reader.
        /// \param reader[in] The reader that will be read from.
        public static void DeserializeFields_Static(CurrencyEvent message, ProtoReader reader) {
            // Each required field gets its own flag, because a uint or enum left at zero looks the
            // same as a field that was never sent.
            bool isCurrencyTypeAssigned = false;
            bool isValueBeforeChangedAssigned = false;
            bool isValueAfterChangedAssigned = false;
            // Fields may arrive in any order. A repeated tag overwrites the earlier value, and
            // tags not listed below are skipped without error.
            foreach (var fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 1: {
                        message.CurrencyType = (Brivabex.Protocol.CurrencyType)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);
                        isCurrencyTypeAssigned = true;
                        break;
                    }
                    case 2: {
                        message.ValueBeforeChanged = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        isValueBeforeChangedAssigned = true;
                        break;
                    }
                    case 3: {
                        message.ValueAfterChanged = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        isValueAfterChangedAssigned = true;
                        break;
                    }
                    case 127: {
                        var bufferRef = fieldReader.ToBytesRef();
                        // A zero-length base block is skipped. The base fields then keep their
                        // constructor defaults.
                        if (bufferRef.Length > 0) {
                            var subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            // The base reader fills this same object, so one instance ends up
                            // holding both base and derived fields.
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        break;
                    }
                }
            }
            // The checks run only after the whole buffer is read, so a field that arrives late
            // still counts. Only the first missing field in tag order is reported.
            if (!isCurrencyTypeAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(CurrencyEvent), 1, "CurrencyType");
            }
            if (!isValueBeforeChangedAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(CurrencyEvent), 2, "ValueBeforeChanged");
            }
            if (!isValueAfterChangedAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(CurrencyEvent), 3, "ValueAfterChanged");
            }
        }

       /// <summary>
       /// Deserializes object of type `CurrencyEvent` from buffer.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `CurrencyEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyEvent` message.
        public static CurrencyEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input cannot hold the required fields, so it is reported as CurrencyType
            // missing rather than as a range error. This also covers a null buffer, which the
            // one-argument overloads pass on as (null, 0, 0).
            if (buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(CurrencyEvent), 1, "CurrencyType");
            }
            // Reached only with a non-empty buffer and a non-zero length, so start must index
            // inside the array.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            // For example, with a 10-byte buffer and start 4, length may be at most 6.
            if (length < 0 || start + length > buffer.Length) {
                throw new ArgumentOutOfRangeException("length");
            }
            // A fresh instance is built for every call, so decodes share no state.
            var message = new CurrencyEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

       /// <summary>
       /// Deserializes object of type `CurrencyEvent` from buffer to an object.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `CurrencyEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyEvent` message object in `Object` type.
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            var serializer = Instance;
            return serializer.Deserialize(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyEvent` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `CurrencyEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyEvent` message.
        public CurrencyEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyEvent` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `CurrencyEvent` message.</returns>
        /// \brief Deserialize the message of type `CurrencyEvent`.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `CurrencyEvent` message.
        public CurrencyEvent Deserialize(byte[] buffer) {
            // A null buffer goes through the three-argument path so that it fails the same way as
            // an empty one.
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyEvent` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `CurrencyEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `CurrencyEvent` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `CurrencyEvent` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `CurrencyEvent` message object.</returns>
        /// \brief Deserialize the message of type `CurrencyEvent` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `CurrencyEvent` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer) {
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }
    }
}
