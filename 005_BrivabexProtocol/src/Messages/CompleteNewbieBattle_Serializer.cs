/*
 * Converts a CompleteNewbieBattle, whose only field is a required game result, to and from
 * ProtoSharp bytes. Serialize_Static embeds the output of GameResult_Serializer under tag 1, and
 * DeserializeFields_Static reads tag 1 back through the same nested serializer. Every public and
 * interface entry point forwards to these two static methods. Both directions throw
 * ProtoMissingRequiredFieldException when the game result is absent.
 */
#pragma warning disable 1591

namespace Brivabex.Protocol.Messages
{
    public class CompleteNewbieBattle_Serializer : ProtoSharp.IProtoSerializer<CompleteNewbieBattle>, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// A shared instance. Its members hold no per-call state.
        /// </summary>
        public static readonly CompleteNewbieBattle_Serializer Instance = new CompleteNewbieBattle_Serializer();
        
        /// <summary>
        /// A fixed identifier returned by MetaId. No metadata bytes or referenced providers are
        /// supplied.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("e73ce74b-8eb0-32fd-b7f7-00f953d36148");
        public static readonly byte[] MetaData_Static = null;
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public System.Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(CompleteNewbieBattle message)
        {
            if (ReferenceEquals(message, null)) { throw new System.ArgumentNullException("message"); }

            var writer = new ProtoSharp.ProtoWriter();
            // A null GameResult is rejected before anything is written, so a successful write
            // always contains exactly one tag 1 field.
            if (message.GameResult == null) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CompleteNewbieBattle), 1, "GameResult");
            }
            // The game result is serialized separately and embedded as the bytes of tag 1.
            writer.WriteBytes(1, Brivabex.Protocol.Battle.GameResult_Serializer.Serialize_Static(message.GameResult));
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// The object-typed entry throws InvalidCastException for other types. A null passes the
        /// cast and reaches the ArgumentNullException check.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((CompleteNewbieBattle)message);
        }
        
        public byte[] Serialize(CompleteNewbieBattle message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CompleteNewbieBattle)message);
        }

        public static void DeserializeFields_Static(CompleteNewbieBattle message, ProtoSharp.ProtoReader reader)
        {
            // This flag is set only when tag 1 appears. The check has to wait until the loop ends
            // because the tag may sit anywhere in the stream.
            var hasGameResultField = false;

            foreach (var fieldReader in reader)
            {
                // Only tag 1 is recognised. Any other tag is read past and dropped.
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        var valueRef = fieldReader.ToBytesRef();
                        // If tag 1 repeats, each occurrence is fully deserialized and the last one
                        // replaces the earlier results.
                        message.GameResult = Brivabex.Protocol.Battle.GameResult_Serializer.Deserialize_Static(valueRef.Buffer, valueRef.Start, valueRef.Length);
                        hasGameResultField = true;
                        break;
                    }
                }
            }

            if (!hasGameResultField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CompleteNewbieBattle), 1, "GameResult"); }
        }
        
        public static CompleteNewbieBattle Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input cannot contain tag 1, so it is reported with the same exception as a
            // non-empty buffer that lacks it.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CompleteNewbieBattle), 1, "GameResult"); }
            if (start < 0 || start >= buffer.Length) { throw new System.ArgumentOutOfRangeException("start"); }
            // The slice must lie inside buffer. For example, start 2 with length 5 needs a buffer
            // of at least 7 bytes.
            if (length < 0 || start + length > buffer.Length) { throw new System.ArgumentOutOfRangeException("length"); }
            
            var message = new CompleteNewbieBattle();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public CompleteNewbieBattle Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CompleteNewbieBattle Deserialize(byte[] buffer)
        {
            // A null buffer is sent on with start and length 0, which gives the missing-field
            // exception instead of a NullReferenceException.
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
#pragma warning restore 1591
