/*
 * Converts a BattleSceneSettings message to and from protobuf-style tagged bytes through
 * ProtoWriter and ProtoReader. Serialize_Static writes the scalar fields under tags 1 to 14. It
 * skips tags 9 and 13 when they have no value, and writes each player and team as its own
 * length-delimited entry through the PlayerSettings and TeamSettings serializers.
 * Deserialize_Static checks the buffer range, creates an empty message and passes it to
 * DeserializeFields_Static, which fills fields tag by tag and then throws if a required tag never
 * appeared. The instance and explicit interface members all forward to these static methods, so
 * the class keeps no per-call state.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes BattleSceneSettings.
/// </summary>
public class BattleSceneSettings_Serializer : IProtoSerializer<BattleSceneSettings>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    /// <summary>
    /// Shared instance; the class has no instance fields and every member forwards to static
    /// methods, so one object serves all callers.
    /// </summary>
    public static readonly BattleSceneSettings_Serializer Instance = new BattleSceneSettings_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    /// <summary>
    /// Constant identity returned by MetaId for every instance of this serializer.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("29ee9644-be53-ac22-fe75-cc455e69ea32");

    /// <summary>
    /// This serializer supplies no metadata bytes and no referenced providers; both getters return
    /// null.
    /// </summary>
    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(BattleSceneSettings message)
    {
        // A null message is an argument error, while a null SceneName below is reported as a
        // missing required field instead.
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // Enum fields are cast to int and written as varints, and the reads in
        // DeserializeFields_Static cast them back, so an enum number with no named member still
        // round-trips unchanged.
        writer_.WriteInt32(1, (int)message.BattleEntry, ProtoFieldEncoding.Varint);
        writer_.WriteInt32(2, (int)message.BattleGameplay, ProtoFieldEncoding.Varint);
        writer_.WriteInt32(3, (int)message.BattleRoomSize, ProtoFieldEncoding.Varint);
        writer_.WriteInt32(4, (int)message.BattleFlags, ProtoFieldEncoding.Varint);
        // SceneName is the only required field of reference type, so it is the only one checked
        // here; the value-type required fields are always written and cannot be missing on output.
        if (message.SceneName == null)   { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 5, "SceneName"); }
        writer_.WriteString(5, message.SceneName, ProtoFieldEncoding.Length);
        // A null Players array writes nothing for tag 6, and so does an empty one, so both read
        // back the same way; a null element throws rather than being skipped.
        if (message.Players != null)
        {
            foreach (var item_ in message.Players)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(6, ProtoSerializer<PlayerSettings>.Instance.Serialize(item_));
            }
        }
        writer_.WriteFloat(7, message.SkillCooldownDurationDiscountRate);
        writer_.WriteBool(8, message.EnableCharacterAI);
        // Optional tags 9 and 13 are written only when they hold a value, which is why
        // DeserializeFields_Static keeps no presence flag for them.
        if (message.TutorialChapterId.HasValue)   { writer_.WriteUInt32(9, message.TutorialChapterId.Value, ProtoFieldEncoding.Varint); }
        writer_.WriteUInt32(11, message.GameTotalDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(12, message.ChooseCharacterDuration, ProtoFieldEncoding.Varint);
        if (message.PerceiveRadius.HasValue)   { writer_.WriteFloat(13, message.PerceiveRadius.Value); }
        writer_.WriteBool(14, message.AutoStartCountdown);
        if (message.Teams != null)
        {
            foreach (var item_ in message.Teams)
            {
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(15, ProtoSerializer<TeamSettings>.Instance.Serialize(item_));
            }
        }
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(BattleSceneSettings message)
    {
        return Serialize_Static(message);
    }

    /// <summary>
    /// Non-generic entry point: an object of another type throws InvalidCastException at the cast,
    /// and null passes the cast and reaches the ArgumentNullException check.
    /// </summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((BattleSceneSettings) message);
    }

    public static void DeserializeFields_Static(BattleSceneSettings message, ProtoReader reader)
    {
        // One flag per required tag, set when the tag is read and tested after the loop; a tag
        // that appears more than once keeps its last value.
        var hasField1 = false;
        var hasField2 = false;
        var hasField3 = false;
        var hasField4 = false;
        var hasField5 = false;
        var hasField7 = false;
        var hasField8 = false;
        var hasField11 = false;
        var hasField12 = false;
        var hasField14 = false;
        // Tags with no case in the switch are passed over without changing the message.
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.BattleEntry = (BattleEntry)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.BattleGameplay = (BattleGameplay)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField2 = true;
                break;
            }
            case 3:
            {
                message.BattleRoomSize = (BattleRoomSize)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField3 = true;
                break;
            }
            case 4:
            {
                message.BattleFlags = (BattleFlags)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField4 = true;
                break;
            }
            case 5:
            {
                message.SceneName = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField5 = true;
                break;
            }
            case 6:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // Each tag 6 entry copies the current array into a list, appends one deserialized
                // player and stores a new array, so players keep their wire order; three entries
                // grow the array to lengths 1, 2 and 3 in turn.
                var list_ = message.Players == null ? new System.Collections.Generic.List<PlayerSettings>() : new System.Collections.Generic.List<PlayerSettings>(message.Players);
                list_.Add(ProtoSerializer<PlayerSettings>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.Players = list_.ToArray();
                break;
            }
            case 7:
            {
                message.SkillCooldownDurationDiscountRate = fieldReader_.ToFloat();
                hasField7 = true;
                break;
            }
            case 8:
            {
                message.EnableCharacterAI = fieldReader_.ToBool();
                hasField8 = true;
                break;
            }
            case 9:
            {
                message.TutorialChapterId = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 11:
            {
                message.GameTotalDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField11 = true;
                break;
            }
            case 12:
            {
                message.ChooseCharacterDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField12 = true;
                break;
            }
            case 13:
            {
                message.PerceiveRadius = fieldReader_.ToFloat();
                break;
            }
            case 14:
            {
                message.AutoStartCountdown = fieldReader_.ToBool();
                hasField14 = true;
                break;
            }
            case 15:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // Teams under tag 15 accumulate the same way as players under tag 6.
                var list_ = message.Teams == null ? new System.Collections.Generic.List<TeamSettings>() : new System.Collections.Generic.List<TeamSettings>(message.Teams);
                list_.Add(ProtoSerializer<TeamSettings>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.Teams = list_.ToArray();
                break;
            }
            }
        }
        // Presence is checked only after every field has been read, so required fields may arrive
        // in any order; the lowest missing tag is the one reported.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 1, "BattleEntry"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 2, "BattleGameplay"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 3, "BattleRoomSize"); }
        if (!hasField4)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 4, "BattleFlags"); }
        if (!hasField5)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 5, "SceneName"); }
        if (!hasField7)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 7, "SkillCooldownDurationDiscountRate"); }
        if (!hasField8)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 8, "EnableCharacterAI"); }
        if (!hasField11)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 11, "GameTotalDuration"); }
        if (!hasField12)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 12, "ChooseCharacterDuration"); }
        if (!hasField14)                                             { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 14, "AutoStartCountdown"); }
    }

    public static BattleSceneSettings Deserialize_Static(byte[] buffer, int start, int length)
    {
        // A null or empty buffer, or a zero length, is reported as missing BattleEntry (tag 1)
        // before the range checks run, since such input holds no required field.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(BattleSceneSettings), 1, "BattleEntry"); }
        // Example with a 10-byte buffer: start 4 with length 6 passes, length 7 throws for length,
        // and start 10 throws for start.
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new BattleSceneSettings();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public BattleSceneSettings Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public BattleSceneSettings Deserialize(byte[] buffer)
    {
        // A null buffer is passed on as length 0, which Deserialize_Static turns into the
        // missing-field exception.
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
