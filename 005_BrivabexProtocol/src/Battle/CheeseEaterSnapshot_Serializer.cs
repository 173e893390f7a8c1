/*
 * Converts CheeseEaterSnapshot objects to and from ProtoSharp's tagged binary format. The snapshot
 * has one required field, CanEatCheese at tag 1, stored as the embedded output of
 * ChangableBooleanProperty_Serializer. Serialize_Static and the Deserialize_Static and
 * DeserializeFields_Static pair do the work, and the instance and object-typed members forward to
 * them.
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
    /// ProtoSharp serializer and deserializer for type `CheeseEaterSnapshot`.
    /// </summary>
    public class CheeseEaterSnapshot_Serializer
        : IProtoSerializer<CheeseEaterSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        
        /// <summary>
        /// Shareable instance for interface-based callers; the class keeps no instance state.
        /// </summary>
        public static readonly CheeseEaterSnapshot_Serializer Instance = new CheeseEaterSnapshot_Serializer();
        
        public static readonly Guid MetaId_Static = new Guid("72924c91-2d18-3adc-b0ec-d37cb068db1c");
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
        /// Produces a buffer holding only tag 1. A null CanEatCheese throws
        /// ProtoMissingRequiredFieldException instead of writing a snapshot the reader would
        /// reject.
        /// </summary>
        public static byte[] Serialize_Static(
            CheeseEaterSnapshot message)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            var writer = new ProtoWriter();
            
            if (message.CanEatCheese == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CheeseEaterSnapshot), 1, "CanEatCheese");
            }
            writer.WriteBytes(1, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanEatCheese));

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Object-typed entry point; a value of another type fails the cast before any encoding.
        /// </summary>
        public static byte[] SerializeObject_Static(
            object message)
        {
            return Serialize_Static((CheeseEaterSnapshot) message);
        }
        
        public byte[] Serialize(CheeseEaterSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CheeseEaterSnapshot) message);
        }

        /// <summary>
        /// Reads fields into the given snapshot. Only tag 1 is recognised and other tags are
        /// skipped. If tag 1 repeats, its last occurrence wins, and its absence is detected after
        /// the loop.
        /// </summary>
        public static void DeserializeFields_Static(
            CheeseEaterSnapshot message,
            ProtoReader reader)
        {
            bool hasField_CanEatCheese = false;
            
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.CanEatCheese = ChangableBooleanProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_CanEatCheese = true;
                    }
                    break;
                }
            }
            
            if (!hasField_CanEatCheese)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CheeseEaterSnapshot), 1, "CanEatCheese");
            }
        }

        /// <summary>
        /// Checks the byte range, builds a new snapshot and fills it through
        /// DeserializeFields_Static.
        /// </summary>
        public static CheeseEaterSnapshot Deserialize_Static(
            byte[] buffer,
            int start,
            int length)
        {
            
            // Empty input is reported as missing CanEatCheese because it cannot contain tag 1.
            // This check runs before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CheeseEaterSnapshot), 1, "CanEatCheese");
            }
            // start must lie inside the buffer, and start plus length must not pass its end. With
            // 8 bytes and a start of 2, a length of 6 passes and a length of 7 throws.
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
            CheeseEaterSnapshot message = new CheeseEaterSnapshot();
            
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
        
        public CheeseEaterSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer is routed as (null, 0, 0), so it surfaces as the missing-field exception,
        /// not ArgumentNullException.
        /// </summary>
        public CheeseEaterSnapshot Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            else { return Deserialize_Static(buffer, 0, buffer.Length); }
        }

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
