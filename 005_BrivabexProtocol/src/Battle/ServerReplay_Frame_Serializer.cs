/*
 * Converts a ServerReplay.Frame to and from ProtoSharp's tagged form: a required Time, repeated
 * Event and CommandFrame entries, and optional FullSyncFrame and DeltaSyncFrame blocks. Each
 * nested message is encoded by the shared ProtoSerializer for its type and carried as a
 * length-delimited byte block. Reading appends repeated entries in wire order and fails if Time is
 * absent.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes ServerReplay+Frame.
/// </summary>
public class ServerReplay_Frame_Serializer : IProtoSerializer<ServerReplay.Frame>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly ServerReplay_Frame_Serializer Instance = new ServerReplay_Frame_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("7fa5ff15-17c1-ebdc-891a-849555cea353");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(ServerReplay.Frame message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Time is always written; it is the only required field.
        writer_.WriteUInt32(1, message.Time, ProtoFieldEncoding.Varint);
        // A null collection writes nothing; each element becomes its own tag-2 entry, and a null
        // element throws rather than being skipped.
        if (message.Events != null)
        {
            foreach (var item_ in message.Events)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(2, ProtoSerializer<Event>.Instance.Serialize(item_));
            }
        }
        // Same repeated pattern under tag 3 for command frames.
        if (message.CommandFrames != null)
        {
            foreach (var item_ in message.CommandFrames)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(3, ProtoSerializer<CommandFrame>.Instance.Serialize(item_));
            }
        }
        // The sync frames are optional and written only when non-null.
        if (message.FullSyncFrame != null)   { writer_.WriteBytes(4, ProtoSerializer<FullSyncFrame>.Instance.Serialize(message.FullSyncFrame)); }
        if (message.DeltaSyncFrame != null)   { writer_.WriteBytes(5, ProtoSerializer<DeltaSyncFrame>.Instance.Serialize(message.DeltaSyncFrame)); }
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(ServerReplay.Frame message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ServerReplay.Frame) message);
    }

    public static void DeserializeFields_Static(ServerReplay.Frame message, ProtoReader reader)
    {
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
                var ref_ = fieldReader_.ToBytesRef();
                // The list is created only on the first tag-2 entry while Events is null. Later
                // entries append, so three entries give a three-item list in wire order.
                if (message.Events == null) { message.Events = new List<Event>(); }
                message.Events.Add(ProtoSerializer<Event>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                break;
            }
            case 3:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // Same lazy creation and append for tag 3.
                if (message.CommandFrames == null) { message.CommandFrames = new List<CommandFrame>(); }
                message.CommandFrames.Add(ProtoSerializer<CommandFrame>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                break;
            }
            case 4:
            {
                // A single-valued nested field; if tag 4 repeats, each later block replaces the
                // earlier decoded frame.
                var ref_ = fieldReader_.ToBytesRef();
                message.FullSyncFrame = ProtoSerializer<FullSyncFrame>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length);
                break;
            }
            case 5:
            {
                var ref_ = fieldReader_.ToBytesRef();
                message.DeltaSyncFrame = ProtoSerializer<DeltaSyncFrame>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length);
                break;
            }
            }
        }
        // Missing Time fails only after every nested entry has already been decoded.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(ServerReplay.Frame), 1, "Time"); }
    }

    public static ServerReplay.Frame Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty or null input is reported as the missing Time.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(ServerReplay.Frame), 1, "Time"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new ServerReplay.Frame();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public ServerReplay.Frame Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public ServerReplay.Frame Deserialize(byte[] buffer)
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
