/*
 * Serializes a LoadItemTemplate.Item with six required fields: a template id string (tag 1), an
 * existence duration as a variable-length uint (tag 2), three target filters sent as
 * variable-length Int32 enum values (tags 3 to 5) and a float query radius (tag 6). Writing
 * rejects a null ItemTemplateId and then writes every field in tag order. Reading accepts the
 * fields in any order, sets one flag per tag and afterwards throws for the lowest-numbered tag
 * that never appeared. Deserialize_Static validates the slice, and every Deserialize overload and
 * interface member reaches DeserializeFields_Static through it.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    public class LoadItemTemplate_Item_Serializer : IProtoSerializer<LoadItemTemplate.Item>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// The class holds no state, so callers share this one instance.
        /// </summary>
        public static readonly LoadItemTemplate_Item_Serializer Instance = new LoadItemTemplate_Item_Serializer();

        public static readonly Guid MetaId_Static = Guid.Parse("1b358c8a-1225-3e81-8df0-437f16c83243");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LoadItemTemplate.Item message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // The string is the only field that can be null, so this is the only missing-field
            // check on write, and it runs before anything is written.
            if (message.ItemTemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(LoadItemTemplate.Item), 1, "ItemTemplateId");
            writer.WriteString(1, message.ItemTemplateId, ProtoFieldEncoding.SimpleString);
            writer.WriteUInt32(2, message.ItemExistenceDuration, ProtoFieldEncoding.VariableLength);
            // The three filters are written as their integer values, and tags 3 to 5 on the read
            // side must keep the same variable-length Int32 encoding.
            writer.WriteInt32(3, (Int32)message.QueryTargetTeam, ProtoFieldEncoding.VariableLength);
            writer.WriteInt32(4, (Int32)message.QueryTargetRole, ProtoFieldEncoding.VariableLength);
            writer.WriteInt32(5, (Int32)message.QueryTargetStatus, ProtoFieldEncoding.VariableLength);
            writer.WriteFloat(6, message.QueryRadius);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(Object message)
        {
            return Serialize_Static((LoadItemTemplate.Item)message);
        }

        public byte[] Serialize(LoadItemTemplate.Item message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(Object message)
        {
            // A null passes this cast and fails in Serialize_Static, and an object of another type
            // throws InvalidCastException.
            return Serialize_Static((LoadItemTemplate.Item)message);
        }

        public static void DeserializeFields_Static(LoadItemTemplate.Item message, ProtoReader reader)
        {
            Boolean hasItemTemplateId = false;
            Boolean hasItemExistenceDuration = false;
            Boolean hasQueryTargetTeam = false;
            Boolean hasQueryTargetRole = false;
            Boolean hasQueryTargetStatus = false;
            Boolean hasQueryRadius = false;
            // Tags 7 and higher, or any other unmatched tag, are skipped, and a repeated tag
            // overwrites the value read before it.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.ItemTemplateId = fieldReader.ToString(ProtoFieldEncoding.SimpleString);
                        hasItemTemplateId = true;
                        break;
                    case 2:
                        message.ItemExistenceDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VariableLength);
                        hasItemExistenceDuration = true;
                        break;
                    case 3:
                        // The filter casts do not check for defined enum members, so any integer
                        // read is stored as it is.
                        message.QueryTargetTeam = (TargetTeamFilter)fieldReader.ToInt32(ProtoFieldEncoding.VariableLength);
                        hasQueryTargetTeam = true;
                        break;
                    case 4:
                        message.QueryTargetRole = (TargetRoleFilter)fieldReader.ToInt32(ProtoFieldEncoding.VariableLength);
                        hasQueryTargetRole = true;
                        break;
                    case 5:
                        message.QueryTargetStatus = (TargetStatusFilter)fieldReader.ToInt32(ProtoFieldEncoding.VariableLength);
                        hasQueryTargetStatus = true;
                        break;
                    case 6:
                        message.QueryRadius = fieldReader.ToFloat();
                        hasQueryRadius = true;
                        break;
                }
            }
            // Example: a buffer that carries only tags 1 and 6 fails on ItemExistenceDuration (tag
            // 2), and by then the message already holds the template id and the radius.
            if (!hasItemTemplateId) throw new ProtoMissingRequiredFieldException(typeof(LoadItemTemplate.Item), 1, "ItemTemplateId");
            if (!hasItemExistenceDuration) throw new ProtoMissingRequiredFieldException(typeof(LoadItemTemplate.Item), 2, "ItemExistenceDuration");
            if (!hasQueryTargetTeam) throw new ProtoMissingRequiredFieldException(typeof(LoadItemTemplate.Item), 3, "QueryTargetTeam");
            if (!hasQueryTargetRole) throw new ProtoMissingRequiredFieldException(typeof(LoadItemTemplate.Item), 4, "QueryTargetRole");
            if (!hasQueryTargetStatus) throw new ProtoMissingRequiredFieldException(typeof(LoadItemTemplate.Item), 5, "QueryTargetStatus");
            if (!hasQueryRadius) throw new ProtoMissingRequiredFieldException(typeof(LoadItemTemplate.Item), 6, "QueryRadius");
        }

        public static LoadItemTemplate.Item Deserialize_Static(byte[] buffer, int start, int length)
        {
            // With no input there are no fields, so the first required tag, ItemTemplateId, is
            // named. This check precedes the range checks, so length 0 never reaches them.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LoadItemTemplate.Item), 1, "ItemTemplateId");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // Example: a 20-byte buffer with start 15 accepts length 5 but rejects length 6, and
            // any negative length is rejected as well.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            LoadItemTemplate.Item message = new LoadItemTemplate.Item();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static Object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LoadItemTemplate.Item Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LoadItemTemplate.Item Deserialize(byte[] buffer)
        {
            // A null buffer is sent on as length 0 to get the missing-field error instead of a
            // NullReferenceException from buffer.Length.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The explicit interface members return the same result typed as Object for callers
        /// holding only IProtoSerializer.
        /// </summary>
        Object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        Object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
