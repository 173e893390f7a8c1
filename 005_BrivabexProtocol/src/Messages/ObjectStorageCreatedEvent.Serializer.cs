/*
 * Converts an ObjectStorageCreatedEvent to tagged binary fields and back. After the nested Event
 * base at tag 127, it writes the required R, ObjectType, FileBytes and EnableChunks at tags 1 to
 * 4. The nullable ObjectId and ChunkSize go at tags 5 and 6, and only when they have values.
 * DeserializeFields_Static reads fields in any order, forwards tag 127 to Event_Serializer and
 * throws for the first required tag that never appeared. Deserialize_Static checks the buffer
 * range and runs that method on a new message.
 */
using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// Object was registered on seaweeds system for upload
	/// </summary>
	public class ObjectStorageCreatedEvent_Serializer : IProtoSerializer<ObjectStorageCreatedEvent>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// Single shared instance; the class holds no instance state.
		/// </summary>
		public static readonly ObjectStorageCreatedEvent_Serializer Instance = new ObjectStorageCreatedEvent_Serializer();
		public byte[] Serialize(ObjectStorageCreatedEvent message) { return Serialize_Static(message); }
		public ObjectStorageCreatedEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		public ObjectStorageCreatedEvent Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }


		public Guid MetaId { get { return MetaId_Static; } }
		public byte[] MetaData { get { return MetaData_Static; } }
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static readonly Guid MetaId_Static = new Guid("51ee9102-0724-39e3-80d4-e97b7d40965e");
		public static readonly byte[] MetaData_Static = null;
		/// <summary>
		/// Both metadata members return null for this type.
		/// </summary>
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


		public static byte[] Serialize_Static(ObjectStorageCreatedEvent message)
		{
			if (message == null) throw new ArgumentNullException("message");


			ProtoWriter __writer = new ProtoWriter();
			__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
			__writer.WriteInt32(1, unchecked((int)message.R), ProtoFieldEncoding.ZigZag);
			// ObjectType is written as its int value with ZigZag; the reader casts it back with no
			// range check.
			__writer.WriteInt32(2, unchecked((int)message.ObjectType), ProtoFieldEncoding.ZigZag);
			__writer.WriteUInt32(3, message.FileBytes, ProtoFieldEncoding.ZigZag);
			// WriteBool is called for false as well as true because the field is required; on
			// read, presence is tracked by a flag, since false is a legal value.
			__writer.WriteBool(4, message.EnableChunks);
			// Optional fields are written only when set, so an event whose ObjectId is null
			// produces no tag 5 and decodes back to null.
			if (message.ObjectId.HasValue) { __writer.WriteUInt64(5, message.ObjectId.Value, ProtoFieldEncoding.Default); }
			// ChunkSize uses ZigZag both here and at tag 6 on read; the two settings must match.
			if (message.ChunkSize.HasValue) { __writer.WriteUInt32(6, message.ChunkSize.Value, ProtoFieldEncoding.ZigZag); }
			return __writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message) { return Serialize_Static((ObjectStorageCreatedEvent)message); }
		byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((ObjectStorageCreatedEvent)message); }


		public static void DeserializeFields_Static(ObjectStorageCreatedEvent message, ProtoReader reader)
		{
			bool __is_ObjectStorageCreatedEvent_R = false;
			bool __is_ObjectStorageCreatedEvent_ObjectType = false;
			bool __is_ObjectStorageCreatedEvent_FileBytes = false;
			bool __is_ObjectStorageCreatedEvent_EnableChunks = false;
			foreach (var __field_info in reader)
			{
				switch (__field_info.Tag)
				{
					case 1: // ObjectStorageCreatedEvent.R
						message.R = (ObjectStorageCreatedEvent.Result)__field_info.ToInt32(ProtoFieldEncoding.ZigZag);
						__is_ObjectStorageCreatedEvent_R = true;
						break;
					case 2: // ObjectStorageCreatedEvent.ObjectType
						message.ObjectType = (ObjectStorageType)__field_info.ToInt32(ProtoFieldEncoding.ZigZag);
						__is_ObjectStorageCreatedEvent_ObjectType = true;
						break;
					case 3: // ObjectStorageCreatedEvent.FileBytes
						message.FileBytes = __field_info.ToUInt32(ProtoFieldEncoding.ZigZag);
						__is_ObjectStorageCreatedEvent_FileBytes = true;
						break;
					case 4: // ObjectStorageCreatedEvent.EnableChunks
						message.EnableChunks = __field_info.ToBool();
						__is_ObjectStorageCreatedEvent_EnableChunks = true;
						break;
					case 5: // ObjectStorageCreatedEvent.ObjectId
						// Optional fields set no flag; assigning the decoded value makes HasValue
						// true, and if the tag is absent the property stays null.
						message.ObjectId = __field_info.ToUInt64(ProtoFieldEncoding.Default);
						break;
					case 6: // ObjectStorageCreatedEvent.ChunkSize
						message.ChunkSize = __field_info.ToUInt32(ProtoFieldEncoding.ZigZag);
						break;
					case 127: // ObjectStorageCreatedEvent.Event
						{
							var __reader_ObjectStorageCreatedEvent_Event= __field_info.ToBytesRef();
							// A zero-length base payload is skipped and the Event fields keep
							// their defaults.
							if (__reader_ObjectStorageCreatedEvent_Event.Length > 0)
							{
								var _reader = new ProtoReader(__reader_ObjectStorageCreatedEvent_Event.Buffer, __reader_ObjectStorageCreatedEvent_Event.Start, __reader_ObjectStorageCreatedEvent_Event.Length);
								Event_Serializer.DeserializeFields_Static(message, _reader);
							}
						}
						break;
				}
			}
			// Checks run in tag order from 1 to 4, so with only R and ObjectType present the error
			// names tag 3, FileBytes.
			if (!__is_ObjectStorageCreatedEvent_R)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageCreatedEvent), 1, "R");
			}
			if (!__is_ObjectStorageCreatedEvent_ObjectType)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageCreatedEvent), 2, "ObjectType");
			}
			if (!__is_ObjectStorageCreatedEvent_FileBytes)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageCreatedEvent), 3, "FileBytes");
			}
			if (!__is_ObjectStorageCreatedEvent_EnableChunks)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageCreatedEvent), 4, "EnableChunks");
			}
		}


		public static ObjectStorageCreatedEvent Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null, empty or zero-length input is reported as missing R instead of as an argument
			// error.
			if (null == buffer || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageCreatedEvent), 1, "R");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			// start + length must not pass the end: a 20-byte buffer with start 15 allows a length
			// of at most 5.
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new ObjectStorageCreatedEvent();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		/// <summary>
		/// A null buffer is passed on as (null, 0, 0) and so ends in the missing-R exception.
		/// </summary>
		object IProtoSerializer.Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }


	}
}
