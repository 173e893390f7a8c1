/*
 * Converts an AIAgentTemplateList to and from a tagged byte buffer through ProtoWriter and
 * ProtoReader. Serialization encodes each entry of the two template collections with that element
 * type's own serializer and writes the result as a byte field under tag 1 or tag 2.
 * Deserialization reverses this, handing each field's byte slice back to the matching element
 * serializer and gathering the results into arrays. The instance members and interface
 * implementations all forward to the static methods, so the shared Instance holds no state of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;
namespace Brivabex.Protocol.Battle.AI {
	/// <summary>
	/// Instance and the static entry points give identical results and may be used interchangeably.
	/// </summary>
	public class AIAgentTemplateList_Serializer : IProtoSerializer<AIAgentTemplateList>, IProtoSerializer, IProtoMetaProvider {
		public static readonly AIAgentTemplateList_Serializer Instance = new AIAgentTemplateList_Serializer();

		public static readonly Guid MetaId_Static = new Guid("bff34830-f7c9-313d-815a-859d1ff608fe");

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

		public static byte[] Serialize_Static(AIAgentTemplateList message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			if (message.SimpleAgents != null) {
				foreach (var item in message.SimpleAgents) {
					// A null element aborts the whole call; the writer holding the elements
					// already encoded is dropped, so no partial buffer is returned.
					if (item == null) {
						throw new ProtoNullValueException();
					}
					// One tag-1 field per element, in collection order, so the list's order
					// survives a round trip.
					writer.WriteBytes(1, SimpleAgentTemplate_Serializer.Serialize_Static(item));
				}
			}
			if (message.AdaptiveSimpleAgents != null) {
				foreach (var item in message.AdaptiveSimpleAgents) {
					if (item == null) {
						throw new ProtoNullValueException();
					}
					writer.WriteBytes(2, AdaptiveSimpleAgentTemplate_Serializer.Serialize_Static(item));
				}
			}
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((AIAgentTemplateList)message);
		}

		public byte[] Serialize(AIAgentTemplateList message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((AIAgentTemplateList)message);
		}

		public static void DeserializeFields_Static(AIAgentTemplateList message, ProtoReader reader) {
			ICollection<SimpleAgentTemplate> collection1 = new List<SimpleAgentTemplate>();
			ICollection<AdaptiveSimpleAgentTemplate> collection2 = new List<AdaptiveSimpleAgentTemplate>();
			// Tags other than 1 and 2 fall through the switch and are skipped.
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						var value1 = fieldReader.ToBytesRef();
						// Each element slice must carry every required field of
						// SimpleAgentTemplate, otherwise that deserializer throws and the whole
						// list fails.
						collection1.Add(SimpleAgentTemplate_Serializer.Deserialize_Static(value1.Buffer, value1.Start, value1.Length));
						break;
					case 2:
						var value2 = fieldReader.ToBytesRef();
						collection2.Add(AdaptiveSimpleAgentTemplate_Serializer.Deserialize_Static(value2.Buffer, value2.Start, value2.Length));
						break;
				}
			}
			// Both arrays are always assigned here, as empty arrays when their tag never appears,
			// replacing anything the message held before.
			message.SimpleAgents = collection1.ToArray();
			message.AdaptiveSimpleAgents = collection2.ToArray();
		}

		public static AIAgentTemplateList Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// Null, empty or zero-length input yields a fresh message without reading any field,
			// so this code does not assign the two arrays on that path.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				return new AIAgentTemplateList();
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			// Example: a 10-byte buffer with start 4 and length 7 ends at 11, past 10, and throws.
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new AIAgentTemplateList();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public AIAgentTemplateList Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public AIAgentTemplateList Deserialize(byte[] buffer) {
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
