/*
 * Wraps a basic message together with the id of the lobby team it belongs to and converts the pair
 * to and from a two-field tagged binary format. Tag 1 carries the team id, encoded by
 * LobbyTeamUid_Serializer, and tag 2 carries the inner message, encoded by
 * BasicMessageSerializer.Instance, each as a nested byte payload. Both fields are required in both
 * directions: writing throws before either is emitted if one is missing, and reading throws after
 * the loop if either tag never appeared.
 */
using Dvm;
using System;
using Brivabex.Protocol.LobbyTeams;
using ProtoSharp;
using ProtoSharp.Extensions;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Serializer for the team message envelope; it has no base-event section, so its wire form
    /// holds only tags 1 and 2.
    /// </summary>
    public class LobbyTeamMessageEnvelop_Serializer : IProtoSerializer<LobbyTeamMessageEnvelop>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly LobbyTeamMessageEnvelop_Serializer Instance = new LobbyTeamMessageEnvelop_Serializer();
        public static readonly Guid MetaId_Static = new System.Guid("699f1b4d-ab92-3d83-bd20-61e1d03d3fa1");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static byte[] Serialize_Static(LobbyTeamMessageEnvelop message)
        {
            if (message == null)
                throw new System.ArgumentNullException("message");
            var writer = new ProtoWriter();
            // A team id equal to default(LobbyTeamUid) counts as absent and is rejected before
            // anything is written.
            if (message.LobbyTeamUid == default(LobbyTeamUid))
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMessageEnvelop), 1, "LobbyTeamUid");
            writer.WriteBytes(1, LobbyTeamUid_Serializer.Serialize_Static(message.LobbyTeamUid));
            // A null inner message is rejected after the team id has gone to the writer, but the
            // partial buffer is discarded and never returned.
            if (message.Message == null)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMessageEnvelop), 2, "Message");
            writer.WriteBytes(2, BasicMessageSerializer.Instance.Serialize(message.Message));
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((LobbyTeamMessageEnvelop)message); }
        public byte[] Serialize(LobbyTeamMessageEnvelop message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((LobbyTeamMessageEnvelop)message); }
        /// <summary>
        /// Tags other than 1 and 2 are ignored; if a tag repeats, the later value overwrites the
        /// earlier one.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamMessageEnvelop message, ProtoSharp.ProtoReader reader)
        {
            bool read_LobbyTeamUid = false;
            bool read_Message = false;
            foreach (var fr in reader)
            {
                switch (fr.Tag)
                {
                    case 1:
                        {
                            var bufref = fr.ToBytesRef();
                            // The team id is decoded from its slice of the shared buffer by its
                            // own serializer.
                            message.LobbyTeamUid = LobbyTeamUid_Serializer.Deserialize_Static(bufref.Buffer, bufref.Start, bufref.Length);
                        }
                        read_LobbyTeamUid = true;
                        break;
                    case 2:
                        {
                            var bufref = fr.ToBytesRef();
                            // The inner message is decoded through BasicMessageSerializer.Instance
                            // from the tag 2 slice.
                            message.Message = BasicMessageSerializer.Instance.Deserialize(bufref.Buffer, bufref.Start, bufref.Length);
                        }
                        read_Message = true;
                        break;
                }
            }
            // The team id is checked first, so a buffer missing both tags reports tag 1.
            if (!read_LobbyTeamUid)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMessageEnvelop), 1, "LobbyTeamUid");
            if (!read_Message)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMessageEnvelop), 2, "Message");
        }
        public static LobbyTeamMessageEnvelop Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input is reported as a missing team id, the first required field.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMessageEnvelop), 1, "LobbyTeamUid");
            // Start must lie inside the buffer, and start plus length must not pass its end.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");
            var newMessage = new LobbyTeamMessageEnvelop();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(newMessage, reader);
            return newMessage;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public LobbyTeamMessageEnvelop Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer is sent on with length 0, which raises the missing team id exception.
        /// </summary>
        public LobbyTeamMessageEnvelop Deserialize(byte[] buffer) { if (buffer == null) return Deserialize_Static(null, 0, 0); return Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { if (buffer == null) return Deserialize_Static(null, 0, 0); return Deserialize_Static(buffer, 0, buffer.Length); }
    }
}
