/*
 * Converts a BattlePlayerLikedEvent to and from a tagged binary buffer using ProtoWriter and
 * ProtoReader. Serialize_Static first writes the base event fields, produced by Event_Serializer,
 * as one nested byte field under tag 127. It then writes the R result under tag 1 and the optional
 * UserId under tag 2. Deserialize_Static checks the buffer range, builds an empty message and
 * passes it to DeserializeFields_Static, which fills it tag by tag and sends the tag 127 bytes
 * back through Event_Serializer. The instance and object-typed members only forward to these
 * static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class BattlePlayerLikedEvent_Serializer : IProtoSerializer<BattlePlayerLikedEvent>, IProtoMetaProvider
    {
        /// <summary>
        /// The class has no instance fields and every member forwards to static code, so this one
        /// object can serve every caller.
        /// </summary>
        public static readonly BattlePlayerLikedEvent_Serializer Instance = new BattlePlayerLikedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("fc07edf9-e677-3a79-9c41-37ee61d1d1e4");

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        /// <summary>
        /// This field and ReferenceMetaProviders_Static are readonly and set to null, so the
        /// MetaData and ReferenceMetaProviders properties always return null for this message type.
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

        public static byte[] Serialize_Static(BattlePlayerLikedEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // The base event is serialized into its own byte array and embedded whole, so its tags
            // never mix with tags 1 and 2 of this message.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
            // UserId is optional: when it is null, tag 2 is left out, and a reader then leaves the
            // property as the freshly constructed message had it.
            if (message.UserId != null)
                writer.WriteUInt64(2, message.UserId.Value, ProtoFieldEncoding.FixedLength);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BattlePlayerLikedEvent)message);
        }

        public byte[] Serialize(BattlePlayerLikedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattlePlayerLikedEvent)message);
        }

        public static void DeserializeFields_Static(BattlePlayerLikedEvent message, ProtoReader reader)
        {
            var msg_HasField_R = false;
            // Tags other than 1, 2 and 127 match no case and are skipped. If a tag repeats, the
            // later value overwrites the earlier one.
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        // The int is cast straight to the enum, so a number with no named member
                        // is stored unchanged.
                        message.R = (BattlePlayerLikedEvent.Result)field.ToInt32(ProtoFieldEncoding.Variable);
                        msg_HasField_R = true;
                        break;
                    case 2:
                        message.UserId = field.ToUInt64(ProtoFieldEncoding.FixedLength);
                        break;
                    case 127:
                        var fieldBytes = field.ToBytesRef();
                        // A zero-length tag 127 is skipped, leaving the base event fields as the
                        // constructor set them.
                        if (fieldBytes.Length > 0)
                        {
                            var fieldReader = new ProtoReader(fieldBytes.Buffer, fieldBytes.Start, fieldBytes.Length);
                            Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, fieldReader);
                        }

                        break;
                }

            }

            if (!msg_HasField_R)
                throw new ProtoMissingRequiredFieldException(typeof(BattlePlayerLikedEvent), 1, "R");
        }

        public static BattlePlayerLikedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty input is reported as a missing required R field rather than as a bad
            // argument.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(BattlePlayerLikedEvent), 1, "R");
            if (start < 0 || !(start < buffer.Length))
                throw new ArgumentOutOfRangeException("start");
            // Example: with a 10-byte buffer, start 4 and length 6 pass because 4 + 6 = 10, while
            // length 7 gives 11 and throws here.
            if (length < 0 || (start + length) > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var message = new BattlePlayerLikedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattlePlayerLikedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattlePlayerLikedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
