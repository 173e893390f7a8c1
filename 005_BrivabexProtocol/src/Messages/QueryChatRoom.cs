/*
 * Encodes and decodes QueryChatRoom, whose two fields are both optional. Tag 1 is a chat room UID
 * and tag 2 is a numeric chat room id. Unlike the other serializers here, it has no required-field
 * checks. Each field is written only when set, and null or empty input decodes to a new
 * QueryChatRoom with nothing set instead of throwing. All overloads forward to Serialize_Static
 * and Deserialize_Static.
 */
using System;
using System.Collections.Concurrent;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	public class QueryChatRoom_Serializer : ProtoSharp.IProtoSerializer<QueryChatRoom>, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly QueryChatRoom_Serializer Instance = new QueryChatRoom_Serializer();
		
		public System.Guid MetaId
		{
			get { return MetaId_Static; }
		}
		public static readonly System.Guid MetaId_Static = new System.Guid("BC6BCC49-9A95-3A4F-8172-424B4F91BA6D");
		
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
		
		public static byte[] Serialize_Static(QueryChatRoom message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoSharp.ProtoWriter();
			
			// A null UID is simply left out, so a message with neither field set writes no fields
			// at all.
			if(message.ChatRoomUid != null)
			{
				writer.WriteBytes(1, Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.ChatRoomUid));
			}
			
			// The id is written with FixedSize encoding, and DeserializeFields_Static reads tag 2
			// back with the same encoding.
			if(message.ChatRoomId.HasValue)
			{
				writer.WriteUInt64(2, message.ChatRoomId.Value, ProtoSharp.ProtoFieldEncoding.FixedSize);
			}
			return writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((QueryChatRoom)message);
		}
		public byte[] Serialize(QueryChatRoom message)
		{
			return Serialize_Static(message);
		}
		byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((QueryChatRoom)message);
		}
		
		public static void DeserializeFields_Static(QueryChatRoom message, ProtoSharp.ProtoReader reader)
		{
			
			// With no required-field flag, any input whose fields parse is accepted. Unknown tags
			// are skipped, and a repeated tag keeps its last value.
			foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
					
					case 1:
					{
						ProtoSharp.ProtoBufferRef tempRef_ChatRoomUid = fieldReader.ToBytesRef();
						message.ChatRoomUid = Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(tempRef_ChatRoomUid.Buffer, tempRef_ChatRoomUid.Start, tempRef_ChatRoomUid.Length);
					}
					break;
					
					case 2:
					{
						// Assigning the ulong makes ChatRoomId.HasValue true only when tag 2 was
						// present.
						message.ChatRoomId = fieldReader.ToUInt64(ProtoSharp.ProtoFieldEncoding.FixedSize);
					}
					break;
				}
			}
			
		}
		public static QueryChatRoom Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input returns an empty message directly, matching what Serialize_Static emits
			// when neither field is set. The range checks below run only for non-empty input.
			if(!(buffer != null && buffer.Length > 0) || length == 0)
			{
				return new QueryChatRoom();
			}
			if((start < 0) || !(start < buffer.Length))
			{
				throw new ArgumentOutOfRangeException("start");
			}
			// start + length may not pass the buffer end; negative lengths are rejected too.
			if((length < 0) || ((start + length) > buffer.Length))
			{
				throw new ArgumentOutOfRangeException("length");
			}
			var newObj = new QueryChatRoom();
			ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(newObj, reader);
			return newObj;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public QueryChatRoom Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// A null buffer becomes (null, 0, 0), which yields an empty QueryChatRoom rather than an
		/// exception.
		/// </summary>
		public QueryChatRoom Deserialize(byte[] buffer)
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
