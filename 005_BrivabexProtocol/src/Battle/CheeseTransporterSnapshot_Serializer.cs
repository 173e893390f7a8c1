/*
 * Converts CheeseTransporterSnapshot objects to and from ProtoSharp's tagged binary format. The
 * only field is the required CanTransportCheese at tag 1, held as the embedded bytes of
 * ChangableBooleanProperty_Serializer. Writing goes through Serialize_Static. Reading goes through
 * Deserialize_Static, which validates the range and delegates field parsing to
 * DeserializeFields_Static. All other members forward to these.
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
    /// ProtoSharp serializer and deserializer for type `CheeseTransporterSnapshot`.
    /// </summary>
    public class CheeseTransporterSnapshot_Serializer
        : IProtoSerializer<CheeseTransporterSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        
        /// <summary>
        /// One shared instance suffices because the class has no instance fields and every method
        /// forwards to a static one.
        /// </summary>
        public static readonly CheeseTransporterSnapshot_Serializer Instance = new CheeseTransporterSnapshot_Serializer();
        
        public static readonly Guid MetaId_Static = new Guid("ff883d88-3f0a-318f-8ded-aa559c12d812");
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
        /// Output always contains exactly one field, tag 1. A null CanTransportCheese throws
        /// ProtoMissingRequiredFieldException before the writer returns anything.
        /// </summary>
        public static byte[] Serialize_Static(
            CheeseTransporterSnapshot message)
        {
            if (message == null) { throw new ArgumentNullException("message"); }
            var writer = new ProtoWriter();
            
            if (message.CanTransportCheese == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CheeseTransporterSnapshot), 1, "CanTransportCheese");
            }
            writer.WriteBytes(1, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanTransportCheese));

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Accepts the snapshot as object; any other type fails the cast with InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(
            object message)
        {
            return Serialize_Static((CheeseTransporterSnapshot) message);
        }
        
        public byte[] Serialize(CheeseTransporterSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CheeseTransporterSnapshot) message);
        }

        /// <summary>
        /// Assigns tag 1 into the supplied snapshot each time it appears, so the last copy wins.
        /// Unknown tags fall through the switch unread. The required check runs only after every
        /// field has been consumed.
        /// </summary>
        public static void DeserializeFields_Static(
            CheeseTransporterSnapshot message,
            ProtoReader reader)
        {
            bool hasField_CanTransportCheese = false;
            
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.CanTransportCheese = ChangableBooleanProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_CanTransportCheese = true;
                    }
                    break;
                }
            }
            
            if (!hasField_CanTransportCheese)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CheeseTransporterSnapshot), 1, "CanTransportCheese");
            }
        }

        /// <summary>
        /// Guards the range, then parses into a newly created snapshot.
        /// </summary>
        public static CheeseTransporterSnapshot Deserialize_Static(
            byte[] buffer,
            int start,
            int length)
        {
            
            // Zero bytes to read can never contain tag 1, so this case is reported as that field
            // missing rather than as a bad argument. It is tested before start and length are
            // range-checked.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CheeseTransporterSnapshot), 1, "CanTransportCheese");
            }
            // A start equal to the buffer length is rejected; with 6 bytes, only starts 0 through
            // 5 are allowed.
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            // start plus length may equal the buffer length but not exceed it: with 6 bytes and a
            // start of 1, a length of 5 is the largest accepted.
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
            CheeseTransporterSnapshot message = new CheeseTransporterSnapshot();
            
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
        
        public CheeseTransporterSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// Null input becomes (null, 0, 0) and therefore throws the missing CanTransportCheese
        /// exception.
        /// </summary>
        public CheeseTransporterSnapshot Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            else { return Deserialize_Static(buffer, 0, buffer.Length); }
        }

        /// <summary>
        /// The IProtoSerializer forms give object results with the same validation as the typed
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
