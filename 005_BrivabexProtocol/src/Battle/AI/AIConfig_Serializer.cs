/*
 * Writes and reads the AI table. The fields it takes from the template list go as one nested block
 * under tag 127, produced and consumed by AIAgentTemplateList_Serializer, and the table's own
 * three fields follow. On reading, each tag 127 block is opened with its own reader and fed to the
 * list serializer, which fills the same AIConfig instance. The table's own required fields are
 * checked only after the loop. Deserialize_Static and the wrappers apply the same range checks as
 * the other serializers.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI {
	/// <summary>
	/// Converts the AI table. Its own tag 1 collides with tag 1 of the template list it derives
	/// from, so the list is written under tag 127.
	/// </summary>
	public class AIConfig_Serializer : IProtoSerializer<AIConfig>, IProtoSerializer, IProtoMetaProvider {
		public static readonly AIConfig_Serializer Instance = new AIConfig_Serializer();

		public static readonly Guid MetaId_Static = new Guid("8efa49fa-0f6b-55ab-aa55-136196acf6d2");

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

		public static byte[] Serialize_Static(AIConfig message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			// The base block is written first, but the reader dispatches by tag, so its position
			// does not matter when reading.
			writer.WriteBytes(127, AIAgentTemplateList_Serializer.Serialize_Static(message));
			// This encoding must match the VarInt_NonZigZag used when tag 1 is read back below.
			writer.WriteUInt32(1, message.AgentEvaluationDuration, ProtoFieldEncoding.VarInt_NonZigZag);
			writer.WriteFloat(14, message.AbortVehicleToCheeseDistance);
			writer.WriteBool(15, message.EnableDebug);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((AIConfig)message);
		}

		public byte[] Serialize(AIConfig message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((AIConfig)message);
		}

		public static void DeserializeFields_Static(AIConfig message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			bool hasRequiredField14 = false;
			bool hasRequiredField15 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						message.AgentEvaluationDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
						hasRequiredField1 = true;
						break;
					case 14:
						message.AbortVehicleToCheeseDistance = fieldReader.ToFloat();
						hasRequiredField14 = true;
						break;
					case 15:
						message.EnableDebug = fieldReader.ToBool();
						hasRequiredField15 = true;
						break;
					case 127:
						// An empty tag 127 block is skipped entirely, so the list serializer's own
						// checks never run for it. A missing tag 127 likewise leaves the inherited
						// fields untouched and raises no error.
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							// The list serializer writes straight into this AIConfig, so the
							// inherited fields and the table's own fields end up on one object. If
							// tag 127 appears more than once, each block is passed in turn to the
							// same message.
							AIAgentTemplateList_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
			// Only tags 1, 14 and 15 are checked here; tag 127 is optional at this level.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(AIConfig), 1, "AgentEvaluationDuration");
			}
			if (!hasRequiredField14) {
				throw new ProtoMissingRequiredFieldException(typeof(AIConfig), 14, "AbortVehicleToCheeseDistance");
			}
			if (!hasRequiredField15) {
				throw new ProtoMissingRequiredFieldException(typeof(AIConfig), 15, "EnableDebug");
			}
		}

		public static AIConfig Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// Empty input reports AgentEvaluationDuration, the first required field of the table
			// itself.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(AIConfig), 1, "AgentEvaluationDuration");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new AIConfig();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public AIConfig Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public AIConfig Deserialize(byte[] buffer) {
			if (buffer == null) {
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
