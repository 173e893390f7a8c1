/*
 * Converts LobbyTeamMemberInvitedEvent messages to and from ProtoSharp's tagged binary format.
 * Serialize_Static embeds the base event from Event_Serializer under tag 127 and then writes R,
 * UserId, two lobby preference enums and PositionOrder under tags 1 to 5, all unconditionally.
 * DeserializeFields_Static fills one object from those tags, hands tag 127 to Event_Serializer,
 * and requires all five outer tags. Deserialize_Static validates the buffer range and drives that
 * read; the instance and interface members forward to these static methods.
 */
namespace Brivabex.Protocol.Messages {
    using System;
    using ProtoSharp;
    using global::Brivabex.Protocol;

    public class LobbyTeamMemberInvitedEvent_Serializer : IProtoSerializer<LobbyTeamMemberInvitedEvent>, IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {
        public static readonly global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("5e20fdec-c8c7-3821-b336-75b77730b6b9");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Both metadata members report null, so no schema bytes or referenced providers are
        /// exposed.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }


        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LobbyTeamMemberInvitedEvent message) {
            if(message == null) {
                throw new System.ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // The base event is serialized separately and stored as one nested bytes field, so its
            // inner tags are separate from tags 1 to 5.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, global::ProtoSharp.ProtoFieldEncoding.Varint);
            // Fixed encoding stores the 64-bit UserId as eight bytes whatever its value.
            writer.WriteUInt64(2, message.UserId, global::ProtoSharp.ProtoFieldEncoding.Fixed);
            writer.WriteInt32(3, (int)message.BattleTeamPref, global::ProtoSharp.ProtoFieldEncoding.Varint);
            writer.WriteInt32(4, (int)message.BattleCharacterPref, global::ProtoSharp.ProtoFieldEncoding.Varint);
            // PositionOrder uses unsigned varint, so small values such as 0 to 127 take a single
            // byte.
            writer.WriteUInt32(5, message.PositionOrder, global::ProtoSharp.ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((LobbyTeamMemberInvitedEvent)message);
        }

        public byte[] Serialize(LobbyTeamMemberInvitedEvent message) {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((LobbyTeamMemberInvitedEvent)message);
        }

        /// <summary>
        /// One flag per outer tag, so every field except the base event is required. A repeated tag
        /// overwrites the earlier value, and unknown tags are skipped.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamMemberInvitedEvent message, ProtoReader reader) {
            bool RSpecified = false;
            bool UserIdSpecified = false;
            bool BattleTeamPrefSpecified = false;
            bool BattleCharacterPrefSpecified = false;
            bool PositionOrderSpecified = false;
            foreach(var field in reader) {
                switch (field.Tag) {
                    case 1: {
                        message.R = (global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent.Result)field.ToInt32(ProtoFieldEncoding.Varint);
                        RSpecified = true;
                        break;
                    }
                    case 2: {
                        message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed);
                        UserIdSpecified = true;
                        break;
                    }
                    case 3: {
                        // The int-to-enum cast accepts any number, so an undefined preference
                        // value is stored as read rather than rejected.
                        message.BattleTeamPref = (global::Brivabex.Protocol.Lobbies.BattleTeamPref)field.ToInt32(ProtoFieldEncoding.Varint);
                        BattleTeamPrefSpecified = true;
                        break;
                    }
                    case 4: {
                        message.BattleCharacterPref = (global::Brivabex.Protocol.Lobbies.BattleCharacterPref)field.ToInt32(ProtoFieldEncoding.Varint);
                        BattleCharacterPrefSpecified = true;
                        break;
                    }
                    case 5: {
                        message.PositionOrder = field.ToUInt32(ProtoFieldEncoding.Varint);
                        PositionOrderSpecified = true;
                        break;
                    }
                    case 127: {
                        ProtoBufferRef valueRef = field.ToBytesRef();
                        // An empty tag-127 block is skipped; otherwise a second reader over that
                        // range writes the inherited event fields into this same object.
                        if(valueRef.Length > 0) {
                            var referenceReader = new ProtoReader(valueRef.Buffer, valueRef.Start, valueRef.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, referenceReader);
                        }
                        break;
                    }
                    default: {
                        break;
                    }
                }
            }
            // The checks run in tag order, so with UserId and PositionOrder both absent, the
            // exception names UserId (tag 2).
            if(!RSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent), 1, "R");
            }
            if(!UserIdSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent), 2, "UserId");
            }
            if(!BattleTeamPrefSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent), 3, "BattleTeamPref");
            }
            if(!BattleCharacterPrefSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent), 4, "BattleCharacterPref");
            }
            if(!PositionOrderSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent), 5, "PositionOrder");
            }
        }

        public static LobbyTeamMemberInvitedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input cannot contain R, so it is reported as that missing required field. This
            // check runs before the range checks, so (buffer, 3, 0) ends here too.
            if(buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamMemberInvitedEvent), 1, "R");
            }
            if(start < 0 || start >= buffer.Length) {
                throw new System.ArgumentOutOfRangeException("start");
            }
            // Example: with a 20-byte buffer, start 5 with length 15 passes, length 16 throws for
            // length, and start 20 throws for start.
            if(length < 0 || start + length > buffer.Length) {
                throw new System.ArgumentOutOfRangeException("length");
            }
            var result = new LobbyTeamMemberInvitedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamMemberInvitedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamMemberInvitedEvent Deserialize(byte[] buffer) {
            if(buffer == null) {
                // A null buffer goes through Deserialize_Static so it fails with the missing-R
                // exception instead of dereferencing buffer.Length.
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer) {
            if(buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
   }
}
