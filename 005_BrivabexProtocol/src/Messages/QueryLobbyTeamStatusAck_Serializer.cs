/*
 * Encodes and decodes the acknowledgement to a lobby team status query. Three fields are required:
 * the result R (tag 1), the nested LobbyTeamUid (tag 2) and the TeamStatus enum (tag 3). Each team
 * slot is written as a nested message under repeated tag 4, using the team slot serializer. On
 * read, slots are collected in a local list and assigned to the message as an array only once
 * every required field has been found. Every instance and interface member forwards to the static
 * methods, which create a fresh writer or reader per call.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;


namespace Brivabex.Protocol.Messages {
public class QueryLobbyTeamStatusAck_Serializer : IProtoSerializer<QueryLobbyTeamStatusAck>, IProtoSerializer, IProtoMetaProvider {
    /// <summary>
    /// Stateless shared object that only forwards to the static methods.
    /// </summary>
    public static readonly QueryLobbyTeamStatusAck_Serializer Instance = new QueryLobbyTeamStatusAck_Serializer();
    
    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("963f183a-080b-3d31-ab1c-fcd06130477f");
    
    public byte[] MetaData { get { return MetaData_Static; } }
    public static readonly byte[] MetaData_Static = null;
    
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    
    public static byte[] Serialize_Static(QueryLobbyTeamStatusAck message) {
        if (message == null) {
            throw new ArgumentNullException("message");
        }
        var writer = new ProtoWriter();
        writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Default);
        if (message.LobbyTeamUid == null) {
            throw new ProtoMissingRequiredFieldException(typeof (QueryLobbyTeamStatusAck), 2, "LobbyTeamUid");
        }
        writer.WriteBytes(2, Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Serialize_Static(message.LobbyTeamUid));
        // TeamStatus, like R, is written on every call as the Int32 of its enum value.
        writer.WriteInt32(3, (int)message.TeamStatus, ProtoFieldEncoding.Default);
        // A null TeamSlots collection writes no tag 4 entries, while a null slot inside it throws
        // ProtoNullValueException.
        if (message.TeamSlots != null) {
            foreach (var item in message.TeamSlots) {
                if (item == null) {
                    throw new ProtoNullValueException();
                }
                writer.WriteBytes(4, LobbyTeamSnapshot_TeamSlot_Serializer.Serialize_Static(item));
            }
        }
        return writer.ToBytesBuffer();
    }
    
    public static byte[] SerializeObject_Static(object message) =>
        Serialize_Static((QueryLobbyTeamStatusAck)message);
    
    public byte[] Serialize(QueryLobbyTeamStatusAck message) =>
        Serialize_Static(message);
    
    byte[] IProtoSerializer.Serialize(object message) =>
        Serialize_Static((QueryLobbyTeamStatusAck)message);
    
    public static void DeserializeFields_Static(QueryLobbyTeamStatusAck message, ProtoReader reader) {
        var hasR = false;
        var hasLobbyTeamUid = false;
        var hasTeamStatus = false;
        // Slots are gathered here rather than on the message. If a required check fails, TeamSlots
        // is never assigned.
        ICollection<LobbyTeamSnapshot.TeamSlot> __deserializedTeamSlots = new List<LobbyTeamSnapshot.TeamSlot>();
        foreach (var field in reader) {
            switch (field.Tag) {
                case 1: {
                    message.R = (QueryLobbyTeamStatusAck.Result)field.ToInt32(ProtoFieldEncoding.Default);
                    hasR = true;
                    break;
                }
                case 2: {
                    var bytesRef = field.ToBytesRef();
                    message.LobbyTeamUid = Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                    hasLobbyTeamUid = true;
                    break;
                }
                case 3: {
                    // The integer is cast to the enum directly, so an undeclared number is stored
                    // unchanged.
                    message.TeamStatus = (LobbyTeamSnapshot.TeamStatus)field.ToInt32(ProtoFieldEncoding.Default);
                    hasTeamStatus = true;
                    break;
                }
                case 4: {
                    var bytesRef = field.ToBytesRef();
                    // Each tag 4 occurrence is appended in the order read, which keeps the order
                    // in which the slots were written.
                    __deserializedTeamSlots.Add(LobbyTeamSnapshot_TeamSlot_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
                    break;
                }
            }
        }
        // The checks run in tag order, so only the first missing field is named. For example, a
        // payload missing R and TeamStatus reports R.
        if (!hasR) {
            throw new ProtoMissingRequiredFieldException(typeof (QueryLobbyTeamStatusAck), 1, "R");
        }
        if (!hasLobbyTeamUid) {
            throw new ProtoMissingRequiredFieldException(typeof (QueryLobbyTeamStatusAck), 2, "LobbyTeamUid");
        }
        if (!hasTeamStatus) {
            throw new ProtoMissingRequiredFieldException(typeof (QueryLobbyTeamStatusAck), 3, "TeamStatus");
        }
        // The list is copied into an array, so a valid payload with no tag 4 fields yields an
        // empty array, not null.
        message.TeamSlots = System.Linq.Enumerable.ToArray(__deserializedTeamSlots);
    }
    
    public static QueryLobbyTeamStatusAck Deserialize_Static(byte[] buffer, int start, int length) {
        // Empty input is reported as missing R, the first required field.
        if (buffer == null || buffer.Length == 0 || length == 0) {
            throw new ProtoMissingRequiredFieldException(typeof (QueryLobbyTeamStatusAck), 1, "R");
        }
        if (start < 0 || start >= buffer.Length) {
            throw new ArgumentOutOfRangeException("start");
        }
        // Example: with a 12-byte buffer and start 4, length 8 passes and length 9 reaches 13 and
        // throws.
        if (length < 0 || start + length > buffer.Length) {
            throw new ArgumentOutOfRangeException("length");
        }
        var message = new QueryLobbyTeamStatusAck();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(message, reader);
        return message;
    }
    
    public static object DeserializeObject_Static(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    public QueryLobbyTeamStatusAck Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    public QueryLobbyTeamStatusAck Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
    
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    /// <summary>
    /// A null buffer goes down the empty-input path and ends in the missing-R exception.
    /// </summary>
    object IProtoSerializer.Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
}

}
