/*
 * Converts a BattleTutorialProgressChangedEvent to and from protocol-buffer bytes.
 * Serialize_Static first writes the base event fields, which Event_Serializer produces from the
 * same message, as one nested blob under tag 127. It then writes the required tutorial progress
 * under tag 1. DeserializeFields_Static reads the tags in stream order, hands the tag-127 blob
 * back to Event_Serializer so it fills the same message, and uses a bitmask to throw if tag 1
 * never appeared. The instance and object-typed members all forward to these static methods, so
 * the behaviour is defined in one place.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class BattleTutorialProgressChangedEvent_Serializer : IProtoSerializer<BattleTutorialProgressChangedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need an IProtoSerializer object; the class has no
        /// instance fields, so one instance can serve every call.
        /// </summary>
        public static readonly BattleTutorialProgressChangedEvent_Serializer Instance = new BattleTutorialProgressChangedEvent_Serializer();
        
        /// <summary>
        /// Fixed identifier that the MetaId property returns for every instance.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("c0bdd77f-1ada-359d-876c-9d5eb8be20dd");
        
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        /// <summary>
        /// Left null, so MetaData, and ReferenceMetaProviders below, report no metadata bytes and
        /// no referenced providers for this message.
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
        public static byte[] Serialize_Static(BattleTutorialProgressChangedEvent message)
        {
            // The object-typed entry points also reach this check, because casting a null
            // reference succeeds.
            if(message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // The base fields go out as one length-delimited blob before the message's own field;
            // the reader dispatches on tag, so it accepts the blob in any position.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // Field Brivabex::BattleTutorialProgressChangedEvent._TutorialProgress
            if (message.TutorialProgress == null) throw new ProtoMissingRequiredFieldException(typeof(BattleTutorialProgressChangedEvent), 1, "TutorialProgress");
            // The progress object is encoded by its own serializer and embedded as bytes; the null
            // check above guarantees tag 1 is in every output, which the reader requires.
            writer.WriteBytes(1, BattleTutorialProgress_Serializer.Serialize_Static(message.TutorialProgress));
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            // An argument of any other type fails this cast with InvalidCastException before any
            // bytes are written.
            return Serialize_Static((BattleTutorialProgressChangedEvent)message);
        }
        
        public byte[] Serialize(BattleTutorialProgressChangedEvent message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattleTutorialProgressChangedEvent)message);
        }
        
        public static void DeserializeFields_Static(BattleTutorialProgressChangedEvent message, ProtoReader reader)
        {
            // Bit 0 stands for the required tag 1; reading that tag clears the bit, and a bit
            // still set after the loop raises ProtoMissingRequiredFieldException.
            int __required_values = (1 << 0);
            foreach (var fieldReader in reader)
            {
                switch(fieldReader.Tag)
                {
                // Field Brivabex::BattleTutorialProgressChangedEvent._TutorialProgress
                case 1:
                    {
                        ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                        // If tag 1 occurs more than once, each occurrence is parsed and the last
                        // one replaces the earlier ones.
                        message.TutorialProgress = BattleTutorialProgress_Serializer.Deserialize_Static(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                    }
                    __required_values = __required_values & ~(1 << 0);
                    break;
                case 127:
                {
                    ProtoBufferRef fieldBytesRef = fieldReader.ToBytesRef();
                    // An empty base blob is skipped, so the base fields keep the values the new
                    // message already holds.
                    if(fieldBytesRef.Length > 0)
                    {
                        ProtoReader nestedReader = new ProtoReader(fieldBytesRef.Buffer, fieldBytesRef.Start, fieldBytesRef.Length);
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, nestedReader);
                    }
                    break;
                }
                }
            }
            // Example: a stream holding only tag 127 leaves the mask at 1; 1 & 1 is non-zero, so
            // the exception names field 1.
            if(__required_values != 0)
            {
                if((__required_values & (1 << 0)) != 0)
                    throw new ProtoMissingRequiredFieldException(typeof(BattleTutorialProgressChangedEvent), 1, "TutorialProgress");
            }
        }
        
        public static BattleTutorialProgressChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Input with no bytes cannot contain tag 1, so null or empty input raises the same
            // missing-field error the loop would raise, instead of returning a blank message.
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(BattleTutorialProgressChangedEvent), 1, "TutorialProgress");;
            }
            // These bounds checks run only after the empty case. With a 10-byte buffer, start 4
            // and length 6 pass (4 + 6 = 10), while length 7 throws for length.
            if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if(length < 0 || (start + length) > buffer.Length) throw new ArgumentOutOfRangeException("length");
            BattleTutorialProgressChangedEvent message = new BattleTutorialProgressChangedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public BattleTutorialProgressChangedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public BattleTutorialProgressChangedEvent Deserialize(byte[] buffer)
        {
            // A null buffer goes down the empty-input path, so the caller gets the missing-field
            // error rather than a NullReferenceException.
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
