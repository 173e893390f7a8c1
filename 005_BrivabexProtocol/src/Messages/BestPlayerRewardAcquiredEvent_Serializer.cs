/*
 * Converts a BestPlayerRewardAcquiredEvent to and from a tagged binary field stream using
 * ProtoSharp's ProtoWriter and ProtoReader. Serialize_Static first writes the base Event fields as
 * one nested blob under tag 127. It then writes the required result R, the optional ranking id,
 * the repeated currency and item increases, and the optional player ranking; each nested value
 * comes from that type's own serializer. On the read side, Deserialize_Static checks the buffer
 * range and passes a new message to DeserializeFields_Static, which accepts tags in any order,
 * rejects input without R and stores both lists as arrays. Every instance and object-typed member
 * forwards to these static methods.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    using ProtoSharp;
    using Brivabex.Protocol.EventSourcing;
    using Brivabex.Protocol.Rankings;
    using Brivabex.Protocol.Utils;

    /// <summary>
    /// Keeps no per-instance state, because every instance member reads a static field or calls a
    /// static method, so the shared Instance can serve every caller.
    /// </summary>
    public class BestPlayerRewardAcquiredEvent_Serializer : IProtoSerializer<BestPlayerRewardAcquiredEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Gets the unique identifier of the serialized message class.
        /// </summary>
        public Guid MetaId => MetaId_Static;

        /// <summary>
        /// Gets the meta data of the serialized message class.
        /// </summary>
        public byte[] MetaData => MetaData_Static;

        /// <summary>
        /// Gets the providers of meta data for the types that
        /// the message class references.
        /// </summary>
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

        public static byte[] Serialize_Static(BestPlayerRewardAcquiredEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");


            // Fields are written in this order: the base Event blob (127), then R (1), RankingId
            // (2), each currency increase (3), each item increase (4) and PlayerRanking (5). The
            // reader does not depend on this order.
            var @__writer = new ProtoWriter();

            // Event _super
            @__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));

            // Result R (required)
            @__writer.WriteInt32(1, 
                (Int32)message.R, ProtoFieldEncoding.Base128Signed);

            // RankingsUid? RankingId
            if (message.RankingId != null)
            {
                // When RankingId is null, no tag 2 is written, and the reader leaves RankingId as
                // the newly constructed message holds it.
                @__writer.WriteBytes(2, RankingsUid_Serializer.Serialize_Static(message.RankingId));
            }

            // IList<CurrencyIncreasedEvent> CurrenciesIncreased
            if (message.CurrenciesIncreased != null)
            {
                // Each element becomes its own tag 3 field, so a three-entry list yields three tag
                // 3 fields. A null list and an empty list both write nothing, and both read back
                // as an empty array.
                foreach (var _item1 in message.CurrenciesIncreased)
                {
                    // A null element has no encoding, so it aborts the whole serialization instead
                    // of being skipped.
                    if (_item1 == null) throw new ProtoNullValueException {};

                    @__writer.WriteBytes(3, 
                        Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Serialize_Static(_item1));
                }
            }

            // IList<ItemIncreasedEvent> ItemsIncreased
            if (message.ItemsIncreased != null)
            {
                foreach (var _item2 in message.ItemsIncreased)
                {
                    if (_item2 == null) throw new ProtoNullValueException {};

                    @__writer.WriteBytes(4, 
                        ItemIncreasedEvent_Serializer.Serialize_Static(_item2));
                }
            }

            // PlayerRanking? PlayerRanking
            if (message.PlayerRanking != null)
            {
                @__writer.WriteBytes(5, PlayerRanking_Serializer.Serialize_Static(message.PlayerRanking));
            }

            return @__writer.ToBytesBuffer();
        }

        /// <summary>
        /// Any other runtime type fails the cast with InvalidCastException. A null object passes
        /// the cast and is then rejected by Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BestPlayerRewardAcquiredEvent)message);
        }

        public byte[] Serialize(BestPlayerRewardAcquiredEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BestPlayerRewardAcquiredEvent)message);
        }


        /// <summary>
        /// Unknown tags fall through the switch, which has no default, so they are ignored. If a
        /// singular tag repeats, each read overwrites the previous one and the last wins.
        /// </summary>
        public static void DeserializeFields_Static(BestPlayerRewardAcquiredEvent message, ProtoReader reader)
        {
            var @__required = new bool[1];
            // Repeated entries are gathered in temporary lists and assigned only after the loop
            // and the R check. Until then, the message's collection properties are left untouched.
            ICollection<CurrencyIncreasedEvent> @__coll_CurrenciesIncreased = new List<CurrencyIncreasedEvent>();
            ICollection<ItemIncreasedEvent> @__coll_ItemsIncreased = new List<ItemIncreasedEvent>();

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    // Result R (required)
                    case 1:
                        // The integer is cast to the Result enum without a range check, so an
                        // undefined numeric value is kept as it is.
                        message.R = (BestPlayerRewardAcquiredEvent.Result)
                            field.ToInt32(ProtoFieldEncoding.Base128Signed);
                        @__required[0] = true;
                        break;

                    // RankingsUid? RankingId
                    case 2:
                        var @__field_RankingId = field.ToBytesRef();
                        message.RankingId = Brivabex.Protocol.Rankings.RankingsUid_Serializer.Deserialize_Static(
                            @__field_RankingId.Buffer,
                            @__field_RankingId.Start,
                            @__field_RankingId.Length);
                        break;

                    // IList<CurrencyIncreasedEvent> CurrenciesIncreased
                    case 3:
                        var @__field_CurrenciesIncreased = field.ToBytesRef();
                        @__coll_CurrenciesIncreased.Add(
                            Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Deserialize_Static(
                                @__field_CurrenciesIncreased.Buffer,
                                @__field_CurrenciesIncreased.Start,
                                @__field_CurrenciesIncreased.Length));
                        break;

                    // IList<ItemIncreasedEvent> ItemsIncreased
                    case 4:
                        var @__field_ItemsIncreased = field.ToBytesRef();
                        @__coll_ItemsIncreased.Add(
                            ItemIncreasedEvent_Serializer.Deserialize_Static(
                                @__field_ItemsIncreased.Buffer,
                                @__field_ItemsIncreased.Start,
                                @__field_ItemsIncreased.Length));
                        break;

                    // PlayerRanking? PlayerRanking
                    case 5:
                        var @__field_PlayerRanking = field.ToBytesRef();
                        message.PlayerRanking = PlayerRanking_Serializer.Deserialize_Static(
                            @__field_PlayerRanking.Buffer,
                            @__field_PlayerRanking.Start,
                            @__field_PlayerRanking.Length);
                        break;

                    // Event _super
                    case 127:
                        // Event_Serializer writes the base fields into this same message object. A
                        // zero-length payload is skipped, so no reader is built and the base
                        // fields stay as constructed.
                        var @__field__super = field.ToBytesRef();
                        if (@__field__super.Length > 0)
                        {
                            var @__reader__super = new ProtoReader(
                                @__field__super.Buffer,
                                @__field__super.Start,
                                @__field__super.Length);

                            Event_Serializer.DeserializeFields_Static(message, @__reader__super);
                        }
                        break;
                }
            }

            // The check runs after the loop because R may arrive anywhere. For example, a stream
            // holding only tags 2 and 127 ends here with the missing-field error for field 1, "R".
            if (!@__required[0])
            {
                throw new ProtoMissingRequiredFieldException(
                    typeof (BestPlayerRewardAcquiredEvent), 1, "R");
            }

            // Persist collection field CurrenciesIncreased
            message.CurrenciesIncreased = @__coll_CurrenciesIncreased.ToArray();
            // Persist collection field ItemsIncreased
            message.ItemsIncreased = @__coll_ItemsIncreased.ToArray();
        }

        public static BestPlayerRewardAcquiredEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An absent or empty buffer cannot contain R, so it is reported as the missing-R error
            // before any range check runs.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof (BestPlayerRewardAcquiredEvent), 1, "R");
            }

            // start must index inside the buffer, and the slice must end within it. For a 10-byte
            // buffer, start 8 with length 2 passes (8 + 2 = 10), while length 3 throws for
            // "length".
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new BestPlayerRewardAcquiredEvent();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BestPlayerRewardAcquiredEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer goes through Deserialize_Static(null, 0, 0), so it raises the same
        /// missing-R exception as an empty buffer.
        /// </summary>
        public BestPlayerRewardAcquiredEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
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

            return Deserialize_Static(buffer, 0, buffer.Length);
        }


        public static readonly BestPlayerRewardAcquiredEvent_Serializer Instance = 
            new BestPlayerRewardAcquiredEvent_Serializer();


        public static readonly Guid MetaId_Static = new Guid("04ad7ed7-4d61-359a-8486-2f603b2d20f5");

        /// <summary>
        /// MetaData and ReferenceMetaProviders return these null values for every instance.
        /// </summary>
        public static readonly byte[] MetaData_Static =
            null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
    }
}
