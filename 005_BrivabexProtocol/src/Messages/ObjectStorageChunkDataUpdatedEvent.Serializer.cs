/*
 * Converts an ObjectStorageChunkDataUpdatedEvent to tagged binary fields and back. The Event base
 * fields go first as nested bytes at tag 127. They are followed by R (ZigZag) at tag 1, ChunkIndex
 * (Default encoding) at tag 2 and, only when set, ChunkFilePath at tag 3. Reading goes through
 * DeserializeFields_Static, which accepts fields in any order, sends tag 127 to Event_Serializer
 * and requires tags 1 and 2 but not 3. The instance, object-typed and interface entry points all
 * forward to the static methods.
 */
using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// Object chunk data updated event 
	/// </summary>
	public class ObjectStorageChunkDataUpdatedEvent_Serializer : IProtoSerializer<ObjectStorageChunkDataUpdatedEvent>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// Shared stateless instance for callers that need an IProtoSerializer object.
		/// </summary>
		public static readonly ObjectStorageChunkDataUpdatedEvent_Serializer Instance = new ObjectStorageChunkDataUpdatedEvent_Serializer();
		public byte[] Serialize(ObjectStorageChunkDataUpdatedEvent message) { return Serialize_Static(message); }
		public ObjectStorageChunkDataUpdatedEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		public ObjectStorageChunkDataUpdatedEvent Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }


		public Guid MetaId { get { return MetaId_Static; } }
		public byte[] MetaData { get { return MetaData_Static; } }
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static readonly Guid MetaId_Static = new Guid("fb77434f-6eb9-3363-98df-9215449585c0");
		public static readonly byte[] MetaData_Static = null;
		/// <summary>
		/// No metadata bytes or referenced providers are published for this type, so both
		/// properties return null.
		/// </summary>
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


		public static byte[] Serialize_Static(ObjectStorageChunkDataUpdatedEvent message)
		{
			if (message == null) throw new ArgumentNullException("message");


			ProtoWriter __writer = new ProtoWriter();
			__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
			__writer.WriteInt32(1, unchecked((int)message.R), ProtoFieldEncoding.ZigZag);
			// ChunkIndex uses Default encoding here, and the tag 2 reader uses the same setting;
			// both must change together.
			__writer.WriteInt32(2, unchecked(message.ChunkIndex), ProtoFieldEncoding.Default);
			// The path is optional: a null path writes no tag 3 at all, so the decoded event also
			// has a null path.
			if ((object)message.ChunkFilePath != null) { __writer.WriteString(3, message.ChunkFilePath, ProtoFieldEncoding.String); }
			return __writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message) { return Serialize_Static((ObjectStorageChunkDataUpdatedEvent)message); }
		byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((ObjectStorageChunkDataUpdatedEvent)message); }


		public static void DeserializeFields_Static(ObjectStorageChunkDataUpdatedEvent message, ProtoReader reader)
		{
			bool __is_ObjectStorageChunkDataUpdatedEvent_R = false;
			bool __is_ObjectStorageChunkDataUpdatedEvent_ChunkIndex = false;
			// Fields may come in any order; a repeated tag overwrites the earlier value, and
			// unlisted tags are ignored.
			foreach (var __field_info in reader)
			{
				switch (__field_info.Tag)
				{
					case 1: // ObjectStorageChunkDataUpdatedEvent.R
						message.R = (ObjectStorageChunkDataUpdatedEvent.Result)__field_info.ToInt32(ProtoFieldEncoding.ZigZag);
						__is_ObjectStorageChunkDataUpdatedEvent_R = true;
						break;
					case 2: // ObjectStorageChunkDataUpdatedEvent.ChunkIndex
						message.ChunkIndex = __field_info.ToInt32(ProtoFieldEncoding.Default);
						__is_ObjectStorageChunkDataUpdatedEvent_ChunkIndex = true;
						break;
					case 3: // ObjectStorageChunkDataUpdatedEvent.ChunkFilePath
						// Tag 3 sets no flag because the path is optional.
						message.ChunkFilePath = __field_info.ToString(ProtoFieldEncoding.String);
						break;
					case 127: // ObjectStorageChunkDataUpdatedEvent.Event
						{
							var __reader_ObjectStorageChunkDataUpdatedEvent_Event= __field_info.ToBytesRef();
							// An empty nested payload is skipped, so the base Event fields keep
							// their defaults.
							if (__reader_ObjectStorageChunkDataUpdatedEvent_Event.Length > 0)
							{
								var _reader = new ProtoReader(__reader_ObjectStorageChunkDataUpdatedEvent_Event.Buffer, __reader_ObjectStorageChunkDataUpdatedEvent_Event.Start, __reader_ObjectStorageChunkDataUpdatedEvent_Event.Length);
								Event_Serializer.DeserializeFields_Static(message, _reader);
							}
						}
						break;
				}
			}
			// Flags are needed because 0 is a legal value for both R (Success) and ChunkIndex, so
			// a zero value cannot signal absence.
			if (!__is_ObjectStorageChunkDataUpdatedEvent_R)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageChunkDataUpdatedEvent), 1, "R");
			}
			if (!__is_ObjectStorageChunkDataUpdatedEvent_ChunkIndex)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageChunkDataUpdatedEvent), 2, "ChunkIndex");
			}
		}


		public static ObjectStorageChunkDataUpdatedEvent Deserialize_Static(byte[] buffer, int start, int length)
		{
			// A null or empty buffer, or a zero length, is reported as missing R, the first
			// required field.
			if (null == buffer || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageChunkDataUpdatedEvent), 1, "R");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			// The range must lie inside the buffer: start 2 and length 5 need at least 7 bytes.
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new ObjectStorageChunkDataUpdatedEvent();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		/// <summary>
		/// Object-typed path for the non-generic interface; a null buffer ends in the missing-R
		/// exception.
		/// </summary>
		object IProtoSerializer.Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }
	}
}
