/*
 * Turns LobbyBattleAbortedEvent into bytes and back. The message carries one field of its own, the
 * required R, plus the Event base data, which is kept as a nested byte field under tag 127 and
 * handled by Event_Serializer. Writing always emits tag 127, then tag 1. Reading accepts those two
 * tags in any order, ignores all others, and then fails if R never appeared. All public overloads
 * and interface members route through Serialize_Static and Deserialize_Static.
 */
namespace Brivabex.Protocol.Messages
{
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using System;

    public class LobbyBattleAbortedEvent_Serializer : IProtoSerializer<LobbyBattleAbortedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Single shared instance. It has no fields, so all callers share the same stateless
        /// forwarding object.
        /// </summary>
        public static readonly LobbyBattleAbortedEvent_Serializer Instance = new LobbyBattleAbortedEvent_Serializer();

        #region MetaData
        /// <summary>
        /// MetaId returns this fixed Guid, while the other two metadata members return null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("aa348fbe-7f30-3535-84c6-d4124d364ea0");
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
        public static byte[] Serialize_Static(LobbyBattleAbortedEvent message)
        {
            if (message == null) throw new System.ArgumentNullException("message");

            var writer = new ProtoWriter(); 
            // Event_Serializer receives this same object and produces the base part, which is
            // wrapped under tag 127.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // R is an enum, so it is cast to int and written under tag 1 on every call.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VInt);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyBattleAbortedEvent)message);
        }

        public byte[] Serialize(LobbyBattleAbortedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            // The cast throws InvalidCastException for an object of another type. A null object
            // casts to null and then triggers the ArgumentNullException in Serialize_Static.
            return Serialize_Static((LobbyBattleAbortedEvent)message);
        }
        #endregion

        #region Deserialization API
        public static void DeserializeFields_Static(LobbyBattleAbortedEvent message, ProtoReader reader)
        {
            var tag1Read = false;

            // Only tags 1 and 127 are acted on. Any other tag is passed over silently.
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: message.R = (LobbyBattleAbortedEvent.Result)field.ToInt32(ProtoFieldEncoding.VInt); tag1Read = true; break;
                    case 127: 
                        var q2 = field.ToBytesRef();
                        // A zero-length base blob is skipped, so no Event fields are set from it.
                        if (q2.Length > 0) {
                        
                        var r2 = new ProtoReader(q2.Buffer, q2.Start, q2.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, r2);
}
                        break;
                }
            }

            // The presence of R is checked only after the loop, because the base blob may come
            // before it or after it.
            if (!tag1Read) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleAbortedEvent), 1, "R");
        }

        public static LobbyBattleAbortedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input short-circuits to the missing-R exception, which
            // also keeps the Length checks below from touching a null array.
            bool n = buffer == null || buffer.Length == 0 || length == 0;

            if (n) throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleAbortedEvent), 1, "R");

            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            // Example: buffer length 8, start 3, length 5 gives 3 + 5 = 8, which is allowed;
            // length 6 gives 9 > 8 and throws.
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");

            var newMessage = new LobbyBattleAbortedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(newMessage, reader);
            return newMessage;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyBattleAbortedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyBattleAbortedEvent Deserialize(byte[] buffer)
        {
            // A null array goes through the zero-length path and ends in the same missing-R
            // exception.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        #endregion
    }
}
