/*
 * Converts TreasureTemplate messages to and from ProtoSharp byte buffers. The base ItemTemplate
 * fields travel as a nested payload under tag 127, each ItemFallLists string as its own tag 1
 * field, and the required OpenMinutes value under tag 2. On read, DeserializeFields_Static
 * collects tag 1 strings into a temporary list and assigns that list as an array once the loop
 * ends. It also routes the tag 127 bytes through ItemTemplate_Serializer into the same message
 * object. Deserialize_Static validates the slice bounds and returns a new message filled this way.
 */
#pragma warning disable 1591, 1573, 0612

namespace Brivabex.Protocol.Users
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ProtoSharp;
    using ProtoSharp.Inspection;

    public class TreasureTemplate_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.TreasureTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Fixed identifier returned by MetaId; no metadata bytes or referenced providers are
        /// supplied, so both of those properties return null.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("582814d9-faa0-35e3-b0db-bd3c616bd50f");
        public System.Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static readonly TreasureTemplate_Serializer Instance = new TreasureTemplate_Serializer();

        public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.TreasureTemplate message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter _writer = new ProtoWriter();

            // The base-type fields are serialized by ItemTemplate_Serializer and embedded as a
            // single length-delimited field under tag 127.
            _writer.@WriteBytes(127, ItemTemplate_Serializer.Serialize_Static(message));
            // A null ItemFallLists writes nothing, and so does an empty one, so after a round trip
            // either one comes back as an empty array.
            if (message.ItemFallLists != null)
            {
                foreach (string _item_ItemFallLists in message.ItemFallLists)
                {
                    // Each element becomes a separate tag 1 field, written in list order; the
                    // reader rebuilds the list in the same order.
                    _writer.@WriteString(1, _item_ItemFallLists, (ProtoSharp.ProtoFieldEncoding)(4));
                }
            }

            // OpenMinutes is a value type and is always written, even when it is zero.
            _writer.@WriteUInt32(2, message.OpenMinutes, (ProtoSharp.ProtoFieldEncoding)(1));
            return _writer.@ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.TreasureTemplate)message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Users.TreasureTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.TreasureTemplate)message);
        }

        public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.TreasureTemplate message, ProtoReader reader)
        {
            // Repeated tag 1 values are buffered here because the final array length is unknown
            // until every field has been read.
            ICollection<System.String> _collection_ItemFallLists = new List<System.String>();
            bool _has_OpenMinutes = false;
            foreach (ProtoFieldReader _fieldReader in reader)
            {
                switch (_fieldReader.@Tag)
                {
                    case 1:
                    {
                        _collection_ItemFallLists.Add(_fieldReader.@ToString((ProtoSharp.ProtoFieldEncoding)(4)));
                        break;
                    }
                    case 2:
                    {
                        // A repeated tag 2 overwrites the earlier value, so the last one wins;
                        // tags not handled by the switch are ignored.
                        message.@OpenMinutes = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_OpenMinutes = true;
                        break;
                    }
                    case 127:
                    {
                        ProtoBufferRef _sub_ref_ = _fieldReader.@ToBytesRef();
                        // A zero-length base payload is skipped, leaving the base fields as
                        // constructed.
                        if (_sub_ref_.@Length > 0)
                        {
                            ProtoReader _sub_reader = new ProtoReader(_sub_ref_.@Buffer, _sub_ref_.@Start, _sub_ref_.@Length);
                            Brivabex.Protocol.Users.ItemTemplate_Serializer.DeserializeFields_Static(message, _sub_reader);
                        }

                        break;
                    }
                }
            }

            // ItemFallLists is assigned before the required check, so a caller-supplied message
            // keeps the collected strings even when the check below throws.
            message.@ItemFallLists = _collection_ItemFallLists.ToArray();
            if (!_has_OpenMinutes)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.TreasureTemplate), 2, "OpenMinutes");
            }
        }

        public static global::Brivabex.Protocol.Users.TreasureTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as a missing OpenMinutes field, tag 2,
            // rather than as an argument error.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.TreasureTemplate), 2, "OpenMinutes");
            }
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // The slice must fit in the buffer: on an 8-byte buffer, start 2 with length 6 passes,
            // but length 7 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            Brivabex.Protocol.Users.TreasureTemplate _message = new Brivabex.Protocol.Users.TreasureTemplate();
            ProtoReader _reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(_message, _reader);

            return _message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.TreasureTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.TreasureTemplate Deserialize(byte[] buffer)
        {
            // A null buffer is forwarded with length 0, so it hits the missing-field exception
            // instead of failing on buffer.Length.
            if (buffer == null)
            {
                return Deserialize_Static(buffer, 0, 0);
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
                return Deserialize_Static(buffer, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
