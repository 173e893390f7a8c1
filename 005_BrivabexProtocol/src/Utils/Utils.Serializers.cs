// Serializers for types that existing serializers call by name, written in the style of the
// generated ones.
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Users;
using System.Linq;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Utils
{
    /// <summary>
    /// Serializer for CurrencyPropertyProps. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class CurrencyPropertyProps_Serializer : IProtoSerializer<CurrencyPropertyProps>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need an IProtoSerializer object; every instance member
        /// forwards to the static methods, so both routes give identical results.
        /// </summary>
        public static readonly CurrencyPropertyProps_Serializer Instance = new CurrencyPropertyProps_Serializer();
        /// <summary>
        /// Fixed identifier handed out through MetaId; each serializer class here carries a
        /// different one.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("ec28ff34-5e08-9db6-de8e-738ef2c3e57e");
        /// <summary>
        /// Null, as is ReferenceMetaProviders_Static below, so the MetaData and
        /// ReferenceMetaProviders properties return null to any caller.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(CurrencyPropertyProps message)
        {
            // A null message stops here, before a writer is made. The object-taking overloads cast
            // first, so a null object also ends up here. An object of another type fails at that
            // cast with InvalidCastException.
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // Value is written on every call, zero included, so bytes produced here always carry
            // tag 1 and pass the required-field check in DeserializeFields_Static.
            writer.WriteUInt32(1, message.Value, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((CurrencyPropertyProps)message);
        }

        public byte[] Serialize(CurrencyPropertyProps message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CurrencyPropertyProps)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(CurrencyPropertyProps message, ProtoReader reader)
        {
            bool has_Value = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // A second tag 1 overwrites the first: bytes carrying Value 5 and then
                        // Value 9 yield 9.
                        message.Value = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_Value = true;
                        break;
                    }
                }
            }
            // The check waits until after the loop because tag 1 may sit anywhere among the
            // fields. With no tag 1 the exception names tag 1 and Value, and Deserialize_Static
            // returns no message.
            if (!has_Value) throw new ProtoMissingRequiredFieldException(typeof(CurrencyPropertyProps), 1, "Value");
        }

        public static CurrencyPropertyProps Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(CurrencyPropertyProps), 1, "Value");
            // This runs only after the empty case, so buffer is known to be non-null here. start
            // must index an existing byte: start 10 on a 10-byte buffer throws for start.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The range must end inside the buffer. On a 10-byte buffer, start 8 with length 3
            // reaches 11 and throws for length, while start 8 with length 2 is accepted.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            // A fresh message is made on each call and filled only through
            // DeserializeFields_Static.
            var message = new CurrencyPropertyProps();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CurrencyPropertyProps Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CurrencyPropertyProps Deserialize(byte[] buffer)
        {
            // A null buffer goes on as (null, 0, 0), so it gets the same missing-field exception
            // as an empty buffer instead of failing on buffer.Length.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            // Routed through the typed Deserialize(byte[]) so the null-buffer handling there also
            // applies to callers holding the non-generic interface.
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// Serializer for LevelUpExps. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class LevelUpExps_Serializer : IProtoSerializer<LevelUpExps>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LevelUpExps_Serializer Instance = new LevelUpExps_Serializer();
        public static readonly Guid MetaId_Static = new Guid("b122e279-d009-1a53-42e2-f251b0f60c87");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LevelUpExps message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // A null Exp writes no tag 1 fields at all. Reading those bytes back gives an empty
            // array, so null and empty both return as an empty array.
            if (message.Exp != null)
            {
                foreach (var item in message.Exp)
                {
                    // Each element is its own tag 1 field: Exp {100, 250} with InitialLevel 3
                    // writes tag 1 twice, then tag 2.
                    writer.WriteUInt32(1, item, ProtoFieldEncoding.Varint);
                }
            }
            // InitialLevel is always written, zero included, because the reader requires tag 2.
            writer.WriteUInt32(2, message.InitialLevel, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LevelUpExps)message);
        }

        public byte[] Serialize(LevelUpExps message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LevelUpExps)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(LevelUpExps message, ProtoReader reader)
        {
            bool has_InitialLevel = false;
            // Collects the repeated tag 1 values in arrival order until the loop ends.
            var list_Exp = new List<uint>();
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // This appends instead of replacing, so the order of tag 1 fields in the
                        // bytes becomes the order in Exp.
                        list_Exp.Add(field.ToUInt32(ProtoFieldEncoding.Varint));
                        break;
                    }
                    case 2:
                    {
                        message.InitialLevel = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_InitialLevel = true;
                        break;
                    }
                }
            }
            // Exp is assigned before the required check. It is replaced, with an empty array when
            // no tag 1 arrived, even on a call that then throws for a missing InitialLevel.
            message.Exp = list_Exp.ToArray();
            if (!has_InitialLevel) throw new ProtoMissingRequiredFieldException(typeof(LevelUpExps), 2, "InitialLevel");
        }

        public static LevelUpExps Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LevelUpExps), 2, "InitialLevel");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new LevelUpExps();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LevelUpExps Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LevelUpExps Deserialize(byte[] buffer)
        {
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// Serializer for KeywordFilter.NodeData.Pair. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class KeywordFilter_NodeData_Pair_Serializer : IProtoSerializer<KeywordFilter.NodeData.Pair>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly KeywordFilter_NodeData_Pair_Serializer Instance = new KeywordFilter_NodeData_Pair_Serializer();
        public static readonly Guid MetaId_Static = new Guid("5807fc84-f227-3efb-4c8c-ce9298c1af25");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(KeywordFilter.NodeData.Pair message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // Character is widened to its UTF-16 code unit as a uint, so 'A' goes out as 65.
            writer.WriteUInt32(1, message.Character, ProtoFieldEncoding.Varint);
            // Both fields are written on every call, matching the two required checks on the read
            // side.
            writer.WriteUInt32(2, message.NodeId, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((KeywordFilter.NodeData.Pair)message);
        }

        public byte[] Serialize(KeywordFilter.NodeData.Pair message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((KeywordFilter.NodeData.Pair)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(KeywordFilter.NodeData.Pair message, ProtoReader reader)
        {
            bool has_Character = false;
            bool has_NodeId = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // In an unchecked context the cast keeps only the low 16 bits, so a value
                        // above 0xFFFF from another writer wraps: 65601 reads back as 'A'.
                        message.Character = (char)field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_Character = true;
                        break;
                    }
                    case 2:
                    {
                        message.NodeId = field.ToUInt32(ProtoFieldEncoding.Varint);
                        has_NodeId = true;
                        break;
                    }
                }
            }
            // Character is checked first, so when both fields are absent the exception names tag
            // 1.
            if (!has_Character) throw new ProtoMissingRequiredFieldException(typeof(KeywordFilter.NodeData.Pair), 1, "Character");
            if (!has_NodeId) throw new ProtoMissingRequiredFieldException(typeof(KeywordFilter.NodeData.Pair), 2, "NodeId");
        }

        public static KeywordFilter.NodeData.Pair Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(KeywordFilter.NodeData.Pair), 1, "Character");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new KeywordFilter.NodeData.Pair();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public KeywordFilter.NodeData.Pair Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public KeywordFilter.NodeData.Pair Deserialize(byte[] buffer)
        {
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }
}
