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
using global::Brivabex.Protocol.EventSourcing;
using global::Brivabex.Protocol.Chat;

/// <summary>
/// Serializer to serialize and deserialize objects of type ChatMessageSentEvent.
/// </summary>
public class ChatMessageSentEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.ChatMessageSentEvent>
{
    /// <summary>
    /// The singleton instance of the serializer.
    /// </summary>
	public static readonly ChatMessageSentEvent_Serializer Instance = new ChatMessageSentEvent_Serializer();
    /// <summary>
    /// Static MetaId object that can be used without an instance of this serializer.
    /// </summary>
	public static readonly Guid MetaId_Static = new Guid("53285083-3873-34cf-9478-412a69565ff5");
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
    /// Serializes a message of type ChatMessageSentEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
	[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ChatMessageSentEvent message)
	{
		// A null message fails here, before any writer exists.
		if (message == null)
		{
			throw (new ArgumentNullException("message"));
		}
		ProtoWriter writer1 = new ProtoWriter();
		// The base Event part is embedded as one byte field under tag 127. The decoder finds it by
		// tag, so its position on the wire does not matter.
		writer1.WriteBytes(127, Event_Serializer.Serialize_Static(message));
		// R is always written, which keeps the decoder's required check on tag 1 satisfied. Writer
		// and reader both use Fixed32, and the two must stay the same.
		writer1.WriteInt32(1, (int) message.R, ProtoFieldEncoding.Fixed32);
		// ChatRoomId is a plain ulong, so it is written even when it is 0, and the required check
		// on tag 2 always passes for output from here. Fixed64 uses one width for every value, so
		// 1 takes as much space as 18,446,744,073,709,551,615.
		writer1.WriteUInt64(2, message.ChatRoomId, ProtoFieldEncoding.Fixed64);
		// ChatRoomUid is optional in this message and is left out when null.
		// ChatRoomAttachedEvent, by contrast, requires it.
		if (message.ChatRoomUid != null)
		{
			writer1.WriteBytes(3, ChatRoomUid_Serializer.Serialize_Static(message.ChatRoomUid));
		}
		// A null MessageContent is omitted, while an empty string is written and decodes back as
		// empty.
		if (message.MessageContent != null)
		{
			writer1.WriteString(4, message.MessageContent, ProtoFieldEncoding.LengthDelimited);
		}
		return writer1.ToBytesBuffer();
	}

    /// <summary>
    /// Serializes a message of type ChatMessageSentEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] SerializeObject_Static(object message)
	{
		// A null argument passes the cast and is rejected by Serialize_Static. Any other type
		// throws InvalidCastException here.
		return Serialize_Static((global::Brivabex.Protocol.Messages.ChatMessageSentEvent) message);
	}

    /// <summary>
    /// Serializes a message of type ChatMessageSentEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public byte[] Serialize(global::Brivabex.Protocol.Messages.ChatMessageSentEvent message)
	{
		return Serialize_Static(message);
	}

    /// <inheritdoc/>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	byte[] IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((global::Brivabex.Protocol.Messages.ChatMessageSentEvent) message);
	}

    /// <summary>
    /// Deserializes data from a <see cref="ProtoReader"/> provider to the specified message object.
    /// </summary>
    /// <param name="message">The message to deserialize the data into.</param>
    /// <param name="reader">The <see cref="ProtoReader"/> input provider.</param>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ChatMessageSentEvent message, ProtoReader reader)
	{
		// There is one flag per required tag. Both flags are checked only after the loop, so field
		// order on the wire is free.
		bool validate1 = false;
		bool validate2 = false;
		foreach (var field1 in reader)
		{
			// Unknown tags are skipped without error. A repeated scalar tag overwrites the earlier
			// value.
			switch(field1.Tag)
			{
			case 1:
				// Any int32 is cast into Result, including values outside the defined members.
				message.R = (global::Brivabex.Protocol.Messages.ChatMessageSentEvent.Result) field1.ToInt32(ProtoFieldEncoding.Fixed32);
				validate1 = true;
				break;
			case 2:
				// The Fixed64 read must match the Fixed64 write, or the value will not decode.
				message.ChatRoomId = field1.ToUInt64(ProtoFieldEncoding.Fixed64);
				validate2 = true;
				break;
			case 3:
				var tempRef12 = field1.ToBytesRef();
				// The nested ChatRoomUid payload is passed by buffer, offset and length to its own
				// serializer, whose rules apply to it.
				message.ChatRoomUid = global::Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(tempRef12.Buffer, tempRef12.Start, tempRef12.Length);
				break;
			case 4:
				message.MessageContent = field1.ToString(ProtoFieldEncoding.LengthDelimited);
				break;
			case 127:
				var tempRef7 = field1.ToBytesRef();
				// The base Event fields are decoded into this same message. An empty payload is
				// skipped, and inherited members keep their values.
				if (tempRef7.Length > 0)
				{
					var innerReader8 = new ProtoReader(tempRef7.Buffer, tempRef7.Start, tempRef7.Length);
					Event_Serializer.DeserializeFields_Static(message, innerReader8);
				}
				break;
			}
		}
		// R is checked before ChatRoomId, so a message that lacks both reports R.
		if (validate1 == false)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(ChatMessageSentEvent), 1, "R"));
		}
		if (validate2 == false)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(ChatMessageSentEvent), 2, "ChatRoomId"));
		}
	}

    /// <summary>
    /// De-serializes an object of type ChatMessageSentEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static global::Brivabex.Protocol.Messages.ChatMessageSentEvent Deserialize_Static(byte[] buffer, int start, int length)
	{
		// Input that is null or has no bytes cannot carry tag 1, so it is reported as a missing R.
		if (buffer == null || buffer.Length == 0 || length == 0)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(ChatMessageSentEvent), 1, "R"));
		}
		// Zero length is already excluded above, so start must point at a real byte of the buffer.
		if (start < 0 || start >= buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("start"));
		}
		// For example, with an 8-byte buffer and start 2, lengths 1 to 6 pass and 7 fails.
		if (length < 0 || start + length > buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("length"));
		}
		var message1 = new global::Brivabex.Protocol.Messages.ChatMessageSentEvent();
		var reader1 = new ProtoReader(buffer, start, length);
		DeserializeFields_Static(message1, reader1);
		return message1;
	}

    /// <summary>
    /// De-serializes an object of type ChatMessageSentEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <summary>
    /// De-serializes an object of type ChatMessageSentEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	public global::Brivabex.Protocol.Messages.ChatMessageSentEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <summary>
    /// De-serializes an object of type ChatMessageSentEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize. </param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>ChatRoomId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	public global::Brivabex.Protocol.Messages.ChatMessageSentEvent Deserialize(byte[] buffer)
	{
		// A null buffer is sent through Deserialize_Static so that it fails with the same
		// exception as an empty buffer.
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
