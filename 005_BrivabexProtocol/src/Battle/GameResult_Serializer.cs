/*
 * Converts a GameResult to and from the tagged ProtoSharp encoding. Five enum-typed fields (tags 1
 * to 5) travel as varint ints, SceneName as a length-delimited string (tag 6), and ElapsedTime as
 * an unsigned varint (tag 9). Teams and Players travel as repeated nested GameResult.Team and
 * GameResult.Player messages under tags 7 and 8. Seven tags are required: Serialize_Static always
 * writes them, and DeserializeFields_Static records each one it sees and, after the loop, throws
 * for the lowest-numbered one missing. The instance, static and interface entry points all lead
 * into Serialize_Static and Deserialize_Static.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes GameResult.
/// </summary>
public class GameResult_Serializer : IProtoSerializer<GameResult>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly GameResult_Serializer Instance = new GameResult_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("ba066463-0c49-299b-b239-15e17c3716c3");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(GameResult message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Each enum is cast to int before writing, and since enum values cannot be null there is
        // no guard, so tags 1 to 5 appear in every output.
        writer_.WriteInt32(1, (int)message.CompletionType, ProtoFieldEncoding.Varint);
        writer_.WriteInt32(2, (int)message.BattleEntry, ProtoFieldEncoding.Varint);
        writer_.WriteInt32(3, (int)message.BattleGameplay, ProtoFieldEncoding.Varint);
        writer_.WriteInt32(4, (int)message.BattleRoomSize, ProtoFieldEncoding.Varint);
        // BattleFlags goes through the same int cast as the other enums, so whatever value it
        // holds is written as one number and restored by the reverse cast.
        writer_.WriteInt32(5, (int)message.BattleFlags, ProtoFieldEncoding.Varint);
        // A null SceneName throws before the string is written, so the lists and ElapsedTime are
        // never reached in that case.
        if (message.SceneName == null)   { throw new ProtoMissingRequiredFieldException(typeof(GameResult), 6, "SceneName"); }
        writer_.WriteString(6, message.SceneName, ProtoFieldEncoding.Length);
        // A null Teams or Players array writes nothing; otherwise each element is serialized
        // separately and written as its own tag-7 or tag-8 entry.
        if (message.Teams != null)
        {
            foreach (var item_ in message.Teams)
            {
                // A null element stops serialization with ProtoNullValueException rather than
                // being skipped.
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(7, ProtoSerializer<GameResult.Team>.Instance.Serialize(item_));
            }
        }
        if (message.Players != null)
        {
            foreach (var item_ in message.Players)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(8, ProtoSerializer<GameResult.Player>.Instance.Serialize(item_));
            }
        }
        // ElapsedTime is written last, but the reader accepts the tags in any order.
        writer_.WriteUInt32(9, message.ElapsedTime, ProtoFieldEncoding.Varint);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(GameResult message)
    {
        return Serialize_Static(message);
    }

    /// <summary>
    /// Casting an object of another type throws InvalidCastException, while a null reaches the
    /// ArgumentNullException check.
    /// </summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((GameResult) message);
    }

    public static void DeserializeFields_Static(GameResult message, ProtoReader reader)
    {
        // One flag per required tag; tags 7 and 8 have none because an absent list is allowed.
        var hasField1 = false;
        var hasField2 = false;
        var hasField3 = false;
        var hasField4 = false;
        var hasField5 = false;
        var hasField6 = false;
        var hasField9 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                // The cast to GameCompletionType accepts any int, including values with no named
                // member, and the same holds for the other enum cases below.
                message.CompletionType = (GameCompletionType)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.BattleEntry = (BattleEntry)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField2 = true;
                break;
            }
            case 3:
            {
                message.BattleGameplay = (BattleGameplay)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField3 = true;
                break;
            }
            case 4:
            {
                message.BattleRoomSize = (BattleRoomSize)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField4 = true;
                break;
            }
            case 5:
            {
                message.BattleFlags = (BattleFlags)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField5 = true;
                break;
            }
            case 6:
            {
                message.SceneName = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField6 = true;
                break;
            }
            case 7:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // Each team entry rebuilds the array with one more element, so teams keep the
                // order in which their tag-7 entries appear.
                var list_ = message.Teams == null ? new System.Collections.Generic.List<GameResult.Team>() : new System.Collections.Generic.List<GameResult.Team>(message.Teams);
                list_.Add(ProtoSerializer<GameResult.Team>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.Teams = list_.ToArray();
                break;
            }
            case 8:
            {
                var ref_ = fieldReader_.ToBytesRef();
                var list_ = message.Players == null ? new System.Collections.Generic.List<GameResult.Player>() : new System.Collections.Generic.List<GameResult.Player>(message.Players);
                // Each player block is a slice of the input buffer, decoded by the
                // GameResult.Player serializer obtained from ProtoSerializer.
                list_.Add(ProtoSerializer<GameResult.Player>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.Players = list_.ToArray();
                break;
            }
            case 9:
            {
                message.ElapsedTime = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField9 = true;
                break;
            }
            }
        }
        // The checks run from tag 1 upward and stop at the first failure, so input holding only
        // tags 1 and 2 throws naming tag 3, BattleGameplay.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(GameResult), 1, "CompletionType"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(GameResult), 2, "BattleEntry"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(GameResult), 3, "BattleGameplay"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(GameResult), 4, "BattleRoomSize"); }
        if (!hasField5)                                             { throw new ProtoMissingRequiredFieldException(typeof(GameResult), 5, "BattleFlags"); }
        if (!hasField6)                                             { throw new ProtoMissingRequiredFieldException(typeof(GameResult), 6, "SceneName"); }
        if (!hasField9)                                             { throw new ProtoMissingRequiredFieldException(typeof(GameResult), 9, "ElapsedTime"); }
    }

    public static GameResult Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty input cannot carry tag 1, so it reports CompletionType missing, the same field the
        // first post-loop check would name.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(GameResult), 1, "CompletionType"); }
        // start must index inside the buffer: with 20 bytes, start 20 throws here, and start 15
        // with length 6 throws on the next line because 15 + 6 = 21 > 20.
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new GameResult();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public GameResult Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public GameResult Deserialize(byte[] buffer)
    {
        // A null buffer becomes length 0 and fails as empty input.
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
