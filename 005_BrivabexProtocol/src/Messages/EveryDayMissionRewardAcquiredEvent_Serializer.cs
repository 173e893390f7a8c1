/*
 * Converts an EveryDayMissionRewardAcquiredEvent to tagged binary with ProtoWriter and back with
 * ProtoReader, including two repeated fields. Serialize_Static embeds the Event_Serializer output
 * under tag 127 and always writes R. It writes the old and new mission snapshots under tags 3 and
 * 4 when set, and writes each currency and item increase as its own tag-5 or tag-6 field.
 * DeserializeFields_Static gathers those repeated entries into lists while scanning, checks R, and
 * only then stores the lists as arrays. Deserialize_Static validates the buffer range and supplies
 * the new message, and the other members are wrappers around these statics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Messages
{
    public class EveryDayMissionRewardAcquiredEvent_Serializer : IProtoSerializer<EveryDayMissionRewardAcquiredEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance with no state. All work happens in the static methods.
        /// </summary>
        public static readonly EveryDayMissionRewardAcquiredEvent_Serializer Instance = new EveryDayMissionRewardAcquiredEvent_Serializer();

        /// <summary>
        /// Fixed identifier surfaced through MetaId.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("4eb803d1-1b13-373b-b8fe-fb0794a212eb");

        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Both metadata values stay null for every caller.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(EveryDayMissionRewardAcquiredEvent message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
        
            var writer = new ProtoWriter();
            writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            // The snapshot tags start at 3. No tag 2 is written here, and the reader has no case
            // for it.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Varint);
            if(message.OldMission != null)
            {
                writer.WriteBytes(3, MissionSnapshot_Mission_Serializer.Serialize_Static(message.OldMission));   
            }
        
            if(message.NewMission != null)
            {
                writer.WriteBytes(4, MissionSnapshot_Mission_Serializer.Serialize_Static(message.NewMission));   
            }
        
            // A null collection writes nothing, which gives the same bytes as an empty one. The
            // reader cannot tell them apart and returns an empty array either way.
            if (message.EveryDayMissionCurrenciesIncreased != null)
            {
                // Each element becomes a separate tag-5 field in collection order. For example,
                // two currency increases give two tag-5 entries, which decode to an array of
                // length 2 in the same order.
                foreach (var v in message.EveryDayMissionCurrenciesIncreased)
                {
                    // A null element throws ProtoNullValueException. Elements already written stay
                    // in the abandoned writer, so no partial output is returned.
                    if (v == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    
                    writer.WriteBytes(5, Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Serialize_Static(v));
                }
            }
        
            if (message.EveryDayMissionItemsIncreased != null)
            {
                foreach (var v in message.EveryDayMissionItemsIncreased)
                {
                    if (v == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    
                    // Item increases go under tag 6 through ItemIncreasedEvent_Serializer, one
                    // field per element.
                    writer.WriteBytes(6, ItemIncreasedEvent_Serializer.Serialize_Static(v));
                }
            }
        
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((EveryDayMissionRewardAcquiredEvent)message);
        }

        public byte[] Serialize(EveryDayMissionRewardAcquiredEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            // An object of the wrong type throws InvalidCastException, while null reaches the
            // ArgumentNullException check.
            return Serialize_Static((EveryDayMissionRewardAcquiredEvent)message);
        }

        /// <summary>
        /// Scalar fields go straight onto the message. Repeated ones are collected first, because
        /// their count is known only once every tag has been read.
        /// </summary>
        public static void DeserializeFields_Static(EveryDayMissionRewardAcquiredEvent message, ProtoReader reader)
        {
            bool hasProperty_R = false;
            // temp_0 collects currency increases from tag 5, and temp_1 collects item increases
            // from tag 6.
            var temp_0 = new List<Brivabex.Protocol.Utils.CurrencyIncreasedEvent>();
            var temp_1 = new List<ItemIncreasedEvent>();
            var fieldReaders = reader.GetEnumerator();
            
            while (fieldReaders.MoveNext())
            {
                var fieldReader = fieldReaders.Current;
                switch (fieldReader.Tag)
                {
                    case 1: // R
                    {
                        // Any int is accepted by the cast, even one with no named enum member.
                        message.R = (EveryDayMissionRewardAcquiredEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Varint); 
                        hasProperty_R = true;
                        break;
                    }
                    case 3: // OldMission
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        message.OldMission = MissionSnapshot_Mission_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 4: // NewMission
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        message.NewMission = MissionSnapshot_Mission_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 5: // EveryDayMissionCurrenciesIncreased
                    {
                        // Every tag-5 occurrence appends to the list, so repeats add up instead of
                        // overwriting as the scalar fields do.
                        var bytesRef = fieldReader.ToBytesRef();
                        temp_0.Add(Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
                        break;
                    }
                    case 6: // EveryDayMissionItemsIncreased
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        temp_1.Add(ItemIncreasedEvent_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
                        break;
                    }
                    case 127: // Event
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        if(bytesRef.Length > 0)
                        {
                            var subReader = new ProtoReader(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                            // The event fields are read into the same message object. An empty
                            // block skips this call.
                            Event_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        
                        break;
                    }                                
                    // A stray tag 2 lands here and is ignored, along with any other unknown tag.
                    default:
                        break;
                }
            }

            // This check runs before the arrays are stored. When R is missing, the two array
            // properties keep whatever the message held before.
            if (!hasProperty_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMissionRewardAcquiredEvent), 1, "R");
            }

            // The arrays are assigned on every successful read, so both properties are non-null
            // afterwards, with length zero when no matching tags appeared.
            message.EveryDayMissionCurrenciesIncreased = temp_0.ToArray();
            message.EveryDayMissionItemsIncreased = temp_1.ToArray();
        }

        public static EveryDayMissionRewardAcquiredEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                // A null buffer, an empty buffer or a zero length are all reported as a missing R.
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMissionRewardAcquiredEvent), 1, "R");
            }
            
            if (start < 0 || start >= buffer.Length)
            {
                // Zero length is already excluded, so start must index an existing byte.
                throw new ArgumentOutOfRangeException("start");
            }

            // Example: a 5-byte buffer with start 1 and length 4 ends exactly at 5 and is
            // accepted. Length 5 gives 6 and throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new EveryDayMissionRewardAcquiredEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public EveryDayMissionRewardAcquiredEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public EveryDayMissionRewardAcquiredEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // Null goes through (null, 0, 0), so it produces the same missing-R exception as
                // an empty array.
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
