/*
 * Converts a RandomItemsIncreasedEvent to and from protocol-buffer bytes. The message has a
 * base-event blob under tag 127, produced and consumed by Event_Serializer, and three repeated
 * nested fields under tags 1 to 3. Each entry of those fields is handled by its own element
 * serializer. No field is required, so there is no required-field mask, and empty input yields a
 * new event instead of an exception. The reader attaches fresh lists to the message before its
 * loop and appends entries in stream order.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class RandomItemsIncreasedEvent_Serializer : IProtoSerializer<RandomItemsIncreasedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; every instance member forwards to a static method.
        /// </summary>
        public static readonly RandomItemsIncreasedEvent_Serializer Instance = new RandomItemsIncreasedEvent_Serializer();
        
        public static readonly Guid MetaId_Static = new Guid("b8e45da3-c3bb-3ebe-a8fa-b4033ad8933b");
        
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        /// <summary>
        /// Null, so the MetaData and ReferenceMetaProviders properties report nothing for this
        /// message.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
         
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static byte[] Serialize_Static(RandomItemsIncreasedEvent message)
        {
            // The object-typed overloads also arrive here with null, because the cast lets null
            // through.
            if(message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // The base fields are written first as one nested blob, whatever the three collections
            // hold.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // Field Brivabex::RandomItemsIncreasedEvent.itemsIncreased
            if (message.ItemsIncreased != null)
            {
                // A null collection writes no entries for its tag. Otherwise each element becomes
                // one entry, so the element order is preserved.
                foreach (var value in message.ItemsIncreased)
                {
                    // A null element in any of the three collections aborts the whole call with
                    // ProtoNullValueException.
                    if(value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(1, ItemIncreasedEvent_Serializer.Serialize_Static(value));
                }
            }
            // Field Brivabex::RandomItemsIncreasedEvent.treasuresIncreased
            if (message.TreasuresIncreased != null)
            {
                foreach (var value in message.TreasuresIncreased)
                {
                    if(value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(2, TreasureIncreasedEvent_Serializer.Serialize_Static(value));
                }
            }
            // Field Brivabex::RandomItemsIncreasedEvent.itemFallStatusesUpdated
            if (message.ItemFallStatusesUpdated != null)
            {
                // Tag 3 follows the same per-element rule as tags 1 and 2.
                foreach (var value in message.ItemFallStatusesUpdated)
                {
                    if(value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(3, ItemFallStatusUpdatedEvent_Serializer.Serialize_Static(value));
                }
            }
            // With all three collections null or empty, the output holds only the tag-127 blob.
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            // Any other type fails this cast with InvalidCastException.
            return Serialize_Static((RandomItemsIncreasedEvent)message);
        }
        
        public byte[] Serialize(RandomItemsIncreasedEvent message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RandomItemsIncreasedEvent)message);
        }
        
        public static void DeserializeFields_Static(RandomItemsIncreasedEvent message, ProtoReader reader)
        {
            // Field Brivabex::RandomItemsIncreasedEvent.itemsIncreased
            message.ItemsIncreased = new List<ItemIncreasedEvent>();
            // Each collection property is replaced by a new list before reading, and a local
            // ICollection alias lets the loop add to it. After a parse, every property is a list,
            // empty if its tag never appeared.
            ICollection<ItemIncreasedEvent> __collection_itemsIncreased = message.ItemsIncreased;
            // Field Brivabex::RandomItemsIncreasedEvent.treasuresIncreased
            message.TreasuresIncreased = new List<TreasureIncreasedEvent>();
            ICollection<TreasureIncreasedEvent> __collection_treasuresIncreased = message.TreasuresIncreased;
            // Field Brivabex::RandomItemsIncreasedEvent.itemFallStatusesUpdated
            message.ItemFallStatusesUpdated = new List<ItemFallStatusUpdatedEvent>();
            ICollection<ItemFallStatusUpdatedEvent> __collection_itemFallStatusesUpdated = message.ItemFallStatusesUpdated;
            foreach (var fieldReader in reader)
            {
                switch(fieldReader.Tag)
                {
                // Field Brivabex::RandomItemsIncreasedEvent.itemsIncreased
                case 1:
                {
                    ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                    // Each tag-1 entry is decoded on its own and appended; an exception from the
                    // element serializer ends the whole read.
                    var __value_itemsIncreased = ItemIncreasedEvent_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    __collection_itemsIncreased.Add(__value_itemsIncreased);
                    break;
                }
                // Field Brivabex::RandomItemsIncreasedEvent.treasuresIncreased
                case 2:
                {
                    ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                    var __value_treasuresIncreased = TreasureIncreasedEvent_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    __collection_treasuresIncreased.Add(__value_treasuresIncreased);
                    break;
                }
                // Field Brivabex::RandomItemsIncreasedEvent.itemFallStatusesUpdated
                case 3:
                {
                    ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                    // Tags 2 and 3 work the same way, each with its own element serializer and
                    // list.
                    var __value_itemFallStatusesUpdated = ItemFallStatusUpdatedEvent_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    __collection_itemFallStatusesUpdated.Add(__value_itemFallStatusesUpdated);
                    break;
                }
                case 127:
                {
                    ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                    // An empty base blob is skipped, so the base fields keep their initial values.
                    if(fieldBytesRef.Length > 0)
                    {
                        ProtoReader nestedReader = new ProtoReader(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                        // The nested reader is limited to the blob's bytes, and Event_Serializer
                        // fills the base fields of this same message.
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, nestedReader);
                    }
                    break;
                }
                }
            }
            
        }
        
        public static RandomItemsIncreasedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Unlike the serializers with required fields, this one returns a new event for empty
            // or null input. That path skips DeserializeFields_Static, so its collections are
            // whatever the constructor sets, not the fresh lists a real parse assigns.
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                return new RandomItemsIncreasedEvent();
            }
            // Example: with an 8-byte buffer, start 3 and length 5 pass (3 + 5 = 8), while start 8
            // throws for start.
            if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if(length < 0 || (start + length) > buffer.Length) throw new ArgumentOutOfRangeException("length");
            RandomItemsIncreasedEvent message = new RandomItemsIncreasedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public RandomItemsIncreasedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public RandomItemsIncreasedEvent Deserialize(byte[] buffer)
        {
            // A null buffer takes the empty-input path and yields a new event rather than an
            // exception.
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if(buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
