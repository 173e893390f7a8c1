/*
 * Converts a CharacterSkinBoughtEvent to a tagged binary form with ProtoWriter and back with
 * ProtoReader. Serialize_Static first writes the fields that Event_Serializer handles as one
 * nested block under tag 127. It then writes this type's own fields under tags 1 to 5, and the two
 * decrease events go through their own serializers. Deserialize_Static checks the buffer range,
 * creates an empty message and passes it to DeserializeFields_Static, which fills it tag by tag in
 * whatever order the tags arrive and then requires R, CharacterTemplateId and SkinTemplateId. All
 * other members are thin wrappers over these static methods, so the class keeps no state of its
 * own.
 */
using System;
using System.Xml.Serialization;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Messages
{
    public class CharacterSkinBoughtEvent_Serializer : IProtoSerializer<CharacterSkinBoughtEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance. Every instance member forwards to a static method, so any instance
        /// behaves the same as this one.
        /// </summary>
        public static readonly CharacterSkinBoughtEvent_Serializer Instance = new CharacterSkinBoughtEvent_Serializer();

        /// <summary>
        /// Fixed identifier returned through MetaId. Changing it changes what IProtoMetaProvider
        /// consumers see for this message type.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("bc6e6449-1303-3de6-96b8-4fa3ee3beee9");

        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Stays null, so MetaData returns null for every caller. ReferenceMetaProviders below
        /// works the same way.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(CharacterSkinBoughtEvent message)
        {
            // The object overloads also reach this check with a null, because casting null to the
            // event type succeeds.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
        
            var writer = new ProtoWriter();
            // Tag 127 goes first, but the reader accepts tags in any order, so this order only
            // fixes the byte layout.
            writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
            // R is an enum written as its int value. Renumbering enum members changes the bytes
            // and changes what existing data decodes to.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Varint);
            // The required strings are checked only when reached, after tags 127 and 1 are already
            // in the writer. The exception abandons that writer, so no partial bytes are returned.
            // An empty string passes the check.
            if(message.CharacterTemplateId == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterSkinBoughtEvent), 2, "CharacterTemplateId");
            }
        
            writer.WriteString(2, message.CharacterTemplateId, ProtoFieldEncoding.LengthDelimited);
            if(message.SkinTemplateId == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterSkinBoughtEvent), 3, "SkinTemplateId");
            }
        
            writer.WriteString(3, message.SkinTemplateId, ProtoFieldEncoding.LengthDelimited);
            // Optional nested events are written only when set. A null leaves the tag out
            // entirely, and the reader then leaves the property untouched.
            if(message.CurrencyDecreased != null)
            {
                writer.WriteBytes(4, Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Serialize_Static(message.CurrencyDecreased));   
            }
        
            if(message.ItemDecreased != null)
            {
                writer.WriteBytes(5, ItemDecreasedEvent_Serializer.Serialize_Static(message.ItemDecreased));   
            }
        
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // An object of any other type throws InvalidCastException before anything is written.
            return Serialize_Static((CharacterSkinBoughtEvent)message);
        }

        public byte[] Serialize(CharacterSkinBoughtEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CharacterSkinBoughtEvent)message);
        }

        /// <summary>
        /// Fills the given message in place from each field the reader yields. The hasProperty
        /// flags record which required tags appeared.
        /// </summary>
        public static void DeserializeFields_Static(CharacterSkinBoughtEvent message, ProtoReader reader)
        {
            bool hasProperty_R = false;
            bool hasProperty_CharacterTemplateId = false;
            bool hasProperty_SkinTemplateId = false;
            var fieldReaders = reader.GetEnumerator();
            
            // A tag that appears twice is read twice, and the later value overwrites the earlier
            // one.
            while (fieldReaders.MoveNext())
            {
                var fieldReader = fieldReaders.Current;
                switch (fieldReader.Tag)
                {
                    case 1: // R
                    {
                        // The cast accepts any int, so a number with no matching enum member is
                        // stored as is rather than rejected.
                        message.R = (CharacterSkinBoughtEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Varint); 
                        hasProperty_R = true;
                        break;
                    }
                    case 2: // CharacterTemplateId
                    {
                        message.CharacterTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited); 
                        hasProperty_CharacterTemplateId = true;
                        break;
                    }
                    case 3: // SkinTemplateId
                    {
                        message.SkinTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited); 
                        hasProperty_SkinTemplateId = true;
                        break;
                    }
                    case 4: // CurrencyDecreased
                    {
                        // ToBytesRef describes a slice of the reader's buffer, and the nested
                        // serializer decodes that slice into its own object.
                        var bytesRef = fieldReader.ToBytesRef();
                        message.CurrencyDecreased = Brivabex.Protocol.Utils.CurrencyDecreasedEvent_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 5: // ItemDecreased
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        message.ItemDecreased = ItemDecreasedEvent_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                        break;
                    }
                    case 127: // Event
                    {
                        var bytesRef = fieldReader.ToBytesRef();
                        // An empty tag-127 block is skipped, so Event_Serializer is never handed
                        // an empty reader and the event fields are left as they were.
                        if(bytesRef.Length > 0)
                        {
                            var subReader = new ProtoReader(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                            Event_Serializer.DeserializeFields_Static(message, subReader);
                        }
                        
                        break;
                    }                                
                    // Unknown tags are ignored, so data carrying extra fields still decodes.
                    default:
                        break;
                }
            }

            // The required checks run after the whole buffer is read. A missing field therefore
            // throws only at the end, and the partly filled message is never returned.
            if (!hasProperty_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterSkinBoughtEvent), 1, "R");
            }

            if (!hasProperty_CharacterTemplateId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterSkinBoughtEvent), 2, "CharacterTemplateId");
            }

            if (!hasProperty_SkinTemplateId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterSkinBoughtEvent), 3, "SkinTemplateId");
            }
        }

        /// <summary>
        /// Example: a 10-byte buffer with start 4 and length 7 passes the first two checks. Then 4
        /// + 7 = 11 exceeds 10, so the call throws for "length".
        /// </summary>
        public static CharacterSkinBoughtEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null buffer, an empty buffer and a zero length all report R as missing rather than
            // raising an argument error, since nothing could be read.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterSkinBoughtEvent), 1, "R");
            }
            
            // Because a zero length was already rejected, start must index an existing byte.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new CharacterSkinBoughtEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CharacterSkinBoughtEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is routed through (null, 0, 0), so it raises the same missing-R exception
        /// as an empty array, not ArgumentNullException.
        /// </summary>
        public CharacterSkinBoughtEvent Deserialize(byte[] buffer)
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
        /// The explicit interface members return the same decoded message, typed as object.
        /// </summary>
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
