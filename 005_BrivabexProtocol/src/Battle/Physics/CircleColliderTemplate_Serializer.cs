/*
 * Converts a CircleColliderTemplate to bytes and back. The ColliderTemplate fields are nested in
 * one block, followed by Radius as field 1. The base block is decoded through
 * ColliderTemplate_Serializer into the same object. Radius is checked for presence once all fields
 * have been read.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.Physics
{
/// <summary>
/// Reads and writes CircleColliderTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class CircleColliderTemplate_Serializer : IProtoSerializer<CircleColliderTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly CircleColliderTemplate_Serializer Instance = new CircleColliderTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("38d9da52-8faa-1ec8-a46e-5068f551dbec");

    /// <summary>
    /// Always null, so no embedded metadata is supplied; ReferenceMetaProviders below is likewise
    /// always null.
    /// </summary>
    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(CircleColliderTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        writer_.WriteBytes(127, ColliderTemplate_Serializer.Serialize_Static(message));
        // Written after the base block; readers switch on the tag, so decoding does not depend on
        // this order.
        writer_.WriteFloat(1, message.Radius);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(CircleColliderTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        // Casting null succeeds in C#, so a null object reaches the null check in
        // Serialize_Static.
        return Serialize_Static((CircleColliderTemplate) message);
    }

    public static void DeserializeFields_Static(CircleColliderTemplate message, ProtoReader reader)
    {
        // A presence flag is used instead of a value test, so a Radius of 0.0 that was actually
        // sent still counts as present.
        var hasField1 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.Radius = fieldReader_.ToFloat();
                hasField1 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // The nested reader is bounded by the block's start and length, so base decoding
                // stays inside the block and does not run into the outer fields.
                if (baseRef_.Length > 0)
                {
                    ColliderTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        // Raised after the loop even when the base block was decoded, so a partly filled object is
        // never returned.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(CircleColliderTemplate), 1, "Radius"); }
    }

    public static CircleColliderTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Null or empty input fails as missing Radius rather than returning a default circle.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(CircleColliderTemplate), 1, "Radius"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new CircleColliderTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public CircleColliderTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public CircleColliderTemplate Deserialize(byte[] buffer)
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
