/*
 * Converts LobbyTeamMemberKickedEvent messages to and from ProtoSharp's tagged binary format.
 * Serialize_Static embeds the base event from Event_Serializer under tag 127, then writes the R
 * enum under tag 1 and UserId under tag 2. DeserializeFields_Static reads those tags into one
 * object, passes the tag-127 block to Event_Serializer for the inherited fields, and requires R
 * and UserId. Deserialize_Static checks the buffer range and runs that read; every other member
 * forwards to these two static methods.
 */
namespace Brivabex.Protocol.Messages {
    using System;
    using ProtoSharp;
    using global::Brivabex.Protocol;

    public class LobbyTeamMemberKickedEvent_Serializer : IProtoSerializer<LobbyTeamMemberKickedEvent>, IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {
        public static readonly global::Brivabex.Protocol.Messages.LobbyTeamMemberKickedEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.LobbyTeamMemberKickedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("fb192489-8f69-32cd-8690-2ff35a9ceb5f");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Both metadata members report null, so no schema bytes or referenced providers are
        /// exposed.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }


        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LobbyTeamMemberKickedEvent message) {
            if(message == null) {
                throw new System.ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // The base event is serialized on its own and embedded as one bytes field, so its
            // inner tags do not mix with tags 1 and 2.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, global::ProtoSharp.ProtoFieldEncoding.Varint);
            // UserId is always written in fixed encoding, as eight bytes whatever its value.
            writer.WriteUInt64(2, message.UserId, global::ProtoSharp.ProtoFieldEncoding.Fixed);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((LobbyTeamMemberKickedEvent)message);
        }

        public byte[] Serialize(LobbyTeamMemberKickedEvent message) {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((LobbyTeamMemberKickedEvent)message);
        }

        /// <summary>
        /// Fields may arrive in any order; a repeated tag overwrites the earlier value, and unknown
        /// tags are skipped through default.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamMemberKickedEvent message, ProtoReader reader) {
            bool RSpecified = false;
            bool UserIdSpecified = false;
            foreach(var field in reader) {
                switch (field.Tag) {
                    case 1: {
                        message.R = (global::Brivabex.Protocol.Messages.LobbyTeamMemberKickedEvent.Result)field.ToInt32(ProtoFieldEncoding.Varint);
                        RSpecified = true;
                        break;
                    }
                    case 2: {
                        message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed);
                        UserIdSpecified = true;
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
            // R is checked first, so input lacking both tags reports R (tag 1), not UserId.
            if(!RSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamMemberKickedEvent), 1, "R");
            }
            if(!UserIdSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamMemberKickedEvent), 2, "UserId");
            }
        }

        public static LobbyTeamMemberKickedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input cannot hold R, so it surfaces as that missing required field. This check
            // precedes the range checks, so (buffer, 3, 0) lands here.
            if(buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamMemberKickedEvent), 1, "R");
            }
            if(start < 0 || start >= buffer.Length) {
                throw new System.ArgumentOutOfRangeException("start");
            }
            // Example: with a 20-byte buffer, start 5 with length 15 passes, length 16 throws for
            // length, and start 20 throws for start.
            if(length < 0 || start + length > buffer.Length) {
                throw new System.ArgumentOutOfRangeException("length");
            }
            var result = new LobbyTeamMemberKickedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamMemberKickedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamMemberKickedEvent Deserialize(byte[] buffer) {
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
