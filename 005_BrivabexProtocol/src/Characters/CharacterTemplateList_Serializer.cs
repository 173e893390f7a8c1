/*
 * Encodes and decodes a CharacterTemplateList with ProtoSharp's writer and reader.
 * Serialize_Static writes each character as a nested byte block under tag 1, the two skin-colour
 * floats under tags 2 and 3, and each default character name as UTF-16 under tag 4.
 * DeserializeFields_Static reads the same tags back and hands nested characters to
 * CharacterTemplate_Serializer. The object-typed interface methods, the instance methods and the
 * shared Instance all route to these static methods. Tags 2 and 3 are required on read, so empty
 * input is rejected up front.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Utils;
namespace Brivabex.Protocol.Characters
{
    public class CharacterTemplateList_Serializer : IProtoSerializer<CharacterTemplateList>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; the serializer keeps no per-call state, so one instance serves every
        /// caller.
        /// </summary>
        public static readonly CharacterTemplateList_Serializer Instance = new CharacterTemplateList_Serializer();
        public static readonly Guid MetaId_Static = new Guid("c0194145-f0b4-3afa-997b-5f1ae42a6309");
        public static readonly Byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public Guid MetaId { get { return MetaId_Static; } }
        public Byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// Throws on a null message and on a null entry in Characters. A null Characters or
        /// DefaultCharacters array writes nothing for its tag. Both floats are always written, so
        /// the required tags 2 and 3 are present in every output.
        /// </summary>
        public static Byte[] Serialize_Static(CharacterTemplateList message)
        {
            if (message == null) throw new ArgumentNullException("message");
            var writer = new ProtoWriter();
            if (message.Characters != null)
                foreach (var value in message.Characters)
                {
                    if (value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(1, CharacterTemplate_Serializer.Serialize_Static(value));
                }
            writer.WriteFloat(2, message.SkinColorMinSaturation);
            writer.WriteFloat(3, message.SkinColorMinBrightness);
            if (message.DefaultCharacters != null)
                foreach (var value in message.DefaultCharacters)
                    writer.WriteString(4, value, ProtoFieldEncoding.Utf16);
            return writer.ToBytesBuffer();
        }
        public static Byte[] SerializeObject_Static(Object message) { return Serialize_Static((CharacterTemplateList)message); }
        /// <summary>
        /// Object-typed entry points cast first, so a message of the wrong type fails with
        /// InvalidCastException before any bytes are written.
        /// </summary>
        Byte[] IProtoSerializer.Serialize(Object message) { return Serialize_Static((CharacterTemplateList)message); }
        public Byte[] Serialize(CharacterTemplateList message) { return Serialize_Static(message); }
        /// <summary>
        /// Repeated tags accumulate in lists, a repeated tag 2 or 3 keeps its last value, and
        /// unknown tags are ignored because the switch has no default. Characters is assigned
        /// before the required-field checks, so a caller passing its own message sees it partly
        /// filled when those checks throw.
        /// </summary>
        public static void DeserializeFields_Static(CharacterTemplateList message, ProtoReader reader)
        {
            ICollection<CharacterTemplate> chas = new List<CharacterTemplate>();
            Boolean hasSkinColorMinSaturation = false;
            Boolean hasSkinColorMinBrightness = false;
            ICollection<String> dCs = new List<String>();
            foreach (var field in reader)
                switch (field.Tag)
                {
                    case 1:
                        var tgChas = field.ToBytesRef();
                        chas.Add(CharacterTemplate_Serializer.Deserialize_Static(tgChas.Buffer, tgChas.Start, tgChas.Length));
                        break;
                    case 2:
                        message.SkinColorMinSaturation = field.ToFloat();
                        hasSkinColorMinSaturation = true;
                        break;
                    case 3:
                        message.SkinColorMinBrightness = field.ToFloat();
                        hasSkinColorMinBrightness = true;
                        break;
                    case 4: dCs.Add(field.ToString(ProtoFieldEncoding.Utf16)); break;
                }
            message.Characters = chas.ToArray();
            if (!hasSkinColorMinSaturation) throw new ProtoMissingRequiredFieldException(typeof(CharacterTemplateList), 2, "SkinColorMinSaturation");
            if (!hasSkinColorMinBrightness) throw new ProtoMissingRequiredFieldException(typeof(CharacterTemplateList), 3, "SkinColorMinBrightness");
            // Absent repeated fields become empty arrays, not null. A message serialized with null
            // arrays therefore reads back with empty ones.
            message.DefaultCharacters = dCs.ToArray();
        }
        /// <summary>
        /// Empty input is reported as missing tag 2, because a zero-length message cannot contain
        /// it. Otherwise start must lie inside buffer, and start + length must not pass its end.
        /// </summary>
        public static CharacterTemplateList Deserialize_Static(Byte[] buffer, Int32 start, Int32 length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(CharacterTemplateList), 2, "SkinColorMinSaturation");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new CharacterTemplateList();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static Object DeserializeObject_Static(Byte[] buffer, Int32 start, Int32 length) { return Deserialize_Static(buffer, start, length); }
        public CharacterTemplateList Deserialize(Byte[] buffer, Int32 start, Int32 length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer reaches the empty-input check, so it throws
        /// ProtoMissingRequiredFieldException rather than ArgumentNullException.
        /// </summary>
        public CharacterTemplateList Deserialize(Byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
        Object IProtoSerializer.Deserialize(Byte[] buffer, Int32 start, Int32 length) { return Deserialize_Static(buffer, start, length); }
        Object IProtoSerializer.Deserialize(Byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
}
