/*
 * Converts a CharacterSettings to and from a byte buffer of numbered fields. Serialize_Static
 * writes fields 1, 2 and 4 to 9, passing the skin, position and AI settings to
 * CharacterProps_Skin_Serializer, Vector2DSerializer and StatedCharacterAISettings_Serializer and
 * storing each result as nested bytes. Deserialize_Static checks the buffer bounds and passes a
 * ProtoReader to DeserializeFields_Static, which fills a new object and then enforces the required
 * fields. OwnerEntityId, MimicEndTime and DisplayNameKey are optional and are left out on write
 * when null. TemplateId, CurrentSkin, Position, RotationAngle and AISettings must all be present
 * on read.
 */
#pragma warning disable 1591

namespace Brivabex.Protocol.Battle
{
    using System;
    using Brivabex.Physics;
    using Brivabex.Protocol;
    using Brivabex.Protocol.Battle.AI;
    using Brivabex.Protocol.Characters;
    using ProtoSharp;
    using ProtoSharp.Extensions;
    using ProtoSharp.Inspection;

    public class CharacterSettings_Serializer :
        ProtoSharp.IProtoSerializer<CharacterSettings>, ProtoSharp.IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that work through the serializer interfaces; the class keeps
        /// no state of its own.
        /// </summary>
        public static readonly CharacterSettings_Serializer Instance =
            new CharacterSettings_Serializer();

        /// <summary>
        /// Identifier returned by MetaId. MetaData and ReferenceMetaProviders are both null here.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("926e70cf-78fc-3b38-bf0e-76f0a18341f9");
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// TemplateId, CurrentSkin and AISettings are checked for null before use, and a null one
        /// raises ProtoMissingRequiredFieldException with its field number. Position and
        /// RotationAngle are written with no such check.
        /// </summary>
        public static byte[] Serialize_Static(CharacterSettings message)
        {
            if (message == null) throw new ArgumentNullException("message");
            var __writer = new ProtoWriter();
            // The nullable values are written through .Value only when set, so an unset
            // OwnerEntityId or MimicEndTime produces no field 1 or 8 at all rather than a zero.
            if (message.OwnerEntityId != null)
            {
                __writer.WriteUInt32(1, message.OwnerEntityId.Value, ProtoFieldEncoding.Varint);
            }

            if (message.TemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(CharacterSettings), 2, @"TemplateId");
            __writer.WriteString(2, message.TemplateId, ProtoFieldEncoding.Utf8);
            if (message.CurrentSkin == null) throw new ProtoMissingRequiredFieldException(typeof(CharacterSettings), 4, @"CurrentSkin");
            __writer.WriteBytes(4, global::Brivabex.Protocol.Characters.CharacterProps_Skin_Serializer.Serialize_Static(message.CurrentSkin));
            // Position goes through Vector2DSerializer's instance methods, while the other nested
            // types use static serializers; its bytes are stored under field 5.
            __writer.WriteBytes(5, Vector2DSerializer.Instance.Serialize(message.Position));
            __writer.WriteFloat(6, message.RotationAngle);
            if (message.AISettings == null) throw new ProtoMissingRequiredFieldException(typeof(CharacterSettings), 7, @"AISettings");
            __writer.WriteBytes(7, global::Brivabex.Protocol.Battle.AI.StatedCharacterAISettings_Serializer.Serialize_Static(message.AISettings));
            if (message.MimicEndTime != null)
            {
                __writer.WriteUInt32(8, message.MimicEndTime.Value, ProtoFieldEncoding.Varint);
            }

            if (message.DisplayNameKey != null)
            {
                __writer.WriteString(9, message.DisplayNameKey, ProtoFieldEncoding.Utf8);
            }

            return __writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((CharacterSettings)message);
        }

