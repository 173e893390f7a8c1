/*
 * Encodes and decodes a DeltaSyncFrame, which has a required unsigned Time under tag 1 and two
 * repeated lists of nested messages: Events under tag 2 and AcknowledgedCommandSeqs under tag 3.
 * The generic ProtoSerializer for each element's type serializes that element, and the result is
 * written as its own length-delimited entry, so a list of n items becomes n separate tag entries.
 * Reading reverses this by appending each nested block to the matching array. After the loop, the
 * reader checks that Time was seen.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes DeltaSyncFrame.
/// </summary>
public class DeltaSyncFrame_Serializer : IProtoSerializer<DeltaSyncFrame>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly DeltaSyncFrame_Serializer Instance = new DeltaSyncFrame_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("61d08244-e013-0513-6427-5b1aa8e7c1a1");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(DeltaSyncFrame message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Time has no guard and is always written, even when it is 0, so every frame produced here
        // carries tag 1.
        writer_.WriteUInt32(1, message.Time, ProtoFieldEncoding.Varint);
        // A null array and an empty array both write no tag-2 entries, so on read they are
        // indistinguishable and Events keeps its constructed value.
        if (message.Events != null)
        {
            foreach (var item_ in message.Events)
            {
                // A single null element aborts the whole frame with ProtoNullValueException
                // instead of being skipped.
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(2, ProtoSerializer<Event>.Instance.Serialize(item_));
            }
        }
        if (message.AcknowledgedCommandSeqs != null)
        {
            foreach (var item_ in message.AcknowledgedCommandSeqs)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(3, ProtoSerializer<AcknowledgedCommandSeq>.Instance.Serialize(item_));
            }
        }
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(DeltaSyncFrame message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((DeltaSyncFrame) message);
    }

    public static void DeserializeFields_Static(DeltaSyncFrame message, ProtoReader reader)
    {
        // Records whether the required Time field appeared anywhere in the input.
        var hasField1 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.Time = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                // ToBytesRef describes the element's bytes as a slice of the same buffer, so the
                // nested deserializer reads that slice in place.
                var ref_ = fieldReader_.ToBytesRef();
                // Each tag-2 entry copies the current array into a list, appends one element and
                // stores a new array, so after three entries Events has length 3 in wire order.
                var list_ = message.Events == null ? new System.Collections.Generic.List<Event>() : new System.Collections.Generic.List<Event>(message.Events);
                list_.Add(ProtoSerializer<Event>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.Events = list_.ToArray();
                break;
            }
            case 3:
            {
                var ref_ = fieldReader_.ToBytesRef();
                var list_ = message.AcknowledgedCommandSeqs == null ? new System.Collections.Generic.List<AcknowledgedCommandSeq>() : new System.Collections.Generic.List<AcknowledgedCommandSeq>(message.AcknowledgedCommandSeqs);
                list_.Add(ProtoSerializer<AcknowledgedCommandSeq>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.AcknowledgedCommandSeqs = list_.ToArray();
                break;
            }
            }
        }
        // This is checked only after every field has been read, because Time may appear after the
        // lists.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(DeltaSyncFrame), 1, "Time"); }
    }

    public static DeltaSyncFrame Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input cannot contain tag 1, so it fails with the same missing-Time error as the
        // post-loop check instead of returning a frame.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(DeltaSyncFrame), 1, "Time"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new DeltaSyncFrame();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public DeltaSyncFrame Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public DeltaSyncFrame Deserialize(byte[] buffer)
    {
        // A null buffer is mapped to length 0 and therefore also reports Time as missing.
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
