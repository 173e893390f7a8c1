/*
 * Converts a OneWayPassageTemplate to bytes and back. The inherited part goes through
 * SceneElementTemplate_Serializer as a nested block, and Direction is its one own field, stored as
 * an integer. Reading accepts the fields in any order and fills the object, and only then requires
 * that Direction was seen. Empty input therefore fails, because Direction is required.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes OneWayPassageTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class OneWayPassageTemplate_Serializer : IProtoSerializer<OneWayPassageTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly OneWayPassageTemplate_Serializer Instance = new OneWayPassageTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("418c3760-dbc8-995b-916b-f467485dada2");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(OneWayPassageTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        writer_.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
        // The enum is written as its underlying int, so a value outside the named members still
        // encodes; for example (OneWayPassageDirection)7 writes 7.
        writer_.WriteInt32(1, (int)message.Direction, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(OneWayPassageTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((OneWayPassageTemplate) message);
    }

    public static void DeserializeFields_Static(OneWayPassageTemplate message, ProtoReader reader)
    {
        // Presence is tracked apart from the value, since a Direction of 0 that was actually sent
        // would otherwise look the same as an absent field.
        var hasField1 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                // The cast does not check the number against the enum, so unknown values arrive as
                // unnamed enum values; a repeated tag 1 overwrites, so the last one wins.
                message.Direction = (OneWayPassageDirection)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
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
        // Checked after the loop because fields may arrive in any order; base fields are not
        // counted here.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(OneWayPassageTemplate), 1, "Direction"); }
    }

    public static OneWayPassageTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // An empty input cannot contain Direction, so it fails with the same exception the field
        // check would raise.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(OneWayPassageTemplate), 1, "Direction"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new OneWayPassageTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public OneWayPassageTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public OneWayPassageTemplate Deserialize(byte[] buffer)
    {
        // A null buffer maps to length 0 and so throws the missing-Direction exception, not
        // ArgumentNullException.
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
