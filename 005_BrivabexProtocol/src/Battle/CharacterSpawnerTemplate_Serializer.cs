using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes CharacterSpawnerTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class CharacterSpawnerTemplate_Serializer : IProtoSerializer<CharacterSpawnerTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly CharacterSpawnerTemplate_Serializer Instance = new CharacterSpawnerTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("f35142c1-c7cf-a831-9130-3b19dfded4ae");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(CharacterSpawnerTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        writer_.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
        writer_.WriteFloat(1, message.SpawnRadius);
        writer_.WriteUInt32(2, message.GetSpawnPositionRetryCount, ProtoFieldEncoding.Varint);
        writer_.WriteInt32(3, (int)message.OwnerTeamId, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(CharacterSpawnerTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((CharacterSpawnerTemplate) message);
    }

    public static void DeserializeFields_Static(CharacterSpawnerTemplate message, ProtoReader reader)
    {
        var hasField1 = false;
        var hasField2 = false;
        var hasField3 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.SpawnRadius = fieldReader_.ToFloat();
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.GetSpawnPositionRetryCount = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField2 = true;
                break;
            }
            case 3:
            {
                message.OwnerTeamId = (BattleTeamId)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField3 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                if (baseRef_.Length > 0)
                {
                    SceneElementTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(CharacterSpawnerTemplate), 1, "SpawnRadius"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(CharacterSpawnerTemplate), 2, "GetSpawnPositionRetryCount"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(CharacterSpawnerTemplate), 3, "OwnerTeamId"); }
    }

    public static CharacterSpawnerTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(CharacterSpawnerTemplate), 1, "SpawnRadius"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new CharacterSpawnerTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public CharacterSpawnerTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public CharacterSpawnerTemplate Deserialize(byte[] buffer)
    {
        return Deserialize_Static(buffer, 0, buffer == null ? 0 : buffer.Length);
    }

    object IProtoSerializer.Deserialize(byte[] buffer)
    {
        return Deserialize(buffer);
    }

    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }
}
}
