/*
 * Converts SpeedChangeableAreaTemplate messages to and from the ProtoSharp wire format. The
 * SceneElementTemplate fields travel as a nested block under tag 127, written first by
 * SceneElementTemplate_Serializer. The one own field, Group, follows as tag 1. Reading fills the
 * base part in place from any tag-127 block, then requires that tag 1 was seen.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes SpeedChangeableAreaTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class SpeedChangeableAreaTemplate_Serializer : IProtoSerializer<SpeedChangeableAreaTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly SpeedChangeableAreaTemplate_Serializer Instance = new SpeedChangeableAreaTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("72e498a5-9732-3366-18c4-1366fa761fb6");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(SpeedChangeableAreaTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Passing message itself lets the base serializer write its part, and those bytes become
        // the payload of tag 127.
        writer_.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
        // Group is the only own field and it is required. A null Group throws even though the base
        // block is already in the writer, so no partial output is returned.
        if (message.Group == null)   { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaTemplate), 1, "Group"); }
        writer_.WriteString(1, message.Group, ProtoFieldEncoding.Length);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(SpeedChangeableAreaTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((SpeedChangeableAreaTemplate) message);
    }

    public static void DeserializeFields_Static(SpeedChangeableAreaTemplate message, ProtoReader reader)
    {
        var hasField1 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.Group = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField1 = true;
                break;
            }
            case 127:
            {
                // Reads the block as a range over the same buffer and parses it straight into
                // message. An empty block is skipped, and a missing one is not checked here.
                var baseRef_ = fieldReader_.ToBytesRef();
                if (baseRef_.Length > 0)
                {
                    SceneElementTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        // Tags other than 1 and 127 are ignored. Only Group is verified, after the whole range is
        // read.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaTemplate), 1, "Group"); }
    }

    public static SpeedChangeableAreaTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // An empty input cannot contain Group, so it is reported as missing tag 1.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaTemplate), 1, "Group"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new SpeedChangeableAreaTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public SpeedChangeableAreaTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SpeedChangeableAreaTemplate Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0 and ends in that same exception.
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
