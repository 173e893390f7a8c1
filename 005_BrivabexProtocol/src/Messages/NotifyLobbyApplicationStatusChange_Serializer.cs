/*
 * Encodes and decodes a lobby application status change as tagged fields. Three are required: the
 * result R (tag 1), the nested LobbyUid (tag 2) and the fixed64 ApplicationId (tag 3).
 * CatLackCount, MouseLackCount and BattleRoomId (tags 4 to 6) are optional. Serialize_Static
 * writes fields in tag order and leaves out optional values that are null.
 * DeserializeFields_Static accepts fields in any order and checks the required tags only after the
 * whole payload has been read. All instance and interface members forward to these static methods,
 * which create a new writer or reader on every call.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;


namespace Brivabex.Protocol.Messages {
public class NotifyLobbyApplicationStatusChange_Serializer : IProtoSerializer<NotifyLobbyApplicationStatusChange>, IProtoSerializer, IProtoMetaProvider {
    /// <summary>
    /// Stateless shared object; it only forwards to the static methods.
    /// </summary>
    public static readonly NotifyLobbyApplicationStatusChange_Serializer Instance = new NotifyLobbyApplicationStatusChange_Serializer();
    
    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("120b96cf-6764-3509-8e21-b5d1e1576d79");
    
    public byte[] MetaData { get { return MetaData_Static; } }
    public static readonly byte[] MetaData_Static = null;
    
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    
    public static byte[] Serialize_Static(NotifyLobbyApplicationStatusChange message) {
        if (message == null) {
            throw new ArgumentNullException("message");
        }
        var writer = new ProtoWriter();
        // R is written on every call with no presence check, as the Int32 of the enum value.
        writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Default);
        // A null LobbyUid is rejected at write time with the same exception the reader throws when
        // tag 2 is missing, so writing fails instead of producing bytes that could not be read
        // back.
        if (message.LobbyUid == null) {
            throw new ProtoMissingRequiredFieldException(typeof (NotifyLobbyApplicationStatusChange), 2, "LobbyUid");
        }
        writer.WriteBytes(2, Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));
        writer.WriteUInt64(3, message.ApplicationId, ProtoFieldEncoding.FIXED64);
        // Each optional count is written only when it has a value. For example, CatLackCount null
        // with MouseLackCount 3 emits tag 5 alone.
        if (message.CatLackCount != null) {
            writer.WriteUInt32(4, (uint)message.CatLackCount, ProtoFieldEncoding.Default);
        }
        if (message.MouseLackCount != null) {
            writer.WriteUInt32(5, (uint)message.MouseLackCount, ProtoFieldEncoding.Default);
        }
        if (message.BattleRoomId != null) {
            // The cast unwraps the value already checked for null; like ApplicationId, it uses the
            // fixed 64-bit encoding.
            writer.WriteUInt64(6, (ulong)message.BattleRoomId, ProtoFieldEncoding.FIXED64);
        }
        return writer.ToBytesBuffer();
    }
    
    public static byte[] SerializeObject_Static(object message) =>
        Serialize_Static((NotifyLobbyApplicationStatusChange)message);
    
    public byte[] Serialize(NotifyLobbyApplicationStatusChange message) =>
        Serialize_Static(message);
    
    byte[] IProtoSerializer.Serialize(object message) =>
        Serialize_Static((NotifyLobbyApplicationStatusChange)message);
    
    public static void DeserializeFields_Static(NotifyLobbyApplicationStatusChange message, ProtoReader reader) {
        var hasR = false;
        var hasLobbyUid = false;
        var hasApplicationId = false;
        foreach (var field in reader) {
            switch (field.Tag) {
                case 1: {
                    // The integer is cast to the enum as it stands, so a number outside the
                    // declared Result members is stored unchanged.
                    message.R = (NotifyLobbyApplicationStatusChange.Result)field.ToInt32(ProtoFieldEncoding.Default);
                    hasR = true;
                    break;
                }
                case 2: {
                    var bytesRef = field.ToBytesRef();
                    message.LobbyUid = Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                    hasLobbyUid = true;
                    break;
                }
                case 3: {
                    message.ApplicationId = field.ToUInt64(ProtoFieldEncoding.FIXED64);
                    hasApplicationId = true;
                    break;
                }
                case 4: {
                    // Optional tags have no presence flag. When a tag is absent, the property
                    // keeps the value it had on the newly created message.
                    message.CatLackCount = field.ToUInt32(ProtoFieldEncoding.Default);
                    break;
                }
                case 5: {
                    message.MouseLackCount = field.ToUInt32(ProtoFieldEncoding.Default);
                    break;
                }
                case 6: {
                    message.BattleRoomId = field.ToUInt64(ProtoFieldEncoding.FIXED64);
                    break;
                }
            }
        }
        // The checks run in tag order, so when several required fields are absent only the first,
        // R, is reported.
        if (!hasR) {
            throw new ProtoMissingRequiredFieldException(typeof (NotifyLobbyApplicationStatusChange), 1, "R");
        }
        if (!hasLobbyUid) {
            throw new ProtoMissingRequiredFieldException(typeof (NotifyLobbyApplicationStatusChange), 2, "LobbyUid");
        }
        if (!hasApplicationId) {
            throw new ProtoMissingRequiredFieldException(typeof (NotifyLobbyApplicationStatusChange), 3, "ApplicationId");
        }
    }
    
    public static NotifyLobbyApplicationStatusChange Deserialize_Static(byte[] buffer, int start, int length) {
        // Empty input is reported as missing R, the first required field, because it cannot hold
        // any of them.
        if (buffer == null || buffer.Length == 0 || length == 0) {
            throw new ProtoMissingRequiredFieldException(typeof (NotifyLobbyApplicationStatusChange), 1, "R");
        }
        // Example: start 5 in a 5-byte buffer throws here. A zero length has already been rejected
        // above.
        if (start < 0 || start >= buffer.Length) {
            throw new ArgumentOutOfRangeException("start");
        }
        if (length < 0 || start + length > buffer.Length) {
            throw new ArgumentOutOfRangeException("length");
        }
        var message = new NotifyLobbyApplicationStatusChange();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(message, reader);
        return message;
    }
    
    public static object DeserializeObject_Static(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    public NotifyLobbyApplicationStatusChange Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    /// <summary>
    /// A null buffer takes the empty-input path and throws the missing-R exception, not
    /// ArgumentNullException.
    /// </summary>
    public NotifyLobbyApplicationStatusChange Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
    
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) =>
        Deserialize_Static(buffer, start, length);
    
    object IProtoSerializer.Deserialize(byte[] buffer) =>
               buffer != null ? Deserialize_Static(buffer, 0, buffer.Length)
                              : Deserialize_Static(null, 0, 0);
}

}
