/*
 * Encodes and decodes CreateChatRoomAck. It carries a result code R (tag 1), a chat room UID (tag
 * 2) and an optional numeric chat room id (tag 3). R and the UID are required when writing and
 * when reading. The id is written only when it has a value. Public and interface members forward
 * to Serialize_Static and Deserialize_Static. Decoding fills a fresh object through
 * DeserializeFields_Static and then checks that both required tags were seen.
 */
using System;
using System.Collections.Concurrent;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	public class CreateChatRoomAck_Serializer : ProtoSharp.IProtoSerializer<CreateChatRoomAck>, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly CreateChatRoomAck_Serializer Instance = new CreateChatRoomAck_Serializer();
		
		public System.Guid MetaId
		{
			get { return MetaId_Static; }
		}
		public static readonly System.Guid MetaId_Static = new System.Guid("2D36737B-6FEF-3AE8-A99C-CBC07076E6CF");
		
		public byte[] MetaData
		{
			get { return MetaData_Static; }
		}
		public static readonly byte[] MetaData_Static = null;
		
		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
		{
			get { return ReferenceMetaProviders_Static; }
		}
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		
		public static byte[] Serialize_Static(CreateChatRoomAck message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoSharp.ProtoWriter();
			
			// R is a non-nullable enum, so it is written on every call. It is cast to int and
			// ZigZag-encoded, which keeps small negatives short (-1 becomes 1, 1 becomes 2).
			writer.WriteInt32(1, (int)message.R, ProtoSharp.ProtoFieldEncoding.ZigZag);
			
			// This check runs after R is already written, but the exception discards the writer,
			// so no partial output is returned.
			if(message.ChatRoomUid == null)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CreateChatRoomAck), 2, "ChatRoomUid");
			}
			writer.WriteBytes(2, Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.ChatRoomUid));
			
			// A null id writes nothing and decodes back as null. The value must be read with the
			// same FixedSize encoding, as tag 3 is below.
			if(message.ChatRoomId.HasValue)
			{
				writer.WriteUInt64(3, message.ChatRoomId.Value, ProtoSharp.ProtoFieldEncoding.FixedSize);
			}
			return writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((CreateChatRoomAck)message);
		}
		public byte[] Serialize(CreateChatRoomAck message)
		{
			return Serialize_Static(message);
		}
		byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((CreateChatRoomAck)message);
		}
		
		public static void DeserializeFields_Static(CreateChatRoomAck message, ProtoSharp.ProtoReader reader)
		{
			bool hasRequiredFields_R = false;
			bool hasRequiredFields_ChatRoomUid = false;
			
			foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
					
					case 1:
					{
						// The int is cast to the enum without validation, so a code outside
						// Result's named members is stored as is.
						message.R = (Brivabex.Protocol.Messages.CreateChatRoomAck.Result)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.ZigZag);
						hasRequiredFields_R = true;
					}
					break;
					
					case 2:
					{
						ProtoSharp.ProtoBufferRef tempRef_ChatRoomUid = fieldReader.ToBytesRef();
						message.ChatRoomUid = Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(tempRef_ChatRoomUid.Buffer, tempRef_ChatRoomUid.Start, tempRef_ChatRoomUid.Length);
						hasRequiredFields_ChatRoomUid = true;
					}
					break;
					
					case 3:
					{
						// Assigning the ulong gives the nullable id a value, so HasValue ends up
						// true only when tag 3 was present.
						message.ChatRoomId = fieldReader.ToUInt64(ProtoSharp.ProtoFieldEncoding.FixedSize);
					}
					break;
				}
			}
			// Missing fields are reported in tag order, so input lacking both R and the UID names
			// R.
			if(!hasRequiredFields_R)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CreateChatRoomAck), 1, "R");
			}
			if(!hasRequiredFields_ChatRoomUid)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CreateChatRoomAck), 2, "ChatRoomUid");
			}
		}
		public static CreateChatRoomAck Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null, empty or zero-length input cannot contain R, so it fails as a missing tag 1
			// before the start and length checks.
			if(!(buffer != null && buffer.Length > 0) || length == 0)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CreateChatRoomAck), 1, "R");
			}
			// start must index an existing byte, and start + length may not pass the buffer end.
			if((start < 0) || !(start < buffer.Length))
			{
				throw new ArgumentOutOfRangeException("start");
			}
			if((length < 0) || ((start + length) > buffer.Length))
			{
				throw new ArgumentOutOfRangeException("length");
			}
			var newObj = new CreateChatRoomAck();
			ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(newObj, reader);
			return newObj;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public CreateChatRoomAck Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// A null buffer becomes (null, 0, 0) and therefore throws the missing-R exception.
		/// </summary>
		public CreateChatRoomAck Deserialize(byte[] buffer)
		{
			if(buffer == null)
			{
				return Deserialize_Static(null, 0, 0);
			}
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
		{
			if(buffer == null)
			{
				return Deserialize_Static(null, 0, 0);
			}
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
