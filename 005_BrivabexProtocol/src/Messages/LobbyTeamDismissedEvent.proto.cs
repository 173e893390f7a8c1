/*
 * Converts LobbyTeamDismissedEvent messages to and from ProtoSharp's tagged binary format.
 * Serialize_Static embeds the base event data, produced by Event_Serializer, as a nested bytes
 * field under tag 127 and then writes the R enum under tag 1. DeserializeFields_Static reverses
 * this, filling one object from both the outer tags and the nested block. Deserialize_Static
 * checks the buffer range, creates the message and runs that read. The instance and interface
 * members only forward to these static methods.
 */
namespace Brivabex.Protocol.Messages {
    using System;
    using ProtoSharp;
    using global::Brivabex.Protocol;

    public class LobbyTeamDismissedEvent_Serializer : IProtoSerializer<LobbyTeamDismissedEvent>, IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {
        public static readonly global::Brivabex.Protocol.Messages.LobbyTeamDismissedEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.LobbyTeamDismissedEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid("38db0c04-2ffb-354b-96e7-fae1679deb3e");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Both metadata members report null, so no schema bytes and no referenced providers are
        /// exposed for this message.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }


        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LobbyTeamDismissedEvent message) {
            if(message == null) {
                throw new System.ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // The base event is serialized on its own and stored as one length-delimited field, so
            // its inner tags live in a separate scope from this message's tags.
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // R is always written; the cast keeps whatever number the enum holds, so a value
            // outside the declared members is written unchanged.
            writer.WriteInt32(1, (int)message.R, global::ProtoSharp.ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((LobbyTeamDismissedEvent)message);
        }

        public byte[] Serialize(LobbyTeamDismissedEvent message) {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message) {
            return Serialize_Static((LobbyTeamDismissedEvent)message);
        }

        /// <summary>
        /// Fields may arrive in any order. A repeated tag overwrites the earlier value, and unknown
        /// tags fall through to default and are skipped.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamDismissedEvent message, ProtoReader reader) {
            bool RSpecified = false;
            foreach(var field in reader) {
                switch (field.Tag) {
                    case 1: {
                        message.R = (global::Brivabex.Protocol.Messages.LobbyTeamDismissedEvent.Result)field.ToInt32(ProtoFieldEncoding.Varint);
                        RSpecified = true;
                        break;
                    }
                    case 127: {
                        ProtoBufferRef valueRef = field.ToBytesRef();
                        // An empty tag-127 block is skipped; otherwise a second reader over just
                        // that range fills the inherited fields of this same object.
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
            // R is required, so the read fails without tag 1 even when tag 127 was present.
            if(!RSpecified) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamDismissedEvent), 1, "R");
            }
        }

        public static LobbyTeamDismissedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // Empty input cannot contain R, so it is reported as that missing required field. This
            // check runs before the range checks, so (buffer, 3, 0) also ends here.
            if(buffer == null || buffer.Length == 0 || length == 0) {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LobbyTeamDismissedEvent), 1, "R");
            }
            if(start < 0 || start >= buffer.Length) {
                throw new System.ArgumentOutOfRangeException("start");
            }
            // Example: with a 20-byte buffer, start 5 with length 15 passes, length 16 throws for
            // length, and start 20 throws for start.
            if(length < 0 || start + length > buffer.Length) {
                throw new System.ArgumentOutOfRangeException("length");
            }
            var result = new LobbyTeamDismissedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamDismissedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTeamDismissedEvent Deserialize(byte[] buffer) {
            if(buffer == null) {
                // A null buffer is routed through Deserialize_Static so it fails with the same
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
