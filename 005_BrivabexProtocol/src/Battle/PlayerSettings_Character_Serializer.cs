/*
 * Converts a PlayerSettings.Character to and from ProtoSharp's tagged form: two required strings
 * under tags 1 and 3, plus any number of nested CharacterProps.Skin blocks under tag 2. Skins are
 * encoded and decoded by the shared ProtoSerializer for that type. Each skin is carried as a
 * length-delimited byte block. Deserialization checks the buffer window, then fills a new object
 * and fails if either required string is absent.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Battle
{
/// <summary>
/// Reads and writes PlayerSettings+Character.
/// </summary>
public class PlayerSettings_Character_Serializer : IProtoSerializer<PlayerSettings.Character>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
{
    public static readonly PlayerSettings_Character_Serializer Instance = new PlayerSettings_Character_Serializer();
    public Guid MetaId
    {
        get { return MetaId_Static; }
    }

    public static readonly Guid MetaId_Static = new Guid("f072ebf7-13ba-db4b-419e-261c6ec52dfb");

    public byte[] MetaData
    {
        get { return null; }
    }

    public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
    {
        get { return null; }
    }

    public static byte[] Serialize_Static(PlayerSettings.Character message)
    {
        if (message == null)                                    { throw new ArgumentNullException("message"); }
        var writer_ = new ProtoWriter();
        // A null TemplateId aborts serialization with the missing-field exception; nothing written
        // so far is returned.
        if (message.TemplateId == null)   { throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings.Character), 1, "TemplateId"); }
        writer_.WriteString(1, message.TemplateId, ProtoFieldEncoding.Length);
        // A null Skins array writes nothing for tag 2; otherwise each skin becomes its own tag-2
        // entry in array order.
        if (message.Skins != null)
        {
            foreach (var item_ in message.Skins)
            {
                // A null element inside Skins throws instead of being skipped.
                if (item_ == null)                                  { throw new ProtoNullValueException(); }
                writer_.WriteBytes(2, ProtoSerializer<CharacterProps.Skin>.Instance.Serialize(item_));
            }
        }
        if (message.CurrentSkinTemplateId == null)   { throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings.Character), 3, "CurrentSkinTemplateId"); }
        // Written after the skins, so the byte order is tag 1, then the tag-2 entries, then tag 3;
        // the reader accepts any order.
        writer_.WriteString(3, message.CurrentSkinTemplateId, ProtoFieldEncoding.Length);
        return writer_.ToBytesBuffer();
    }

    public byte[] Serialize(PlayerSettings.Character message)
    {
        return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((PlayerSettings.Character) message);
    }

    public static void DeserializeFields_Static(PlayerSettings.Character message, ProtoReader reader)
    {
        var hasField1 = false;
        var hasField3 = false;
        foreach (var fieldReader_ in reader)
        {
            switch (fieldReader_.Tag)
            {
            case 1:
            {
                message.TemplateId = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField1 = true;
                break;
            }
            case 2:
            {
                var ref_ = fieldReader_.ToBytesRef();
                // Each tag-2 entry copies the current array into a new list, appends one decoded
                // skin and stores a new array. After three entries Skins holds three elements in
                // wire order; with no entries it is left as the object had it.
                var list_ = message.Skins == null ? new System.Collections.Generic.List<CharacterProps.Skin>() : new System.Collections.Generic.List<CharacterProps.Skin>(message.Skins);
                list_.Add(ProtoSerializer<CharacterProps.Skin>.Instance.Deserialize(ref_.Buffer, ref_.Start, ref_.Length));
                message.Skins = list_.ToArray();
                break;
            }
            case 3:
            {
                message.CurrentSkinTemplateId = fieldReader_.ToString(ProtoFieldEncoding.Length);
                hasField3 = true;
                break;
            }
            }
        }
        // Both required strings are checked only after all entries are consumed.
        if (!hasField1)                                             { throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings.Character), 1, "TemplateId"); }
        if (!hasField3)                                             { throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings.Character), 3, "CurrentSkinTemplateId"); }
    }

    public static PlayerSettings.Character Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Empty or null input is reported as the missing TemplateId, the first required field.
        if ((buffer == null || buffer.Length == 0) || length == 0)  { throw new ProtoMissingRequiredFieldException(typeof(PlayerSettings.Character), 1, "TemplateId"); }
        if (start < 0 || start >= buffer.Length)                    { throw new ArgumentOutOfRangeException("start"); }
        if (length < 0 || start + length > buffer.Length)           { throw new ArgumentOutOfRangeException("length"); }
        var result = new PlayerSettings.Character();
        DeserializeFields_Static(result, new ProtoReader(buffer, start, length));
        return result;
    }

    public PlayerSettings.Character Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    public PlayerSettings.Character Deserialize(byte[] buffer)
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
