/*
 * Converts TeamSettings messages to and from the ProtoSharp wire format. Serialize_Static always
 * writes all three fields: TeamId as the int value of the enum, then MaxScore and
 * EnableEnemyDeathWin. DeserializeFields_Static reads them in any order and then requires all
 * three tags. Deserialize_Static checks the buffer range and builds the result, and every instance
 * or interface overload forwards to these static methods.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes TeamSettings.
/// </summary>
public class TeamSettings_Serializer : IProtoSerializer<TeamSettings>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly TeamSettings_Serializer Instance = new TeamSettings_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("bed1f238-8c2d-1458-cb7d-34efbc91ba56");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(TeamSettings message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // TeamId is sent as its int value. On reading it is cast back with no range check, so
        // unknown numbers survive as unnamed BattleTeamId values.
        writer_.WriteInt32(1, (int)message.TeamId, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(2, message.MaxScore, ProtoFieldEncoding.Varint);
        writer_.WriteBool(3, message.EnableEnemyDeathWin);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(TeamSettings message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((TeamSettings) message);
    }

    public static void DeserializeFields_Static(TeamSettings message, ProtoReader reader)
    {
        var hasField1 = false;
        var hasField2 = false;
        var hasField3 = false;
        // Tags other than 1 to 3 are skipped, and a repeated tag keeps its last value.
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.TeamId = (BattleTeamId)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.MaxScore = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField2 = true;
                break;
            }
            case 3:
            {
                message.EnableEnemyDeathWin = fieldReader_.ToBool();
                hasField3 = true;
                break;
            }
            }
        }
        // The checks run after the loop, in tag order, so only the first missing field is
        // reported. For example, a buffer holding only tag 3 fails on TeamId.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(TeamSettings), 1, "TeamId"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(TeamSettings), 2, "MaxScore"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(TeamSettings), 3, "EnableEnemyDeathWin"); }
    }

    public static TeamSettings Deserialize_Static(byte[] buffer, int start, int length)
    {
        // An empty or absent input cannot hold the required fields, so it is reported as missing
        // TeamId instead of yielding default settings.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(TeamSettings), 1, "TeamId"); }
        // start must lie inside buffer, and start + length must not pass its end. For example, a
        // 3-byte buffer accepts start 1 with length 2 but rejects length 3.
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new TeamSettings();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public TeamSettings Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public TeamSettings Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0 and so ends in the missing-TeamId exception.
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
