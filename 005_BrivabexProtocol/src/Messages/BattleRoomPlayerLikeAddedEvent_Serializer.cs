/*
 * Converts a BattleRoomPlayerLikeAddedEvent to and from a tagged binary buffer using ProtoWriter
 * and ProtoReader. Serialize_Static first writes the base Event fields as one nested blob under
 * tag 127. It then writes R, the required PlayerLike and the optional UpdateWorldScore, and each
 * nested message is produced by its own serializer. Deserialize_Static checks the buffer range,
 * creates an empty event and passes it to DeserializeFields_Static. That method fills fields by
 * tag in whatever order they arrive, then throws if R or PlayerLike never appeared. Every other
 * public and interface method routes to these two static methods.
 */
using System;
using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Keeps no per-call state because all work happens in the static methods, so the shared
    /// Instance can be used instead of creating new serializers.
    /// </summary>
    public class BattleRoomPlayerLikeAddedEvent_Serializer : IProtoSerializer<BattleRoomPlayerLikeAddedEvent>
    {
        public static readonly BattleRoomPlayerLikeAddedEvent_Serializer Instance = new BattleRoomPlayerLikeAddedEvent_Serializer();

        /// <summary>
        /// Constant returned by MetaId for every instance; it does not depend on any message
        /// contents.
        /// </summary>
        public static readonly Guid MetaId_Static = new System.Guid("b7bcafb5-ddfb-3eb0-a77f-72e00cea25b6");
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        /// <summary>
        /// Left null, so MetaData, and likewise ReferenceMetaProviders below, report nothing to
        /// callers going through the interface.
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
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent message)
        {
            // Rejects a null message up front instead of failing on the first property access.
            if (message == null) { throw new ArgumentNullException("message"); }
            var writer = new ProtoWriter();
            // The base Event part is serialized into its own buffer and written first under tag
            // 127. The reader feeds that blob back into the same object through
            // Event_Serializer.DeserializeFields_Static.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // R is written on every call, even at its default value, so a round trip always
            // satisfies the reader's required check for tag 1.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt); 
            // Throws before any buffer is returned, so a missing PlayerLike produces no partial
            // output. The tag 2 and the name "PlayerLike" match the reader's own check.
            if (message.PlayerLike == null) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent), 2, "PlayerLike"); }
            writer.WriteBytes(2, global::Brivabex.Protocol.Messages.BattleRoomSnapshot_PlayerLike_Serializer.Serialize_Static(message.PlayerLike)); 
            // Optional field: when it is null, tag 4 is omitted and the reader leaves
            // UpdateWorldScore as the constructor set it.
            if (message.UpdateWorldScore != null)
            {
                writer.WriteBytes(4, global::Brivabex.Protocol.Messages.UpdateWorldScore_Serializer.Serialize_Static(message.UpdateWorldScore));
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent)message);
        }
        public byte[] Serialize(global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent message)
        {
            return Serialize_Static(message);
        }
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent)message);
        }
        /// <summary>
        /// Fills an existing message from reader. The two flags record whether tags 1 and 2 were
        /// seen, so the checks after the loop can enforce them. If a tag repeats, the later value
        /// overwrites the earlier one.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent message, ProtoReader reader)
        {
            bool validate_R = false;
            bool validate_PlayerLike = false;
            {
                foreach (var fr in reader)
                {
                    switch (fr.Tag)
                    {
                        case 1:
                        {
                            message.R = (global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent.Result)fr.ToInt32(ProtoFieldEncoding.VarInt);
                            validate_R = true;
                            break;
                        }
                        case 2:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            message.PlayerLike = global::Brivabex.Protocol.Messages.BattleRoomSnapshot_PlayerLike_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                            validate_PlayerLike = true;
                            break;
                        }
                        case 4:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            message.UpdateWorldScore = global::Brivabex.Protocol.Messages.UpdateWorldScore_Serializer.Deserialize_Static(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                            break;
                        }
                        case 127:
                        {
                            ProtoBufferRef subBuffer = fr.ToBytesRef();
                            // An empty base blob is skipped, which leaves the base Event fields at
                            // their constructor values.
                            if (subBuffer.Length > 0)
                            {
                                var unknownReader = new ProtoReader(subBuffer.Buffer, subBuffer.Start, subBuffer.Length);
                                global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, unknownReader);
                            }
                            break;
                        }
                        // Any tag not mapped above, for example 3 or 5, is ignored rather than
                        // raising an error.
                        default:
                            break;
                    }
                }
            }
            // These checks run only after the whole buffer has been consumed, so the order of
            // fields on the wire does not matter.
            if (validate_R == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent), 1, "R"); }
            if (validate_PlayerLike == false) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent), 2, "PlayerLike"); }
        }
        public static global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as a missing R, the first required
            // field. This check runs before the range checks, so a call such as (buffer, 99, 0)
            // throws this exception, not ArgumentOutOfRangeException.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent), 1, "R"); }
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            // Example: with a 10-byte buffer, start 4 and length 8 give 4 + 8 = 12 > 10, so this
            // throws for "length". Start 4 with length 6 ends exactly at 10 and passes.
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
            var message = new global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        public global::Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent Deserialize(byte[] buffer)
        {
            // A null buffer is passed on as (null, 0, 0), so it reaches the missing-R exception
            // instead of a NullReferenceException on buffer.Length.
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
