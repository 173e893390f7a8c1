/*
 * Converts StatedCharacterAISettings to and from protobuf-style bytes that hold one required
 * string, AIAgentTemplateId, under tag 1. Serialize_Static rejects a null message or a null id
 * before returning anything. DeserializeFields_Static walks every field of a reader and checks at
 * the end that tag 1 appeared. Every instance and interface entry point forwards to these static
 * methods, and the shared Instance holds no state of its own.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI {
	/// <summary>
	/// Converts the AI settings of a character.
	/// </summary>
	public class StatedCharacterAISettings_Serializer : IProtoSerializer<StatedCharacterAISettings>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared instance whose members all forward to the statics, so one object can serve every
		/// caller.
		/// </summary>
		public static readonly StatedCharacterAISettings_Serializer Instance = new StatedCharacterAISettings_Serializer();

		public static readonly Guid MetaId_Static = new Guid("a1448eea-4a72-501a-9f69-9b446d4ee0e7");

		/// <summary>
		/// Stays null, so the MetaData property always reports none.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		public static byte[] Serialize_Static(StatedCharacterAISettings message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			// The field is required, so a null id throws here instead of omitting tag 1, which the
			// reader would reject anyway.
			if (message.AIAgentTemplateId == null) {
				throw new ProtoMissingRequiredFieldException(typeof(StatedCharacterAISettings), 1, "AIAgentTemplateId");
			}
			// This encoding must match the one used when reading tag 1, or the string will not
			// round-trip.
			writer.WriteString(1, message.AIAgentTemplateId, ProtoFieldEncoding.LengthPrefixed_String);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((StatedCharacterAISettings)message);
		}

		public byte[] Serialize(StatedCharacterAISettings message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((StatedCharacterAISettings)message);
		}

		public static void DeserializeFields_Static(StatedCharacterAISettings message, ProtoReader reader) {
			// Set only when tag 1 is seen; other tags have no case in the switch and are skipped.
			bool hasRequiredField1 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						// If tag 1 occurs twice, the later value overwrites the earlier one.
						message.AIAgentTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthPrefixed_String);
						hasRequiredField1 = true;
						break;
				}
			}
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(StatedCharacterAISettings), 1, "AIAgentTemplateId");
			}
		}

		public static StatedCharacterAISettings Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// Empty input cannot carry tag 1, so a null buffer, a zero-length buffer or a zero
			// length throws the missing-field exception rather than an argument error.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(StatedCharacterAISettings), 1, "AIAgentTemplateId");
			}
			// Example: a 10-byte buffer accepts start 0 to 9, but start 4 with length 7 fails the
			// next check because 4+7 > 10.
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new StatedCharacterAISettings();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public StatedCharacterAISettings Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public StatedCharacterAISettings Deserialize(byte[] buffer) {
			if (buffer == null) {
				// A null buffer goes through the empty-input check, so it surfaces as the
				// missing-field exception.
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}
}
