/*
 * Converts EnergyPotionEaterSnapshot objects to and from ProtoSharp's tagged binary format. Its
 * single required field, CanEatEnergyPotion at tag 1, is nested as the bytes produced by
 * ChangableBooleanProperty_Serializer. Serialize_Static encodes. Deserialize_Static checks the
 * input range and then relies on DeserializeFields_Static to parse and enforce tag 1. Instance and
 * interface members only forward to these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using ProtoSharp;
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// ProtoSharp serializer and deserializer for type `EnergyPotionEaterSnapshot`.
    /// </summary>
    public class EnergyPotionEaterSnapshot_Serializer
        : IProtoSerializer<EnergyPotionEaterSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        
        /// <summary>
        /// Any caller may use this instance, since no instance state exists and all work happens in
        /// static methods.
        /// </summary>
        public static readonly EnergyPotionEaterSnapshot_Serializer Instance = new EnergyPotionEaterSnapshot_Serializer();
        
        public static readonly Guid MetaId_Static = new Guid("c6be2e6e-e463-3a45-957b-00031468b9af");
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        
        /// <summary>
        /// Writes tag 1 only. A null CanEatEnergyPotion throws ProtoMissingRequiredFieldException,
        /// so no buffer lacking the required field is ever produced.
        /// </summary>
        public static byte[] Serialize_Static(
            EnergyPotionEaterSnapshot message)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            var writer = new ProtoWriter();
            
            if (message.CanEatEnergyPotion == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionEaterSnapshot), 1, "CanEatEnergyPotion");
            }
            writer.WriteBytes(1, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanEatEnergyPotion));

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casts the object argument and encodes it; a wrong type throws InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(
            object message)
        {
            return Serialize_Static((EnergyPotionEaterSnapshot) message);
        }
        
        public byte[] Serialize(EnergyPotionEaterSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((EnergyPotionEaterSnapshot) message);
        }

        /// <summary>
        /// Parses fields into the snapshot passed in. Tag 1 is decoded by the nested property
        /// serializer, a repeated tag 1 leaves its final value, and any other tag is ignored. A
        /// missing tag 1 throws after the loop.
        /// </summary>
        public static void DeserializeFields_Static(
            EnergyPotionEaterSnapshot message,
            ProtoReader reader)
        {
            bool hasField_CanEatEnergyPotion = false;
            
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.CanEatEnergyPotion = ChangableBooleanProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_CanEatEnergyPotion = true;
                    }
                    break;
                }
            }
            
            if (!hasField_CanEatEnergyPotion)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionEaterSnapshot), 1, "CanEatEnergyPotion");
            }
        }

        /// <summary>
        /// Validates start and length, creates an empty snapshot and fills it through
        /// DeserializeFields_Static.
        /// </summary>
        public static EnergyPotionEaterSnapshot Deserialize_Static(
            byte[] buffer,
            int start,
            int length)
        {
            
            // Null, empty or zero-length input has no tag 1, so it is reported as missing
            // CanEatEnergyPotion. This happens before the range checks are reached.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionEaterSnapshot), 1, "CanEatEnergyPotion");
            }
            // start must point at an existing byte; for a 4-byte buffer, a start of 4 throws.
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            // The range must end within the buffer: with 4 bytes and a start of 1, a length of 3
            // passes and a length of 4 throws.
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
            EnergyPotionEaterSnapshot message = new EnergyPotionEaterSnapshot();
            
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(
            byte[] buffer,
            int start,
            int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public EnergyPotionEaterSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// Null input is forwarded as (null, 0, 0), so it fails with the missing-field exception
        /// rather than ArgumentNullException.
        /// </summary>
        public EnergyPotionEaterSnapshot Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            else { return Deserialize_Static(buffer, 0, buffer.Length); }
        }

        /// <summary>
        /// The IProtoSerializer forms return object and apply the same checks as the typed
        /// overloads.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            else { return Deserialize_Static(buffer, 0, buffer.Length); }
        }
    }
}
