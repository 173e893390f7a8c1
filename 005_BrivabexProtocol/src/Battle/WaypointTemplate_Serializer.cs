/*
 * Converts a WaypointTemplate to and from protocol bytes for a type that adds no fields of its
 * own. The only field written is the SceneElementTemplate_Serializer output under tag 127, and
 * reading ignores every other tag. Because nothing of its own is required, empty input yields a
 * default instance instead of an error. The instance and interface members forward to the static
 * methods.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes WaypointTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class WaypointTemplate_Serializer : IProtoSerializer<WaypointTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly WaypointTemplate_Serializer Instance = new WaypointTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("82279f95-f95b-874b-f779-4e5affed2d07");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(WaypointTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Even with no fields of its own, the base data is wrapped in tag 127, the same layout the
        // other template serializers write and read for their base block.
        writer_.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(WaypointTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((WaypointTemplate) message);
    }

    public static void DeserializeFields_Static(WaypointTemplate message, ProtoReader reader)
    {
        foreach (var fieldReader_ in reader)
        {
            // Only tag 127 has a case, so any other tag in the input is skipped without error.
            switch (fieldReader_.Tag)
            {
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
    }

    public static WaypointTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Null or zero-length input returns a new instance without running the base reader. This
        // happens before start is range-checked, so start is not validated when length is 0.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new WaypointTemplate(); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new WaypointTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public WaypointTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public WaypointTemplate Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0 and so returns a default instance rather than throwing.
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
