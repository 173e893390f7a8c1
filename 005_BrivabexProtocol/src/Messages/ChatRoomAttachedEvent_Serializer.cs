namespace Brivabex.Protocol.Messages
{
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Diagnostics;
using global::System.Diagnostics.CodeAnalysis;
using global::System.IO;
using global::System.Linq;
using global::ProtoSharp;
using global::ProtoSharp.Inspection;
using global::Brivabex.Protocol.Chat;
using global::Brivabex.Protocol.EventSourcing;

/// <summary>
/// Serializer to serialize and deserialize objects of type ChatRoomAttachedEvent.
/// </summary>
public class ChatRoomAttachedEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent>
{
    /// <summary>
    /// The singleton instance of the serializer.
    /// </summary>
	public static readonly ChatRoomAttachedEvent_Serializer Instance = new ChatRoomAttachedEvent_Serializer();
    /// <summary>
    /// Static MetaId object that can be used without an instance of this serializer.
    /// </summary>
	public static readonly Guid MetaId_Static = new Guid("614d8d12-3737-399c-a9a1-2ef09ec0b003");
    /// <summary>
    /// Gets the MetaId object of this serializer instance.
    /// </summary>
	public Guid MetaId
	{
		get { return MetaId_Static; }
	}
    /// <summary>
    /// Static MetaData object that can be used without an instance of this serializer.
    /// </summary>
	public static readonly byte[] MetaData_Static = null;
    /// <summary>
    /// Gets the MetaData object of this serializer instance.
    /// </summary>
	public byte[] MetaData
	{
		get { return MetaData_Static; }
	}
    /// <summary>
    /// Static ReferenceMetaProviders object that can be used without an instance of this serializer.
    /// </summary>
	public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    /// <summary>
    /// Gets the ReferenceMetaProviders object of this serializer instance.
    /// </summary>
	public IProtoMetaProvider[] ReferenceMetaProviders
	{
		get { return ReferenceMetaProviders_Static; }
	}

    /// <summary>
    /// Serializes a message of type ChatRoomAttachedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomUid</c> member.</exception>
	[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent message)
	{
		// A null message fails here, before any writer is created.
		if (message == null)
		{
			throw (new ArgumentNullException("message"));
		}
		ProtoWriter writer1 = new ProtoWriter();
		// The base Event part is embedded as one byte field under tag 127. The decoder finds it by
		// tag, so its place in the output is not relied on.
		writer1.WriteBytes(127, Event_Serializer.Serialize_Static(message));
		// R is always written, which keeps the decoder's check on tag 1 satisfied. Writer and
		// reader both use Fixed32 and must keep matching.
		writer1.WriteInt32(1, (int) message.R, ProtoFieldEncoding.Fixed32);
		// ChatRoomUid is required on both sides here, unlike in ChatMessageSentEvent. This throw
		// comes after tags 127 and 1 are written; the writer is then dropped and no bytes are
		// returned.
		if (message.ChatRoomUid == null)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(ChatRoomAttachedEvent), 2, "ChatRoomUid"));
		}
		writer1.WriteBytes(2, ChatRoomUid_Serializer.Serialize_Static(message.ChatRoomUid));
		// ChatRoomId is nullable and written only when set. Fixed64 gives every value the same
		// width, so 5 takes as much space as the largest ulong.
		if (message.ChatRoomId != null)
		{
			writer1.WriteUInt64(3, message.ChatRoomId.Value, ProtoFieldEncoding.Fixed64);
		}
		return writer1.ToBytesBuffer();
	}

    /// <summary>
    /// Serializes a message of type ChatRoomAttachedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomUid</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] SerializeObject_Static(object message)
	{
		// A null argument passes the cast and is rejected by Serialize_Static. Any other type
		// throws InvalidCastException.
		return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent) message);
	}

    /// <summary>
    /// Serializes a message of type ChatRoomAttachedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomUid</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public byte[] Serialize(global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent message)
	{
		return Serialize_Static(message);
	}

    /// <inheritdoc/>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	byte[] IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent) message);
	}

    /// <summary>
    /// Deserializes data from a <see cref="ProtoReader"/> provider to the specified message object.
    /// </summary>
    /// <param name="message">The message to deserialize the data into.</param>
    /// <param name="reader">The <see cref="ProtoReader"/> input provider.</param>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomUid</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent message, ProtoReader reader)
	{
		// There is one flag per required tag. They are checked after the loop, so tags may arrive
		// in any order.
		bool validate1 = false;
		bool validate2 = false;
		foreach (var field1 in reader)
		{
			// Tags without a case are ignored. A repeated tag overwrites the value read before it.
			switch(field1.Tag)
			{
			case 1:
				// Any int32 is cast into Result, including values that name no member.
				message.R = (global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent.Result) field1.ToInt32(ProtoFieldEncoding.Fixed32);
				validate1 = true;
				break;
			case 2:
				var tempRef10 = field1.ToBytesRef();
				// The flag is set only after the nested decode returns, so an exception from the
				// ChatRoomUid serializer ends this call.
				message.ChatRoomUid = global::Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(tempRef10.Buffer, tempRef10.Start, tempRef10.Length);
				validate2 = true;
				break;
			case 3:
				// This read must use the same Fixed64 encoding as the write. When the tag is
				// absent, ChatRoomId keeps its current value, which is null on a new message.
				message.ChatRoomId = field1.ToUInt64(ProtoFieldEncoding.Fixed64);
				break;
			case 127:
				var tempRef7 = field1.ToBytesRef();
				// The base Event fields are decoded into this same object. An empty payload is
				// skipped, leaving inherited members unchanged.
				if (tempRef7.Length > 0)
				{
					var innerReader8 = new ProtoReader(tempRef7.Buffer, tempRef7.Start, tempRef7.Length);
					Event_Serializer.DeserializeFields_Static(message, innerReader8);
				}
				break;
			}
		}
		// R is checked first, so a message missing both R and ChatRoomUid reports R.
		if (validate1 == false)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(ChatRoomAttachedEvent), 1, "R"));
		}
		if (validate2 == false)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(ChatRoomAttachedEvent), 2, "ChatRoomUid"));
		}
	}

    /// <summary>
    /// De-serializes an object of type ChatRoomAttachedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomUid</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent Deserialize_Static(byte[] buffer, int start, int length)
	{
		// Null or empty input cannot contain tag 1, so it is reported as a missing R.
		if (buffer == null || buffer.Length == 0 || length == 0)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(ChatRoomAttachedEvent), 1, "R"));
		}
		// With zero length already rejected, start must point at a real byte. A start equal to
		// buffer.Length fails.
		if (start < 0 || start >= buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("start"));
		}
		// For example, with a 16-byte buffer and start 10, lengths 1 to 6 pass and 7 fails.
		if (length < 0 || start + length > buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("length"));
		}
		var message1 = new global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent();
		var reader1 = new ProtoReader(buffer, start, length);
		DeserializeFields_Static(message1, reader1);
		return message1;
	}

    /// <summary>
    /// De-serializes an object of type ChatRoomAttachedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomUid</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <summary>
    /// De-serializes an object of type ChatRoomAttachedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomUid</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	public global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <summary>
    /// De-serializes an object of type ChatRoomAttachedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize. </param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomUid</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	public global::Brivabex.Protocol.Messages.ChatRoomAttachedEvent Deserialize(byte[] buffer)
	{
		// A null buffer is passed on to Deserialize_Static so that it fails with the same
		// missing-R exception as an empty buffer.
		if (buffer == null)
		{
			return Deserialize_Static(null, 0, 0);
		}
		return Deserialize_Static(buffer, 0, buffer.Length);
	}

    /// <inheritdoc/>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <inheritdoc/>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	object IProtoSerializer.Deserialize(byte[] buffer)
	{
		if (buffer == null)
		{
			return Deserialize_Static(null, 0, 0);
		}
		return Deserialize_Static(buffer, 0, buffer.Length);
	}

}
}
