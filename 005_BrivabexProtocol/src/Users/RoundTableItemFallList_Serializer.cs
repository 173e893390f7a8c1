/*
 * Converts RoundTableItemFallList objects to and from bytes. The inherited ItemFallList part is
 * serialized by ItemFallList_Serializer and stored whole under tag 127. Each ItemFalls entry
 * follows under tag 1, serialized by RoundTableItemFallList_ItemFall_Serializer. On reading, tag
 * 127 bytes are fed back to ItemFallList_Serializer with the same object, and tag 1 entries are
 * collected and assigned as an array after the loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;
namespace Brivabex.Protocol.Users
{
    public class RoundTableItemFallList_Serializer : IProtoSerializer<RoundTableItemFallList>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly RoundTableItemFallList_Serializer Instance = new RoundTableItemFallList_Serializer();

        public static readonly Guid MetaId_Static = new Guid("154092a2-95a7-3d8a-a1a5-f86abf7f90a3");
        public Guid MetaId { [ExcludeFromCodeCoverage] get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { [ExcludeFromCodeCoverage] get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { [ExcludeFromCodeCoverage] get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(RoundTableItemFallList message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // field #1
            writer.WriteBytes(127, ItemFallList_Serializer.Serialize_Static(message));
            // A null ItemFalls writes no tag 1 fields; reading back produces an empty array, not
            // null.
            if (message.ItemFalls != null)
            {
                foreach (var message__ in message.ItemFalls)
                {
                    // A null entry aborts serialization instead of being skipped.
                    if (message__ == null) throw new ProtoNullValueException();
                    var serialized = RoundTableItemFallList_ItemFall_Serializer.Serialize_Static(message__);
                    writer.WriteBytes(1, serialized);
                }
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
           return Serialize_Static((RoundTableItemFallList)message);
        }
        [ExcludeFromCodeCoverage] public byte[] Serialize(RoundTableItemFallList message) { return Serialize_Static(message); }
        [ExcludeFromCodeCoverage] byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((RoundTableItemFallList)message); }

        public static void DeserializeFields_Static(RoundTableItemFallList message, ProtoReader reader)
        {
            // field #1
            ICollection<RoundTableItemFallList.ItemFall>/*!*/ itemFalls__ = new List<RoundTableItemFallList.ItemFall>();

            // Every tag 1 occurrence is decoded separately and appended in byte order;
            // unrecognized tags are ignored.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                case 1: // Brivabex.Protocol.Users.RoundTableItemFallList.ItemFall[]
                    var itemFalls__Ref = fieldReader.ToBytesRef();
                    var value1 = RoundTableItemFallList_ItemFall_Serializer.Deserialize_Static(itemFalls__Ref.Buffer, itemFalls__Ref.Start, itemFalls__Ref.Length);
                    itemFalls__.Add(value1);
                    break;
                case 127: // BaseClass
                    var baseClassField = fieldReader.ToBytesRef();
                    // An empty base field is skipped, so inherited members keep their constructed
                    // values.
                    if (baseClassField.Length > 0)
                    {
                        var baseClassReader = new ProtoReader(baseClassField.Buffer, baseClassField.Start, baseClassField.Length);
                        // ItemFallList_Serializer works on this same object, so the inherited
                        // members are populated directly on the derived instance.
                        ItemFallList_Serializer.DeserializeFields_Static(message, baseClassReader);
                    }
                    break;
                }
            }

            // field #1
            message.ItemFalls = itemFalls__.ToArray();
        }
        public static RoundTableItemFallList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // The field walk does not run here, so ItemFalls keeps the constructor's value instead
            // of being set to an empty array.
            if (null == buffer || buffer.Length == 0 || length == 0)
            {
                /* None of the fields  are required. */

                return new RoundTableItemFallList();
            }

            // Example: a 6-byte buffer with start 0 and length 6 passes, start 6 throws for start,
            // and length -1 throws for length.
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }

            var message = new RoundTableItemFallList();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        [ExcludeFromCodeCoverage] public RoundTableItemFallList Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer goes to the empty-input branch and returns a default object.
        /// </summary>
        [ExcludeFromCodeCoverage] public RoundTableItemFallList Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); } return Deserialize_Static(buffer, 0, buffer.Length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); }; return Deserialize_Static(buffer, 0, buffer.Length); }
    }


}
