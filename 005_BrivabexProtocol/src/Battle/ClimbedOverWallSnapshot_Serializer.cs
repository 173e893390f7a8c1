/*
 * Converts ClimbedOverWallSnapshot messages to and from ProtoSharp tagged-field buffers. The only
 * own field is StopTime under tag 1, which is required. The SkillSnapshot part is written by
 * SkillSnapshot_Serializer into tag 127 and read back into the same object, and all public and
 * interface methods forward to the static serialize and deserialize routines.
 */
using System;
using ProtoSharp;
using ProtoSharp.Extensions;

namespace Brivabex.Protocol.Battle
{
public class ClimbedOverWallSnapshot_Serializer : IProtoSerializer<ClimbedOverWallSnapshot>
{
    /// <summary>
    /// Shared instance; the class holds no fields, so one object serves every caller.
    /// </summary>
    public static readonly ClimbedOverWallSnapshot_Serializer Instance = new ClimbedOverWallSnapshot_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    /// <summary>
    /// Fixed identifier returned by MetaId for every instance.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("2a011ed3-464f-3ae9-9469-8f890331d461");

    public byte[] MetaData
    {
        get { return MetaData_Static; }
    }

    /// <summary>
    /// No metadata bytes are kept, so MetaData returns null.
    /// </summary>
    public static readonly byte[] MetaData_Static = null;

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return ReferenceMetaProviders_Static; }
    }

    /// <summary>
    /// Null, so ReferenceMetaProviders returns no array.
    /// </summary>
    public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

    public static byte[] Serialize_Static(ClimbedOverWallSnapshot message)
    {
        // Null is rejected before the writer is created.
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The inherited SkillSnapshot fields are serialized by their own serializer and nested
        // whole under tag 127.
        writer_.WriteBytes(127, SkillSnapshot_Serializer.Serialize_Static(message));
        // StopTime is written unconditionally, so a serialized snapshot always carries tag 1 and
        // passes the required check on read.
        writer_.WriteUInt32(1, message.StopTime, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    
    public static byte[] SerializeObject_Static(object message)
    {
        // A wrong object type fails at the cast; null passes the cast and reaches the
        // ArgumentNullException.
        return Serialize_Static((ClimbedOverWallSnapshot) message);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Serialize(object)"/>.</summary>
    public byte[] Serialize(ClimbedOverWallSnapshot message)
    {
        return Serialize_Static(message);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Serialize(object)"/>.</summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ClimbedOverWallSnapshot) message);
    }

    public static void DeserializeFields_Static(ClimbedOverWallSnapshot message, ProtoReader reader)
    {
        // This is the only required-field flag; tag 127 is not tracked, so a buffer holding just
        // tag 1 is accepted.
        var hasField1 = false;
        foreach (var fieldReader_ in reader)
        {
            // Unknown tags are ignored, and a repeated tag 1 overwrites the earlier StopTime.
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.StopTime = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // An empty base block is skipped, leaving the SkillSnapshot fields as the
                // constructor set them.
                if (baseRef_.Length > 0)
                {
                    // The sub-reader is bounded to the block, so the base routine reads only its
                    // own fields.
                    var innerReader_ = new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length);
                    SkillSnapshot_Serializer.DeserializeFields_Static(message, innerReader_);

                }
                break;
            }
            }
        }
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbedOverWallSnapshot), 1, "StopTime"); }
    }

    public static ClimbedOverWallSnapshot Deserialize_Static(byte[] buffer, int start, int length)
    {
        // A null or empty input is reported as a missing StopTime before the range checks, which
        // would otherwise read buffer.Length.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(ClimbedOverWallSnapshot), 1, "StopTime"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // The window must fit: with an 8-byte buffer, start 2 and length 7 give 9 > 8, which
        // throws.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new ClimbedOverWallSnapshot();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(result, reader);
        return result;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[], int, int)"/>.</summary>
    public ClimbedOverWallSnapshot Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[])"/>.</summary>
    public ClimbedOverWallSnapshot Deserialize(byte[] buffer)
    {
        // Null is forwarded as (null, 0, 0), so it throws the missing-StopTime exception instead
        // of returning null.
        if (buffer == null)
        {
            return Deserialize_Static(null, 0, 0);
        }
        else
        {
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[], int, int)"/>.</summary>
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[])"/>.</summary>
    object IProtoSerializer.Deserialize(byte[] buffer)
    {
        // The interface overload handles null the same way.
        if (buffer == null)
        {
            return Deserialize_Static(null, 0, 0);
        }
        else
        {
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
}
