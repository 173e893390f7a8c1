/*
 * Converts NonConsumableItemTemplate messages to and from ProtoSharp byte buffers.
 * Serialize_Static nests the bytes that ItemTemplate_Serializer produces for the same object under
 * tag 127, then writes the required Type enum as an int under tag 1. Deserialize_Static checks the
 * buffer bounds, creates an empty message and hands it to DeserializeFields_Static.
 * DeserializeFields_Static fills the fields from each tag and sends the tag 127 bytes back through
 * ItemTemplate_Serializer into that same object. The instance and interface members hold no state
 * and only forward to the static ones.
 */
#pragma warning disable 1591, 1573, 0612

namespace Brivabex.Protocol.Users
{
    using System;
    using ProtoSharp;
    using ProtoSharp.Inspection;

    public class NonConsumableItemTemplate_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.NonConsumableItemTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// MetaId exposes this fixed identifier; MetaData and ReferenceMetaProviders both return
        /// null because no metadata bytes or referenced providers are supplied.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("7cb9b3c5-d77b-3b64-934f-2dcdcd93e1b6");
        public System.Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Shared instance; since the class has no per-instance state, this and any new instance
        /// behave identically.
        /// </summary>
        public static readonly NonConsumableItemTemplate_Serializer Instance = new NonConsumableItemTemplate_Serializer();

        public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.NonConsumableItemTemplate message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter _writer = new ProtoWriter();

            // The message is passed to ItemTemplate_Serializer as its base type, and the result is
            // embedded as one length-delimited field under tag 127, ahead of tag 1; readers do not
            // depend on this order.
            _writer.@WriteBytes(127, ItemTemplate_Serializer.Serialize_Static(message));
            _writer.@WriteInt32(1, (int)(message.Type), (ProtoSharp.ProtoFieldEncoding)(1));
            return _writer.@ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.NonConsumableItemTemplate)message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Users.NonConsumableItemTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.NonConsumableItemTemplate)message);
        }

        public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.NonConsumableItemTemplate message, ProtoReader reader)
        {
            bool _has_Type = false;
            // Tags can arrive in any order. Tags not listed in the switch are skipped, and a
            // repeated tag 1 overwrites the earlier value, so the last one wins.
            foreach (ProtoFieldReader _fieldReader in reader)
            {
                switch (_fieldReader.@Tag)
                {
                    case 1:
                    {
                        // Casting an int to an enum does no range check, so a number with no named
                        // ItemType member is stored as-is.
                        message.@Type = (global::Brivabex.Protocol.Users.NonConsumableItemTemplate.ItemType)(_fieldReader.@ToInt32((ProtoSharp.ProtoFieldEncoding)(1)));
                        _has_Type = true;
                        break;
                    }
                    case 127:
                    {
                        ProtoBufferRef _sub_ref_ = _fieldReader.@ToBytesRef();
                        // A zero-length tag 127 payload is skipped, leaving the base fields as the
                        // constructor set them.
                        if (_sub_ref_.@Length > 0)
                        {
                            ProtoReader _sub_reader = new ProtoReader(_sub_ref_.@Buffer, _sub_ref_.@Start, _sub_ref_.@Length);
                            Brivabex.Protocol.Users.ItemTemplate_Serializer.DeserializeFields_Static(message, _sub_reader);
                        }

                        break;
                    }
                }
            }

            // The required field is checked only after the whole buffer is read; any fields read
            // before the throw stay set on the caller's message.
            if (!_has_Type)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.NonConsumableItemTemplate), 1, "Type");
            }
        }

        public static global::Brivabex.Protocol.Users.NonConsumableItemTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null buffer, an empty buffer or a zero length is reported as a missing Type field
            // rather than as an argument error.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.NonConsumableItemTemplate), 1, "Type");
            }
            // Start must index an existing byte; for example, start 10 on a 10-byte buffer throws
            // here.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // The slice must end within the buffer: on a 10-byte buffer, start 4 with length 6
            // passes, but length 7 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            Brivabex.Protocol.Users.NonConsumableItemTemplate _message = new Brivabex.Protocol.Users.NonConsumableItemTemplate();
            ProtoReader _reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(_message, _reader);

            return _message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.NonConsumableItemTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.NonConsumableItemTemplate Deserialize(byte[] buffer)
        {
            // A null buffer is forwarded with length 0, so it reaches the missing-Type exception
            // instead of dereferencing buffer.Length.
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
