/*
 * Encodes and decodes a lobby team status query whose only field, the required LobbyTeamUid, is a
 * nested message under tag 1. Serialize_Static rejects a null identifier. DeserializeFields_Static
 * takes the last tag 1 it sees, ignores other tags, and fails afterwards if tag 1 never appeared.
 * All instance and interface overloads forward to these two static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;


namespace Brivabex.Protocol.Messages {
public class QueryLobbyTeamStatus_Serializer : IProtoSerializer<QueryLobbyTeamStatus>, IProtoSerializer, IProtoMetaProvider {
    /// <summary>
    /// Stateless shared object; each call builds its own writer or reader.
    /// </summary>
    public static readonly QueryLobbyTeamStatus_Serializer Instance = new QueryLobbyTeamStatus_Serializer();
    
    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("2046835b-8105-3dd5-8c8d-dab962b8f367");
    
    public byte[] MetaData { get { return MetaData_Static; } }
    public static readonly byte[] MetaData_Static = null;
    
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    
    public static byte[] Serialize_Static(QueryLobbyTeamStatus message) {
        if (message == null) {
            throw new ArgumentNullException("message");
        }
        var writer = new ProtoWriter();
        // A null identifier throws the same exception the reader uses for a missing tag 1, so no
        // bytes are returned.
        if (message.LobbyTeamUid == null) {
            throw new ProtoMissingRequiredFieldException(typeof (QueryLobbyTeamStatus), 1, "LobbyTeamUid");
        }
        writer.WriteBytes(1, Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Serialize_Static(message.LobbyTeamUid));
        return writer.ToBytesBuffer();
    }
    
    public static byte[] SerializeObject_Static(object message) =>
        Serialize_Static((QueryLobbyTeamStatus)message);
    
    public byte[] Serialize(QueryLobbyTeamStatus message) =>
        Serialize_Static(message);
    
    byte[] IProtoSerializer.Serialize(object message) =>
        Serialize_Static((QueryLobbyTeamStatus)message);
    
    public static void DeserializeFields_Static(QueryLobbyTeamStatus message, ProtoReader reader) {
        var hasLobbyTeamUid = false;
        // Unknown tags fall through the switch and are skipped. A repeated tag 1 replaces the
        // earlier value.
        foreach (var field in reader) {
            switch (field.Tag) {
                case 1: {
                    var bytesRef = field.ToBytesRef();
                    message.LobbyTeamUid = Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                    hasLobbyTeamUid = true;
                    break;
                }
            }
        }
        // This check runs only after the whole payload has been read, so a tag 1 placed anywhere
        // counts.
        if (!hasLobbyTeamUid) {
            throw new ProtoMissingRequiredFieldException(typeof (QueryLobbyTeamStatus), 1, "LobbyTeamUid");
        }
    }
    
    public static QueryLobbyTeamStatus Deserialize_Static(byte[] buffer, int start, int length) {
        // Empty input cannot contain tag 1, so it is reported as that field missing.
        if (buffer == null || buffer.Length == 0 || length == 0) {
            throw new ProtoMissingRequiredFieldException(typeof (QueryLobbyTeamStatus), 1, "LobbyTeamUid");
        }
        // Example: start 8 in an 8-byte buffer throws here before the length is checked.
        if (start < 0 || start >= buffer.Length) {
            throw new ArgumentOutOfRangeException("start");
        }
        if (length < 0 || start + length > buffer.Length) {
            throw new ArgumentOutOfRangeException("length");
        }
        var message = new QueryLobbyTeamStatus();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(message, reader);
        return message;
    }
    
    public static object DeserializeObject_Static(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    public QueryLobbyTeamStatus Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    /// <summary>
    /// A null buffer becomes the empty-input case and throws the missing-field exception.
    /// </summary>
    public QueryLobbyTeamStatus Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
    
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    object IProtoSerializer.Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
}

}
