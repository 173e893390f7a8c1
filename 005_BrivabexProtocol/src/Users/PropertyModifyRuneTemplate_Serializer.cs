/*
 * Converts PropertyModifyRuneTemplate objects to and from bytes. Serialization stores the
 * inherited RuneTemplate part, produced by RuneTemplate_Serializer, under tag 127. It then writes
 * each FloatProperties entry under tag 1 and each IntProperties entry under tag 2 through their
 * modifier serializers. Deserialization reads tags in any order and passes tag 127 bytes back to
 * RuneTemplate_Serializer along with the same object. It gathers the two lists and assigns both as
 * arrays once the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;
namespace Brivabex.Protocol.Users
{
    public class PropertyModifyRuneTemplate_Serializer : IProtoSerializer<PropertyModifyRuneTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly PropertyModifyRuneTemplate_Serializer Instance = new PropertyModifyRuneTemplate_Serializer();

        public static readonly Guid MetaId_Static = new Guid("f760b9f6-d2f6-3435-b4b8-a0090cd9278e");
        public Guid MetaId { [ExcludeFromCodeCoverage] get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { [ExcludeFromCodeCoverage] get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { [ExcludeFromCodeCoverage] get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(PropertyModifyRuneTemplate message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // field #1
            writer.WriteBytes(127, RuneTemplate_Serializer.Serialize_Static(message));
            // A null list writes no tags, and reading back turns that into an empty array rather
            // than null.
            if (message.FloatProperties != null)
            {
                foreach (var message__ in message.FloatProperties)
                {
                    // A null modifier in either list aborts serialization instead of being
                    // skipped.
                    if (message__ == null) throw new ProtoNullValueException();
                    var serialized = RuneTemplate_FloatPropertyModifier_Serializer.Serialize_Static(message__);
                    writer.WriteBytes(1, serialized);
                }
            }
            if (message.IntProperties != null)
            {
                foreach (var message__1 in message.IntProperties)
                {
                    if (message__1 == null) throw new ProtoNullValueException();
                    // IntProperties entries use the UIntPropertyModifier serializer, and tag 2 on
                    // read uses the same one, so the two sides have to change together.
                    var serialized1 = RuneTemplate_UIntPropertyModifier_Serializer.Serialize_Static(message__1);
                    writer.WriteBytes(2, serialized1);
                }
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
           return Serialize_Static((PropertyModifyRuneTemplate)message);
        }
        [ExcludeFromCodeCoverage] public byte[] Serialize(PropertyModifyRuneTemplate message) { return Serialize_Static(message); }
        [ExcludeFromCodeCoverage] byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((PropertyModifyRuneTemplate)message); }

        public static void DeserializeFields_Static(PropertyModifyRuneTemplate message, ProtoReader reader)
        {
            // field #1
            ICollection<RuneTemplate.FloatPropertyModifier>/*!*/ floatProperties__ = new List<RuneTemplate.FloatPropertyModifier>();
            // field #2
            ICollection<RuneTemplate.UIntPropertyModifier>/*!*/ intProperties__ = new List<RuneTemplate.UIntPropertyModifier>();

            // Repeated tag 1 or tag 2 fields append in byte order; tags other than 1, 2 and 127
            // are ignored.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                case 1: // Brivabex.Protocol.Users.RuneTemplate.FloatPropertyModifier[]
                    var floatProperties__Ref = fieldReader.ToBytesRef();
                    var value1 = RuneTemplate_FloatPropertyModifier_Serializer.Deserialize_Static(floatProperties__Ref.Buffer, floatProperties__Ref.Start, floatProperties__Ref.Length);
                    floatProperties__.Add(value1);
                    break;
                case 2: // Brivabex.Protocol.Users.RuneTemplate.UIntPropertyModifier[]
                    var intProperties__Ref = fieldReader.ToBytesRef();
                    var value2 = RuneTemplate_UIntPropertyModifier_Serializer.Deserialize_Static(intProperties__Ref.Buffer, intProperties__Ref.Start, intProperties__Ref.Length);
                    intProperties__.Add(value2);
                    break;
                case 127: // BaseClass
                    var baseClassField = fieldReader.ToBytesRef();
                    // A zero-length base field is skipped, leaving inherited members at their
                    // constructed values.
                    if (baseClassField.Length > 0)
                    {
                        var baseClassReader = new ProtoReader(baseClassField.Buffer, baseClassField.Start, baseClassField.Length);
                        // The base serializer receives this same derived object, so inherited
                        // members are filled in place before or after the list tags depending on
                        // byte order.
                        RuneTemplate_Serializer.DeserializeFields_Static(message, baseClassReader);
                    }
                    break;
                }
            }

            // field #1
            message.FloatProperties = floatProperties__.ToArray();
            // field #2
            message.IntProperties = intProperties__.ToArray();
        }
        public static PropertyModifyRuneTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // No field is required, so empty input returns a fresh object without running the
            // field walk; both lists then keep whatever the constructor set.
            if (null == buffer || buffer.Length == 0 || length == 0)
            {
                /* None of the fields  are required. */

                return new PropertyModifyRuneTemplate();
            }

            // Example: for an 8-byte buffer, start 3 with length 5 passes (3 + 5 = 8), while
            // length 6 throws for length.
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }

            var message = new PropertyModifyRuneTemplate();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        [ExcludeFromCodeCoverage] public PropertyModifyRuneTemplate Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer is sent to the empty-input branch and yields a default object.
        /// </summary>
        [ExcludeFromCodeCoverage] public PropertyModifyRuneTemplate Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); } return Deserialize_Static(buffer, 0, buffer.Length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); }; return Deserialize_Static(buffer, 0, buffer.Length); }
    }


}
