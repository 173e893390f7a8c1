/*
 * Converts an ObjectProcessorSnapshot to tagged binary fields and back. Serialize_Static nests the
 * Snapshot base fields at tag 127, then writes ObjectId, FileBytes, one nested entry per chunk at
 * tag 3, CreateTime and UpdateTime. DeserializeFields_Static walks the fields in any order and
 * gathers chunks in a list, decoding each through ObjectProcessorSnapshot_Chunk_Serializer. It
 * hands tag 127 to Snapshot_Serializer, and after the loop it checks the four required scalar
 * fields and stores the chunk array. Deserialize_Static validates the buffer range and runs this
 * on a fresh message; the remaining members forward to these static methods.
 */
using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
	public class ObjectProcessorSnapshot_Serializer : IProtoSerializer<ObjectProcessorSnapshot>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// Stateless shared instance; all members forward to static methods and static readonly
		/// fields.
		/// </summary>
		public static readonly ObjectProcessorSnapshot_Serializer Instance = new ObjectProcessorSnapshot_Serializer();
		public byte[] Serialize(ObjectProcessorSnapshot message) { return Serialize_Static(message); }
		public ObjectProcessorSnapshot Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		/// <summary>
		/// A null buffer becomes (null, 0, 0), which Deserialize_Static reports as a missing
		/// ObjectId.
		/// </summary>
		public ObjectProcessorSnapshot Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }


		public Guid MetaId { get { return MetaId_Static; } }
		public byte[] MetaData { get { return MetaData_Static; } }
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static readonly Guid MetaId_Static = new Guid("3200df83-ba74-3af0-bbde-4dc98c98c577");
		/// <summary>
		/// Both metadata members return null for this message type.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


		public static byte[] Serialize_Static(ObjectProcessorSnapshot message)
		{
			if (message == null) throw new ArgumentNullException("message");


			ProtoWriter __writer = new ProtoWriter();
			__writer.WriteBytes(127, Snapshot_Serializer.Serialize_Static(message));
			__writer.WriteUInt64(1, message.ObjectId, ProtoFieldEncoding.Default);
			// FileBytes is written with ZigZag encoding and decoded the same way at tag 2 on read;
			// the two settings must change together.
			__writer.WriteUInt32(2, message.FileBytes, ProtoFieldEncoding.ZigZag);
			// Each chunk becomes a separate tag 3 field holding that chunk's own encoding, so
			// three chunks produce three tag 3 entries; a null Chunks array writes nothing, while
			// a null element throws ProtoNullValueException.
			if (message.Chunks != null) { foreach (var _item in message.Chunks) { if (_item == null) throw new ProtoNullValueException(); __writer.WriteBytes(3, ObjectProcessorSnapshot_Chunk_Serializer.Serialize_Static(_item)); } }
			__writer.WriteInt64(4, message.CreateTime, ProtoFieldEncoding.Default);
			__writer.WriteInt64(5, message.UpdateTime, ProtoFieldEncoding.Default);
			return __writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message) { return Serialize_Static((ObjectProcessorSnapshot)message); }
		byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((ObjectProcessorSnapshot)message); }


		public static void DeserializeFields_Static(ObjectProcessorSnapshot message, ProtoReader reader)
		{
			bool __is_ObjectProcessorSnapshot_ObjectId = false;
			bool __is_ObjectProcessorSnapshot_FileBytes = false;
			// Chunks are collected in a list because tag 3 may repeat; the array is built only
			// after the loop ends.
			ICollection<ObjectProcessorSnapshot.Chunk> __list_coll_ObjectProcessorSnapshot_Chunks = new List<ObjectProcessorSnapshot.Chunk>();
			bool __is_ObjectProcessorSnapshot_CreateTime = false;
			bool __is_ObjectProcessorSnapshot_UpdateTime = false;
			foreach (var __field_info in reader)
			{
				switch (__field_info.Tag)
				{
					case 1: // ObjectProcessorSnapshot.ObjectId
						message.ObjectId = __field_info.ToUInt64(ProtoFieldEncoding.Default);
						__is_ObjectProcessorSnapshot_ObjectId = true;
						break;
					case 2: // ObjectProcessorSnapshot.FileBytes
						message.FileBytes = __field_info.ToUInt32(ProtoFieldEncoding.ZigZag);
						__is_ObjectProcessorSnapshot_FileBytes = true;
						break;
					case 3: // ObjectProcessorSnapshot.Chunks
						{
							var __ref_ObjectProcessorSnapshot_Chunks = __field_info.ToBytesRef();
							// Every tag 3 entry appends one chunk, so repeated entries accumulate
							// instead of overwriting; the chunk serializer is given the entry's
							// buffer, start and length.
							__list_coll_ObjectProcessorSnapshot_Chunks.Add(ObjectProcessorSnapshot_Chunk_Serializer.Deserialize_Static(__ref_ObjectProcessorSnapshot_Chunks.Buffer, __ref_ObjectProcessorSnapshot_Chunks.Start, __ref_ObjectProcessorSnapshot_Chunks.Length));
						}
						break;
					case 4: // ObjectProcessorSnapshot.CreateTime
						message.CreateTime = __field_info.ToInt64(ProtoFieldEncoding.Default);
						__is_ObjectProcessorSnapshot_CreateTime = true;
						break;
					case 5: // ObjectProcessorSnapshot.UpdateTime
						message.UpdateTime = __field_info.ToInt64(ProtoFieldEncoding.Default);
						__is_ObjectProcessorSnapshot_UpdateTime = true;
						break;
					case 127: // ObjectProcessorSnapshot.Snapshot
						{
							var __reader_ObjectProcessorSnapshot_Snapshot= __field_info.ToBytesRef();
							// A zero-length nested payload is skipped and the Snapshot base fields
							// keep their defaults.
							if (__reader_ObjectProcessorSnapshot_Snapshot.Length > 0)
							{
								var _reader = new ProtoReader(__reader_ObjectProcessorSnapshot_Snapshot.Buffer, __reader_ObjectProcessorSnapshot_Snapshot.Start, __reader_ObjectProcessorSnapshot_Snapshot.Length);
								Snapshot_Serializer.DeserializeFields_Static(message, _reader);
							}
						}
						break;
				}
			}
			// Required checks run in tag order, so the lowest missing tag is reported; fields read
			// before the throw stay set on the passed-in message.
			if (!__is_ObjectProcessorSnapshot_ObjectId)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectProcessorSnapshot), 1, "ObjectId");
			}
			if (!__is_ObjectProcessorSnapshot_FileBytes)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectProcessorSnapshot), 2, "FileBytes");
			}
			// Chunks is always assigned, even when no tag 3 was seen, so a snapshot serialized
			// with null Chunks comes back with an empty array; this happens before the CreateTime
			// and UpdateTime checks, so it is set even if they throw.
			ObjectProcessorSnapshot.Chunk[] __array_ObjectProcessorSnapshot_Chunks = new ObjectProcessorSnapshot.Chunk[__list_coll_ObjectProcessorSnapshot_Chunks.Count];
			__list_coll_ObjectProcessorSnapshot_Chunks.CopyTo(__array_ObjectProcessorSnapshot_Chunks, 0);
			message.Chunks = __array_ObjectProcessorSnapshot_Chunks;
			if (!__is_ObjectProcessorSnapshot_CreateTime)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectProcessorSnapshot), 4, "CreateTime");
			}
			if (!__is_ObjectProcessorSnapshot_UpdateTime)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ObjectProcessorSnapshot), 5, "UpdateTime");
			}
		}


		public static ObjectProcessorSnapshot Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null, empty or zero-length input is reported as missing ObjectId, the first required
			// field, rather than as an argument error.
			if (null == buffer || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ObjectProcessorSnapshot), 1, "ObjectId");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			// Example: with a 10-byte buffer, start 4 and length 7 would need 4 + 7 = 11 bytes,
			// which is more than 10, so the length check throws.
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new ObjectProcessorSnapshot();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		object IProtoSerializer.Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }


	}
}
