/*
 * Converts a LobbyApplicationStatusChangedEvent to and from tagged fields using ProtoSharp's
 * ProtoWriter and ProtoReader. Serialize_Static first encodes the inherited event fields with
 * Event_Serializer and embeds them as a byte block under tag 127, then writes tags 1 to 8.
 * Deserialize_Static checks the buffer slice, creates a new message and passes it to
 * DeserializeFields_Static, which fills it tag by tag and then rejects input lacking any of tags 1
 * to 5. Every instance and interface member forwards to one of these static methods.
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
    public class LobbyApplicationStatusChangedEvent_Serializer : IProtoSerializer<LobbyApplicationStatusChangedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need the serializer as an object, for example through
        /// IProtoSerializer; the class has no instance fields, so one instance serves every caller.
        /// </summary>
        public static readonly LobbyApplicationStatusChangedEvent_Serializer Instance = new LobbyApplicationStatusChangedEvent_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly Guid MetaId_Static = new Guid("fe89892d-9043-3734-ad0b-490b0e47c8c4");

        /// <summary>
        /// No metadata bytes or referenced providers are supplied: MetaData and
        /// ReferenceMetaProviders both return null, so code reading them through IProtoMetaProvider
        /// has to handle null.
        /// </summary>
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public static byte[] Serialize_Static(LobbyApplicationStatusChangedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // The inherited event fields come first, as a nested block under tag 127; the reader
            // dispatches on tag number, so the order of fields in the output does not matter for
            // decoding.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt);
            // A null LobbyUid cannot be encoded, so it fails with the same exception and tag
            // number that the reader raises when tag 2 is absent.
            if (message.LobbyUid == null) throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationStatusChangedEvent), 2, "LobbyUid");
            writer.WriteBytes(2, Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));
            // ApplicationId uses FIXED encoding while the counts use VarInt; the reader has to use
            // the same encoding for each tag, as it does for tags 3, 6, 7 and 8.
            writer.WriteUInt64(3, message.ApplicationId, ProtoFieldEncoding.FIXED);
            writer.WriteBool(4, message.IsApplicationMatched);
            writer.WriteBool(5, message.IsApplicationRemoved);
            // Tags 6 to 8 are optional: a null value writes nothing, and the reader then leaves
            // the property as the new instance set it.
            if (message.CatLackCount != null) writer.WriteUInt32(6, message.CatLackCount.Value, ProtoFieldEncoding.VarInt);
            if (message.MouseLackCount != null) writer.WriteUInt32(7, message.MouseLackCount.Value, ProtoFieldEncoding.VarInt);
            if (message.BattleRoomId != null) writer.WriteUInt64(8, message.BattleRoomId.Value, ProtoFieldEncoding.FIXED);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((LobbyApplicationStatusChangedEvent)message); }

        public byte[] Serialize(LobbyApplicationStatusChangedEvent message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((LobbyApplicationStatusChangedEvent)message); }

        /// <summary>
        /// Assigns each recognized tag onto an existing message and then enforces required tags 1
        /// to 5. A tag with no case leaves the message untouched, and a repeated scalar tag
        /// overwrites the earlier value. Because the checks run after the loop, a caller that
        /// passes its own message can find it partly filled when the exception is thrown.
        /// </summary>
        public static void DeserializeFields_Static(LobbyApplicationStatusChangedEvent message, ProtoReader reader)
        {
            // There is one flag per required tag; optional tags 6 to 8 have no flag, so their
            // absence is never an error.
            bool has_R = false;
            bool has_LobbyUid = false;
            bool has_ApplicationId = false;
            bool has_IsApplicationMatched = false;
            bool has_IsApplicationRemoved = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    // The integer is cast straight to the enum type, so a number that matches no
                    // named member is accepted as it is.
                    case 1: message.R = (LobbyApplicationStatusChangedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.VarInt); has_R = true; break;
                    case 2:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            message.LobbyUid = Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            has_LobbyUid = true;
                        }
                        break;
                    case 3: message.ApplicationId = fieldReader.ToUInt64(ProtoFieldEncoding.FIXED); has_ApplicationId = true; break;
                    case 4: message.IsApplicationMatched = fieldReader.ToBool(); has_IsApplicationMatched = true; break;
                    case 5: message.IsApplicationRemoved = fieldReader.ToBool(); has_IsApplicationRemoved = true; break;
                    case 6: message.CatLackCount = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt); break;
                    case 7: message.MouseLackCount = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt); break;
                    case 8: message.BattleRoomId = fieldReader.ToUInt64(ProtoFieldEncoding.FIXED); break;
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // An empty tag 127 block is skipped, leaving the inherited fields as
                            // the message was constructed.
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, subReader);

                            }
                        }
                        break;
                }
            }
            // Required tags are checked in tag order, so when several are missing the exception
            // names the lowest one; for example, input with only tags 3 and 5 reports tag 1, R.
            if (!has_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationStatusChangedEvent), 1, "R");
            }
            if (!has_LobbyUid)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationStatusChangedEvent), 2, "LobbyUid");
            }
            if (!has_ApplicationId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationStatusChangedEvent), 3, "ApplicationId");
            }
            if (!has_IsApplicationMatched)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationStatusChangedEvent), 4, "IsApplicationMatched");
            }
            if (!has_IsApplicationRemoved)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationStatusChangedEvent), 5, "IsApplicationRemoved");
            }
        }

        public static LobbyApplicationStatusChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null buffer, an empty buffer or a zero length cannot hold tag 1, so R is reported
            // as missing before the range checks run. For example, a 10-byte buffer with start 20
            // and length 0 gets this exception rather than ArgumentOutOfRangeException.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationStatusChangedEvent), 1, "R");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The slice has to end inside the array: with a 10-byte buffer, start 4 and length 6
            // pass (4 + 6 = 10), while length 7 throws.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            LobbyApplicationStatusChangedEvent message = new LobbyApplicationStatusChangedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }

        public LobbyApplicationStatusChangedEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer is passed on as (null, 0, 0), so it raises the missing-R exception instead
        /// of a NullReferenceException.
        /// </summary>
        public LobbyApplicationStatusChangedEvent Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
}
