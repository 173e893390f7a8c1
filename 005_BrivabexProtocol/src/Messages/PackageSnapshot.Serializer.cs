/*
 * Converts a PackageSnapshot to and from bytes. Items go to repeated tag 1, treasure slots to
 * repeated tag 2, a required maximum slot count to tag 3 and item fall statuses to repeated tag 4.
 * Each repeated element is handled by its own nested serializer. Serialize_Static emits the tags
 * in numeric order, one field per list element. DeserializeFields_Static puts fresh lists on the
 * message before reading, appends each decoded element as its tag arrives in any order, and checks
 * tag 3 only after the reader is exhausted. Deserialize_Static guards the buffer range first, and
 * the other overloads delegate to these static methods.
 */
using System;

using System.Collections.Generic;


using ProtoSharp;

using ProtoSharp.Inspection;



namespace Brivabex.Protocol.Messages

{
    public class PackageSnapshot_Serializer : IProtoSerializer<PackageSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static byte[] Serialize_Static(PackageSnapshot message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            // A null list emits no fields and comes back as an empty list after deserialization.
            if (message.Items != null)
            {
                foreach (var item in message.Items)
                {
                    // Null elements cannot be encoded, so ProtoNullValueException abandons the
                    // whole message, including fields already written; the two loops below follow
                    // the same rule.
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    writer.WriteBytes(1, PackageSnapshot_Item_Serializer.Serialize_Static(item));
                }
            }

            if (message.TreasureSlots != null)
            {
                foreach (var item in message.TreasureSlots)
                {
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    writer.WriteBytes(2, PackageSnapshot_TreasureSlot_Serializer.Serialize_Static(item));
                }
            }

            // Written even when zero so that the required tag 3 is always present for the reader.
            writer.WriteUInt32(3, message.MaxTreasureSlotCount, ProtoFieldEncoding.Default);

            if (message.ItemFallStatuses != null)
            {
                foreach (var item in message.ItemFallStatuses)
                {
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    writer.WriteBytes(4, PackageSnapshot_ItemFallStatus_Serializer.Serialize_Static(item));
                }
            }

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((PackageSnapshot)message);
        }

        public byte[] Serialize(PackageSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((PackageSnapshot)message);
        }

        public static void DeserializeFields_Static(PackageSnapshot message, ProtoReader reader)
        {
            // Each list is created on the message and aliased by a local, so the Adds in the loop
            // update the message directly. A caller that passes its own message sees the filled
            // lists even if the tag-3 check throws.
            message.Items = new List<PackageSnapshot.Item>();
            ICollection<PackageSnapshot.Item> _items_Temp = message.Items;
            message.TreasureSlots = new List<PackageSnapshot.TreasureSlot>();
            ICollection<PackageSnapshot.TreasureSlot> _treasureSlots_Temp = message.TreasureSlots;
            bool _maxTreasureSlotCount_Initialized = false;
            message.ItemFallStatuses = new List<PackageSnapshot.ItemFallStatus>();
            ICollection<PackageSnapshot.ItemFallStatus> _itemFallStatuses_Temp = message.ItemFallStatuses;

            foreach (var field in reader)
            {
                // Unknown tags fall through the switch unread; a repeated tag 3 keeps the last
                // value.
                switch (field.Tag)
                {
                    case 1:
                        {
                            // The element is decoded straight from the slice that ToBytesRef
                            // reports within the reader's buffer.
                            var tmp = field.ToBytesRef();
                            _items_Temp.Add(PackageSnapshot_Item_Serializer.Deserialize_Static(tmp.Buffer, tmp.Start, tmp.Length));
                            break;
                        }

                    case 2:
                        {
                            var tmp = field.ToBytesRef();
                            _treasureSlots_Temp.Add(PackageSnapshot_TreasureSlot_Serializer.Deserialize_Static(tmp.Buffer, tmp.Start, tmp.Length));
                            break;
                        }

                    case 3:
                        {
                            message.MaxTreasureSlotCount = field.ToUInt32(ProtoFieldEncoding.Default);
                            _maxTreasureSlotCount_Initialized = true;
                            break;
                        }

                    case 4:
                        {
                            var tmp = field.ToBytesRef();
                            _itemFallStatuses_Temp.Add(PackageSnapshot_ItemFallStatus_Serializer.Deserialize_Static(tmp.Buffer, tmp.Start, tmp.Length));
                            break;
                        }
                }
            }

            if (!_maxTreasureSlotCount_Initialized)
            {
                throw new ProtoMissingRequiredFieldException(typeof(PackageSnapshot), 3, "MaxTreasureSlotCount");
            }
        }

        public static PackageSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported as missing MaxTreasureSlotCount, the only required field.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(PackageSnapshot), 3, "MaxTreasureSlotCount");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // Example: with a 12-byte buffer, start 0 and length 12 pass, while start 1 and length
            // 12 reach 13 and throw.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var result = new PackageSnapshot();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public PackageSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is forwarded as (null, 0, 0), producing the missing-field exception rather than an
        /// ArgumentNullException.
        /// </summary>
        public PackageSnapshot Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// The class keeps only static state, so one shared object serves every caller.
        /// </summary>
        public static readonly PackageSnapshot_Serializer Instance = new PackageSnapshot_Serializer();

        public static readonly Guid MetaId_Static = new Guid("d6fb5632-d1dd-33ec-a3ca-01228b1bd37d");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
