/*
 * Serializes BroomTemplate by delegating its inherited vehicle fields to
 * VehicleTemplate_Serializer and nesting the resulting bytes under tag 127. Reading opens a
 * ProtoReader over that block and lets the vehicle serializer fill the same BroomTemplate object.
 * No other tag is written, and any other tag met while reading is ignored.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes BroomTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class BroomTemplate_Serializer : IProtoSerializer<BroomTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly BroomTemplate_Serializer Instance = new BroomTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("76f200d7-9629-8717-8b62-6f94c2408d28");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(BroomTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // BroomTemplate contributes no fields itself; all of its content comes from
        // VehicleTemplate_Serializer and travels under tag 127.
        writer_.WriteBytes(127, VehicleTemplate_Serializer.Serialize_Static(message));
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(BroomTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((BroomTemplate) message);
    }

    public static void DeserializeFields_Static(BroomTemplate message, ProtoReader reader)
    {
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // Only a non-empty tag 127 block is parsed; an empty one leaves the object as
                // constructed.
                if (baseRef_.Length > 0)
                {
                    VehicleTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
    }

    public static BroomTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Null or empty input, or a zero length, returns a default BroomTemplate before the start
        // and length range checks are reached.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { return new BroomTemplate(); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new BroomTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public BroomTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public BroomTemplate Deserialize(byte[] buffer)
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
