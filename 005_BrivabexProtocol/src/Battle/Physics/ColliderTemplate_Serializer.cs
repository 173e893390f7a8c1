/*
 * Converts ColliderTemplate to bytes and back: LayerId as a varint integer, and the two offsets as
 * float fields 2 and 3. The box and circle collider serializers call Serialize_Static with their
 * own objects and call DeserializeFields_Static on their nested block, so these three tags form
 * the shared nested part of those colliders. All three fields are required, and they are checked
 * only after the whole input is read.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.Physics
{
/// <summary>
/// Reads and writes ColliderTemplate.
/// </summary>
public class ColliderTemplate_Serializer : IProtoSerializer<ColliderTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly ColliderTemplate_Serializer Instance = new ColliderTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("4b803917-ba89-12d1-b7ea-ff77c7552aac");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(ColliderTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // LayerId is a CollisionLayer enum stored as its int value with plain varint, unlike the
        // int LayerId in ColliderSettings, which is zig-zag encoded.
        writer_.WriteInt32(1, (int)message.LayerId, ProtoFieldEncoding.Varint);
        writer_.WriteFloat(2, message.OffsetX);
        writer_.WriteFloat(3, message.OffsetY);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(ColliderTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ColliderTemplate) message);
    }

    /// <summary>
    /// When a derived serializer calls this, the reader spans only the nested block, so a missing
    /// field raises an exception naming ColliderTemplate even though a derived object was being
    /// decoded.
    /// </summary>
    public static void DeserializeFields_Static(ColliderTemplate message, ProtoReader reader)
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
                // The int is cast back without a range check, so numbers with no named
                // CollisionLayer member still load.
                message.LayerId = (CollisionLayer)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.OffsetX = fieldReader_.ToFloat();
                hasField2 = true;
                break;
            }
            case 3:
            {
                message.OffsetY = fieldReader_.ToFloat();
                hasField3 = true;
                break;
            }
            }
        }
        // Checks run in tag order (LayerId, then OffsetX, then OffsetY), so the first missing one
        // is reported.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(ColliderTemplate), 1, "LayerId"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(ColliderTemplate), 2, "OffsetX"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(ColliderTemplate), 3, "OffsetY"); }
    }

    public static ColliderTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input reports LayerId, the first required field.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(ColliderTemplate), 1, "LayerId"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        // Reached only after the range checks pass; for example, start 0 and length 12 on a
        // 12-byte buffer passes, since 0+12 equals the buffer length.
        var result = new ColliderTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public ColliderTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public ColliderTemplate Deserialize(byte[] buffer)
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
