/*
 * Converts an AnalyticsConfig to and from bytes. The message has one field, number 1, and its
 * bytes are the StepGroups list as encoded by AnalyticsConfig_StepGroupList_Serializer. Every
 * serialize entry point ends in Serialize_Static. Every deserialize entry point ends in
 * Deserialize_Static, which checks the slice, creates an empty AnalyticsConfig and lets
 * DeserializeFields_Static fill it from a ProtoReader. StepGroups is required in both directions:
 * a null list on writing, or no field 1 on reading, throws ProtoMissingRequiredFieldException.
 */
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Analytics {
public class AnalyticsConfig_Serializer : global::ProtoSharp.IProtoSerializer<AnalyticsConfig>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {
    public readonly static AnalyticsConfig_Serializer Instance = new AnalyticsConfig_Serializer();
    /// <summary>
    /// The instance property MetaId returns this same fixed Guid, while MetaData and
    /// ReferenceMetaProviders below are null for this type.
    /// </summary>
    public readonly static global::System.Guid MetaId_Static = new global::System.Guid("2aa58629-e28a-3ed0-bfc9-966d6502006a");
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
    /// <summary>
    /// A null message is rejected before anything is written. The list's own encoding is then
    /// nested as the bytes of field 1, and ToBytesBuffer returns the finished buffer.
    /// </summary>
    public static byte[] Serialize_Static(AnalyticsConfig message)
    {
        if (message == null) {
            throw new global::System.ArgumentNullException("message");
        }
        var writer = new global::ProtoSharp.ProtoWriter();

        if (message.StepGroups == null) {
            throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(AnalyticsConfig), 1, "StepGroups");
        }
        writer.WriteBytes(1, global::Brivabex.Protocol.Analytics.AnalyticsConfig_StepGroupList_Serializer.Serialize_Static(message.StepGroups));
        return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((AnalyticsConfig) message);
    }

    public byte[] Serialize(AnalyticsConfig message)
    {
        return Serialize_Static(message);
    }

    /// <summary>
    /// A null object casts to a null AnalyticsConfig and reaches the ArgumentNullException, while
    /// an object of another type fails at the cast with InvalidCastException.
    /// </summary>
    byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((AnalyticsConfig) message);
    }
    #endregion
    #region DeserializeFields
    public static void DeserializeFields_Static(AnalyticsConfig message, ProtoReader reader)
    {
        bool isStepGroupsSet = false;
        // Fields with any tag other than 1 fall through the switch and are skipped. If field 1
        // appears more than once, the last one read replaces the earlier lists.
        foreach (var fieldReader in reader) {
            switch (fieldReader.Tag) {
                case 1: {
                    var bufferRef = fieldReader.ToBytesRef();
                    message.StepGroups = global::Brivabex.Protocol.Analytics.AnalyticsConfig_StepGroupList_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                    isStepGroupsSet = true;
                    break;
                }
            }
        }
        if (!isStepGroupsSet) {
            throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(AnalyticsConfig), 1, "StepGroups");
        }
    }
    #endregion
    #region Deserialize
    public static AnalyticsConfig Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Absent or empty input cannot contain field 1, so it is reported as the missing required
        // field rather than as a bad argument.
        if (buffer == null || buffer.Length == 0 || length == 0) {
            throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(AnalyticsConfig), 1, "StepGroups");
        }
        if (start < 0 || start >= buffer.Length) {
            throw new global::System.ArgumentOutOfRangeException("start");
        }
        // The slice must end inside the buffer: with a 10-byte buffer and start 8, length 2 passes
        // and length 3 (8 + 3 = 11) throws.
        if (length < 0 || start + length > buffer.Length) {
            throw new global::System.ArgumentOutOfRangeException("length");
        }
        var result = new AnalyticsConfig();
        var reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
        DeserializeFields_Static(result, reader);
        return result;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public AnalyticsConfig Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public AnalyticsConfig Deserialize(byte[] buffer)
    {
        if (buffer == null) {
            // A null buffer goes through the same empty-input check, so it throws
            // ProtoMissingRequiredFieldException, not ArgumentNullException.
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
