/*
 * Converts a BoxColliderTemplate to bytes and back. ColliderTemplate_Serializer encodes the
 * ColliderTemplate part, which is nested under one field and followed by the two sizes as float
 * fields 1 and 2. Decoding dispatches on the tag and assigns each value. Both sizes are checked
 * only after every field has been read, so their order in the input does not matter.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.Physics
{
/// <summary>
/// Reads and writes BoxColliderTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class BoxColliderTemplate_Serializer : IProtoSerializer<BoxColliderTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly BoxColliderTemplate_Serializer Instance = new BoxColliderTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("4bcada21-e54f-e902-51a2-a0fe47c204b2");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(BoxColliderTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Passing the derived object lets the base serializer write only its own three fields from
        // it.
        writer_.WriteBytes(127, ColliderTemplate_Serializer.Serialize_Static(message));
        writer_.WriteFloat(1, message.SizeX);
        writer_.WriteFloat(2, message.SizeY);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(BoxColliderTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        // Interface callers pass an object. A different type fails at this cast with
        // InvalidCastException, and null goes on to the ArgumentNullException in Serialize_Static.
        return Serialize_Static((BoxColliderTemplate) message);
    }

    public static void DeserializeFields_Static(BoxColliderTemplate message, ProtoReader reader)
    {
        var hasField1 = false;
        var hasField2 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                // A repeated tag overwrites the earlier value, so the last SizeX read wins.
                message.SizeX = fieldReader_.ToFloat();
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.SizeY = fieldReader_.ToFloat();
                hasField2 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                if (baseRef_.Length > 0)
                {
                    // The base reader enforces its own required fields, but only when a non-empty
                    // tag-127 block is present; without one, the base fields keep their defaults
                    // and no error is raised.
                    ColliderTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        // Checks run in tag order, so a message lacking both sizes reports SizeX.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(BoxColliderTemplate), 1, "SizeX"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(BoxColliderTemplate), 2, "SizeY"); }
    }

    public static BoxColliderTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input is reported as missing SizeX, the first required field, before any range
        // check.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(BoxColliderTemplate), 1, "SizeX"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new BoxColliderTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public BoxColliderTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public BoxColliderTemplate Deserialize(byte[] buffer)
    {
        // A null buffer is given length 0, landing in the missing-SizeX exception above.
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
