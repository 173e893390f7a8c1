/*
 * Converts three contact-view messages to and from ProtoSharp's tag-numbered binary format, with
 * one serializer class per message type. In each class, the instance, interface and object-typed
 * entry points all lead to a pair of static methods. Serialize_Static fills a ProtoWriter field by
 * field. Deserialize_Static checks the buffer range, creates an empty message and lets
 * DeserializeFields_Static fill it. UpdateContactView carries its UpdateMaterializedView part as a
 * nested byte block under tag 127, which is decoded back into the same object. The two
 * acknowledgement messages hold repeated tag 3 entries, each handled by a per-element serializer,
 * and required fields are tracked with local flags that are checked only after the whole buffer
 * has been read.
 */
using ProtoSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.EventSourcing;
using _alias0_ = Brivabex.Protocol.EventSourcing;
using Inspection = ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for UpdateContactView, whose own field is the required Reverse flag at tag 1; the
    /// inherited UpdateMaterializedView fields travel inside tag 127.
    /// </summary>
    public class UpdateContactView_Serializer : IProtoSerializer<UpdateContactView>, IProtoSerializer, Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need the interface. The class has no per-instance
        /// fields and every member forwards to the static methods, so one object serves every use.
        /// </summary>
        public static readonly UpdateContactView_Serializer Instance = new UpdateContactView_Serializer();
        /// <summary>
        /// Fixed identifier returned through IProtoMetaProvider.MetaId; each serializer class in
        /// this document has its own value.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid(0xc0730827,0x5ef3,0x3c85,0x9c,0xc7,0x21,0x15,0x1b,0x45,0x7f,0x62);
        /// <summary>
        /// No metadata bytes or referenced providers are supplied, so both inspection properties
        /// below return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public static readonly Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId => MetaId_Static;
        public byte[] MetaData => MetaData_Static;
        public Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;
        /// <summary>
        /// Writes the inherited UpdateMaterializedView part first, as one length-delimited block
        /// under tag 127 built by that type's serializer from this same object, and then Reverse
        /// under tag 1. A null message is rejected before any writer is created.
        /// </summary>
        public static byte[] Serialize_Static(UpdateContactView message)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            var writer = new ProtoWriter();
            writer.WriteBytes(127, _alias0_.UpdateMaterializedView_Serializer.Serialize_Static(message));
            writer.WriteBool(1, message.Reverse);
            return writer.ToBytesBuffer();
        }
        /// <summary>
        /// Object-typed entry point: a message of another type fails the cast with
        /// InvalidCastException, and a null reaches Serialize_Static and throws
        /// ArgumentNullException there.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((UpdateContactView)message);
        }
        public byte[] Serialize(UpdateContactView message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((UpdateContactView)message);
        }
        /// <summary>
        /// Fills an existing message from the reader. Fields may arrive in any order, and tags
        /// other than 1 and 127 fall through the switch unread. If a tag repeats, the later value
        /// overwrites the earlier one.
        /// </summary>
        public static void DeserializeFields_Static(UpdateContactView message, ProtoReader reader)
        {
            // Records that tag 1 was present; false is a valid Reverse value, so presence cannot
            // be read from the property itself.
            var __F1 = false;
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.Reverse = field.ToBool();
                        __F1 = true;
                        break;
                    case 127:
                        var _ref127 = field.ToBytesRef();
                        // An empty base block is skipped and leaves the base fields at their
                        // defaults. Otherwise a sub-reader limited to that slice lets the base
                        // serializer write its fields into this same object.
                        if (_ref127.Length > 0)
                        {
                            var _r127 = new ProtoReader(_ref127.Buffer, _ref127.Start, _ref127.Length);
                            _alias0_.UpdateMaterializedView_Serializer.DeserializeFields_Static(message, _r127);
                        }
                        break;
                }
            }
            // Checked only after the loop, because tag 1 may come after tag 127 or any other
            // field.
            if (!__F1)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UpdateContactView), 1, "Reverse");
            }
        }
        /// <summary>
        /// Null, empty or zero-length input is reported as a missing Reverse field, since such
        /// input cannot contain the required tag 1. The range checks then require start to lie
        /// inside the buffer and start + length not to pass its end: with a 10-byte buffer, start 8
        /// and length 2 pass, while length 3 throws for length.
        /// </summary>
        public static UpdateContactView Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(UpdateContactView), 1, "Reverse");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException(nameof(start));
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException(nameof(length));
            var message = new UpdateContactView();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public UpdateContactView Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// Decodes a whole array. A null array is passed on as (null, 0, 0), so it ends in the same
        /// missing-field exception rather than an ArgumentNullException.
        /// </summary>
        public UpdateContactView Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// The explicit IProtoSerializer members return the same result typed as object, for
        /// callers that hold only the non-generic interface.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Serializer for QueryContactViewsAck, which has no base block. R (tag 1) and SelfUserId (tag
    /// 2) are required, and Contacts is a repeated nested field at tag 3.
    /// </summary>
    public class QueryContactViewsAck_Serializer : IProtoSerializer<QueryContactViewsAck>, IProtoSerializer, Inspection.IProtoMetaProvider
    {
        public static readonly QueryContactViewsAck_Serializer Instance = new QueryContactViewsAck_Serializer();
        public static readonly Guid MetaId_Static = new Guid(0x744c077b,0xf528,0x33d7,0x93,0x60,0x1d,0x32,0x60,0x5b,0x7f,0xa0);
        public static readonly byte[] MetaData_Static = null;
        public static readonly Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId => MetaId_Static;
        public byte[] MetaData => MetaData_Static;
        public Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;
        /// <summary>
        /// R is written as the int value of its enum and SelfUserId as an unsigned 64-bit value,
        /// both using the library's plain integer encodings.
        /// </summary>
        public static byte[] Serialize_Static(QueryContactViewsAck message)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            var writer = new ProtoWriter();
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.AsInt);
            writer.WriteUInt64(2, message.SelfUserId, ProtoFieldEncoding.AsUInt);
            // A null Contacts array writes no tag 3 at all, and it reads back as an empty array
            // rather than null. An array of two contacts produces two separate tag 3 entries, in
            // array order.
            if (message.Contacts != null)
            {
            foreach (var elm in message.Contacts)
                {
                    // A null element has no encoding as a nested block, so the whole call fails
                    // rather than skipping that element.
                    if (elm == null) throw new ProtoNullValueException();
                    writer.WriteBytes(3, ContactProps_Serializer.Serialize_Static(elm));
                }
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((QueryContactViewsAck)message);
        }
        public byte[] Serialize(QueryContactViewsAck message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((QueryContactViewsAck)message);
        }
        public static void DeserializeFields_Static(QueryContactViewsAck message, ProtoReader reader)
        {
            var __F1 = false;
            var __F2 = false;
            // Tag 3 entries are collected here in buffer order and become the Contacts array only
            // once both required checks pass.
            var __F3_ = new List<ContactProps>();
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        // Casting the int to the Result enum performs no range check, so a number
                        // with no named member is kept as it is.
                        message.R = (QueryContactViewsAck.Result)field.ToInt32(ProtoFieldEncoding.AsInt);
                        __F1 = true;
                        break;
                    case 2:
                        message.SelfUserId = field.ToUInt64(ProtoFieldEncoding.AsUInt);
                        __F2 = true;
                        break;
                    case 3:
                        var _ref3 = field.ToBytesRef();
                        // Each tag 3 entry is one contact; its slice of the buffer is handed to
                        // ContactProps_Serializer with its own start and length.
                        __F3_.Add(ContactProps_Serializer.Deserialize_Static(_ref3.Buffer, _ref3.Start, _ref3.Length));
                        break;
                }
            }
            // The flags are checked in tag order, so a message that lacks both fields reports R.
            if (!__F1)
            {
                throw new ProtoMissingRequiredFieldException(typeof(QueryContactViewsAck), 1, "R");
            }
            if (!__F2)
            {
                throw new ProtoMissingRequiredFieldException(typeof(QueryContactViewsAck), 2, "SelfUserId");
            }
            message.Contacts = __F3_.ToArray();
        }
        public static QueryContactViewsAck Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Applies the same input checks as UpdateContactView_Serializer; empty input is
            // reported as missing R, the first required field.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(QueryContactViewsAck), 1, "R");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException(nameof(start));
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException(nameof(length));
            var message = new QueryContactViewsAck();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public QueryContactViewsAck Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        /// <summary>
        /// As in UpdateContactView_Serializer, a null array goes on as (null, 0, 0) and ends in the
        /// missing-R exception.
        /// </summary>
        public QueryContactViewsAck Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Serializer for QueryReverseContactViewsAck that mirrors QueryContactViewsAck_Serializer: it
    /// uses the same tags and required fields, but tag 3 entries are ReverseContactProps handled by
    /// ReverseContactProps_Serializer.
    /// </summary>
    public class QueryReverseContactViewsAck_Serializer : IProtoSerializer<QueryReverseContactViewsAck>, IProtoSerializer, Inspection.IProtoMetaProvider
    {
        public static readonly QueryReverseContactViewsAck_Serializer Instance = new QueryReverseContactViewsAck_Serializer();
        public static readonly Guid MetaId_Static = new Guid(0x00e6e826,0xb1b3,0x3066,0xaf,0xe8,0xb9,0xc3,0x9f,0xad,0x18,0x79);
        public static readonly byte[] MetaData_Static = null;
        public static readonly Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId => MetaId_Static;
        public byte[] MetaData => MetaData_Static;
        public Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;
        public static byte[] Serialize_Static(QueryReverseContactViewsAck message)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            var writer = new ProtoWriter();
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.AsInt);
            writer.WriteUInt64(2, message.SelfUserId, ProtoFieldEncoding.AsUInt);
            // As with QueryContactViewsAck, a null Contacts array writes nothing and reads back as
            // an empty array, and null elements abort serialization.
            if (message.Contacts != null)
            {
            foreach (var elm in message.Contacts)
                {
                    if (elm == null) throw new ProtoNullValueException();
                    writer.WriteBytes(3, ReverseContactProps_Serializer.Serialize_Static(elm));
                }
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((QueryReverseContactViewsAck)message);
        }
        public byte[] Serialize(QueryReverseContactViewsAck message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((QueryReverseContactViewsAck)message);
        }
        public static void DeserializeFields_Static(QueryReverseContactViewsAck message, ProtoReader reader)
        {
            var __F1 = false;
            var __F2 = false;
            // Reverse contacts accumulate in buffer order and are stored only after R and
            // SelfUserId have been confirmed present.
            var __F3_ = new List<ReverseContactProps>();
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.R = (QueryReverseContactViewsAck.Result)field.ToInt32(ProtoFieldEncoding.AsInt);
                        __F1 = true;
                        break;
                    case 2:
                        message.SelfUserId = field.ToUInt64(ProtoFieldEncoding.AsUInt);
                        __F2 = true;
                        break;
                    case 3:
                        var _ref3 = field.ToBytesRef();
                        __F3_.Add(ReverseContactProps_Serializer.Deserialize_Static(_ref3.Buffer, _ref3.Start, _ref3.Length));
                        break;
                }
            }
            if (!__F1)
            {
                throw new ProtoMissingRequiredFieldException(typeof(QueryReverseContactViewsAck), 1, "R");
            }
            if (!__F2)
            {
                throw new ProtoMissingRequiredFieldException(typeof(QueryReverseContactViewsAck), 2, "SelfUserId");
            }
            message.Contacts = __F3_.ToArray();
        }
        public static QueryReverseContactViewsAck Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input is reported as missing R; the range rules match the other
            // serializers here.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(QueryReverseContactViewsAck), 1, "R");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException(nameof(start));
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException(nameof(length));
            var message = new QueryReverseContactViewsAck();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public QueryReverseContactViewsAck Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public QueryReverseContactViewsAck Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
