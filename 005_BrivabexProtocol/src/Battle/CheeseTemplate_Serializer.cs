using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes CheeseTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class CheeseTemplate_Serializer : IProtoSerializer<CheeseTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly CheeseTemplate_Serializer Instance = new CheeseTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("d9276218-8107-63f4-dd0c-5e2a43e818fe");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(CheeseTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        writer_.WriteBytes(127, ItemTemplate_Serializer.Serialize_Static(message));
        writer_.WriteUInt32(1, message.EatPoint, ProtoFieldEncoding.Varint);
        writer_.WriteFloat(2, message.TransportCheeseSpeedOffset);
        writer_.WriteUInt32(3, message.TransportScore, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(4, message.EatScore, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(5, message.ExistDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(6, message.RecoverHP, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(7, message.TeamScore, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(CheeseTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((CheeseTemplate) message);
    }

    public static void DeserializeFields_Static(CheeseTemplate message, ProtoReader reader)
    {
        var hasField1 = false;
        var hasField2 = false;
        var hasField3 = false;
        var hasField4 = false;
        var hasField5 = false;
        var hasField6 = false;
        var hasField7 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.EatPoint = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.TransportCheeseSpeedOffset = fieldReader_.ToFloat();
                hasField2 = true;
                break;
            }
            case 3:
            {
                message.TransportScore = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField3 = true;
                break;
            }
            case 4:
            {
                message.EatScore = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField4 = true;
                break;
            }
            case 5:
            {
                message.ExistDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField5 = true;
                break;
            }
            case 6:
            {
                message.RecoverHP = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField6 = true;
                break;
            }
            case 7:
            {
                message.TeamScore = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField7 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                if (baseRef_.Length > 0)
                {
                    ItemTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(CheeseTemplate), 1, "EatPoint"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(CheeseTemplate), 2, "TransportCheeseSpeedOffset"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(CheeseTemplate), 3, "TransportScore"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(CheeseTemplate), 4, "EatScore"); }
        if (!hasField5)                                             { throw new ProtoMissingRequiredFieldException(typeof(CheeseTemplate), 5, "ExistDuration"); }
        if (!hasField6)                                             { throw new ProtoMissingRequiredFieldException(typeof(CheeseTemplate), 6, "RecoverHP"); }
        if (!hasField7)                                             { throw new ProtoMissingRequiredFieldException(typeof(CheeseTemplate), 7, "TeamScore"); }
    }

    public static CheeseTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(CheeseTemplate), 1, "EatPoint"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new CheeseTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public CheeseTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public CheeseTemplate Deserialize(byte[] buffer)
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
