/*
 * Converts a LobbyTeamStatusUpdatedEvent to and from tagged fields: R at tag 1, TeamStatus at tag
 * 2, one tag 3 entry per team slot, and the inherited event fields as a nested block under tag
 * 127. Slot entries are encoded and decoded one at a time by
 * LobbyTeamSnapshot_TeamSlot_Serializer. DeserializeFields_Static gathers the slots in a temporary
 * list and assigns them as an array only after tags 1 and 2 have been confirmed.
 * Deserialize_Static checks the buffer slice before calling it, and every other member forwards to
 * these static methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using ProtoSharp.Converters;
using FastBuff;
using System.Linq;
using System.Runtime.InteropServices;
using Guid = System.Guid;

namespace Brivabex.Protocol.Messages
{
    public class LobbyTeamStatusUpdatedEvent_Serializer : IProtoSerializer<LobbyTeamStatusUpdatedEvent>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly LobbyTeamStatusUpdatedEvent_Serializer Instance = new LobbyTeamStatusUpdatedEvent_Serializer();

        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly Guid MetaId_Static = new Guid("8fd3f441-70ba-3c2c-8a59-df6baca840d2");

        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly byte[] MetaData_Static = null;

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public static byte[] Serialize_Static(LobbyTeamStatusUpdatedEvent message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt);
            // TeamStatus is written as its underlying integer and cast back to
            // LobbyTeamSnapshot.TeamStatus on decode.
            writer.WriteInt32(2, (int)message.TeamStatus, ProtoFieldEncoding.VarInt);
            // A null TeamMembers writes no tag 3 entries, the same output as an empty array, so
            // both decode as an empty array.
            if (message.TeamMembers != null)
            {
                foreach (LobbyTeamSnapshot.TeamSlot value in message.TeamMembers)
                {
                    // A null slot cannot be encoded, so it throws ProtoNullValueException; entries
                    // for earlier slots were already written to the discarded writer.
                    if (value == null) throw new ProtoNullValueException();
                    // Each slot becomes its own tag 3 byte field, one after another, so the reader
                    // rebuilds the array in the same order.
                    writer.WriteBytes(3, LobbyTeamSnapshot_TeamSlot_Serializer.Serialize_Static(value));
                }
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((LobbyTeamStatusUpdatedEvent)message); }

        public byte[] Serialize(LobbyTeamStatusUpdatedEvent message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((LobbyTeamStatusUpdatedEvent)message); }

        public static void DeserializeFields_Static(LobbyTeamStatusUpdatedEvent message, ProtoReader reader)
        {
            bool has_R = false;
            bool has_TeamStatus = false;
            // Slots are collected here instead of on the message, because the count is known only
            // after every field has been read.
            ICollection<LobbyTeamSnapshot.TeamSlot> TeamMembers_tmp = new List<LobbyTeamSnapshot.TeamSlot>();
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1: message.R = (LobbyTeamStatusUpdatedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.VarInt); has_R = true; break;
                    case 2: message.TeamStatus = (LobbyTeamSnapshot.TeamStatus)fieldReader.ToInt32(ProtoFieldEncoding.VarInt); has_TeamStatus = true; break;
                    case 3:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // Every tag 3 entry is appended, so repeated tags build the list; for
                            // example, three tag 3 fields produce a three-element array in input
                            // order.
                            TeamMembers_tmp.Add(LobbyTeamSnapshot_TeamSlot_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                        break;
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, subReader);

                            }
                        }
                        // Tags without a case, such as an unknown number, do not change the
                        // message or the slot list.
                        break;
                }
            }
            if (!has_R)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamStatusUpdatedEvent), 1, "R");
            }
            if (!has_TeamStatus)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamStatusUpdatedEvent), 2, "TeamStatus");
            }
            // Assigned only after the required checks pass, so TeamMembers is never replaced when
            // the method throws; with no tag 3 entries it becomes an empty array, not null.
            message.TeamMembers = TeamMembers_tmp.ToArray();
        }

        public static LobbyTeamStatusUpdatedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input throws the missing-R exception, because R is the first required
            // tag.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LobbyTeamStatusUpdatedEvent), 1, "R");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            LobbyTeamStatusUpdatedEvent message = new LobbyTeamStatusUpdatedEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }

        public LobbyTeamStatusUpdatedEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer is mapped to (null, 0, 0) and raises the missing-R exception.
        /// </summary>
        public LobbyTeamStatusUpdatedEvent Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
}
