/*
 * Converts an AnalyticsConfig.StepGroupList to and from bytes, writing each element of Groups as a
 * separate field 1 whose bytes come from AnalyticsConfig_StepGroup_Serializer.
 * AnalyticsConfig_Serializer calls this class for its own field 1, and this class calls the
 * StepGroup serializer once per element. Every entry point ends in Serialize_Static or
 * Deserialize_Static. Deserialize_Static validates the slice and has DeserializeFields_Static
 * gather the repeated fields into a new Groups array. Unlike its parent, this message has no
 * required field, so empty input yields a list object instead of an exception.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Analytics {
public class AnalyticsConfig_StepGroupList_Serializer : global::ProtoSharp.IProtoSerializer<AnalyticsConfig.StepGroupList>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {
    public readonly static AnalyticsConfig_StepGroupList_Serializer Instance = new AnalyticsConfig_StepGroupList_Serializer();
    public readonly static global::System.Guid MetaId_Static = new global::System.Guid("cd41e1d8-2261-363b-853a-073326c695a6");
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
    public static byte[] Serialize_Static(AnalyticsConfig.StepGroupList message)
    {
        if (message == null) {
            throw new global::System.ArgumentNullException("message");
        }
        var writer = new global::ProtoSharp.ProtoWriter();

        // A null Groups writes no field at all and produces an empty buffer. A null element inside
        // Groups throws ProtoNullValueException instead.
        if (message.Groups != null) {
            // Each group is encoded on its own and written as its own field 1 in list order.
            // Reading appends in the order met, so the order survives a round trip.
            foreach (var v in message.Groups) {
                if (v == null) {
                    throw new global::ProtoSharp.ProtoNullValueException();
                }
                writer.WriteBytes(1, global::Brivabex.Protocol.Analytics.AnalyticsConfig_StepGroup_Serializer.Serialize_Static(v));
            }
        }
        return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((AnalyticsConfig.StepGroupList) message);
    }

    public byte[] Serialize(AnalyticsConfig.StepGroupList message)
    {
        return Serialize_Static(message);
    }

    byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((AnalyticsConfig.StepGroupList) message);
    }
    #endregion
    #region DeserializeFields
    public static void DeserializeFields_Static(AnalyticsConfig.StepGroupList message, ProtoReader reader)
    {
        // Elements are collected in a List because the count is unknown until the reader is
        // exhausted, and are then copied to an array. Tags other than 1 are skipped.
        ICollection<AnalyticsConfig.StepGroup> groups_col = new global::System.Collections.Generic.List<AnalyticsConfig.StepGroup>();
        foreach (var fieldReader in reader) {
            switch (fieldReader.Tag) {
                case 1: {
                    var bufferRef = fieldReader.ToBytesRef();
                    groups_col.Add(global::Brivabex.Protocol.Analytics.AnalyticsConfig_StepGroup_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                    break;
                }
            }
        }
        // Groups is replaced, not appended to, and becomes an empty array when a non-empty slice
        // holds no field 1.
        message.Groups = groups_col.ToArray();
    }
    #endregion
    #region Deserialize
    public static AnalyticsConfig.StepGroupList Deserialize_Static(byte[] buffer, int start, int length)
    {
        if (buffer == null || buffer.Length == 0 || length == 0) {
            // Empty or absent input returns a fresh StepGroupList without running
            // DeserializeFields_Static. Groups therefore keeps whatever the constructor gives it,
            // not the array the field loop would set.
            return new AnalyticsConfig.StepGroupList();
        }
        if (start < 0 || start >= buffer.Length) {
            throw new global::System.ArgumentOutOfRangeException("start");
        }
        // start + length must not pass the buffer's end: for a 6-byte buffer, start 2 with length
        // 4 is accepted and length 5 throws.
        if (length < 0 || start + length > buffer.Length) {
            throw new global::System.ArgumentOutOfRangeException("length");
        }
        var result = new AnalyticsConfig.StepGroupList();
        var reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
        DeserializeFields_Static(result, reader);
        return result;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public AnalyticsConfig.StepGroupList Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public AnalyticsConfig.StepGroupList Deserialize(byte[] buffer)
    {
        if (buffer == null) {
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
