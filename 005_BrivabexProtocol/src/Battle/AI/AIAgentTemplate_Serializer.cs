/*
 * Writes and reads the six fields an AI agent template declares itself, as flat tagged values with
 * no nested blocks. Serialize_Static requires Id and then always writes all six fields, so its
 * output always passes the presence checks in DeserializeFields_Static. Deserialize_Static
 * validates the buffer range, creates the message and delegates to DeserializeFields_Static. That
 * method is public, so another serializer can fill these fields into a message it already holds.
 * All wrappers funnel into these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI {
	/// <summary>
	/// Converts the fields AIAgentTemplate declares itself. The agent templates write these under
	/// their tag 127 and read them back through DeserializeFields_Static.
	/// </summary>
	public class AIAgentTemplate_Serializer : IProtoSerializer<AIAgentTemplate>, IProtoSerializer, IProtoMetaProvider {
		public static readonly AIAgentTemplate_Serializer Instance = new AIAgentTemplate_Serializer();

		public static readonly Guid MetaId_Static = new Guid("3b2e8831-bfcf-5de7-9cc6-12b04d5a7648");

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

		public static byte[] Serialize_Static(AIAgentTemplate message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			// A null Id throws before any field is written; the bools and floats are value fields
			// and are always emitted, false and 0 included.
			if (message.Id == null) {
				throw new ProtoMissingRequiredFieldException(typeof(AIAgentTemplate), 1, "Id");
			}
			writer.WriteString(1, message.Id, ProtoFieldEncoding.LengthPrefixed_String);
			writer.WriteBool(2, message.CanOpenDoor);
			writer.WriteBool(3, message.CanCloseDoor);
			writer.WriteFloat(4, message.DetectDoorExtentX);
			writer.WriteFloat(5, message.DetectDoorExtentY);
			// Tags 6 through 10 are unused: the numbering jumps from 5 to 11, and the reader
			// matches the same numbers.
			writer.WriteFloat(11, message.ExpectWinRate);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((AIAgentTemplate)message);
		}

		public byte[] Serialize(AIAgentTemplate message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((AIAgentTemplate)message);
		}

		/// <summary>
		/// All six fields are required. A flag per tag records that the tag was seen, a repeated
		/// tag keeps its last value, and tags outside the switch, such as 6 to 10, are skipped.
		/// </summary>
		public static void DeserializeFields_Static(AIAgentTemplate message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			bool hasRequiredField2 = false;
			bool hasRequiredField3 = false;
			bool hasRequiredField4 = false;
			bool hasRequiredField5 = false;
			bool hasRequiredField11 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						message.Id = fieldReader.ToString(ProtoFieldEncoding.LengthPrefixed_String);
						hasRequiredField1 = true;
						break;
					case 2:
						message.CanOpenDoor = fieldReader.ToBool();
						hasRequiredField2 = true;
						break;
					case 3:
						message.CanCloseDoor = fieldReader.ToBool();
						hasRequiredField3 = true;
						break;
					case 4:
						message.DetectDoorExtentX = fieldReader.ToFloat();
						hasRequiredField4 = true;
						break;
					case 5:
						message.DetectDoorExtentY = fieldReader.ToFloat();
						hasRequiredField5 = true;
						break;
					case 11:
						message.ExpectWinRate = fieldReader.ToFloat();
						hasRequiredField11 = true;
						break;
				}
			}
			// Checks run in tag order, so the lowest missing tag is the one reported; a block
			// holding only tags 1 and 11 reports CanOpenDoor.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(AIAgentTemplate), 1, "Id");
			}
			if (!hasRequiredField2) {
				throw new ProtoMissingRequiredFieldException(typeof(AIAgentTemplate), 2, "CanOpenDoor");
			}
			if (!hasRequiredField3) {
				throw new ProtoMissingRequiredFieldException(typeof(AIAgentTemplate), 3, "CanCloseDoor");
			}
			if (!hasRequiredField4) {
				throw new ProtoMissingRequiredFieldException(typeof(AIAgentTemplate), 4, "DetectDoorExtentX");
			}
			if (!hasRequiredField5) {
				throw new ProtoMissingRequiredFieldException(typeof(AIAgentTemplate), 5, "DetectDoorExtentY");
			}
			if (!hasRequiredField11) {
				throw new ProtoMissingRequiredFieldException(typeof(AIAgentTemplate), 11, "ExpectWinRate");
			}
		}

		public static AIAgentTemplate Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// Empty input is reported as missing Id, the first required field, before any range
			// check runs.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(AIAgentTemplate), 1, "Id");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new AIAgentTemplate();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public AIAgentTemplate Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer becomes empty input, so it reports missing Id instead of
		/// ArgumentNullException.
		/// </summary>
		public AIAgentTemplate Deserialize(byte[] buffer) {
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
