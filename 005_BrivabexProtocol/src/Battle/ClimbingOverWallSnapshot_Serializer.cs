/*
 * Converts ClimbingOverWallSnapshot messages to and from ProtoSharp tagged-field buffers. StopTime
 * (tag 1) and TagetPosition (tag 4) are required. HighestStopTime and MoveStopTime (tags 2 and 3)
 * are nullable and are written only when they hold a value. TagetPosition is nested as bytes
 * produced and parsed by Vector2DSerializer, and the SkillSnapshot part travels under tag 127
 * through SkillSnapshot_Serializer, which is given the same object when reading. Every entry point
 * forwards to the static routines, so the shared Instance has no state of its own.
 */
using System;
using ProtoSharp;
using ProtoSharp.Extensions;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
public class ClimbingOverWallSnapshot_Serializer : IProtoSerializer<ClimbingOverWallSnapshot>
{
    /// <summary>
    /// Shared instance; with no fields of its own, it behaves the same for every caller.
    /// </summary>
    public static readonly ClimbingOverWallSnapshot_Serializer Instance = new ClimbingOverWallSnapshot_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    /// <summary>
    /// Fixed identifier that MetaId returns for every instance.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("642f79b1-2bda-3463-8821-10bd33332b60");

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

    public static byte[] Serialize_Static(ClimbingOverWallSnapshot message)
    {
        // A null message is rejected before anything is written.
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The inherited SkillSnapshot fields are nested whole under tag 127, serialized by their
        // own serializer.
        writer_.WriteBytes(127, SkillSnapshot_Serializer.Serialize_Static(message));
        writer_.WriteUInt32(1, message.StopTime, ProtoFieldEncoding.Varint);
        // An unset HighestStopTime is carried by leaving tag 2 out, not by a marker value, so the
        // reader must tolerate its absence.
        if (message.HighestStopTime != null)
        {
            writer_.WriteUInt32(2, message.HighestStopTime.Value, ProtoFieldEncoding.Varint);
        }
        // MoveStopTime follows the same rule, with tag 3 omitted when it has no value.
        if (message.MoveStopTime != null)
        {
            writer_.WriteUInt32(3, message.MoveStopTime.Value, ProtoFieldEncoding.Varint);
        }
        // The position is serialized by Vector2DSerializer and stored as one bytes field under tag
        // 4. There is no presence check here, unlike tags 2 and 3, because the reader requires tag
        // 4.
        writer_.WriteBytes(4, Vector2DSerializer.Instance.Serialize(message.TagetPosition));
        return writer_.ToBytesBuffer();
    }

    
    public static byte[] SerializeObject_Static(object message)
    {
        // A wrong object type fails at the cast, while null reaches the ArgumentNullException.
        return Serialize_Static((ClimbingOverWallSnapshot) message);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Serialize(object)"/>.</summary>
    public byte[] Serialize(ClimbingOverWallSnapshot message)
    {
        return Serialize_Static(message);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Serialize(object)"/>.</summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ClimbingOverWallSnapshot) message);
    }

    public static void DeserializeFields_Static(ClimbingOverWallSnapshot message, ProtoReader reader)
    {
        // Only tags 1 and 4 have flags; the optional tags 2 and 3 are never checked for presence.
        var hasField1 = false;
        var hasField4 = false;
        foreach (var fieldReader_ in reader)
        {
            // Unknown tags are ignored, and a repeated tag overwrites its earlier value.
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.StopTime = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                // The read value is assigned to the nullable property. When tag 2 is absent, the
                // property stays as the constructor set it, which mirrors how the writer omits
                // unset values.
                message.HighestStopTime = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 3:
            {
                message.MoveStopTime = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 4:
            {
                // Vector2DSerializer receives the nested bytes as buffer, start and length
                // directly, without a sub-reader, so its own checks apply to this slice.
                var valueRef_ = fieldReader_.ToBytesRef();
                message.TagetPosition = Vector2DSerializer.Instance.Deserialize(valueRef_.Buffer, valueRef_.Start, valueRef_.Length);
                hasField4 = true;
                break;
            }
            case 127:
            {
                var baseRef_ = fieldReader_.ToBytesRef();
                // An empty base block is skipped, leaving the SkillSnapshot fields as constructed;
                // tag 127 has no flag, so its absence is allowed.
                if (baseRef_.Length > 0)
                {
                    // The sub-reader is bounded to the block, so SkillSnapshot_Serializer cannot
                    // read into this type's fields.
                    var innerReader_ = new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length);
                    SkillSnapshot_Serializer.DeserializeFields_Static(message, innerReader_);

                }
                break;
            }
            }
        }
        // StopTime is checked before TagetPosition, so when both are missing the exception names
        // tag 1.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbingOverWallSnapshot), 1, "StopTime"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(ClimbingOverWallSnapshot), 4, "TagetPosition"); }
    }

    public static ClimbingOverWallSnapshot Deserialize_Static(byte[] buffer, int start, int length)
    {
        // A null or empty input is reported as a missing StopTime before the range checks, which
        // would otherwise dereference the buffer.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(ClimbingOverWallSnapshot), 1, "StopTime"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        // The window must fit: with a 12-byte buffer, start 3 and length 10 give 13 > 12, which
        // throws.
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new ClimbingOverWallSnapshot();
        var reader = new ProtoReader(buffer, start, length);
        DeserializeFields_Static(result, reader);
        return result;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[], int, int)"/>.</summary>
    public ClimbingOverWallSnapshot Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>Implements <see cref="IProtoSerializer.Deserialize(byte[])"/>.</summary>
    public ClimbingOverWallSnapshot Deserialize(byte[] buffer)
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
