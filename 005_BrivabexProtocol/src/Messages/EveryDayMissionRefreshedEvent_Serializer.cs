/*
 * Converts an EveryDayMissionRefreshedEvent to tagged binary with ProtoWriter and back with
 * ProtoReader. Serialize_Static puts the Event_Serializer output under tag 127 and writes R as tag
 * 1. It adds the old and new mission snapshots, the refresh count and the diamond decrease only
 * when they are set. Deserialize_Static validates the buffer range and passes a new message to
 * DeserializeFields_Static, which reads tags in any order and requires only R. The remaining
 * members wrap these static methods for the generic, object and instance entry points.
 */
using System;
using System.Xml.Serialization;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Messages
{
    public class EveryDayMissionRefreshedEvent_Serializer : IProtoSerializer<EveryDayMissionRefreshedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance. It holds nothing itself, and every member forwards to the statics.
        /// </summary>
        public static readonly EveryDayMissionRefreshedEvent_Serializer Instance = new EveryDayMissionRefreshedEvent_Serializer();

        /// <summary>
        /// Constant identifier surfaced through MetaId.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("3dd71126-aae2-3b1e-b0be-90d250c839ca");

        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Left null, so MetaData and ReferenceMetaProviders return null for every caller.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(EveryDayMissionRefreshedEvent message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
        
            var writer = new ProtoWriter();
            // The event fields are serialized separately and embedded as one block under tag 127,
            // which the reader later opens with its own sub-reader.
            writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            // R is always written because an enum cannot be null, so output from this method
            // always passes the reader's one required-field check.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Varint);
            // Old and new missions share one snapshot serializer and differ only by tag, 2 versus
            // 3. Swapping the tags would swap the two properties on read.
            if(message.OldMission != null)
            {
                writer.WriteBytes(2, MissionSnapshot_Mission_Serializer.Serialize_Static(message.OldMission));   
            }
        
            if(message.NewMission != null)
            {
                writer.WriteBytes(3, MissionSnapshot_Mission_Serializer.Serialize_Static(message.NewMission));   
            }
        
            // RefreshCount is nullable. No value means no tag 4, and reading such data leaves
            // RefreshCount untouched.
            if(message.RefreshCount.HasValue)
            {
                writer.WriteUInt32(4, message.RefreshCount.Value, ProtoFieldEncoding.Varint);
            }
        
            // Tag 5 uses the same CurrencyDecreasedEvent_Serializer that CharacterSkinBoughtEvent
            // uses for its currency field.
            if(message.DiamondDecreased != null)
            {
                writer.WriteBytes(5, Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Serialize_Static(message.DiamondDecreased));   
            }
        
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((EveryDayMissionRefreshedEvent)message);
        }

        public byte[] Serialize(EveryDayMissionRefreshedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            // A null passes the cast and hits the ArgumentNullException check, while an object of
            // the wrong type throws InvalidCastException.
            return Serialize_Static((EveryDayMissionRefreshedEvent)message);
        }

        /// <summary>
        /// Only R is tracked, since tags 2 to 5 are optional. If tag 1 repeats, the last value read
        /// wins.
        /// </summary>
        public static void DeserializeFields_Static(EveryDayMissionRefreshedEvent message, ProtoReader reader)
        {
            bool hasProperty_R = false;
            var fieldReaders = reader.GetEnumerator();
            
            while (fieldReaders.MoveNext())
            {
                var fieldReader = fieldReaders.Current;
                switch (fieldReader.Tag)
                {
                    case 1: // R
                    {
                        // Any int converts to the enum, including values that have no named
                        // member.
                        message.R = (EveryDayMissionRefreshedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Varint); 
                        hasProperty_R = true;
                        break;
                    }
                    case 2: // OldMission
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        message.OldMission = MissionSnapshot_Mission_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 3: // NewMission
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        message.NewMission = MissionSnapshot_Mission_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 4: // RefreshCount
                    {
                        // Assigning the read uint gives the nullable a value. A stored count of 0
                        // therefore still reads back with HasValue true, unlike an absent tag.
                        message.RefreshCount = fieldReader.ToUInt32(ProtoFieldEncoding.Varint); 
                        break;
                    }
                    case 5: // DiamondDecreased
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        message.DiamondDecreased = Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 127: // Event
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        // Skips an empty block, so Event_Serializer only ever receives a reader
                        // over at least one byte.
                        if(bytesRef.Length > 0)
                        {
                            var subReader = new ProtoReader(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                            Event_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        
                        break;
                    }                                
                    // Unknown tag numbers are dropped without error.
                    default:
                        break;
                }
            }

            // Checked after the loop, so R may appear anywhere in the buffer, even after tag 127.
            if (!hasProperty_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMissionRefreshedEvent), 1, "R");
            }
        }

        /// <summary>
        /// Every public decode path ends here, so the range checks below apply to all of them.
        /// </summary>
        public static EveryDayMissionRefreshedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input is reported as a missing R, the same result an empty read would
            // give.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMissionRefreshedEvent), 1, "R");
            }
            
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // Example: a buffer of length 8 with start 2 and length 6 gives 2 + 6 = 8, which is
            // allowed. A length of 7 would throw.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new EveryDayMissionRefreshedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public EveryDayMissionRefreshedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null goes through (null, 0, 0), so it throws the same missing-R exception as an empty
        /// array.
        /// </summary>
        public EveryDayMissionRefreshedEvent Deserialize(byte[] buffer)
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
    }
}
