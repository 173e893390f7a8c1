/*
 * Converts a CharactersSnapshot to and from ProtoSharp bytes using ProtoWriter and ProtoReader.
 * Serialize_Static writes each character under tag 1, passing every element to
 * CharacterProps_Serializer, and then writes the two required template ids under tags 5 and 6.
 * Deserialize_Static checks the buffer range, creates an empty message and lets
 * DeserializeFields_Static fill it, and the required-field checks run only after the whole stream
 * is read. Every typed, object-typed and explicit interface entry point forwards to one of these
 * two static methods.
 */
#pragma warning disable 1591
using System.Linq;

namespace Brivabex.Protocol.Messages
{
    public class CharactersSnapshot_Serializer : ProtoSharp.IProtoSerializer<CharactersSnapshot>, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// A shared instance. Its members read only static readonly fields, so one object can serve
        /// every caller.
        /// </summary>
        public static readonly CharactersSnapshot_Serializer Instance = new CharactersSnapshot_Serializer();
        
        /// <summary>
        /// A fixed identifier reported through MetaId. MetaData and ReferenceMetaProviders are both
        /// null, so inspection gets the id but no schema bytes or referenced providers.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("1e815d03-6298-3800-b1c6-cd284b53c313");
        public static readonly byte[] MetaData_Static = null;
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public System.Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(CharactersSnapshot message)
        {
            if (ReferenceEquals(message, null)) { throw new System.ArgumentNullException("message"); }

            var writer = new ProtoSharp.ProtoWriter();
            // A null Characters list writes no tag 1 entries, the same as an empty list. After a
            // round trip it comes back as an empty array, not null.
            if (message.Characters != null)
            {
                foreach (var value in message.Characters)
                {
                    // A null element aborts the whole write instead of being skipped, so no
                    // partial buffer is returned.
                    if (value == null) { throw new ProtoSharp.ProtoNullValueException(); }
                    // Each character is serialized to its own byte array and embedded under tag 1,
                    // once per element, in list order.
                    writer.WriteBytes(1, Brivabex.Protocol.Characters.CharacterProps_Serializer.Serialize_Static(value));
                }
            }
            // This check runs during writing, so a snapshot with no cat template id fails before
            // any bytes are returned, even if its characters were already written to the writer.
            if (message.DefaultCatTemplateId == null) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CharactersSnapshot), 5, "DefaultCatTemplateId");
            }
            writer.WriteString(5, message.DefaultCatTemplateId, ProtoSharp.ProtoFieldEncoding.Delimited);
            if (message.DefaultMouseTemplateId == null) {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CharactersSnapshot), 6, "DefaultMouseTemplateId");
            }
            writer.WriteString(6, message.DefaultMouseTemplateId, ProtoSharp.ProtoFieldEncoding.Delimited);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// The cast throws InvalidCastException for an argument of another type. A null argument
        /// passes the cast and then meets the ArgumentNullException check.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((CharactersSnapshot)message);
        }
        
        public byte[] Serialize(CharactersSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CharactersSnapshot)message);
        }

        public static void DeserializeFields_Static(CharactersSnapshot message, ProtoSharp.ProtoReader reader)
        {
            // Tag 1 may repeat, so characters are collected here in stream order and copied into
            // the message only after the loop.
            var charactersCollection = new System.Collections.Generic.List<Brivabex.Protocol.Characters.CharacterProps>();
            // These flags record only whether each required tag appeared. An empty string still
            // counts as present.
            var hasDefaultCatTemplateIdField = false;
            var hasDefaultMouseTemplateIdField = false;

            foreach (var fieldReader in reader)
            {
                // Tags other than 1, 5 and 6 match no case and are passed over, so extra fields in
                // the stream do not stop reading.
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        // The nested deserializer gets the reader's buffer together with an offset
                        // and length, rather than a separate array.
                        var valueRef = fieldReader.ToBytesRef();
                        charactersCollection.Add(Brivabex.Protocol.Characters.CharacterProps_Serializer.Deserialize_Static(valueRef.Buffer, valueRef.Start, valueRef.Length));
                        break;
                    }

                    case 5:
                        // If tag 5 appears twice, the later value overwrites the earlier one.
                        message.DefaultCatTemplateId = fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Delimited);
                        hasDefaultCatTemplateIdField = true;
                        break;

                    case 6:
                        message.DefaultMouseTemplateId = fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Delimited);
                        hasDefaultMouseTemplateIdField = true;
                        break;
                }
            }

            // Characters is assigned before the required checks. A caller that passes its own
            // message to this method therefore keeps the characters even when a missing id then
            // throws.
            message.Characters = charactersCollection.ToArray();
            if (!hasDefaultCatTemplateIdField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CharactersSnapshot), 5, "DefaultCatTemplateId"); }
            if (!hasDefaultMouseTemplateIdField) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CharactersSnapshot), 6, "DefaultMouseTemplateId"); }
        }
        
        public static CharactersSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty input is reported as the first missing required field, not as an
            // argument error. For example, Deserialize(null) raises
            // ProtoMissingRequiredFieldException for DefaultCatTemplateId.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CharactersSnapshot), 5, "DefaultCatTemplateId"); }
            if (start < 0 || start >= buffer.Length) { throw new System.ArgumentOutOfRangeException("start"); }
            // start must fall inside the buffer and start + length must not pass its end. For a
            // 10-byte buffer, start 4 with length 6 is accepted, while length 7 throws.
            if (length < 0 || start + length > buffer.Length) { throw new System.ArgumentOutOfRangeException("length"); }
            
            var message = new CharactersSnapshot();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public CharactersSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public CharactersSnapshot Deserialize(byte[] buffer)
        {
            // A null buffer is sent on with start and length 0, so the caller gets the
            // missing-field exception rather than a NullReferenceException from buffer.Length.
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
