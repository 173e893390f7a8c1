/*
 * Converts a TreasureOpenCompletedEvent to tagged binary with ProtoWriter and back with
 * ProtoReader. Serialize_Static embeds the Event_Serializer output under tag 127 and writes R,
 * SlotIndex, UseDiamonds and ValueAfterChanged every time. It writes the diamond decrease, random
 * item increase, daily mission increase and reset, and the template id only when they are
 * non-null. DeserializeFields_Static reads tags in any order, decodes each sub-event through its
 * own serializer, and afterwards requires R, SlotIndex and UseDiamonds. Deserialize_Static checks
 * the buffer range and supplies a new message, and the remaining members wrap the static methods.
 */
using System;
using System.Xml.Serialization;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Messages
{
    public class TreasureOpenCompletedEvent_Serializer : IProtoSerializer<TreasureOpenCompletedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance. Every member delegates to the statics, so it carries no state.
        /// </summary>
        public static readonly TreasureOpenCompletedEvent_Serializer Instance = new TreasureOpenCompletedEvent_Serializer();

        /// <summary>
        /// Fixed identifier surfaced through MetaId.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("ee7165e5-5e87-39e1-a220-7a8e3d091126");

        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Left null, so MetaData and ReferenceMetaProviders return null for every caller.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(TreasureOpenCompletedEvent message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
        
            var writer = new ProtoWriter();
            writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            // R, SlotIndex and UseDiamonds are written without checks because they are value
            // types. Bytes from this method therefore always pass the reader's three
            // required-field checks.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(2, message.SlotIndex, ProtoFieldEncoding.Varint);
            // WriteBool takes no encoding argument, unlike the integer writes, and the reader
            // mirrors this with ToBool().
            writer.WriteBool(3, message.UseDiamonds);
            // Each optional sub-event is delegated to its own serializer and written as a nested
            // block only when present.
            if(message.DiamondsDecreased != null)
            {
                writer.WriteBytes(4, Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Serialize_Static(message.DiamondsDecreased));   
            }
        
            if(message.ItemsIncreased != null)
            {
                writer.WriteBytes(5, RandomItemsIncreasedEvent_Serializer.Serialize_Static(message.ItemsIncreased));   
            }
        
            // The daily mission increase and reset use separate serializers under tags 6 and 7.
            // Both may be present together, since nothing here makes them exclusive.
            if(message.EveryDayMissionIncreased != null)
            {
                writer.WriteBytes(6, EveryDayMissionIncreasedEvent_Serializer.Serialize_Static(message.EveryDayMissionIncreased));   
            }
        
            if(message.EveryDayMissionReset != null)
            {
                writer.WriteBytes(7, EveryDayMissionResetEvent_Serializer.Serialize_Static(message.EveryDayMissionReset));   
            }
        
            // TemplateId is optional here. A null omits tag 8, while an empty string is still
            // written.
            if(message.TemplateId != null)
            {
                writer.WriteString(8, message.TemplateId, ProtoFieldEncoding.LengthDelimited);
            }
        
            // ValueAfterChanged is always written, but the reader does not require it. Data
            // without tag 9 decodes with the property left as the new message holds it.
            writer.WriteUInt32(9, message.ValueAfterChanged, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((TreasureOpenCompletedEvent)message);
        }

        public byte[] Serialize(TreasureOpenCompletedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            // A wrong type throws InvalidCastException, while null reaches the
            // ArgumentNullException check.
            return Serialize_Static((TreasureOpenCompletedEvent)message);
        }

        /// <summary>
        /// There are three flags, one per required tag. The optional tags 4 to 9 carry no flag.
        /// </summary>
        public static void DeserializeFields_Static(TreasureOpenCompletedEvent message, ProtoReader reader)
        {
            bool hasProperty_R = false;
            bool hasProperty_SlotIndex = false;
            bool hasProperty_UseDiamonds = false;
            var fieldReaders = reader.GetEnumerator();
            
            while (fieldReaders.MoveNext())
            {
                var fieldReader = fieldReaders.Current;
                switch (fieldReader.Tag)
                {
                    case 1: // R
                    {
                        message.R = (TreasureOpenCompletedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Varint); 
                        hasProperty_R = true;
                        break;
                    }
                    case 2: // SlotIndex
                    {
                        // SlotIndex is read as an unsigned varint to match WriteUInt32. A repeated
                        // tag 2 overwrites the earlier value.
                        message.SlotIndex = fieldReader.ToUInt32(ProtoFieldEncoding.Varint); 
                        hasProperty_SlotIndex = true;
                        break;
                    }
                    case 3: // UseDiamonds
                    {
                        // The flag is set even when the value read is false, so a false
                        // UseDiamonds still counts as present.
                        message.UseDiamonds = fieldReader.ToBool(); 
                        hasProperty_UseDiamonds = true;
                        break;
                    }
                    case 4: // DiamondsDecreased
                    {
                        // The slice is decoded by the nested serializer into its own object. Tags
                        // 5 to 7 below follow the same pattern.
                        var bytesRef = fieldReader.ToBytesRef();
                        message.DiamondsDecreased = Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 5: // ItemsIncreased
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        message.ItemsIncreased = RandomItemsIncreasedEvent_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 6: // EveryDayMissionIncreased
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        message.EveryDayMissionIncreased = EveryDayMissionIncreasedEvent_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 7: // EveryDayMissionReset
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        message.EveryDayMissionReset = EveryDayMissionResetEvent_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 8: // TemplateId
                    {
                        // TemplateId is assigned with no flag, so its absence is not an error.
                        message.TemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited); 
                        break;
                    }
                    case 9: // ValueAfterChanged
                    {
                        // ValueAfterChanged is not tracked either. A missing tag 9 is accepted.
                        message.ValueAfterChanged = fieldReader.ToUInt32(ProtoFieldEncoding.Varint); 
                        break;
                    }
                    case 127: // Event
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        // An empty tag-127 block is skipped, so Event_Serializer is only called
                        // with a non-empty reader.
                        if(bytesRef.Length > 0)
                        {
                            var subReader = new ProtoReader(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                            Event_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        
                        break;
                    }                                
                    // Unknown tags are ignored.
                    default:
                        break;
                }
            }

            // The checks run in tag order. When several required fields are missing, the exception
            // names the lowest-numbered one, R first.
            if (!hasProperty_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureOpenCompletedEvent), 1, "R");
            }

            if (!hasProperty_SlotIndex)
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureOpenCompletedEvent), 2, "SlotIndex");
            }

            if (!hasProperty_UseDiamonds)
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureOpenCompletedEvent), 3, "UseDiamonds");
            }
        }

        /// <summary>
        /// Shared by every decode entry point, so its range checks guard them all.
        /// </summary>
        public static TreasureOpenCompletedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input, or a zero length, is reported as a missing R.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(TreasureOpenCompletedEvent), 1, "R");
            }
            
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // Example: a 12-byte buffer with start 0 and length 12 reads the whole array. Start 1
            // with the same length gives 13 and throws for "length".
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new TreasureOpenCompletedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TreasureOpenCompletedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is routed through (null, 0, 0), which throws the missing-R exception instead of
        /// ArgumentNullException.
        /// </summary>
        public TreasureOpenCompletedEvent Deserialize(byte[] buffer)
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
        
        /// <summary>
        /// Same null handling as the typed overload, with the result returned as object.
        /// </summary>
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
    }
}
