/*
 * Converts a NotifyNewChatMessage to protobuf-style bytes and back. Serialize_Static writes tags 1
 * to 6 in order and hands the uid to ChatRoomUid_Serializer, and the other Serialize overloads
 * forward to it. Deserialize_Static checks the buffer range, creates a fresh message and passes a
 * ProtoReader to DeserializeFields_Static, which fills properties by tag and then requires tags 1
 * to 5. The interface and object Deserialize overloads all route to Deserialize_Static.
 */
using System;
using System.Collections.Concurrent;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// Each call creates its own writer or reader, so the shared Instance keeps no per-call state.
	/// </summary>
	public class NotifyNewChatMessage_Serializer : ProtoSharp.IProtoSerializer<NotifyNewChatMessage>, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly NotifyNewChatMessage_Serializer Instance = new NotifyNewChatMessage_Serializer();
		
		public System.Guid MetaId
		{
			get { return MetaId_Static; }
		}
		/// <summary>
		/// The instance MetaId property and this static field return the same fixed value.
		/// </summary>
		public static readonly System.Guid MetaId_Static = new System.Guid("B8D8B07E-4D27-3394-93CE-1849C54D0F39");
		
		public byte[] MetaData
		{
			get { return MetaData_Static; }
		}
		/// <summary>
		/// Null, so MetaData returns null for this contract.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
		
		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
		{
			get { return ReferenceMetaProviders_Static; }
		}
		/// <summary>
		/// Null as well, so ReferenceMetaProviders lists no other providers.
		/// </summary>
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		
		public static byte[] Serialize_Static(NotifyNewChatMessage message)
		{
			// A null message is rejected before any writer is created.
			if ((object)message == null)
			{
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoSharp.ProtoWriter();
			
			// Tag 1 is written before the uid check, so a null uid aborts with tag 1 already in
			// the discarded writer.
			writer.WriteUInt64(1, message.ChatRoomId, ProtoSharp.ProtoFieldEncoding.FixedSize);
			
			if(message.ChatRoomUid == null)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NotifyNewChatMessage), 2, "ChatRoomUid");
			}
			// The uid is encoded into its own byte array and written under tag 2, so the reader at
			// case 2 must pass that byte range back to ChatRoomUid_Serializer.
			writer.WriteBytes(2, Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.ChatRoomUid));
			
			// False is written explicitly, because a reader needs tag 3 present to pass its
			// required check.
			writer.WriteBool(3, message.RequireReminding);
			
			// This must keep the same FixedSize encoding as the read in case 4, or the sequence
			// will not decode.
			writer.WriteUInt64(4, message.MessageSequence, ProtoSharp.ProtoFieldEncoding.FixedSize);
			
			// ZigZag sends content type -1 as 1, 0 as 0 and 2 as 4.
			writer.WriteInt32(5, (int)message.MessageContentType, ProtoSharp.ProtoFieldEncoding.ZigZag);
			
			if(message.MessageText != null)
			{
				writer.WriteString(6, message.MessageText, ProtoSharp.ProtoFieldEncoding.LengthPrefixed);
			}
			return writer.ToBytesBuffer();
		}
		/// <summary>
		/// The cast throws InvalidCastException for an object of another type. A null argument
		/// passes the cast and then hits the ArgumentNullException in Serialize_Static.
		/// </summary>
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((NotifyNewChatMessage)message);
		}
		public byte[] Serialize(NotifyNewChatMessage message)
		{
			return Serialize_Static(message);
		}
		byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((NotifyNewChatMessage)message);
		}
		
		/// <summary>
		/// Fills an existing message in place. Properties whose tags never arrive keep whatever
		/// values they already had, which are defaults when this is called from Deserialize_Static.
		/// </summary>
		public static void DeserializeFields_Static(NotifyNewChatMessage message, ProtoSharp.ProtoReader reader)
		{
			bool hasRequiredFields_ChatRoomId = false;
			bool hasRequiredFields_ChatRoomUid = false;
			bool hasRequiredFields_RequireReminding = false;
			bool hasRequiredFields_MessageSequence = false;
			bool hasRequiredFields_MessageContentType = false;
			
			// Fields may arrive in any order. Unknown tags are skipped, and a repeated tag keeps
			// its last value.
			foreach(ProtoSharp.ProtoFieldReader fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
					
					case 1:
					{
						message.ChatRoomId = fieldReader.ToUInt64(ProtoSharp.ProtoFieldEncoding.FixedSize);
						hasRequiredFields_ChatRoomId = true;
					}
					break;
					
					case 2:
					{
						// ToBytesRef returns the field's slice of the shared buffer as buffer,
						// start and length, and the nested deserializer reads only that range.
						ProtoSharp.ProtoBufferRef tempRef_ChatRoomUid = fieldReader.ToBytesRef();
						message.ChatRoomUid = Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(tempRef_ChatRoomUid.Buffer, tempRef_ChatRoomUid.Start, tempRef_ChatRoomUid.Length);
						hasRequiredFields_ChatRoomUid = true;
					}
					break;
					
					case 3:
					{
						message.RequireReminding = fieldReader.ToBool();
						hasRequiredFields_RequireReminding = true;
					}
					break;
					
					case 4:
					{
						message.MessageSequence = fieldReader.ToUInt64(ProtoSharp.ProtoFieldEncoding.FixedSize);
						hasRequiredFields_MessageSequence = true;
					}
					break;
					
					case 5:
					{
						// Any integer is cast into ChatContentType without checking for a defined
						// member.
						message.MessageContentType = (Brivabex.Protocol.Messages.ChatContentType)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.ZigZag);
						hasRequiredFields_MessageContentType = true;
					}
					break;
					
					case 6:
					{
						// Tag 6 sets no flag, so a message without it is accepted and MessageText
						// stays null.
						message.MessageText = fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.LengthPrefixed);
					}
					break;
				}
			}
			// The flags are checked in tag order after the loop, so the exception names the lowest
			// missing tag.
			if(!hasRequiredFields_ChatRoomId)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NotifyNewChatMessage), 1, "ChatRoomId");
			}
			if(!hasRequiredFields_ChatRoomUid)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NotifyNewChatMessage), 2, "ChatRoomUid");
			}
			if(!hasRequiredFields_RequireReminding)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NotifyNewChatMessage), 3, "RequireReminding");
			}
			if(!hasRequiredFields_MessageSequence)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NotifyNewChatMessage), 4, "MessageSequence");
			}
			if(!hasRequiredFields_MessageContentType)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NotifyNewChatMessage), 5, "MessageContentType");
			}
		}
		/// <summary>
		/// Example: a 10-byte buffer with start 4 and length 6 passes, since 4 + 6 = 10, while
		/// length 7 fails, since 11 &gt; 10.
		/// </summary>
		public static NotifyNewChatMessage Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input is reported as missing ChatRoomId, the first required field.
			if(!(buffer != null && buffer.Length > 0) || length == 0)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(NotifyNewChatMessage), 1, "ChatRoomId");
			}
			// This runs after the empty check, so a zero length reports the missing ChatRoomId
			// even when start is out of range. A start equal to buffer.Length is refused.
			if((start < 0) || !(start < buffer.Length))
			{
				throw new ArgumentOutOfRangeException("start");
			}
			if((length < 0) || ((start + length) > buffer.Length))
			{
				throw new ArgumentOutOfRangeException("length");
			}
			// Each call builds a new object, so no decoded state is shared between calls.
			var newObj = new NotifyNewChatMessage();
			ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(newObj, reader);
			return newObj;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public NotifyNewChatMessage Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public NotifyNewChatMessage Deserialize(byte[] buffer)
		{
			// Null goes to the empty-input path and throws for missing ChatRoomId.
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
		/// <summary>
		/// Mirrors the typed Deserialize(byte[]), so null input reports the same missing
		/// ChatRoomId.
		/// </summary>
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
