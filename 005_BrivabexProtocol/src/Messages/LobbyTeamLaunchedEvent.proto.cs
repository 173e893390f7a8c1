/*
 * Converts LobbyTeamLaunchedEvent messages to and from ProtoSharp's tagged binary format.
 * Serialize_Static embeds the base event from Event_Serializer under tag 127, writes R and three
 * lobby enums under tags 1 to 4, and adds the nullable LobbyTeamId and ChatRoomId under tags 5 and
 * 6 when they are set. DeserializeFields_Static fills one object from those tags and then requires
 * tags 1 to 4. Deserialize_Static checks the buffer range and runs that read; the other members
 * forward to these static methods.
 */
namespace Brivabex.Protocol.Messages {
    using System;
    using ProtoSharp;
    using global::Brivabex.Protocol;

    public class LobbyTeamLaunchedEvent_Serializer : IProtoSerializer<LobbyTeamLaunchedEvent>, IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {
        public static readonly global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("94492f9f-ea91-3662-b856-f753b7116162");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Both metadata members report null, so no schema bytes or referenced providers are
        /// exposed.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }


        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LobbyTeamLaunchedEvent message) {
            if(message == null) {
                throw new System.ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // The base event is serialized on its own and embedded as one bytes field, so its
            // inner tags are kept apart from tags 1 to 6.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, global::ProtoSharp.ProtoFieldEncoding.Varint);
            // Each enum is cast to int and written as a varint; a number outside the declared
            // members is written unchanged.
            writer.WriteInt32(2, (int)message.LobbyTeamType, global::ProtoSharp.ProtoFieldEncoding.Varint);
            writer.WriteInt32(3, (int)message.BattleTeamPref, global::ProtoSharp.ProtoFieldEncoding.Varint);
            writer.WriteInt32(4, (int)message.BattleCharacterPref, global::ProtoSharp.ProtoFieldEncoding.Varint);
            // A tag is written only when the nullable id has a value. On read, an absent tag 5 or
            // 6 leaves the id at the default of a new object.
            if(message.LobbyTeamId != null) {
                writer.WriteUInt64(5, message.LobbyTeamId.Value, global::ProtoSharp.ProtoFieldEncoding.Fixed);
            }
            if(message.ChatRoomId != null) {
                writer.WriteUInt64(6, message.ChatRoomId.Value, global::ProtoSharp.ProtoFieldEncoding.Fixed);
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((LobbyTeamLaunchedEvent)message);
        }

        public byte[] Serialize(LobbyTeamLaunchedEvent message) {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((LobbyTeamLaunchedEvent)message);
        }

        /// <summary>
        /// Four flags track the required tags 1 to 4, and tags 5 and 6 have none. A repeated tag
        /// overwrites the earlier value, and unknown tags are skipped.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamLaunchedEvent message, ProtoReader reader) {
            bool RSpecified = false;
            bool LobbyTeamTypeSpecified = false;
            bool BattleTeamPrefSpecified = false;
            bool BattleCharacterPrefSpecified = false;
            foreach(var field in reader) {
                switch (field.Tag) {
                    case 1: {
                        message.R = (global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent.Result)field.ToInt32(ProtoFieldEncoding.Varint);
                        RSpecified = true;
                        break;
                    }
                    case 2: {
                        // The int-to-enum cast accepts any number, so an undefined value read from
                        // the wire is stored as is rather than rejected.
                        message.LobbyTeamType = (global::Brivabex.Protocol.Lobbies.LobbyType)field.ToInt32(ProtoFieldEncoding.Varint);
                        LobbyTeamTypeSpecified = true;
                        break;
                    }
                    case 3: {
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
                        message.LobbyTeamId = field.ToUInt64(ProtoFieldEncoding.Fixed);
                        break;
                    }
                    case 6: {
                        message.ChatRoomId = field.ToUInt64(ProtoFieldEncoding.Fixed);
                        break;
                    }
                    case 127: {
                        ProtoBufferRef valueRef = field.ToBytesRef();
                        // An empty tag-127 block is skipped; otherwise a second reader over that
                        // range fills the inherited fields of this same object.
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
            // The checks run in tag order, so if both LobbyTeamType and BattleCharacterPref are
            // missing, the exception names LobbyTeamType (tag 2).
            if(!RSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent), 1, "R");
            }
            if(!LobbyTeamTypeSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent), 2, "LobbyTeamType");
            }
            if(!BattleTeamPrefSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent), 3, "BattleTeamPref");
            }
            if(!BattleCharacterPrefSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent), 4, "BattleCharacterPref");
            }
        }

        public static LobbyTeamLaunchedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input cannot hold R, so it is reported as that missing required field. This
            // check comes before the range checks, so (buffer, 3, 0) also lands here.
            if(buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamLaunchedEvent), 1, "R");
            }
            if(start < 0 || start >= buffer.Length) {
                throw new System.ArgumentOutOfRangeException("start");
            }
            // Example: with a 20-byte buffer, start 5 with length 15 passes, length 16 throws for
            // length, and start 20 throws for start.
            if(length < 0 || start + length > buffer.Length) {
                throw new System.ArgumentOutOfRangeException("length");
            }
            var result = new LobbyTeamLaunchedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamLaunchedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamLaunchedEvent Deserialize(byte[] buffer) {
            if(buffer == null) {
                // A null buffer is routed through Deserialize_Static so it fails with the
                // missing-R exception instead of dereferencing buffer.Length.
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
