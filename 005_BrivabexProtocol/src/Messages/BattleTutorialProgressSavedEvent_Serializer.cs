/*
 * Encodes BattleTutorialProgressSavedEvent into tagged bytes and rebuilds it from them. On write,
 * the base Event fields go in as a nested blob under tag 127, followed by the required R (tag 1)
 * and TutorialChapterId (tag 2). On read, a single pass over the reader fills the message, and the
 * nested blob is parsed by Event_Serializer into the same instance. The required-field checks run
 * only after the whole input has been consumed. The typed, untyped and interface overloads all
 * forward to the static pair.
 */
namespace Brivabex.Protocol.Messages
{
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using System;

    public class BattleTutorialProgressSavedEvent_Serializer : IProtoSerializer<BattleTutorialProgressSavedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Stateless singleton; all of its members delegate to the static methods.
        /// </summary>
        public static readonly BattleTutorialProgressSavedEvent_Serializer Instance = new BattleTutorialProgressSavedEvent_Serializer();

        #region MetaData
        public static readonly Guid MetaId_Static = new Guid("3abf1035-c416-3b80-957c-c6f1ff5b79ff");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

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
        #endregion

        #region Serialization API
        public static byte[] Serialize_Static(BattleTutorialProgressSavedEvent message)
        {
            if (message == null) throw new System.ArgumentNullException("message");

            var writer = new ProtoWriter(); 
            // The base-type bytes are produced by Event_Serializer from this same message object
            // and stored as one length-delimited field.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VInt);
            // TutorialChapterId is a plain uint and is always written, even when it is zero,
            // because the reader insists on seeing tag 2.
            writer.WriteUInt32(2, message.TutorialChapterId, ProtoFieldEncoding.VInt);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BattleTutorialProgressSavedEvent)message);
        }

        public byte[] Serialize(BattleTutorialProgressSavedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattleTutorialProgressSavedEvent)message);
        }
        #endregion

        #region Deserialization API
        public static void DeserializeFields_Static(BattleTutorialProgressSavedEvent message, ProtoReader reader)
        {
            // One flag per required tag. Both flags must be true by the end of the loop, whatever
            // order the tags came in.
            var tag1Read = false;
            var tag2Read = false;

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: message.R = (BattleTutorialProgressSavedEvent.Result)field.ToInt32(ProtoFieldEncoding.VInt); tag1Read = true; break;
                    // A repeated tag 2 simply overwrites the earlier value. The flag stays true.
                    case 2: message.TutorialChapterId = field.ToUInt32(ProtoFieldEncoding.VInt); tag2Read = true; break;
                    case 127: 
                        var q2 = field.ToBytesRef();
                        // An empty nested blob is ignored rather than parsed, and the inherited
                        // fields stay at their initial values.
                        if (q2.Length > 0) {
                        
                        var r2 = new ProtoReader(q2.Buffer, q2.Start, q2.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, r2);
}
                        break;
                }
            }

            // R is checked before TutorialChapterId, so input that lacks both reports tag 1.
            if (!tag1Read) throw new ProtoMissingRequiredFieldException(typeof(BattleTutorialProgressSavedEvent), 1, "R");
            if (!tag2Read) throw new ProtoMissingRequiredFieldException(typeof(BattleTutorialProgressSavedEvent), 2, "TutorialChapterId");
        }

        public static BattleTutorialProgressSavedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Any null, empty or zero-length input is rejected here as a missing R, before the
            // range checks can run.
            bool n = buffer == null || buffer.Length == 0 || length == 0;

            if (n) throw new ProtoMissingRequiredFieldException(typeof(BattleTutorialProgressSavedEvent), 1, "R");

            // Example: a start equal to buffer.Length, such as 10 on a 10-byte array, is rejected
            // even though no bytes would be read.
            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");

            var newMessage = new BattleTutorialProgressSavedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(newMessage, reader);
            return newMessage;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleTutorialProgressSavedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleTutorialProgressSavedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            // The untyped interface path maps null in the same way as the typed overload, ending
            // in the missing-R exception.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        #endregion
    }
}
