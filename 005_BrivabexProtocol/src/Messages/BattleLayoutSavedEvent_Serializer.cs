/*
 * Converts BattleLayoutSavedEvent to and from a tagged binary form with ProtoWriter and
 * ProtoReader. Serialize_Static nests the bytes produced by Event_Serializer under tag 127, then
 * writes R under tag 1 and Layout under tag 2. DeserializeFields_Static reads the fields in
 * whatever order they arrive and hands tag 127 back to Event_Serializer, which fills the same
 * message object. Every other entry point, whether static or instance, typed or object-based,
 * forwards to those two methods.
 */
namespace Brivabex.Protocol.Messages
{
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using System;

    public class BattleLayoutSavedEvent_Serializer : IProtoSerializer<BattleLayoutSavedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that work through the interfaces. Every instance member
        /// forwards to a static one, so this object holds no state of its own.
        /// </summary>
        public static readonly BattleLayoutSavedEvent_Serializer Instance = new BattleLayoutSavedEvent_Serializer();

        #region MetaData
        public static readonly Guid MetaId_Static = new Guid("51e46869-be13-327e-9d06-b2be1ae201ca");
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
        public static byte[] Serialize_Static(BattleLayoutSavedEvent message)
        {
            if (message == null) throw new System.ArgumentNullException("message");

            var writer = new ProtoWriter(); 
            // The inherited Event part is written first as one nested byte field. Its tag 127 lies
            // apart from this type's tags 1 and 2, so the two sets of fields never clash on read.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VInt);
            // Layout is optional on the wire. When it is null nothing is written, and on read the
            // property keeps whatever a new instance holds.
            if (message.Layout != null) writer.WriteString(2, message.Layout, ProtoFieldEncoding.UTF8);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BattleLayoutSavedEvent)message);
        }

        public byte[] Serialize(BattleLayoutSavedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattleLayoutSavedEvent)message);
        }
        #endregion

        #region Deserialization API
        public static void DeserializeFields_Static(BattleLayoutSavedEvent message, ProtoReader reader)
        {
            var tag1Read = false;

            // Tags other than 1, 2 and 127 fall through the switch and are skipped. If a tag
            // appears twice, the later value overwrites the earlier one.
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1: message.R = (BattleLayoutSavedEvent.Result)field.ToInt32(ProtoFieldEncoding.VInt); tag1Read = true; break;
                    case 2: message.Layout = field.ToString(ProtoFieldEncoding.UTF8); break;
                    case 127: 
                        var q2 = field.ToBytesRef();
                        // A zero-length tag-127 payload is not parsed, so the Event fields keep
                        // their defaults.
                        if (q2.Length > 0) {
                        
                        var r2 = new ProtoReader(q2.Buffer, q2.Start, q2.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, r2);
}
                        break;
                }
            }

            // R is the only required field. It is checked after the loop because the fields may
            // arrive in any order.
            if (!tag1Read) throw new ProtoMissingRequiredFieldException(typeof(BattleLayoutSavedEvent), 1, "R");
        }

        public static BattleLayoutSavedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // The buffer is tested for null first, so the Length checks below never dereference
            // null. Null, empty and zero-length input all report a missing R rather than an
            // argument error.
            bool n = buffer == null || buffer.Length == 0 || length == 0;

            if (n) throw new ProtoMissingRequiredFieldException(typeof(BattleLayoutSavedEvent), 1, "R");

            if (start < 0 || start >= buffer.Length) throw new System.ArgumentOutOfRangeException("start");
            // Example: with a 10-byte buffer, start 9 passes the check above, but length 2 gives 9
            // + 2 = 11 > 10, so "length" is thrown.
            if (length < 0 || start + length > buffer.Length) throw new System.ArgumentOutOfRangeException("length");

            var newMessage = new BattleLayoutSavedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(newMessage, reader);
            return newMessage;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleLayoutSavedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleLayoutSavedEvent Deserialize(byte[] buffer)
        {
            // Null goes down the zero-length path, so it fails the same way as an empty array.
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
