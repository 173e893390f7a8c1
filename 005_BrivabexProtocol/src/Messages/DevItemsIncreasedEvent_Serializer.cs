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

/// <summary>
/// Serializer to serialize and deserialize objects of type DevItemsIncreasedEvent.
/// </summary>
public class DevItemsIncreasedEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent>
{
    /// <summary>
    /// The singleton instance of the serializer.
    /// </summary>
	public static readonly DevItemsIncreasedEvent_Serializer Instance = new DevItemsIncreasedEvent_Serializer();
    /// <summary>
    /// Static MetaId object that can be used without an instance of this serializer.
    /// </summary>
	public static readonly Guid MetaId_Static = new Guid("243910a6-9570-3872-9909-3a9583c8cf8d");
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
    /// Serializes a message of type DevItemsIncreasedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
	[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent message)
	{
		// A null message is rejected before any writer is created.
		if (message == null)
		{
			throw (new ArgumentNullException("message"));
		}
		ProtoWriter writer1 = new ProtoWriter();
		// The base Event part goes first as one embedded byte field under tag 127. The decoder
		// locates it by tag, not by position.
		writer1.WriteBytes(127, Event_Serializer.Serialize_Static(message));
		// R is always written, so anything produced here satisfies the decoder's required check on
		// tag 1. The Fixed32 encoding must match the one used when reading.
		writer1.WriteInt32(1, (int) message.R, ProtoFieldEncoding.Fixed32);
		// Each increase is serialized by its own serializer and embedded as a byte field. A null
		// increase is left out entirely rather than written empty.
		if (message.ItemIncrease != null)
		{
			writer1.WriteBytes(2, global::Brivabex.Protocol.Messages.ItemIncreasedEvent_Serializer.Serialize_Static(message.ItemIncrease));
		}
		if (message.TreasureIncrease != null)
		{
			writer1.WriteBytes(3, global::Brivabex.Protocol.Messages.TreasureIncreasedEvent_Serializer.Serialize_Static(message.TreasureIncrease));
		}
		return writer1.ToBytesBuffer();
	}

    /// <summary>
    /// Serializes a message of type DevItemsIncreasedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] SerializeObject_Static(object message)
	{
		// A null argument survives the cast and is rejected by Serialize_Static. An object of
		// another type throws InvalidCastException.
		return Serialize_Static((global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent) message);
	}

    /// <summary>
    /// Serializes a message of type DevItemsIncreasedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public byte[] Serialize(global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent message)
	{
		return Serialize_Static(message);
	}

    /// <inheritdoc/>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	byte[] IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent) message);
	}

    /// <summary>
    /// Deserializes data from a <see cref="ProtoReader"/> provider to the specified message object.
    /// </summary>
    /// <param name="message">The message to deserialize the data into.</param>
    /// <param name="reader">The <see cref="ProtoReader"/> input provider.</param>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent message, ProtoReader reader)
	{
		// The required check runs after the loop, so tag 1 may appear anywhere in the input.
		bool validate1 = false;
		foreach (var field1 in reader)
		{
			// Unlisted tags are ignored. If a tag repeats, the later value replaces the earlier
			// one.
			switch(field1.Tag)
			{
			case 1:
				// The int32 read here is cast to Result without checking it against the members
				// the enum defines.
				message.R = (global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent.Result) field1.ToInt32(ProtoFieldEncoding.Fixed32);
				validate1 = true;
				break;
			case 2:
				var tempRef10 = field1.ToBytesRef();
				// Neither increase is required, so a message with both, one or none of them
				// decodes. Each nested payload is decoded by its own serializer under that
				// serializer's rules.
				message.ItemIncrease = global::Brivabex.Protocol.Messages.ItemIncreasedEvent_Serializer.Deserialize_Static(tempRef10.Buffer, tempRef10.Start, tempRef10.Length);
				break;
			case 3:
				var tempRef12 = field1.ToBytesRef();
				message.TreasureIncrease = global::Brivabex.Protocol.Messages.TreasureIncreasedEvent_Serializer.Deserialize_Static(tempRef12.Buffer, tempRef12.Start, tempRef12.Length);
				break;
			case 127:
				var tempRef7 = field1.ToBytesRef();
				// The inherited Event fields are filled into this same object. A zero-length
				// payload is skipped, so those fields keep their current values.
				if (tempRef7.Length > 0)
				{
					var innerReader8 = new ProtoReader(tempRef7.Buffer, tempRef7.Start, tempRef7.Length);
					Event_Serializer.DeserializeFields_Static(message, innerReader8);
				}
				break;
			}
		}
		// R is the only member enforced. ItemIncrease and TreasureIncrease stay as they were when
		// absent, which is null on a new message.
		if (validate1 == false)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(DevItemsIncreasedEvent), 1, "R"));
		}
	}

    /// <summary>
    /// De-serializes an object of type DevItemsIncreasedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent Deserialize_Static(byte[] buffer, int start, int length)
	{
		// Null or empty input cannot contain tag 1, so it is reported as a missing R.
		if (buffer == null || buffer.Length == 0 || length == 0)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(DevItemsIncreasedEvent), 1, "R"));
		}
		// Length zero was already rejected, so start has to index an existing byte.
		if (start < 0 || start >= buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("start"));
		}
		// For example, a 20-byte buffer with start 15 accepts lengths 1 to 5 and rejects 6.
		if (length < 0 || start + length > buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("length"));
		}
		var message1 = new global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent();
		var reader1 = new ProtoReader(buffer, start, length);
		DeserializeFields_Static(message1, reader1);
		return message1;
	}

    /// <summary>
    /// De-serializes an object of type DevItemsIncreasedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <summary>
    /// De-serializes an object of type DevItemsIncreasedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	public global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <summary>
    /// De-serializes an object of type DevItemsIncreasedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize. </param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	public global::Brivabex.Protocol.Messages.DevItemsIncreasedEvent Deserialize(byte[] buffer)
	{
		// A null buffer goes through Deserialize_Static so that it raises the same missing-R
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
