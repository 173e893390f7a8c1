/*
 * Converts LobbyTeamJoinedEvent messages to and from ProtoSharp's tagged binary format.
 * Serialize_Static writes the base event from Event_Serializer under tag 127, then R, the nested
 * LobbyTeamUid, the invitation fields and the two optional 64-bit ids. DeserializeFields_Static
 * fills one object from those tags, handing tag 127 to Event_Serializer and tag 2 to
 * LobbyTeamUid_Serializer, and then enforces the required set. Deserialize_Static validates the
 * buffer range and runs that read; the instance and interface members forward to these static
 * methods.
 */
namespace Brivabex.Protocol.Messages {
    using System;
    using ProtoSharp;
    using global::Brivabex.Protocol;

    public class LobbyTeamJoinedEvent_Serializer : IProtoSerializer<LobbyTeamJoinedEvent>, IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {
        public static readonly global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("20a6fd12-edd4-3b59-9095-5520a629b62f");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Both metadata members report null, so this serializer exposes no schema bytes or
        /// referenced providers.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }


        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LobbyTeamJoinedEvent message) {
            if(message == null) {
                throw new System.ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // The base event is serialized separately and embedded as one bytes field, so its
            // inner tags do not share a scope with tags 1 to 9.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, global::ProtoSharp.ProtoFieldEncoding.Varint);
            // LobbyTeamUid must be set. A null value aborts serialization with the same exception
            // type used for missing fields on read, and the bytes already written for tags 127 and
            // 1 are dropped along with the writer.
            if(message.LobbyTeamUid == null) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent), 2, "LobbyTeamUid");
            }
            // The uid is serialized by its own serializer and stored as one nested bytes field
            // under tag 2.
            writer.WriteBytes(2, global::Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Serialize_Static(message.LobbyTeamUid));
            writer.WriteInt32(4, (int)message.InvitationType, global::ProtoSharp.ProtoFieldEncoding.Varint);
            // Fixed encoding writes the 64-bit sequence as eight bytes whatever its value, while
            // the enums and the bool use compact encodings.
            writer.WriteUInt64(5, message.InvitationSequence, global::ProtoSharp.ProtoFieldEncoding.Fixed);
            writer.WriteBool(6, message.AcceptInvitation);
            // LeaderUserId and ChatRoomId are nullable. Tags 7 and 9 are written only when a value
            // is present, and the reader keeps no flag for them. An absent tag therefore leaves
            // the property at the default of a new object.
            if(message.LeaderUserId != null) {
                writer.WriteUInt64(7, message.LeaderUserId.Value, global::ProtoSharp.ProtoFieldEncoding.Fixed);
            }
            if(message.ChatRoomId != null) {
                writer.WriteUInt64(9, message.ChatRoomId.Value, global::ProtoSharp.ProtoFieldEncoding.Fixed);
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((LobbyTeamJoinedEvent)message);
        }

        public byte[] Serialize(LobbyTeamJoinedEvent message) {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((LobbyTeamJoinedEvent)message);
        }

        /// <summary>
        /// Five flags track the required tags, and tags 7 and 9 have none. A repeated tag
        /// overwrites the earlier value, and unknown tags are skipped.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamJoinedEvent message, ProtoReader reader) {
            bool RSpecified = false;
            bool LobbyTeamUidSpecified = false;
            bool InvitationTypeSpecified = false;
            bool InvitationSequenceSpecified = false;
            bool AcceptInvitationSpecified = false;
            foreach(var field in reader) {
                switch (field.Tag) {
                    case 1: {
                        message.R = (global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent.Result)field.ToInt32(ProtoFieldEncoding.Varint);
                        RSpecified = true;
                        break;
                    }
                    case 2: {
                        ProtoBufferRef valueRef = field.ToBytesRef();
                        // The tag-2 range is passed to LobbyTeamUid_Serializer as is, including
                        // when it is empty, and the object it returns replaces any earlier uid.
                        message.LobbyTeamUid = global::Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Deserialize_Static(valueRef.Buffer, valueRef.Start, valueRef.Length);
                        LobbyTeamUidSpecified = true;
                        break;
                    }
                    case 4: {
                        message.InvitationType = (global::Brivabex.Protocol.Messages.TeamInvitationType)field.ToInt32(ProtoFieldEncoding.Varint);
                        InvitationTypeSpecified = true;
                        break;
                    }
                    // The order of the cases does not matter, because each field is matched by its
                    // tag as it arrives.
                    case 7: {
                        message.LeaderUserId = field.ToUInt64(ProtoFieldEncoding.Fixed);
                        break;
                    }
                    case 5: {
                        message.InvitationSequence = field.ToUInt64(ProtoFieldEncoding.Fixed);
                        InvitationSequenceSpecified = true;
                        break;
                    }
                    case 6: {
                        message.AcceptInvitation = field.ToBool();
                        AcceptInvitationSpecified = true;
                        break;
                    }
                    case 9: {
                        message.ChatRoomId = field.ToUInt64(ProtoFieldEncoding.Fixed);
                        break;
                    }
                    case 127: {
                        ProtoBufferRef valueRef = field.ToBytesRef();
                        // An empty tag-127 block is ignored; otherwise a second reader over that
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
            // The checks run in tag order, so when several required fields are absent the
            // exception names the lowest tag. For example, with R and AcceptInvitation both
            // missing, it reports R.
            if(!RSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent), 1, "R");
            }
            if(!LobbyTeamUidSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent), 2, "LobbyTeamUid");
            }
            if(!InvitationTypeSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent), 4, "InvitationType");
            }
            if(!InvitationSequenceSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent), 5, "InvitationSequence");
            }
            if(!AcceptInvitationSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent), 6, "AcceptInvitation");
            }
        }

        public static LobbyTeamJoinedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input cannot contain R, so it surfaces as that missing required field. Because
            // this check comes before the range checks, (buffer, 3, 0) ends here.
            if(buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamJoinedEvent), 1, "R");
            }
            if(start < 0 || start >= buffer.Length) {
                throw new System.ArgumentOutOfRangeException("start");
            }
            // Example: with a 20-byte buffer, start 5 with length 15 passes, length 16 throws for
            // length, and start 20 throws for start.
            if(length < 0 || start + length > buffer.Length) {
                throw new System.ArgumentOutOfRangeException("length");
            }
            var result = new LobbyTeamJoinedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamJoinedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamJoinedEvent Deserialize(byte[] buffer) {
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
