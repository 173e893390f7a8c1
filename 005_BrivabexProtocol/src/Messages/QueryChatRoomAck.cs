/*
 * Encodes and decodes QueryChatRoomAck, which has a required result code R under tag 1. It also
 * has an optional chat room UID (tag 2) and an optional numeric id (tag 3). R is written on every
 * call because the enum cannot be null, and reading throws if tag 1 never appears. The other two
 * fields stay unset when absent. Wrapper members forward to Serialize_Static and
 * Deserialize_Static, which fills a new object through DeserializeFields_Static.
 */
using System;
using System.Collections.Concurrent;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	public class QueryChatRoomAck_Serializer : ProtoSharp.IProtoSerializer<QueryChatRoomAck>, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly QueryChatRoomAck_Serializer Instance = new QueryChatRoomAck_Serializer();
		
		public System.Guid MetaId
		{
			get { return MetaId_Static; }
		}
		public static readonly System.Guid MetaId_Static = new System.Guid("E8D4E508-C390-3247-B38A-9171C0A079ED");
		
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
		
		public static byte[] Serialize_Static(QueryChatRoomAck message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoSharp.ProtoWriter();
			
			// The enum is cast to int and ZigZag-encoded. DeserializeFields_Static must decode
			// with ZigZag too, or the codes would not match.
			writer.WriteInt32(1, (int)message.R, ProtoSharp.ProtoFieldEncoding.ZigZag);
			
			// Unlike CreateChatRoomAck, the UID is optional here, so a null value is skipped
			// instead of throwing.
			if(message.ChatRoomUid != null)
			{
				writer.WriteBytes(2, Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.ChatRoomUid));
			}
			
			// The id is written only when it has a value, using FixedSize encoding as tag 3
			// expects on reading.
			if(message.ChatRoomId.HasValue)
			{
				writer.WriteUInt64(3, message.ChatRoomId.Value, ProtoSharp.ProtoFieldEncoding.FixedSize);
			}
			return writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((QueryChatRoomAck)message);
		}
		public byte[] Serialize(QueryChatRoomAck message)
		{
			return Serialize_Static(message);
		}
		byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((QueryChatRoomAck)message);
		}
		
		public static void DeserializeFields_Static(QueryChatRoomAck message, ProtoSharp.ProtoReader reader)
		{
			bool hasRequiredFields_R = false;
			
			foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
					
					case 1:
					{
						// The cast does not validate, so an integer outside Result's named members
						// is stored unchanged.
						message.R = (Brivabex.Protocol.Messages.QueryChatRoomAck.Result)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.ZigZag);
						hasRequiredFields_R = true;
					}
					break;
					
					// The embedded UID bytes are handed to ChatRoomUid_Serializer by buffer,
					// offset and length.
					case 2:
					{
						ProtoSharp.ProtoBufferRef tempRef_ChatRoomUid = fieldReader.ToBytesRef();
						message.ChatRoomUid = Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(tempRef_ChatRoomUid.Buffer, tempRef_ChatRoomUid.Start, tempRef_ChatRoomUid.Length);
					}
					break;
					
					case 3:
					{
						message.ChatRoomId = fieldReader.ToUInt64(ProtoSharp.ProtoFieldEncoding.FixedSize);
					}
					break;
				}
			}
			// Only R is enforced; input holding just tag 1 yields a message with a null UID and no
			// id.
			if(!hasRequiredFields_R)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(QueryChatRoomAck), 1, "R");
			}
		}
		public static QueryChatRoomAck Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null, empty or zero-length input cannot contain R, so it fails as a missing tag 1
			// before the range checks.
			if(!(buffer != null && buffer.Length > 0) || length == 0)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(QueryChatRoomAck), 1, "R");
			}
			// start must index an existing byte, and start + length may not pass the end.
			if((start < 0) || !(start < buffer.Length))
			{
				throw new ArgumentOutOfRangeException("start");
			}
			if((length < 0) || ((start + length) > buffer.Length))
			{
				throw new ArgumentOutOfRangeException("length");
			}
			var newObj = new QueryChatRoomAck();
			ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(newObj, reader);
			return newObj;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public QueryChatRoomAck Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// A null buffer becomes (null, 0, 0) and so throws the missing-R exception.
		/// </summary>
		public QueryChatRoomAck Deserialize(byte[] buffer)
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
