/*
 * Converts a PlayerScoreTemplate to and from a flat tagged binary form built with ProtoSharp's
 * ProtoWriter and ProtoReader. Serialize_Static writes every field under a fixed tag.
 * DeserializeFields_Static walks the tagged entries back into an existing object and enforces that
 * tags 1 and 2 were seen. Deserialize_Static checks the buffer window, creates the object and
 * delegates to DeserializeFields_Static. The instance and interface members are thin wrappers over
 * these static methods, so the tag numbers and encodings in the writer and reader halves must be
 * changed together.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes PlayerScoreTemplate.
/// </summary>
public class PlayerScoreTemplate_Serializer : IProtoSerializer<PlayerScoreTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    /// <summary>
    /// Shared instance; the class keeps only static readonly data, so every caller can use this one
    /// object and all real work happens in the static methods.
    /// </summary>
    public static readonly PlayerScoreTemplate_Serializer Instance = new PlayerScoreTemplate_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    /// <summary>
    /// Fixed identifier exposed through MetaId; it is compared as an opaque value and must stay the
    /// same for this message type.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("70f7164c-32db-adba-562d-014ecb3e37cd");

    /// <summary>
    /// No metadata bytes or referenced providers are supplied; callers inspecting this serializer
    /// get null from both properties.
    /// </summary>
    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    /// <summary>
    /// Throws ArgumentNullException before any writer exists. After that, every field is written in
    /// one fixed order with no presence checks, so every call writes all twenty-four fields
    /// regardless of their values.
    /// </summary>
    public static byte[] Serialize_Static(PlayerScoreTemplate message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        writer_.WriteInt32(1, (int)message.Id, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(2, message.Score, ProtoFieldEncoding.Varint);
        // Tag numbers jump (2 to 12, 21 to 23, 23 to 26, 32 to 35); each field's number must match
        // its case in DeserializeFields_Static, and an existing number must not be reused for
        // another field.
        writer_.WriteUInt32(12, message.DoubleKillDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(13, message.TripleKillDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(14, message.QuadrupleKillDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(15, message.QuintupleKillDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(16, message.CatForceToAbortCheeseTransportCooldownDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(17, message.ChaseCooldownDuration, ProtoFieldEncoding.Varint);
        // Float fields pass no encoding argument, unlike the UInt32 fields, and are read back with
        // ToFloat.
        writer_.WriteFloat(18, message.EscapeStartDistance);
        writer_.WriteUInt32(19, message.EscapeCooldownDuration, ProtoFieldEncoding.Varint);
        writer_.WriteFloat(20, message.CatForceToAbortCheeseTransportQueryRadius);
        writer_.WriteUInt32(21, message.ChaseDistance, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(23, message.ChargingLampCoolDownDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(26, message.CheeseEatingStartedCooldownDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(27, message.CheeseTransportStartedCooldownDuration, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(28, message.CheeseHoldingTime, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(29, message.CheeseHoldingCount, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(30, message.CheeseEatingTime, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(31, message.CheeseEatingCount, ProtoFieldEncoding.Varint);
        writer_.WriteFloat(32, message.CheeseTransportStartedNearCatDistance);
        writer_.WriteUInt32(35, message.SmokeHidingFriendTime, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(36, message.EatEnergyPotionCount, ProtoFieldEncoding.Varint);
        writer_.WriteUInt32(37, message.ProtectFriendsCooldownDuration, ProtoFieldEncoding.Varint);
        writer_.WriteFloat(38, message.ProtectFriendsNearCatDistance);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(PlayerScoreTemplate message)
    {
        return Serialize_Static(message);
    }

    /// <summary>
    /// Non-generic entry point; a non-PlayerScoreTemplate argument fails the cast with
    /// InvalidCastException, while null passes the cast and then hits the ArgumentNullException in
    /// Serialize_Static.
    /// </summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((PlayerScoreTemplate) message);
    }

    /// <summary>
    /// Fills an object the caller already created, so the same routine can run on a fresh object or
    /// on one that is partly set.
    /// </summary>
    public static void DeserializeFields_Static(PlayerScoreTemplate message, ProtoReader reader)
    {
        // Only Id and Score are required; the flags record whether their tags appeared anywhere in
        // the input.
        var hasField1 = false;
        var hasField2 = false;
        foreach (var fieldReader_ in reader)
        {
            // There is no default case, so entries with unknown tags are passed over without
            // error. If a tag repeats, each later entry overwrites the earlier value, so the last
            // one wins.
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.Id = (PlayerScoreReason)fieldReader_.ToInt32(ProtoFieldEncoding.Varint);
                hasField1 = true;
                break;
            }
            case 2:
            {
                message.Score = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                hasField2 = true;
                break;
            }
            case 12:
            {
                message.DoubleKillDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 13:
            {
                message.TripleKillDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 14:
            {
                message.QuadrupleKillDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 15:
            {
                message.QuintupleKillDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 16:
            {
                message.CatForceToAbortCheeseTransportCooldownDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 17:
            {
                message.ChaseCooldownDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 18:
            {
                message.EscapeStartDistance = fieldReader_.ToFloat();
                break;
            }
            case 19:
            {
                message.EscapeCooldownDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 20:
            {
                message.CatForceToAbortCheeseTransportQueryRadius = fieldReader_.ToFloat();
                break;
            }
            case 21:
            {
                message.ChaseDistance = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 23:
            {
                message.ChargingLampCoolDownDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 26:
            {
                message.CheeseEatingStartedCooldownDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 27:
            {
                message.CheeseTransportStartedCooldownDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 28:
            {
                message.CheeseHoldingTime = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 29:
            {
                message.CheeseHoldingCount = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 30:
            {
                message.CheeseEatingTime = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 31:
            {
                message.CheeseEatingCount = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 32:
            {
                message.CheeseTransportStartedNearCatDistance = fieldReader_.ToFloat();
                break;
            }
            case 35:
            {
                message.SmokeHidingFriendTime = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 36:
            {
                message.EatEnergyPotionCount = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 37:
            {
                message.ProtectFriendsCooldownDuration = fieldReader_.ToUInt32(ProtoFieldEncoding.Varint);
                break;
            }
            case 38:
            {
                message.ProtectFriendsNearCatDistance = fieldReader_.ToFloat();
                break;
            }
            }
        }
        // The required checks run only after the whole input is read; if either tag is missing the
        // exception escapes and the partly filled object is never returned by Deserialize_Static.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(PlayerScoreTemplate), 1, "Id"); }
        if (!hasField2)                                             { throw new ProtoMissingRequiredFieldException(typeof(PlayerScoreTemplate), 2, "Score"); }
    }

    /// <summary>
    /// A null or empty buffer, or a zero length, is treated as a message with no fields and
    /// reported as the missing Id. With a 10-byte buffer, start 8 and length 3, 8+3=11 exceeds 10
    /// and "length" is rejected; start 10 with a nonzero length fails the "start" check.
    /// </summary>
    public static PlayerScoreTemplate Deserialize_Static(byte[] buffer, int start, int length)
    {
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(PlayerScoreTemplate), 1, "Id"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new PlayerScoreTemplate();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public PlayerScoreTemplate Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary>
    /// A null buffer becomes length 0, so it ends in the missing-Id exception, not a
    /// NullReferenceException.
    /// </summary>
    public PlayerScoreTemplate Deserialize(byte[] buffer)
    {
        return Deserialize_Static(buffer, 0, buffer == null ? 0 : buffer.Length);
    }

    /// <summary>
    /// Routes through the instance overload above, so null handling matches the typed path.
    /// </summary>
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
