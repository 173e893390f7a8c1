/*
 * Converts a CreateChatRoom message to and from its wire form. Its one required field, tag 1,
 * holds the chat room UID as an embedded message encoded by ChatRoomUid_Serializer. Only
 * Serialize_Static and Deserialize_Static hold encoding logic. The instance, object-typed and
 * explicit interface members just cast or forward to them. Decoding checks the buffer range, then
 * DeserializeFields_Static fills a fresh object and enforces tag 1.
 */
using System;
using System.Collections.Concurrent;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	public class CreateChatRoom_Serializer : ProtoSharp.IProtoSerializer<CreateChatRoom>, ProtoSharp.Inspection.IProtoMetaProvider
	{
		/// <summary>
		/// Shared instance; every member reads only static state, so one object serves all callers.
		/// </summary>
		public static readonly CreateChatRoom_Serializer Instance = new CreateChatRoom_Serializer();
		
		public System.Guid MetaId
		{
			get { return MetaId_Static; }
		}
		/// <summary>
		/// Fixed identifier returned by MetaId for inspection; MetaData and ReferenceMetaProviders
		/// below are both null.
		/// </summary>
		public static readonly System.Guid MetaId_Static = new System.Guid("1E07B5AB-3AC9-3A8E-A3B2-A1D15641620F");
		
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
		
		public static byte[] Serialize_Static(CreateChatRoom message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoSharp.ProtoWriter();
			
			// A null UID aborts with tag 1 reported rather than producing output the reader would
			// reject.
			if(message.ChatRoomUid == null)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CreateChatRoom), 1, "ChatRoomUid");
			}
			// The nested UID is serialized to its own byte array first, then written as a bytes
			// field under tag 1.
			writer.WriteBytes(1, Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.ChatRoomUid));
			return writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((CreateChatRoom)message);
		}
		public byte[] Serialize(CreateChatRoom message)
		{
			return Serialize_Static(message);
		}
		/// <summary>
		/// The cast throws InvalidCastException for a value of another type, while null reaches the
		/// ArgumentNullException check.
		/// </summary>
		byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((CreateChatRoom)message);
		}
		
		public static void DeserializeFields_Static(CreateChatRoom message, ProtoSharp.ProtoReader reader)
		{
			bool hasRequiredFields_ChatRoomUid = false;
			
			// Tags other than 1 fall through the switch and are skipped; if tag 1 repeats, the
			// later value overwrites the earlier one.
			foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
					
					case 1:
					{
						ProtoSharp.ProtoBufferRef tempRef_ChatRoomUid = fieldReader.ToBytesRef();
						message.ChatRoomUid = Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(tempRef_ChatRoomUid.Buffer, tempRef_ChatRoomUid.Start, tempRef_ChatRoomUid.Length);
						hasRequiredFields_ChatRoomUid = true;
					}
					break;
				}
			}
			// Checked only after every field is read, so well-formed input lacking tag 1 still
			// fails.
			if(!hasRequiredFields_ChatRoomUid)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CreateChatRoom), 1, "ChatRoomUid");
			}
		}
		public static CreateChatRoom Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null, empty or zero-length input cannot hold the required UID, so it is reported as
			// a missing field before the range checks. For example, start 99 with length 0 on a
			// 10-byte buffer gives this exception, not ArgumentOutOfRangeException.
			if(!(buffer != null && buffer.Length > 0) || length == 0)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CreateChatRoom), 1, "ChatRoomUid");
			}
			if((start < 0) || !(start < buffer.Length))
			{
				throw new ArgumentOutOfRangeException("start");
			}
			if((length < 0) || ((start + length) > buffer.Length))
			{
				throw new ArgumentOutOfRangeException("length");
			}
			var newObj = new CreateChatRoom();
			ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(newObj, reader);
			return newObj;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public CreateChatRoom Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// A null buffer is forwarded as (null, 0, 0), which ends in the missing-field exception.
		/// </summary>
		public CreateChatRoom Deserialize(byte[] buffer)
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
