/*
 * Encodes and decodes a GameplayTemplate, which has a required BattleGameplay id under tag 1,
 * repeated nested GameplayTemplate.Room messages under tag 2, and a required unsigned UnlockLevel
 * under tag 3. The generic ProtoSerializer for Room serializes the rooms one by one, and each is
 * written as a separate length-delimited entry. On read, each decoded room is appended to the
 * array. Required tags are checked only after the whole input has been read, so their position in
 * the stream does not matter.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes GameplayTemplate.
/// </summary>
public class GameplayTemplate_Serializer : IProtoSerializer<GameplayTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly GameplayTemplate_Serializer Instance = new GameplayTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("514a15de-697b-0202-425b-b78110a2953e");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(GameplayTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Id is cast to int and always written; even the default enum value produces a tag-1
        // entry, which keeps the required check on read satisfied.
        writer_.WriteInt32(1, (int)message.Id, ProtoFieldEncoding.Varint);
        // Rooms may be null or empty, and in both cases nothing is written for tag 2.
        if (message.Rooms != null)
        {
            foreach (var item_ in message.Rooms)
            {
                // A null room throws ProtoNullValueException and no bytes are returned.
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(2, ProtoSerializer<GameplayTemplate.Room>.Instance.Serialize(item_));
            }
        }
        writer_.WriteUInt32(3, message.UnlockLevel, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(GameplayTemplate message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((GameplayTemplate) message);
    }

    public static void DeserializeFields_Static(GameplayTemplate message, ProtoReader reader)
    {
        // Only tags 1 and 3 are tracked; tag 2 has no flag because a template with no rooms is
        // accepted.
        var hasField1 = false;
        var hasField3 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.Id = (BattleGameplay)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // Existing rooms are copied into a list, the new room is appended and the array is
                // replaced, so the second tag-2 entry yields an array of length 2.
                var list_ = message.Rooms == null ? new System.Collections.Generic.List<GameplayTemplate.Room>() : new System.Collections.Generic.List<GameplayTemplate.Room>(message.Rooms);
                list_.Add(ProtoSerializer<GameplayTemplate.Room>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.Rooms = list_.ToArray();
                break;
            }
            case 3:
            {
                // A repeated tag 3 overwrites UnlockLevel, so the last value read wins.
                message.UnlockLevel = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField3 = true;
                break;
            }
            }
        }
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(GameplayTemplate), 1, "Id"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(GameplayTemplate), 3, "UnlockLevel"); }
    }

    public static GameplayTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty or null input fails with a missing-Id error instead of returning a default
        // template.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(GameplayTemplate), 1, "Id"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new GameplayTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public GameplayTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public GameplayTemplate Deserialize(byte[] buffer)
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
