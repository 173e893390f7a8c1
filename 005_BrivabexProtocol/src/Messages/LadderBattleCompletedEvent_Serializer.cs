/*
 * Encodes a LadderBattleCompletedEvent as tagged bytes and decodes it back, following the same
 * pattern as the other event serializers. The base event fields are nested under tag 127 through
 * Event_Serializer, and the optional ItemIncreased payload is nested under tag 6 through
 * RandomItemsIncreasedEvent_Serializer. Five scalar fields (result, season, cup change, cups
 * after, tier) are always written and are required on read. BestTier is written only when it has a
 * value. Every public and interface entry point ends in Serialize_Static or Deserialize_Static,
 * which keep no state between calls.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using ProtoSharp;

    public class LadderBattleCompletedEvent_Serializer : IProtoSerializer<LadderBattleCompletedEvent>, IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// This object can be used as serializer and deserializer. The use purpose is memory saving.
        /// </summary>
        public static readonly LadderBattleCompletedEvent_Serializer Instance = new LadderBattleCompletedEvent_Serializer();

        /// <summary>
        /// Returned unchanged by the MetaId property of every instance. The two fields below are
        /// null, so MetaData and ReferenceMetaProviders also return null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("ffc9455f-ecd6-33bb-8c59-f082cbbe3998");

        public static readonly byte[] MetaData_Static = null;

        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        /// <summary>
        /// Writes tag 127 before the event's own fields. A null argument throws
        /// ArgumentNullException before anything is written.
        /// </summary>
        public static byte[] Serialize_Static(LadderBattleCompletedEvent message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // The result enum is written as its int value with variant encoding and is cast back
            // without validation on read.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variant);
            writer.WriteUInt32(2, message.SeasonId, ProtoFieldEncoding.Variant);
            // CupsChanged is an Int32 written with Fixed64 encoding. DeserializeFields_Static
            // reads tag 3 with the same encoding, and both sides must stay matched for the value
            // to decode.
            writer.WriteInt32(3, message.CupsChanged, ProtoFieldEncoding.Fixed64);
            // CupsAfterChanged is unsigned and variant-encoded, while CupsChanged above is signed,
            // so the change may be negative while the total is not.
            writer.WriteUInt32(4, message.CupsAfterChanged, ProtoFieldEncoding.Variant);
            writer.WriteInt32(5, (int)message.Tier, ProtoFieldEncoding.Variant);
            // A null nested event is left out. On read, tag 6 is optional, so its absence leaves
            // ItemIncreased unassigned.
            if (message.ItemIncreased != null)
            {
                // The nested event is fully serialized into its own array first and then embedded
                // as one length-prefixed field.
                writer.WriteBytes(6, global::Brivabex.Protocol.Messages.RandomItemsIncreasedEvent_Serializer.Serialize_Static(message.ItemIncreased));
            }
            // BestTier is written only when it has a value, so a null BestTier is simply not
            // assigned on read.
            if (message.BestTier.HasValue)
            {
                writer.WriteInt32(7, (int)message.BestTier.Value, ProtoFieldEncoding.Variant);
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LadderBattleCompletedEvent)message);
        }

        public byte[] Serialize(LadderBattleCompletedEvent message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// A wrong runtime type throws InvalidCastException. A null argument passes the cast and is
        /// then rejected by Serialize_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LadderBattleCompletedEvent)message);
        }

        /// <summary>
        /// Each of the five flags records whether its required tag has been seen. Tags 6, 7 and 127
        /// have no flag because they may be absent.
        /// </summary>
        public static void DeserializeFields_Static(LadderBattleCompletedEvent message, ProtoReader reader)
        {
            var fRequired = false;
            var fRequired2 = false;
            var fRequired3 = false;
            var fRequired4 = false;
            var fRequired5 = false;
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (LadderBattleCompletedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variant);
                        fRequired = true;
                        break;
                    case 2:
                        message.SeasonId = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        fRequired2 = true;
                        break;
                    case 3:
                        // Must use the same Fixed64 encoding that Serialize_Static uses for tag 3.
                        message.CupsChanged = fieldReader.ToInt32(ProtoFieldEncoding.Fixed64);
                        fRequired3 = true;
                        break;
                    case 4:
                        message.CupsAfterChanged = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        fRequired4 = true;
                        break;
                    case 5:
                        message.Tier = (global::Brivabex.Protocol.Users.LadderTier)fieldReader.ToInt32(ProtoFieldEncoding.Variant);
                        fRequired5 = true;
                        break;
                    // If tag 6 appears more than once, the last occurrence replaces ItemIncreased
                    // instead of merging with the earlier one.
                    case 6:
                        var messageRef6 = fieldReader.ToBytesRef();
                        message.ItemIncreased = global::Brivabex.Protocol.Messages.RandomItemsIncreasedEvent_Serializer.Deserialize_Static(messageRef6.Buffer, messageRef6.Start, messageRef6.Length);
                        break;
                    case 7:
                        message.BestTier = (global::Brivabex.Protocol.Users.LadderTier)fieldReader.ToInt32(ProtoFieldEncoding.Variant);
                        break;
                    case 127:
                        var messageRef127 = fieldReader.ToBytesRef();
                        // A zero-length base blob is skipped, so the base fields keep whatever
                        // values the new event already had.
                        if (messageRef127.Length > 0)
                        {
                            var whereReader127 = new ProtoReader(messageRef127.Buffer, messageRef127.Start, messageRef127.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, whereReader127);
                        }
                        break;
                }
            }
            // The checks run in tag order, so the lowest missing tag is the one reported. For
            // example, a buffer holding only tags 1 and 3 throws for SeasonId (tag 2), not for
            // CupsAfterChanged or Tier.
            if (!fRequired)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderBattleCompletedEvent), 1, "R");
            }
            if (!fRequired2)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderBattleCompletedEvent), 2, "SeasonId");
            }
            if (!fRequired3)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderBattleCompletedEvent), 3, "CupsChanged");
            }
            if (!fRequired4)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderBattleCompletedEvent), 4, "CupsAfterChanged");
            }
            if (!fRequired5)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderBattleCompletedEvent), 5, "Tier");
            }
        }

        /// <summary>
        /// Checks the arguments, builds a new event and fills it from a ProtoReader limited to the
        /// given range.
        /// </summary>
        public static LadderBattleCompletedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null, empty or zero-length input is reported as a missing tag 1, the same error an
            // empty field list would raise.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LadderBattleCompletedEvent), 1, "R");
            }
            // start must index an existing byte. For example, a 4-byte buffer accepts start values
            // 0 to 3.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // start + length may equal buffer.Length but not exceed it. For example, start 2 and
            // length 2 on a 4-byte buffer is accepted.
            if (length < 0 || (start + length) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message1 = new LadderBattleCompletedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message1, reader);
            return message1;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LadderBattleCompletedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes a zero-length call, so the caller sees
        /// ProtoMissingRequiredFieldException for R.
        /// </summary>
        public LadderBattleCompletedEvent Deserialize(byte[] buffer)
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
        /// Same null handling as the typed overload, with the event returned as object.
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