        public byte[] Serialize(CharacterSettings message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Casting a null object gives a null CharacterSettings, which Serialize_Static rejects
        /// with ArgumentNullException. An object of any other type throws InvalidCastException at
        /// the cast.
        /// </summary>
        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CharacterSettings)message);
        }

        /// <summary>
        /// Presence of the five required fields is tracked with flags, since a value that reads
        /// back as zero or empty cannot otherwise be told from one that never arrived. Optional
        /// fields 1, 8 and 9 are assigned when seen and otherwise left as the new object had them.
        /// Unmatched tags, such as 3, are skipped.
        /// </summary>
        public static void DeserializeFields_Static(CharacterSettings message, ProtoReader reader)
        {
            bool TemplateId__found = false;
            bool CurrentSkin__found = false;
            bool Position__found = false;
            bool RotationAngle__found = false;
            bool AISettings__found = false;
            
            foreach (var field in reader)
            {
                int tag = (int)field.Tag;
                switch(tag)
                {
                    // A field repeated in the input is overwritten by its last occurrence, here
                    // and in every other case.
                    case 1:
                        {
                            message.OwnerEntityId = field.ToUInt32(ProtoFieldEncoding.Varint);
                            break;
                        }
                    case 2:
                        {
                            message.TemplateId = field.ToString(ProtoFieldEncoding.Utf8);
                            TemplateId__found = true;
                            break;
                        }
                    // Nested messages are decoded from the Buffer, Start and Length that
                    // ToBytesRef returns, and those three values go straight to the nested
                    // serializer.
                    case 4:
                        {
                            var __value = field.ToBytesRef();
                            message.CurrentSkin = global::Brivabex.Protocol.Characters.CharacterProps_Skin_Serializer.Deserialize_Static(__value.Buffer, __value.Start, __value.Length);
                            CurrentSkin__found = true;
                            break;
                        }
                    case 5:
                        {
                            var __value = field.ToBytesRef();
                            message.Position = Vector2DSerializer.Instance.Deserialize(__value.Buffer, __value.Start, __value.Length);
                            Position__found = true;
                            break;
                        }
                    case 6:
                        {
                            message.RotationAngle = field.ToFloat();
                            RotationAngle__found = true;
                            break;
                        }
                    case 7:
                        {
                            var __value = field.ToBytesRef();
                            message.AISettings = global::Brivabex.Protocol.Battle.AI.StatedCharacterAISettings_Serializer.Deserialize_Static(__value.Buffer, __value.Start, __value.Length);
                            AISettings__found = true;
                            break;
                        }
                    case 8:
                        {
                            message.MimicEndTime = field.ToUInt32(ProtoFieldEncoding.Varint);
                            break;
                        }
                    case 9:
                        {
                            message.DisplayNameKey = field.ToString(ProtoFieldEncoding.Utf8);
                            break;
                        }
                }
            }
            
            // Checks run in field-number order, so when several fields are missing only the lowest
            // number is reported. For example, input holding only fields 2 and 6 fails on
            // CurrentSkin (4).
            if (!TemplateId__found) throw new ProtoMissingRequiredFieldException(typeof(CharacterSettings), 2, @"TemplateId");
            if (!CurrentSkin__found) throw new ProtoMissingRequiredFieldException(typeof(CharacterSettings), 4, @"CurrentSkin");
            if (!Position__found) throw new ProtoMissingRequiredFieldException(typeof(CharacterSettings), 5, @"Position");
            if (!RotationAngle__found) throw new ProtoMissingRequiredFieldException(typeof(CharacterSettings), 6, @"RotationAngle");
            if (!AISettings__found) throw new ProtoMissingRequiredFieldException(typeof(CharacterSettings), 7, @"AISettings");
        }

        /// <summary>
        /// Null or empty input is rejected as a missing TemplateId, the lowest-numbered required
        /// field, before the start and length range checks run.
        /// </summary>
        public static CharacterSettings Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(CharacterSettings), 2, @"TemplateId");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new CharacterSettings();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CharacterSettings Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null array is passed on as (null, 0, 0), so it hits the same missing-TemplateId error
        /// as an empty one.
        /// </summary>
        public CharacterSettings Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
