/*
 * Encodes and decodes LobbyTeamLeftEvent, whose only own field is the result code R at tag 1,
 * while the inherited event fields travel as a nested block under tag 127 that Event_Serializer
 * reads and writes. Deserialize_Static validates the buffer slice and calls
 * DeserializeFields_Static, which fills a new message and requires tag 1. All instance and
 * interface members forward to these two static methods or to Serialize_Static.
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
    public class LobbyTeamLeftEvent_Serializer : IProtoSerializer<LobbyTeamLeftEvent>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LobbyTeamLeftEvent_Serializer Instance = new LobbyTeamLeftEvent_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly Guid MetaId_Static = new Guid("8af7c3ab-6941-35f4-959f-a87667daeac7");

        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Throws ArgumentNullException for a null message. R has no presence check and is written
        /// for every message, together with the nested event block.
        /// </summary>
        public static byte[] Serialize_Static(LobbyTeamLeftEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((LobbyTeamLeftEvent)message); }

        public byte[] Serialize(LobbyTeamLeftEvent message) { return Serialize_Static(message); }
        /// <summary>
        /// The explicit interface method casts the object, so passing a message of another type
        /// throws InvalidCastException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((LobbyTeamLeftEvent)message); }

        /// <summary>
        /// Only tag 1 is required: a buffer holding just tag 127 fills the inherited fields and
        /// then still throws for R. Tags other than 1 and 127 do not change the message.
        /// </summary>
        public static void DeserializeFields_Static(LobbyTeamLeftEvent message, ProtoReader reader)
        {
            bool has_R = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    // The decoded integer becomes the Result enum without any check that it names
                    // a defined member.
                    case 1: message.R = (LobbyTeamLeftEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.VarInt); has_R = true; break;
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // A zero-length tag 127 block does not call Event_Serializer, so the
                            // inherited fields keep their constructed values.
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, subReader);

                            }
                        }
                        break;
                }
            }
            if (!has_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamLeftEvent), 1, "R");
            }
        }

        public static LobbyTeamLeftEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input of any kind is reported as a missing R, because tag 1 is required and
            // cannot be present in zero bytes.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamLeftEvent), 1, "R");
            // start has to index an existing byte: with a 5-byte buffer, start 5 throws here even
            // before length is looked at.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            LobbyTeamLeftEvent message = new LobbyTeamLeftEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }

        public LobbyTeamLeftEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null array is passed on as (null, 0, 0) so that it takes the same missing-R path as
        /// empty input.
        /// </summary>
        public LobbyTeamLeftEvent Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
}
