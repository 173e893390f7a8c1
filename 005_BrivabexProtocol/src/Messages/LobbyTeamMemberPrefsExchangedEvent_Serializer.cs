/*
 * Serializes and parses LobbyTeamMemberPrefsExchangedEvent, which carries one required result code
 * R at tag 1 on top of the inherited event fields nested under tag 127. Writing goes through
 * Serialize_Static, which calls Event_Serializer for the nested block. Reading goes through
 * Deserialize_Static, which checks the slice and hands a new message to DeserializeFields_Static;
 * that method dispatches on each tag and throws if tag 1 never appeared.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using ProtoSharp.Converters;
using FastBuff;
using System.Runtime.InteropServices;
using Guid = System.Guid;

namespace Brivabex.Protocol.Messages
{
    public class LobbyTeamMemberPrefsExchangedEvent_Serializer : IProtoSerializer<LobbyTeamMemberPrefsExchangedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Stateless shared instance; its Serialize and Deserialize members give the same results
        /// as the static methods they forward to.
        /// </summary>
        public static readonly LobbyTeamMemberPrefsExchangedEvent_Serializer Instance = new LobbyTeamMemberPrefsExchangedEvent_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly Guid MetaId_Static = new Guid("19fb7873-67cd-35da-a8db-37aeb2024018");

        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Produces the bytes for one message: the nested event block at tag 127, then R as a
        /// VarInt at tag 1. A null message throws ArgumentNullException before any writing starts.
        /// </summary>
        public static byte[] Serialize_Static(LobbyTeamMemberPrefsExchangedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((LobbyTeamMemberPrefsExchangedEvent)message); }

        public byte[] Serialize(LobbyTeamMemberPrefsExchangedEvent message) { return Serialize_Static(message); }
        /// <summary>
        /// Reached through IProtoSerializer; the object is cast first, so a null object still
        /// reaches the null check while a wrong type throws InvalidCastException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((LobbyTeamMemberPrefsExchangedEvent)message); }

        /// <summary>
        /// Walks every field the reader yields and switches on its tag. Only tags 1 and 127 have
        /// cases; if tag 1 occurs twice, the later value replaces the earlier one.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamMemberPrefsExchangedEvent message, ProtoReader reader)
        {
            bool has_R = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1: message.R = (LobbyTeamMemberPrefsExchangedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.VarInt); has_R = true; break;
                    // The nested block is decoded into this same message object, so the inherited
                    // fields are set on the message that is returned.
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // Nothing is decoded when the nested block has zero length, and no
                            // error is raised for it.
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, subReader);

                            }
                        }
                        break;
                }
            }
            // The presence check comes after the loop, so the missing-field exception is thrown
            // only once all input has been consumed.
            if (!has_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMemberPrefsExchangedEvent), 1, "R");
            }
        }

        public static LobbyTeamMemberPrefsExchangedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, throws the missing-field exception for R
            // instead of a range exception, since an empty slice cannot contain tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamMemberPrefsExchangedEvent), 1, "R");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The end of the slice is bounded by the array: for an 8-byte buffer, start 2 with
            // length 6 passes, while length 7 throws.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            LobbyTeamMemberPrefsExchangedEvent message = new LobbyTeamMemberPrefsExchangedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }

        public LobbyTeamMemberPrefsExchangedEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer is mapped to (null, 0, 0) and so ends in the missing-R exception.
        /// </summary>
        public LobbyTeamMemberPrefsExchangedEvent Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
}
