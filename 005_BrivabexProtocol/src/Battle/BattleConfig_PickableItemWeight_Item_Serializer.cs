/*
 * Converts a BattleConfig.PickableItemWeight.Item to a tagged byte buffer and back: TemplateId is
 * string tag 1 and Weight is variable-length uint tag 2, and both are required. The static methods
 * do all the work, and the instance and explicit IProtoSerializer members only forward to them. A
 * read passes through a Deserialize overload into Deserialize_Static, which checks the buffer
 * slice and creates the message. It then goes to DeserializeFields_Static, which fills the message
 * and throws if a field is missing.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    public class BattleConfig_PickableItemWeight_Item_Serializer : IProtoSerializer<BattleConfig.PickableItemWeight.Item>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// The serializer holds no state, so this one shared instance can serve every caller that
        /// needs the interface rather than the static methods.
        /// </summary>
        public static readonly BattleConfig_PickableItemWeight_Item_Serializer Instance = new BattleConfig_PickableItemWeight_Item_Serializer();

        public static readonly Guid MetaId_Static = Guid.Parse("1f875364-9117-392c-8a58-6232726e4d3e");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// MetaId, MetaData and ReferenceMetaProviders only return the static fields, and here the
        /// last two are null.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }

        public byte[] MetaData { get { return MetaData_Static; } }

        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(BattleConfig.PickableItemWeight.Item message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // Only TemplateId is null-checked, because the uint Weight always has a value and is
            // written even when it is zero.
            if (message.TemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.PickableItemWeight.Item), 1, "TemplateId");
            writer.WriteString(1, message.TemplateId, ProtoFieldEncoding.SimpleString);
            writer.WriteUInt32(2, message.Weight, ProtoFieldEncoding.VariableLength);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(Object message)
        {
            // An object of another type fails the cast with InvalidCastException, while a null
            // passes the cast and then hits the ArgumentNullException in Serialize_Static.
            return Serialize_Static((BattleConfig.PickableItemWeight.Item)message);
        }

        public byte[] Serialize(BattleConfig.PickableItemWeight.Item message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(Object message)
        {
            return Serialize_Static((BattleConfig.PickableItemWeight.Item)message);
        }

        public static void DeserializeFields_Static(BattleConfig.PickableItemWeight.Item message, ProtoReader reader)
        {
            Boolean hasTemplateId = false;
            Boolean hasWeight = false;
            // Tags other than 1 and 2 match no case and are skipped, and a repeated tag overwrites
            // the value read before it.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.TemplateId = fieldReader.ToString(ProtoFieldEncoding.SimpleString);
                        hasTemplateId = true;
                        break;
                    case 2:
                        message.Weight = fieldReader.ToUInt32(ProtoFieldEncoding.VariableLength);
                        hasWeight = true;
                        break;
                }
            }
            // These checks run only after the whole slice is read, so fields may arrive in any
            // order; when they throw, the message is already partly filled.
            if (!hasTemplateId) throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.PickableItemWeight.Item), 1, "TemplateId");
            if (!hasWeight) throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.PickableItemWeight.Item), 2, "Weight");
        }

        public static BattleConfig.PickableItemWeight.Item Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input holds no fields, so it is reported as the first required field,
            // TemplateId, being missing. Because this check runs before the range checks, a length
            // of 0 ends here whatever start is.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.PickableItemWeight.Item), 1, "TemplateId");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // Example: a 10-byte buffer with start 4 accepts length 6 (4 + 6 = 10) but rejects
            // length 7.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            BattleConfig.PickableItemWeight.Item message = new BattleConfig.PickableItemWeight.Item();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static Object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleConfig.PickableItemWeight.Item Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleConfig.PickableItemWeight.Item Deserialize(byte[] buffer)
        {
            // A null buffer is passed on as length 0, so it gets the same missing-field error
            // instead of a NullReferenceException from buffer.Length.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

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
