/*
 * Converts MissionGroup objects to and from bytes. Serialization writes Type as a fixed-width
 * integer under tag 2, each CountMissions entry through CountMission_Serializer under tag 3, and
 * Id as a string under tag 1. Deserialization takes the tags in any order and collects tag 3
 * entries into a list. Afterwards it requires that both Type and Id were seen and throws
 * ProtoMissingRequiredFieldException if either is absent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;
namespace Brivabex.Protocol.Users
{
    public class MissionGroup_Serializer : IProtoSerializer<MissionGroup>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly MissionGroup_Serializer Instance = new MissionGroup_Serializer();

        public static readonly Guid MetaId_Static = new Guid("f60b0030-92ee-36b8-a873-826e55d06f7f");
        public Guid MetaId { [ExcludeFromCodeCoverage] get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { [ExcludeFromCodeCoverage] get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { [ExcludeFromCodeCoverage] get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(MissionGroup message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();

            // field #2
            writer.WriteInt32(2, (Int32)message.Type, ProtoFieldEncoding.Fixed);
            if (message.CountMissions != null)
            {
                foreach (var message__ in message.CountMissions)
                {
                    // A null mission aborts serialization rather than being skipped.
                    if (message__ == null) throw new ProtoNullValueException();
                    var serialized = CountMission_Serializer.Serialize_Static(message__);
                    writer.WriteBytes(3, serialized);
                }
            }

            // field #1
            if (message.Id == null) throw new ProtoMissingRequiredFieldException(typeof(MissionGroup), 1, "Id");
            writer.WriteString(1, message.Id, ProtoFieldEncoding.LengthDelimited);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message)
        {
           return Serialize_Static((MissionGroup)message);
        }
        [ExcludeFromCodeCoverage] public byte[] Serialize(MissionGroup message) { return Serialize_Static(message); }
        [ExcludeFromCodeCoverage] byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((MissionGroup)message); }

        public static void DeserializeFields_Static(MissionGroup message, ProtoReader reader)
        {
            // done__ tracks Type and done7__ tracks Id; CountMissions needs no flag because it is
            // optional and always ends as an array, empty when no tag 3 arrives.
            bool done__ = false;
            // field #3
            ICollection<CountMission>/*!*/ countMissions2__ = new List<CountMission>();
            bool done7__ = false;

            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                case 2: // Brivabex.Protocol.Users.MissionCounterType
                    // The cast does not check that the integer names a defined MissionCounterType
                    // member, so an unlisted value is kept as is.
                    var value__ = (MissionCounterType)fieldReader.ToInt32(ProtoFieldEncoding.Fixed);
                    message.Type = value__;
                    done__ = true;
                    break;
                case 3: // Brivabex.Protocol.Users.CountMission[]
                    var countMissions2__Ref = fieldReader.ToBytesRef();
                    // Each tag 3 occurrence is decoded on its own slice of the buffer and
                    // appended, so mission order follows the order of the bytes.
                    var value3__ = CountMission_Serializer.Deserialize_Static(countMissions2__Ref.Buffer, countMissions2__Ref.Start, countMissions2__Ref.Length);
                    countMissions2__.Add(value3__);
                    break;
                case 1: // string
                    var value7__ = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                    message.Id = value7__;
                    done7__ = true;
                    break;
                }
            }

            // Type is checked before CountMissions is assigned. A missing Type leaves the caller's
            // message without the collected missions. A missing Id throws after both Type and
            // CountMissions are set.
            if (!done__)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MissionGroup), 2, "Type");
            }
            // field #3
            message.CountMissions = countMissions2__.ToArray();
            if (!done7__)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MissionGroup), 1, "Id");
            }
        }
        public static MissionGroup Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Since Type is required, a null buffer, an empty buffer or a zero length throws at
            // once and names Type (tag 2), not Id.
            if (null == buffer || buffer.Length == 0 || length == 0)
            {
                /* Some of the fields  are required. */

                throw new ProtoMissingRequiredFieldException(typeof(MissionGroup), 2, "Type");
            }

            // Example: a 5-byte buffer with start 5 throws for start even when length is 0 would
            // be caught earlier; start 1 with length 4 passes.
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }

            var message = new MissionGroup();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        [ExcludeFromCodeCoverage] public MissionGroup Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer goes to the empty-input branch, which throws for the missing Type.
        /// </summary>
        [ExcludeFromCodeCoverage] public MissionGroup Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); } return Deserialize_Static(buffer, 0, buffer.Length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        [ExcludeFromCodeCoverage] object IProtoSerializer.Deserialize(byte[] buffer) { if (buffer == null) { return Deserialize_Static(null, 0, 0); }; return Deserialize_Static(buffer, 0, buffer.Length); }
    }


}
