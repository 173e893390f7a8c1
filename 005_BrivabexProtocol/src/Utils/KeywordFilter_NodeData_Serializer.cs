using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// ProtoSharp generated serializer of type `KeywordFilter.NodeData`.
    /// </summary>
    /// \brief `__Cm.Protocol.KeywordFilter.NodeData__ { uint Id/* [T:1];1 */; bool End/* [T:2];2 */; array[Brivabex.Protocol.KeywordFilter.NodeData.Pair] Children/* [E:-1];3 */; }`<para/>
    public class KeywordFilter_NodeData_Serializer : IProtoSerializer<KeywordFilter.NodeData>, IProtoSerializer, IProtoMetaProvider {
        /// <summary>
        /// Singleton instance of the serializer.
        /// </summary>
        public static readonly KeywordFilter_NodeData_Serializer Instance = new KeywordFilter_NodeData_Serializer();

        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in Guid type.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in static Guid type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("52203df0-dac6-352b-b8e0-26211157b08c");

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
        /// Serializes object of type `KeywordFilter.NodeData`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `KeywordFilter.NodeData` message.
        /// \param message[in] The `KeywordFilter.NodeData` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `KeywordFilter.NodeData` message.
        public static byte[] Serialize_Static(KeywordFilter.NodeData message) {
            // Null is rejected before the writer is created, so nothing partial is ever returned.
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // Id and End are always written, even as 0 and false, since the reader requires both.
            writer.WriteUInt32(1, message.Id, ProtoFieldEncoding.VarInt);
            writer.WriteBool(2, message.End);
            // A null Children array writes no tag 3 entries. It reads back as an empty array, not
            // as null, so null and empty do not round-trip as different values.
            if (message.Children != null) {
                foreach (var message_Children in message.Children) {
                    // A single null element aborts the whole call with ProtoNullValueException.
                    // The bytes written so far are discarded.
                    if (message_Children == null) {
                        throw new ProtoNullValueException();
                    }
                    // Each child becomes its own tag 3 entry, and the reader appends them in the
                    // order they appear.
                    writer.WriteBytes(3, KeywordFilter_NodeData_Pair_Serializer.Serialize_Static(message_Children));
                }
            }
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes object of type `KeywordFilter.NodeData` in object type.
        /// </summary>
        /// <param name="message">The `KeywordFilter.NodeData` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `KeywordFilter.NodeData` message in object type.
        /// \param message[in] The `KeywordFilter.NodeData` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `KeywordFilter.NodeData` message.
        public static byte[] SerializeObject_Static(object message) {
            var serializer = Instance;
            return serializer.Serialize((KeywordFilter.NodeData)message);
        }

        /// <summary>
        /// Serializes object of type `KeywordFilter.NodeData`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `KeywordFilter.NodeData` message.
        /// \param message[in] The `KeywordFilter.NodeData` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `KeywordFilter.NodeData` message.
        public byte[] Serialize(KeywordFilter.NodeData message) {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Serializes object of type `KeywordFilter.NodeData` in object type.
        /// </summary>
        /// <param name="message">The `KeywordFilter.NodeData` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `KeywordFilter.NodeData` message in object type.
        /// \param message[in] The `KeywordFilter.NodeData` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `KeywordFilter.NodeData` message.
        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((KeywordFilter.NodeData)message);
        }

       /// <summary>
       /// Deserializes fields of object of type `KeywordFilter.NodeData` from the reader.
       /// </summary>
       /// <param name="message">The `KeywordFilter.NodeData` message object to be filled from the reader.</param>
       /// <param name="reader">The reader that will be read from.</param>
        /// \brief Deserialize the fields of the message of type `KeywordFilter.NodeData`.
        /// \param message[in/out] `KeywordFilter.NodeData` message object to be filled from the reader.
        /// \param reader[in] The reader that will be read from.
        public static void DeserializeFields_Static(KeywordFilter.NodeData message, ProtoReader reader) {
            // Id and End are tracked by flag because 0 and false are valid values and cannot mean
            // "not sent".
            bool isIdAssigned = false;
            bool isEndAssigned = false;
            // Children are gathered in a list because their count is known only after the last
            // entry has been read.
            var message_Children__enumerable = (ICollection<KeywordFilter.NodeData.Pair>)new List<KeywordFilter.NodeData.Pair>();
            foreach (var fieldReader in reader) {
                // Tags without a case are skipped. A repeated tag 1 or 2 keeps its last value.
                switch (fieldReader.Tag) {
                    case 1: {
                        message.Id = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);
                        isIdAssigned = true;
                        break;
                    }
                    case 2: {
                        message.End = fieldReader.ToBool();
                        isEndAssigned = true;
                        break;
                    }
                    case 3: {
                        var bufferRef = fieldReader.ToBytesRef();
                        // Each entry is decoded on its own by the Pair serializer, and any
                        // exception it throws ends this decode.
                        message_Children__enumerable.Add(KeywordFilter_NodeData_Pair_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }
                }
            }
            // The required checks come before Children is assigned. If they throw, the message's
            // Children field is left as it was.
            if (!isIdAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(KeywordFilter.NodeData), 1, "Id");
            }
            if (!isEndAssigned) {
                throw new ProtoMissingRequiredFieldException(typeof(KeywordFilter.NodeData), 2, "End");
            }
            // The result is always a non-null array, even when there are no children, and each
            // decode gets a new array.
            message.Children = message_Children__enumerable.ToArray();
        }

       /// <summary>
       /// Deserializes object of type `KeywordFilter.NodeData` from buffer.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `KeywordFilter.NodeData` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.NodeData`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `KeywordFilter.NodeData` message.
        public static KeywordFilter.NodeData Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input cannot contain the required Id, so it is reported as that missing field.
            // This is also why a zero-length node entry inside a Data message fails.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(KeywordFilter.NodeData), 1, "Id");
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
            // A new node is built for every call, so decoded nodes never share state.
            var message = new KeywordFilter.NodeData();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

       /// <summary>
       /// Deserializes object of type `KeywordFilter.NodeData` from buffer to an object.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `KeywordFilter.NodeData` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.NodeData` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `KeywordFilter.NodeData` message object in `Object` type.
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            var serializer = Instance;
            return serializer.Deserialize(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `KeywordFilter.NodeData` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `KeywordFilter.NodeData` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.NodeData`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `KeywordFilter.NodeData` message.
        public KeywordFilter.NodeData Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `KeywordFilter.NodeData` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `KeywordFilter.NodeData` message.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.NodeData`.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `KeywordFilter.NodeData` message.
        public KeywordFilter.NodeData Deserialize(byte[] buffer) {
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }

        /// <summary>
        /// Deserializes object of type `KeywordFilter.NodeData` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `KeywordFilter.NodeData` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.NodeData` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `KeywordFilter.NodeData` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `KeywordFilter.NodeData` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `KeywordFilter.NodeData` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.NodeData` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `KeywordFilter.NodeData` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer) {
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }
    }
}
