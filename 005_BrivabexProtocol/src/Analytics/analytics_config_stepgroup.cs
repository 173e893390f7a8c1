/*
 * Defines the StepGroupId values and converts an AnalyticsConfig.StepGroup to and from bytes with
 * two fields. Field 1 is the required Id, written as a varint of its enum number; field 2 repeats
 * once per Step, each encoded by AnalyticsConfig_Step_Serializer.
 * AnalyticsConfig_StepGroupList_Serializer calls this class once per group. Deserialization
 * creates an empty StepGroup, reads every field in DeserializeFields_Static, fills Steps, and only
 * then checks that Id was seen.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Analytics {
/// <summary>
/// Stored on the wire as its integer value, so renumbering a member changes what existing data
/// decodes to. The values run from 0 to 7 without gaps.
/// </summary>
public enum StepGroupId {
    CatTutorial1 = 0,
    MouseTutorial1 = 1,
    CatTutorial2 = 2,
    MouseTutorial2 = 3,
    Training = 4,
    Cat1Tutorial = 5,
    Tutorial = 6,
    Yidongshaozhang = 7,
}

public class AnalyticsConfig_StepGroup_Serializer : global::ProtoSharp.IProtoSerializer<AnalyticsConfig.StepGroup>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {
    public readonly static AnalyticsConfig_StepGroup_Serializer Instance = new AnalyticsConfig_StepGroup_Serializer();
    public readonly static global::System.Guid MetaId_Static = new global::System.Guid("253db6c8-b8f9-390b-8d70-f5c5a29237db");
    public global::System.Guid MetaId {
        get { return MetaId_Static; }
    }
    public readonly static byte[] MetaData_Static = null;
    public byte[] MetaData {
        get { return MetaData_Static; }
    }
    public readonly static global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
        get { return ReferenceMetaProviders_Static; }
    }
    #region Serialize
    public static byte[] Serialize_Static(AnalyticsConfig.StepGroup message)
    {
        if (message == null) {
            throw new global::System.ArgumentNullException("message");
        }
        var writer = new global::ProtoSharp.ProtoWriter();

        // id is a required field and has one field number:
        //   id -> 1
        if (message.Steps != null) {
            // Steps are written first as field 2 entries and Id follows as field 1. The reader
            // matches on tags, so the order in the buffer does not affect decoding.
            foreach (var v in message.Steps) {
                if (v == null) {
                    throw new global::ProtoSharp.ProtoNullValueException();
                }
                writer.WriteBytes(2, global::Brivabex.Protocol.Analytics.AnalyticsConfig_Step_Serializer.Serialize_Static(v));
            }
        }
        // Id is written unconditionally, even when it is CatTutorial1 (0), so the required-field
        // check on reading passes for the zero value too.
        writer.WriteInt32(1, (int) message.Id, global::ProtoSharp.ProtoFieldEncoding.VariantInt);
        return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((AnalyticsConfig.StepGroup) message);
    }

    public byte[] Serialize(AnalyticsConfig.StepGroup message)
    {
        return Serialize_Static(message);
    }

    byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((AnalyticsConfig.StepGroup) message);
    }
    #endregion
    #region DeserializeFields
    public static void DeserializeFields_Static(AnalyticsConfig.StepGroup message, ProtoReader reader)
    {
        ICollection<AnalyticsConfig.Step> steps_col = new global::System.Collections.Generic.List<AnalyticsConfig.Step>();
        bool isIdSet = false;
        foreach (var fieldReader in reader) {
            switch (fieldReader.Tag) {
                // Each field 2 adds one Step in buffer order, while repeated Id fields overwrite
                // each other and the last one wins.
                case 2: {
                    var bufferRef = fieldReader.ToBytesRef();
                    steps_col.Add(global::Brivabex.Protocol.Analytics.AnalyticsConfig_Step_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                    break;
                }
                case 1: {
                    // A number outside 0 to 7, such as 9, becomes an enum value with no name, as
                    // C# enum casts allow.
                    message.Id = (global::Brivabex.Protocol.Analytics.StepGroupId) fieldReader.ToInt32(global::ProtoSharp.ProtoFieldEncoding.VariantInt);
                    isIdSet = true;
                    break;
                }
            }
        }
        // Steps is assigned before the Id check. A caller that passes its own message to
        // DeserializeFields_Static therefore finds Steps already set even when the missing-Id
        // exception follows.
        message.Steps = steps_col.ToArray();
        if (!isIdSet) {
            throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(AnalyticsConfig.StepGroup), 1, "Id");
        }
    }
    #endregion
    #region Deserialize
    public static AnalyticsConfig.StepGroup Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input is reported as the missing required Id, since a StepGroup needs field 1.
        if (buffer == null || buffer.Length == 0 || length == 0) {
            throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(AnalyticsConfig.StepGroup), 1, "Id");
        }
        if (start < 0 || start >= buffer.Length) {
            throw new global::System.ArgumentOutOfRangeException("start");
        }
        if (length < 0 || start + length > buffer.Length) {
            // Same slice rules as the other serializers: start must index into the buffer and
            // start + length must not pass its end.
            throw new global::System.ArgumentOutOfRangeException("length");
        }
        var result = new AnalyticsConfig.StepGroup();
        var reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
        DeserializeFields_Static(result, reader);
        return result;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public AnalyticsConfig.StepGroup Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public AnalyticsConfig.StepGroup Deserialize(byte[] buffer)
    {
        if (buffer == null) {
            // Null goes into the empty-input check and so throws
            // ProtoMissingRequiredFieldException for Id.
            return Deserialize_Static(null, 0, 0);
        }
        return Deserialize_Static(buffer, 0, buffer.Length);
    }

    object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
    {
        if (buffer == null) {
            return Deserialize_Static(null, 0, 0);
        }
        return Deserialize_Static(buffer, 0, buffer.Length);
    }
    #endregion
}
}
