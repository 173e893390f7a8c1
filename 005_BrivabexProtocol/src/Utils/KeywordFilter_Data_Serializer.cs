using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// ProtoSharp generated serializer of type `KeywordFilter.Data`.
    /// </summary>
    /// \brief `__Cm.Protocol.KeywordFilter.Data__ { array[Brivabex.Protocol.KeywordFilter.NodeData] Nodes/* [E:-1];1 */; }`<para/>
    public class KeywordFilter_Data_Serializer : IProtoSerializer<KeywordFilter.Data>, IProtoSerializer, IProtoMetaProvider {
        /// <summary>
        /// Singleton instance of the serializer.
        /// </summary>
        public static readonly KeywordFilter_Data_Serializer Instance = new KeywordFilter_Data_Serializer();

        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in Guid type.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// The meta ID of the protocol message this serializer supports
        /// in static Guid type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("f36a5f46-968e-3096-8461-a544c37a6f52");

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
        /// Serializes object of type `KeywordFilter.Data`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `KeywordFilter.Data` message.
        /// \param message[in] The `KeywordFilter.Data` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `KeywordFilter.Data` message.
        public static byte[] Serialize_Static(KeywordFilter.Data message) {
            // A null message is refused before any bytes are written.
            if (message == null) {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // A null Nodes array writes no entries at all. If that leaves the writer empty,
            // decoding the result takes the empty-input path below, so Nodes comes back null.
            if (message.Nodes != null) {
                foreach (var message_Nodes in message.Nodes) {
                    // A single null node aborts the whole write with ProtoNullValueException. No
                    // partial data is returned.
                    if (message_Nodes == null) {
                        throw new ProtoNullValueException();
                    }
                    // Every node is a separate tag 1 entry, and the reader keeps them in the order
                    // written.
                    writer.WriteBytes(1, KeywordFilter_NodeData_Serializer.Serialize_Static(message_Nodes));
                }
            }
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Serializes object of type `KeywordFilter.Data` in object type.
        /// </summary>
        /// <param name="message">The `KeywordFilter.Data` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `KeywordFilter.Data` message in object type.
        /// \param message[in] The `KeywordFilter.Data` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `KeywordFilter.Data` message.
        public static byte[] SerializeObject_Static(object message) {
            var serializer = Instance;
            return serializer.Serialize((KeywordFilter.Data)message);
        }

        /// <summary>
        /// Serializes object of type `KeywordFilter.Data`.
        /// </summary>
        /// <param name="message">The message that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `KeywordFilter.Data` message.
        /// \param message[in] The `KeywordFilter.Data` message that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `KeywordFilter.Data` message.
        public byte[] Serialize(KeywordFilter.Data message) {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Serializes object of type `KeywordFilter.Data` in object type.
        /// </summary>
        /// <param name="message">The `KeywordFilter.Data` message in object that will be serialized.</param>
        /// <returns>Returns the byte array of the serialized message.</returns>
        /// \brief Serializes `KeywordFilter.Data` message in object type.
        /// \param message[in] The `KeywordFilter.Data` message in object that will be serialized.
        /// \return Returns the `Byte[]` of the serialized `KeywordFilter.Data` message.
        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((KeywordFilter.Data)message);
        }

       /// <summary>
       /// Deserializes fields of object of type `KeywordFilter.Data` from the reader.
       /// </summary>
       /// <param name="message">The `KeywordFilter.Data` message object to be filled from the reader.</param>
       /// <param name="reader">The reader that will be read from.</param>
        /// \brief Deserialize the fields of the message of type `KeywordFilter.Data`.
        /// \param message[in/out] `KeywordFilter.Data` message object to be filled from the reader.
        /// \param reader[in] The reader that will be read from.
        public static void DeserializeFields_Static(KeywordFilter.Data message, ProtoReader reader) {
            // A list is used because the number of nodes is known only once the whole buffer has
            // been read.
            var message_Nodes__enumerable = (ICollection<KeywordFilter.NodeData>)new List<KeywordFilter.NodeData>();
            foreach (var fieldReader in reader) {
                // Tags other than 1 are skipped without error.
                switch (fieldReader.Tag) {
                    case 1: {
                        var bufferRef = fieldReader.ToBytesRef();
                        // A failure in any node aborts the whole decode. A zero-length node entry
                        // also fails, because the NodeData deserializer reports empty input as a
                        // missing Id.
                        message_Nodes__enumerable.Add(KeywordFilter_NodeData_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }
                }
            }
            // Nodes is always a non-null array here, even when no tag 1 entries were read.
            message.Nodes = message_Nodes__enumerable.ToArray();
        }

       /// <summary>
       /// Deserializes object of type `KeywordFilter.Data` from buffer.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `KeywordFilter.Data` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.Data`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `KeywordFilter.Data` message.
        public static KeywordFilter.Data Deserialize_Static(byte[] buffer, int start, int length) {
            // Unlike the event messages, Data has no required field, so empty input gives back an
            // empty Data instead of throwing. In that case Nodes stays null, while a non-empty
            // buffer with no nodes yields an empty array.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                return new KeywordFilter.Data();
            }
            // Only reached with a non-empty buffer and a non-zero length, so start must index an
            // existing byte.
            if (start < 0 || start >= buffer.Length) {
                throw new ArgumentOutOfRangeException("start");
            }
            // For example, with a 10-byte buffer and start 4, length may be at most 6.
            if (length < 0 || start + length > buffer.Length) {
                throw new ArgumentOutOfRangeException("length");
            }
            // A new Data object is built for every call, so decodes share no state.
            var message = new KeywordFilter.Data();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

       /// <summary>
       /// Deserializes object of type `KeywordFilter.Data` from buffer to an object.
       /// </summary>
       /// <param name="buffer">The buffer that will be read from.</param>
       /// <param name="start">The start position in the buffer that the reading starts from.</param>
       /// <param name="length">The length in the buffer that will be read.</param>
       /// <returns>Returns the deserialized `KeywordFilter.Data` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.Data` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `KeywordFilter.Data` message object in `Object` type.
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            var serializer = Instance;
            return serializer.Deserialize(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `KeywordFilter.Data` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `KeywordFilter.Data` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.Data`.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `KeywordFilter.Data` message.
        public KeywordFilter.Data Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `KeywordFilter.Data` from buffer.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `KeywordFilter.Data` message.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.Data`.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `KeywordFilter.Data` message.
        public KeywordFilter.Data Deserialize(byte[] buffer) {
            // A null buffer is forwarded as (null, 0, 0), which returns an empty Data rather than
            // throwing.
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }

        /// <summary>
        /// Deserializes object of type `KeywordFilter.Data` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <param name="start">The start position in the buffer that the reading starts from.</param>
        /// <param name="length">The length in the buffer that will be read.</param>
        /// <returns>Returns the deserialized `KeywordFilter.Data` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.Data` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \param start[in] The start position in the buffer that the reading starts from.
        /// \param length[in] The length in the buffer that will be read.
        /// \return Returns the deserialized `KeywordFilter.Data` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Deserializes object of type `KeywordFilter.Data` from buffer to an object.
        /// </summary>
        /// <param name="buffer">The buffer that will be read from.</param>
        /// <returns>Returns the deserialized `KeywordFilter.Data` message object.</returns>
        /// \brief Deserialize the message of type `KeywordFilter.Data` to an object.
        /// \param buffer[in] The buffer that will be read from.
        /// \return Returns the deserialized `KeywordFilter.Data` message object in `Object` type.
        object IProtoSerializer.Deserialize(byte[] buffer) {
            return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
        }
    }
}
