/*
 * Converts SpeedChangeableAreaControllerTemplate messages to and from the ProtoSharp wire format,
 * carrying the SceneElementTemplate part as a nested byte block. On writing, the same object is
 * first handed to SceneElementTemplate_Serializer and its output is stored under tag 127. The
 * eight own fields then follow as tags 1 to 8. On reading, whenever tag 127 appears, a sub-reader
 * parses its bytes straight into the message being filled. After the loop, all eight own tags must
 * have been seen. Every public and interface overload forwards to these static methods.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes SpeedChangeableAreaControllerTemplate. The base fields travel as one nested block under tag 127.
/// </summary>
public class SpeedChangeableAreaControllerTemplate_Serializer : IProtoSerializer<SpeedChangeableAreaControllerTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    /// <summary>
    /// Stateless shared instance used in place of constructing new serializers.
    /// </summary>
    public static readonly SpeedChangeableAreaControllerTemplate_Serializer Instance = new SpeedChangeableAreaControllerTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("02093fb7-2897-0147-e899-182724ec0c21");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(SpeedChangeableAreaControllerTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // The base block is written first, so an exception from the base serializer stops the call
        // before any own field is written.
        writer_.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
        // All eight own fields are required. The integer and float fields are value types and are
        // always written, even when zero.
        writer_.WriteUInt32(1, message.SpeedUpDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(2, message.SpeedDownDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(3, message.SpeedChangeDuration, ProtoFieldEncoding.Varint);
        writer_.WriteFloat(4, message.SpeedUpChangeableFloorCharacterMaxSpeedOffset);
        writer_.WriteFloat(5, message.SpeedDownChangeableFloorCharacterMaxSpeedOffset);
        writer_.WriteFloat(6, message.SpeedUpChangeableFloorVehicleMaxSpeedOffset);
        writer_.WriteFloat(7, message.SpeedDownChangeableFloorVehicleMaxSpeedOffset);
        // Group is checked only after tag 127 and tags 1 to 7 are in the writer. A null Group
        // still throws, so the partial buffer is never returned.
        if (message.Group == null)   { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 8, "Group"); }
        writer_.WriteString(8, message.Group, ProtoFieldEncoding.Length);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(SpeedChangeableAreaControllerTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((SpeedChangeableAreaControllerTemplate) message);
    }

    public static void DeserializeFields_Static(SpeedChangeableAreaControllerTemplate message, ProtoReader reader)
    {
        var hasField1 = false;
        var hasField2 = false;
        var hasField3 = false;
        var hasField4 = false;
        var hasField5 = false;
        var hasField6 = false;
        var hasField7 = false;
        var hasField8 = false;
        // The base block may arrive at any position, and both it and the own tags fill the same
        // message object. Unknown tags are skipped, and a repeated tag keeps its last value.
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.SpeedUpDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.SpeedDownDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField2 = true;
                break;
            }
            case 3:
            {
                message.SpeedChangeDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField3 = true;
                break;
            }
            case 4:
            {
                message.SpeedUpChangeableFloorCharacterMaxSpeedOffset = fieldReader_.ToFloat();
                hasField4 = true;
                break;
            }
            case 5:
            {
                message.SpeedDownChangeableFloorCharacterMaxSpeedOffset = fieldReader_.ToFloat();
                hasField5 = true;
                break;
            }
            case 6:
            {
                message.SpeedUpChangeableFloorVehicleMaxSpeedOffset = fieldReader_.ToFloat();
                hasField6 = true;
                break;
            }
            case 7:
            {
                message.SpeedDownChangeableFloorVehicleMaxSpeedOffset = fieldReader_.ToFloat();
                hasField7 = true;
                break;
            }
            case 8:
            {
                message.Group = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField8 = true;
                break;
            }
            case 127:
            {
                // The bytes of tag 127 are taken as a range over the original buffer. A new
                // ProtoReader over that range feeds
                // SceneElementTemplate_Serializer.DeserializeFields_Static, which fills the
                // inherited part of message in place.
                var baseRef_ = fieldReader_.ToBytesRef();
                // A zero-length block is skipped, leaving that part as constructed. If tag 127
                // never appears, nothing here fails; only the eight own tags are checked below.
                if (baseRef_.Length > 0)
                {
                    SceneElementTemplate_Serializer.DeserializeFields_Static(message, new ProtoReader(baseRef_.Buffer, baseRef_.Start, baseRef_.Length));
                }
                break;
            }
            }
        }
        // Missing tags are reported in tag order. If both tag 1 and tag 5 are absent, only
        // SpeedUpDuration is named.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 1, "SpeedUpDuration"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 2, "SpeedDownDuration"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 3, "SpeedChangeDuration"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 4, "SpeedUpChangeableFloorCharacterMaxSpeedOffset"); }
        if (!hasField5)                                             { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 5, "SpeedDownChangeableFloorCharacterMaxSpeedOffset"); }
        if (!hasField6)                                             { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 6, "SpeedUpChangeableFloorVehicleMaxSpeedOffset"); }
        if (!hasField7)                                             { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 7, "SpeedDownChangeableFloorVehicleMaxSpeedOffset"); }
        if (!hasField8)                                             { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 8, "Group"); }
    }

    public static SpeedChangeableAreaControllerTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // An empty input cannot hold the required fields, so it is reported as missing tag 1, the
        // first of them.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(SpeedChangeableAreaControllerTemplate), 1, "SpeedUpDuration"); }
        // The buffer is known to be non-null here. start must fall inside it, and start + length
        // must not pass its end.
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new SpeedChangeableAreaControllerTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public SpeedChangeableAreaControllerTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public SpeedChangeableAreaControllerTemplate Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0 and so ends in the missing-tag-1 exception.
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
