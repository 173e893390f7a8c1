/*
 * Encodes and decodes a lobby team status change with two required fields: the result R under tag
 * 1 and the nested LobbyTeamUid under tag 2. Serialize_Static rejects a null team identifier
 * before returning any bytes. DeserializeFields_Static ignores unknown tags, lets a repeated tag
 * overwrite the earlier value, and checks both required fields after the loop. Each instance and
 * interface overload forwards to these static methods, so Instance keeps no state.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;


namespace Brivabex.Protocol.Messages {
public class NotifyLobbyTeamStatusChange_Serializer : IProtoSerializer<NotifyLobbyTeamStatusChange>, IProtoSerializer, IProtoMetaProvider {
    /// <summary>
    /// Shared stateless object that forwards to the static methods.
    /// </summary>
    public static readonly NotifyLobbyTeamStatusChange_Serializer Instance = new NotifyLobbyTeamStatusChange_Serializer();
    
    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("0a4672d5-4713-33f1-a605-a0f0a7588be2");
    
    public byte[] MetaData { get { return MetaData_Static; } }
    public static readonly byte[] MetaData_Static = null;
    
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    
    public static byte[] Serialize_Static(NotifyLobbyTeamStatusChange message) {
        if (message == null) {
            throw new ArgumentNullException("message");
        }
        var writer = new ProtoWriter();
        // R is always written as the Int32 of the enum, so it needs no null check.
        writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Default);
        // Writing fails with the same exception the reader uses for a missing tag 2, so the two
        // sides stay consistent.
        if (message.LobbyTeamUid == null) {
            throw new ProtoMissingRequiredFieldException(typeof (NotifyLobbyTeamStatusChange), 2, "LobbyTeamUid");
        }
        writer.WriteBytes(2, Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Serialize_Static(message.LobbyTeamUid));
        return writer.ToBytesBuffer();
    }
    
    public static byte[] SerializeObject_Static(object message) =>
        Serialize_Static((NotifyLobbyTeamStatusChange)message);
    
    public byte[] Serialize(NotifyLobbyTeamStatusChange message) =>
        Serialize_Static(message);
    
    byte[] IProtoSerializer.Serialize(object message) =>
        Serialize_Static((NotifyLobbyTeamStatusChange)message);
    
    public static void DeserializeFields_Static(NotifyLobbyTeamStatusChange message, ProtoReader reader) {
        var hasR = false;
        var hasLobbyTeamUid = false;
        foreach (var field in reader) {
            switch (field.Tag) {
                case 1: {
                    // The integer is cast directly, so values outside the declared Result members
                    // are kept as they are.
                    message.R = (NotifyLobbyTeamStatusChange.Result)field.ToInt32(ProtoFieldEncoding.Default);
                    hasR = true;
                    break;
                }
                case 2: {
                    var bytesRef = field.ToBytesRef();
                    // The nested bytes are decoded by the LobbyTeamUid serializer. An exception
                    // there propagates before the presence flag is set.
                    message.LobbyTeamUid = Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                    hasLobbyTeamUid = true;
                    break;
                }
            }
        }
        // R is checked first, so a payload missing both fields reports R.
        if (!hasR) {
            throw new ProtoMissingRequiredFieldException(typeof (NotifyLobbyTeamStatusChange), 1, "R");
        }
        if (!hasLobbyTeamUid) {
            throw new ProtoMissingRequiredFieldException(typeof (NotifyLobbyTeamStatusChange), 2, "LobbyTeamUid");
        }
    }
    
    public static NotifyLobbyTeamStatusChange Deserialize_Static(byte[] buffer, int start, int length) {
        // Null or empty input is reported as missing R instead of as an argument error.
        if (buffer == null || buffer.Length == 0 || length == 0) {
            throw new ProtoMissingRequiredFieldException(typeof (NotifyLobbyTeamStatusChange), 1, "R");
        }
        if (start < 0 || start >= buffer.Length) {
            throw new ArgumentOutOfRangeException("start");
        }
        // Example: with an 8-byte buffer and start 2, length 6 passes and length 7 throws.
        if (length < 0 || start + length > buffer.Length) {
            throw new ArgumentOutOfRangeException("length");
        }
        var message = new NotifyLobbyTeamStatusChange();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(message, reader);
        return message;
    }
    
    public static object DeserializeObject_Static(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    public NotifyLobbyTeamStatusChange Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    public NotifyLobbyTeamStatusChange Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
    
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    /// <summary>
    /// The object-returning overload treats null the same way as the typed one.
    /// </summary>
    object IProtoSerializer.Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
}

}
