/*
 * Converts TutorialChapterTemplate.AIPlayerTemplate to and from the ProtoSharp wire format.
 * CharacterTemplateId (tag 1) and AIAgentTemplateId (tag 2) are both written as character strings
 * and are required in both directions. The instance and explicit interface members forward to the
 * static methods, so the shared Instance carries no state.
 */
using ProtoSharp;
using ProtoSharp.Inspection;
using System;

namespace Brivabex.Protocol.Battle.Tutorials
{
    public class TutorialChapterTemplate_AIPlayerTemplate_Serializer : IProtoSerializer<TutorialChapterTemplate.AIPlayerTemplate>, ProtoSharp.IProtoSerializer, IProtoMetaProvider
    {
    	public static readonly TutorialChapterTemplate_AIPlayerTemplate_Serializer Instance = new TutorialChapterTemplate_AIPlayerTemplate_Serializer();
        
		public Guid MetaId { get { return MetaId_Static; } }
		
		public static readonly Guid MetaId_Static = new Guid("e5fe86f7-8fe9-35ca-bf6d-122ce0727b98");
        
		public byte[] MetaData { get { return MetaData_Static; } }
		
		/// <summary>
		/// Null, so the type reports no metadata and no referenced providers.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
        
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
		
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public static byte[] Serialize_Static(TutorialChapterTemplate.AIPlayerTemplate message)
        {
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // A null id throws before anything is returned, while an empty string is still written
            // and passes this check.
            if (message.CharacterTemplateId == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(TutorialChapterTemplate.AIPlayerTemplate), 1, "CharacterTemplateId");
            }
            writer.WriteString(1, message.CharacterTemplateId, ProtoFieldEncoding.Chars);
            if (message.AIAgentTemplateId == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(TutorialChapterTemplate.AIPlayerTemplate), 2, "AIAgentTemplateId");
            }
            writer.WriteString(2, message.AIAgentTemplateId, ProtoFieldEncoding.Chars);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((TutorialChapterTemplate.AIPlayerTemplate) message);
        }

        public byte[] Serialize(TutorialChapterTemplate.AIPlayerTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            // A null argument casts to null and throws ArgumentNullException; an object of another
            // type throws InvalidCastException.
            return Serialize_Static((TutorialChapterTemplate.AIPlayerTemplate) message);
        }

        public static void DeserializeFields_Static(TutorialChapterTemplate.AIPlayerTemplate message, ProtoReader reader)
        {
            bool foundField_CharacterTemplateId = false;
            bool foundField_AIAgentTemplateId = false;
            // Fields with other tags are skipped, and a repeated tag keeps the last value read.
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.CharacterTemplateId = field.ToString(ProtoFieldEncoding.Chars);
                        foundField_CharacterTemplateId = true;
                        break;
                    }
                    case 2:
                    {
                        message.AIAgentTemplateId = field.ToString(ProtoFieldEncoding.Chars);
                        foundField_AIAgentTemplateId = true;
                        break;
                    }
                }
            }
            // A new instance already holds "Default" in AIAgentTemplateId, but a buffer without
            // tag 2 still throws here, so that default does not make the field optional on the
            // wire.
            if (!foundField_CharacterTemplateId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(TutorialChapterTemplate.AIPlayerTemplate), 1, "CharacterTemplateId");
            }
            if (!foundField_AIAgentTemplateId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(TutorialChapterTemplate.AIPlayerTemplate), 2, "AIAgentTemplateId");
            }
        }

        public static TutorialChapterTemplate.AIPlayerTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as a missing CharacterTemplateId, since
            // it cannot contain tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(TutorialChapterTemplate.AIPlayerTemplate), 1, "CharacterTemplateId");
            }
            // start must point inside buffer and start + length must not pass its end: with 8
            // bytes, start 2 and length 6 is accepted, while length 7 throws.
            if (start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            var message = new TutorialChapterTemplate.AIPlayerTemplate();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TutorialChapterTemplate.AIPlayerTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TutorialChapterTemplate.AIPlayerTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // Null goes through the zero-length path, so callers see the missing-field
                // exception rather than ArgumentNullException.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
