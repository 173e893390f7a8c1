/*
 * Converts a LobbyBattleCompletedEvent to its tagged wire form and back. Besides its own fields,
 * the message carries base event data. Serialize_Static passes the same message object to
 * Event_Serializer and stores the result as nested bytes under tag 127. DeserializeFields_Static
 * parses that nested field back into the same object. Other nested values, such as GameResult and
 * the experience and currency changes, are each encoded by their own serializer. The three
 * repeated fields are written as one tag entry per item and rebuilt as lists or an array. Only R
 * is required on read, and it is checked after every field has been consumed.
 */
using ProtoSharp;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Brivabex.Protocol.Messages
{
    public class LobbyBattleCompletedEvent_Serializer : IProtoSerializer<LobbyBattleCompletedEvent>
    {
        /// <summary>
        /// One shared instance. The class has no instance fields, so every call through it matches
        /// the static methods.
        /// </summary>
        public static readonly LobbyBattleCompletedEvent_Serializer Instance = new LobbyBattleCompletedEvent_Serializer();


        #region IProtoSerializer implementation

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Fixed identifier for this message type, returned by MetaId; the two metadata fields
        /// below are null, so their properties report null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("82d6f034-95e2-358a-ae9c-026cf2971eaf");

        public static readonly byte[] MetaData_Static = null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;




        // LobbyBattleCompletedEvent



        public static byte[] Serialize_Static(LobbyBattleCompletedEvent message)
        {
            // A null message is rejected before anything is written.
            if (message == null) throw new ArgumentNullException("message");
            var writer = new ProtoWriter();
            // The base event portion goes out first, under tag 127. The reader does not depend on
            // that position, because it handles tags in any order.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // R is an enum written as its int value. It is always present, zero included.
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variant);
            // Each nested optional value is omitted when null. Otherwise it is encoded separately
            // by its serializer and embedded as a bytes field.
            if (message.GameResult != null)
            {
                writer.WriteBytes(2, Brivabex.Protocol.Battle.GameResult_Serializer.Serialize_Static(message.GameResult));
            }
            if (message.DefaultCharacterUpdated != null)
            {
                writer.WriteBytes(3, DefaultCharacterUpdatedEvent_Serializer.Serialize_Static(message.DefaultCharacterUpdated));
            }
            if (message.ExpIncreased != null)
            {
                writer.WriteBytes(4, Brivabex.Protocol.Utils.ExpIncreasedEvent_Serializer.Serialize_Static(message.ExpIncreased));
            }
            if (message.CurrencyIncreased != null)
            {
                writer.WriteBytes(5, Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Serialize_Static(message.CurrencyIncreased));
            }
            // Repeated field: each item becomes its own tag-6 entry, in enumeration order. A null
            // collection writes nothing, but a null item inside it throws ProtoNullValueException
            // and ends the whole call.
            if (message.WorldScores != null)
            foreach (var item in message.WorldScores)
            {
                if (item == null) throw new ProtoNullValueException();
                writer.WriteBytes(6, WorldScore_Serializer.Serialize_Static(item));
            }
            if (message.LadderBattleCompleted != null)
            {
                writer.WriteBytes(7, LadderBattleCompletedEvent_Serializer.Serialize_Static(message.LadderBattleCompleted));
            }
            // The same per-item rule applies to the tag-8 entries.
            if (message.EveryDayMissionIncreaseds != null)
            foreach (var item in message.EveryDayMissionIncreaseds)
            {
                if (item == null) throw new ProtoNullValueException();
                writer.WriteBytes(8, EveryDayMissionIncreasedEvent_Serializer.Serialize_Static(item));
            }
            if (message.EveryDayMissionReset != null)
            {
                writer.WriteBytes(9, EveryDayMissionResetEvent_Serializer.Serialize_Static(message.EveryDayMissionReset));
            }
            // LobbyUid is optional here: null just leaves out tag 10, and no check for it runs on
            // read.
            if (message.LobbyUid != null)
            {
                writer.WriteBytes(10, Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));
            }
            // The two counts are non-nullable and are written every time, zero included. No tag 11
            // is written or read.
            writer.WriteUInt32(12, message.SinglePlayCount, ProtoFieldEncoding.Variant);
            writer.WriteUInt32(13, message.TeamPlayCount, ProtoFieldEncoding.Variant);
            if (message.BattleRoomId != null)
            {
                writer.WriteUInt64(14, message.BattleRoomId.Value, ProtoFieldEncoding.ZigZag64);
            }
            // PlayerLikes follows the same per-item rule under tag 15, but is read back into an
            // array rather than a list.
            if (message.PlayerLikes != null)
            foreach (var item in message.PlayerLikes)
            {
                if (item == null) throw new ProtoNullValueException();
                writer.WriteBytes(15, QueryBattleRoomStatusAck_PlayerLike_Serializer.Serialize_Static(item));
            }
            if (message.DefaultRunePageIndexUpdated != null)
            {
                writer.WriteBytes(16, DefaultRunePageIndexUpdatedEvent_Serializer.Serialize_Static(message.DefaultRunePageIndexUpdated));
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyBattleCompletedEvent)message);
        }

        public byte[] Serialize(LobbyBattleCompletedEvent message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyBattleCompletedEvent)message);
        }

        /// <summary>
        /// Reads tags in any order; unknown tags are skipped and a repeated scalar tag keeps its
        /// last value. WorldScores and EveryDayMissionIncreaseds get new lists on the message
        /// before reading. So after a successful parse they are empty lists, never null, even when
        /// no tag 6 or 8 appears. The locals point at those same lists, so each Add lands on the
        /// message directly.
        /// </summary>
        public static void DeserializeFields_Static(LobbyBattleCompletedEvent message, ProtoReader reader)
        {
            var checkR = false;
            message.WorldScores = new List<WorldScore>(); var local_WorldScores = message.WorldScores;
            message.EveryDayMissionIncreaseds = new List<EveryDayMissionIncreasedEvent>(); var local_EveryDayMissionIncreaseds = message.EveryDayMissionIncreaseds;
            // PlayerLikes is collected in a separate list and copied to the message only after the
            // loop and the R check.
            var local_PlayerLikes = (ICollection<QueryBattleRoomStatusAck.PlayerLike>)new List<QueryBattleRoomStatusAck.PlayerLike>();
            foreach (var f in reader)
            {
                switch (f.Tag)
                {
                    case 1:
                        {
                            message.R = (LobbyBattleCompletedEvent.Result)f.ToInt32(ProtoFieldEncoding.Variant); checkR = true;
                        }
                        break;
                    case 2:
                        {
                            var local_ref = f.ToBytesRef();
                            message.GameResult = Brivabex.Protocol.Battle.GameResult_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length);
                        }
                        break;
                    case 3:
                        {
                            var local_ref = f.ToBytesRef();
                            message.DefaultCharacterUpdated = DefaultCharacterUpdatedEvent_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length);
                        }
                        break;
                    case 4:
                        {
                            var local_ref = f.ToBytesRef();
                            message.ExpIncreased = Brivabex.Protocol.Utils.ExpIncreasedEvent_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length);
                        }
                        break;
                    case 5:
                        {
                            var local_ref = f.ToBytesRef();
                            message.CurrencyIncreased = Brivabex.Protocol.Utils.CurrencyIncreasedEvent_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length);
                        }
                        break;
                    case 6:
                        {
                            var local_ref = f.ToBytesRef();
                            // Each tag-6 entry appends one element in stream order. Repeats are
                            // kept, unlike scalar tags, where the last occurrence wins.
                            local_WorldScores.Add(WorldScore_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length));
                        }
                        break;
                    case 7:
                        {
                            var local_ref = f.ToBytesRef();
                            message.LadderBattleCompleted = LadderBattleCompletedEvent_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length);
                        }
                        break;
                    case 8:
                        {
                            var local_ref = f.ToBytesRef();
                            // Tag-8 entries accumulate the same way into the list already on the
                            // message.
                            local_EveryDayMissionIncreaseds.Add(EveryDayMissionIncreasedEvent_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length));
                        }
                        break;
                    case 9:
                        {
                            var local_ref = f.ToBytesRef();
                            message.EveryDayMissionReset = EveryDayMissionResetEvent_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length);
                        }
                        break;
                    case 10:
                        {
                            var local_ref = f.ToBytesRef();
                            message.LobbyUid = Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length);
                        }
                        break;
                    case 12:
                        {
                            message.SinglePlayCount = f.ToUInt32(ProtoFieldEncoding.Variant);
                        }
                        break;
                    case 13:
                        {
                            message.TeamPlayCount = f.ToUInt32(ProtoFieldEncoding.Variant);
                        }
                        break;
                    case 14:
                        {
                            message.BattleRoomId = f.ToUInt64(ProtoFieldEncoding.ZigZag64);
                        }
                        break;
                    case 15:
                        {
                            var local_ref = f.ToBytesRef();
                            local_PlayerLikes.Add(QueryBattleRoomStatusAck_PlayerLike_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length));
                        }
                        break;
                    case 16:
                        {
                            var local_ref = f.ToBytesRef();
                            message.DefaultRunePageIndexUpdated = DefaultRunePageIndexUpdatedEvent_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length);
                        }
                        break;
                    // Base event fields. An empty nested slice is skipped, which leaves the base
                    // fields at their defaults. Otherwise a new reader is bounded to exactly the
                    // nested slice, so Event_Serializer cannot read past it. It writes into this
                    // same message object.
                    case 127:
                        {
                            var message_event_nested_ref = f.ToBytesRef();
                            if (message_event_nested_ref.Length > 0)
                            {
                                var message_event_nested_reader = new ProtoReader(message_event_nested_ref.Buffer, message_event_nested_ref.Start, message_event_nested_ref.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, message_event_nested_reader);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            // Only R is required; every other tag may be absent. A missing R throws before
            // PlayerLikes is assigned.
            if (!checkR) { throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleCompletedEvent), 1, "R"); }
            // ToArray copies the collected items. With no tag-15 entries, the result is an empty
            // array, not null.
            message.PlayerLikes = local_PlayerLikes.ToArray();
        }

        /// <summary>
        /// Checks the slice before parsing. A null buffer, an empty buffer or a zero length is
        /// reported as a missing R, tag 1. start must fall inside the buffer, and start + length
        /// must not pass its end. For example, a 10-byte buffer with start 0 and length 10 passes,
        /// while start 10 throws for "start".
        /// </summary>
        public static LobbyBattleCompletedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoMissingRequiredFieldException(typeof(LobbyBattleCompletedEvent), 1, "R"); }
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new LobbyBattleCompletedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyBattleCompletedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is forwarded as (null, 0, 0), which ends in the missing-R exception
        /// instead of failing on buffer.Length.
        /// </summary>
        public LobbyBattleCompletedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The explicit interface forms parse in the same way and return the message as object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }


        #endregion


    } // class
} // namespace
