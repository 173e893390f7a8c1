/*
 * Converts BuffRuneTemplate objects to and from bytes using ProtoWriter and ProtoReader.
 * Serialization first stores the bytes that RuneTemplate_Serializer produces for the inherited
 * part under tag 127. It then appends each Buffs entry, serialized by
 * RuneTemplate_BuffModifier_Serializer, under tag 1. Deserialization walks the fields once and
 * hands any tag 127 bytes back to RuneTemplate_Serializer, which fills the same object. It
 * collects the tag 1 entries and sets Buffs only after the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;
namespace Brivabex.Protocol.Users
{
    public class BuffRuneTemplate_Serializer : IProtoSerializer<BuffRuneTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; every instance member forwards to a static method, so one object can
        /// serve all callers.
        /// </summary>
        public static readonly BuffRuneTemplate_Serializer Instance = new BuffRuneTemplate_Serializer();

        public static readonly Guid MetaId_Static = new Guid("76803c55-bb32-3b73-bf1f-015397461e77");
        public Guid MetaId { [ExcludeFromCodeCoverage] get { return MetaId_Static; } }

        /// <summary>
        /// Both metadata members return null here, which leaves MetaId as the only non-null value
        /// this provider exposes.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { [ExcludeFromCodeCoverage] get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { [ExcludeFromCodeCoverage] get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(BuffRuneTemplate message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // field #1
            writer.WriteBytes(127, RuneTemplate_Serializer.Serialize_Static(message));
            // A null Buffs array writes no tag 1 fields, and reading those bytes back gives an
            // empty array rather than null.
            if (message.Buffs != null)
            {
                foreach (var message__ in message.Buffs)
                {
                    // A null element aborts the whole call instead of being skipped, so no partial
                    // byte buffer is returned.
                    if (message__ == null) throw new ProtoNullValueException();
                    var serialized = RuneTemplate_BuffModifier_Serializer.Serialize_Static(message__);
                    writer.WriteBytes(1, serialized);
                }
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
           // The cast throws InvalidCastException for any other type; a null passes the cast and
           // then reaches the null check in Serialize_Static.
           return Serialize_Static((BuffRuneTemplate)message);
        }
        [ExcludeFromCodeCoverage] public byte[] Serialize(BuffRuneTemplate message) { return Serialize_Static(message); }
        [ExcludeFromCodeCoverage] byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((BuffRuneTemplate)message); }

        public static void DeserializeFields_Static(BuffRuneTemplate message, ProtoReader reader)
        {
            // field #1
            ICollection<RuneTemplate.BuffModifier>/*!*/ buffs__ = new List<RuneTemplate.BuffModifier>();

            // Tags other than 1 and 127 fall through the switch without a match and are ignored;
            // each tag 1 occurrence adds one more entry.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                case 1: // Brivabex.Protocol.Users.RuneTemplate.BuffModifier[]
                    var buffs__Ref = fieldReader.ToBytesRef();
                    var value__ = RuneTemplate_BuffModifier_Serializer.Deserialize_Static(buffs__Ref.Buffer, buffs__Ref.Start, buffs__Ref.Length);
                    buffs__.Add(value__);
                    break;
                case 127: // BaseClass
                    var baseClassField = fieldReader.ToBytesRef();
                    // A zero-length base-class field is skipped, so the inherited members keep the
                    // values they got at construction.
                    if (baseClassField.Length > 0)
                    {
                        var baseClassReader = new ProtoReader(baseClassField.Buffer, baseClassField.Start, baseClassField.Length);
                        RuneTemplate_Serializer.DeserializeFields_Static(message, baseClassReader);
                    }
                    break;
                }
            }

            // field #1
            message.Buffs = buffs__.ToArray();
        }
        public static BuffRuneTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // This path never runs DeserializeFields_Static, so Buffs keeps whatever the
            // constructor gave it instead of being set to an empty array.
            if (null == buffer || buffer.Length == 0 || length == 0)
            {
                /* None of the fields  are required. */

                return new BuffRuneTemplate();
            }

            // Example: with a 10-byte buffer, start 4 and length 6 pass (4 + 6 = 10), length 7
            // throws for length, and start 10 throws for start.
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }

            var message = new BuffRuneTemplate();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        [ExcludeFromCodeCoverage] public BuffRuneTemplate Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer is routed to the empty-input branch of Deserialize_Static instead of being
        /// dereferenced.
        /// </summary>
        [ExcludeFromCodeCoverage] public BuffRuneTemplate Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); } return Deserialize_Static(buffer, 0, buffer.Length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); }; return Deserialize_Static(buffer, 0, buffer.Length); }
    }


}
