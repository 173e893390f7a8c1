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
/// Serializer to serialize and deserialize objects of type CharacterSkinSavedEvent.
/// </summary>
public class CharacterSkinSavedEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent>
{
    /// <summary>
    /// The singleton instance of the serializer.
    /// </summary>
	public static readonly CharacterSkinSavedEvent_Serializer Instance = new CharacterSkinSavedEvent_Serializer();
    /// <summary>
    /// Static MetaId object that can be used without an instance of this serializer.
    /// </summary>
	public static readonly Guid MetaId_Static = new Guid("eb066cca-f633-3bfa-be24-eed441eaa95c");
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
    /// Serializes a message of type CharacterSkinSavedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>CharacterTemplateId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>SkinTemplateId</c> member.</exception>
    /// <exception cref="ProtoNullValueException">If <c>CustomParameters</c> contains a <c>null</c> value. <c>Null</c> values cannot be serialized.</exception>
	[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent message)
	{
		// A null message is rejected before the writer is created.
		if (message == null)
		{
			throw (new ArgumentNullException("message"));
		}
		ProtoWriter writer1 = new ProtoWriter();
		// The base Event part is embedded under tag 127 and located by tag on decode, not by its
		// position.
		writer1.WriteBytes(127, Event_Serializer.Serialize_Static(message));
		// R is always written, which matches the decoder's requirement for tag 1. The Fixed32
		// encoding is shared with the reader and must stay the same on both sides.
		writer1.WriteInt32(1, (int) message.R, ProtoFieldEncoding.Fixed32);
		// Only null is rejected, so an empty string is written and passes the decoder's check.
		// This throw comes after tags 127 and 1 are already in the writer, which is then dropped,
		// so no partial bytes are returned.
		if (message.CharacterTemplateId == null)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(CharacterSkinSavedEvent), 2, "CharacterTemplateId"));
		}
		writer1.WriteString(2, message.CharacterTemplateId, ProtoFieldEncoding.LengthDelimited);
		// SkinTemplateId follows the same rule as CharacterTemplateId: null throws, and an empty
		// string is written.
		if (message.SkinTemplateId == null)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(CharacterSkinSavedEvent), 3, "SkinTemplateId"));
		}
		writer1.WriteString(3, message.SkinTemplateId, ProtoFieldEncoding.LengthDelimited);
		// A null CustomParameters writes nothing, and so does an empty one. Both decode as an
		// empty array, so null does not survive a round trip.
		if (message.CustomParameters != null)
		{
			// Each element becomes its own tag 4 entry in list order, and the decoder appends them
			// in the order read, so the order is kept.
			foreach (var field4 in message.CustomParameters)
			{
				// A null element aborts the whole call even if earlier elements were already
				// written, and no bytes are returned.
				if (field4 == null)
				{
					throw (new ProtoNullValueException());
				}
				writer1.WriteBytes(4, global::Brivabex.Protocol.Characters.CharacterProps_SkinCustomParameter_Serializer.Serialize_Static(field4));
			}
		}
		return writer1.ToBytesBuffer();
	}

    /// <summary>
    /// Serializes a message of type CharacterSkinSavedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>CharacterTemplateId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>SkinTemplateId</c> member.</exception>
    /// <exception cref="ProtoNullValueException">If <c>CustomParameters</c> contains a <c>null</c> value. <c>Null</c> values cannot be serialized.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] SerializeObject_Static(object message)
	{
		// A null argument passes this cast and is rejected by Serialize_Static. Any other type
		// throws InvalidCastException.
		return Serialize_Static((global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent) message);
	}

    /// <summary>
    /// Serializes a message of type CharacterSkinSavedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>CharacterTemplateId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>SkinTemplateId</c> member.</exception>
    /// <exception cref="ProtoNullValueException">If <c>CustomParameters</c> contains a <c>null</c> value. <c>Null</c> values cannot be serialized.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public byte[] Serialize(global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent message)
	{
		return Serialize_Static(message);
	}

    /// <inheritdoc/>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	byte[] IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent) message);
	}

    /// <summary>
    /// Deserializes data from a <see cref="ProtoReader"/> provider to the specified message object.
    /// </summary>
    /// <param name="message">The message to deserialize the data into.</param>
    /// <param name="reader">The <see cref="ProtoReader"/> input provider.</param>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>CharacterTemplateId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>SkinTemplateId</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent message, ProtoReader reader)
	{
		bool validate1 = false;
		bool validate2 = false;
		bool validate3 = false;
		// Elements are gathered here and assigned only after the required checks pass, so a failed
		// decode never sets CustomParameters.
		ICollection<global::Brivabex.Protocol.Characters.CharacterProps.SkinCustomParameter> customParametersCollection13 = new List<global::Brivabex.Protocol.Characters.CharacterProps.SkinCustomParameter>();
		foreach (var field1 in reader)
		{
			// Unlisted tags are skipped. A repeated scalar tag replaces the earlier value, but a
			// repeated tag 4 adds another element.
			switch(field1.Tag)
			{
			case 1:
				// Any int32 is accepted and cast into Result without checking it against the
				// defined members.
				message.R = (global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent.Result) field1.ToInt32(ProtoFieldEncoding.Fixed32);
				validate1 = true;
				break;
			case 2:
				message.CharacterTemplateId = field1.ToString(ProtoFieldEncoding.LengthDelimited);
				// The mere presence of the tag satisfies the requirement, so an empty string
				// counts as supplied.
				validate2 = true;
				break;
			case 3:
				message.SkinTemplateId = field1.ToString(ProtoFieldEncoding.LengthDelimited);
				validate3 = true;
				break;
			case 4:
				var tempRef15 = field1.ToBytesRef();
				// Each tag 4 payload is decoded by the SkinCustomParameter serializer under its
				// own rules before it is added.
				customParametersCollection13.Add(global::Brivabex.Protocol.Characters.CharacterProps_SkinCustomParameter_Serializer.Deserialize_Static(tempRef15.Buffer, tempRef15.Start, tempRef15.Length));
				break;
			case 127:
				var tempRef7 = field1.ToBytesRef();
				// The base Event fields are read into this same message. A zero-length payload is
				// skipped, and inherited members keep their values.
				if (tempRef7.Length > 0)
				{
					var innerReader8 = new ProtoReader(tempRef7.Buffer, tempRef7.Start, tempRef7.Length);
					Event_Serializer.DeserializeFields_Static(message, innerReader8);
				}
				break;
			}
		}
		// The checks run in the order R, CharacterTemplateId, SkinTemplateId, so the first missing
		// one in that order is the one reported.
		if (validate1 == false)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(CharacterSkinSavedEvent), 1, "R"));
		}
		if (validate2 == false)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(CharacterSkinSavedEvent), 2, "CharacterTemplateId"));
		}
		if (validate3 == false)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(CharacterSkinSavedEvent), 3, "SkinTemplateId"));
		}
		// This always replaces CustomParameters, with an empty array when no tag 4 was read, so a
		// successful decode never leaves it null.
		message.CustomParameters = customParametersCollection13.ToArray();
	}

    /// <summary>
    /// De-serializes an object of type CharacterSkinSavedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>CharacterTemplateId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>SkinTemplateId</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent Deserialize_Static(byte[] buffer, int start, int length)
	{
		// Null or empty input cannot hold tag 1, so it is reported as a missing R rather than as
		// an argument error.
		if (buffer == null || buffer.Length == 0 || length == 0)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(CharacterSkinSavedEvent), 1, "R"));
		}
		// Zero length was ruled out above, so start must index a byte that exists.
		if (start < 0 || start >= buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("start"));
		}
		// For example, with a 12-byte buffer and start 9, lengths 1 to 3 pass and 4 fails.
		if (length < 0 || start + length > buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("length"));
		}
		var message1 = new global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent();
		var reader1 = new ProtoReader(buffer, start, length);
		DeserializeFields_Static(message1, reader1);
		return message1;
	}

    /// <summary>
    /// De-serializes an object of type CharacterSkinSavedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>CharacterTemplateId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>SkinTemplateId</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <summary>
    /// De-serializes an object of type CharacterSkinSavedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize.</param>
    /// <param name="start">The offset to start deserializing from.</param>
    /// <param name="length">The length of the data to deserialize.</param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty, or <paramref name="length"/> is zero.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="start"/> is outside the bounds of the <paramref name="buffer"/> specified.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="length"/> is bigger than the remaining data inside <paramref name="buffer"/> given.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>CharacterTemplateId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>SkinTemplateId</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	public global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <summary>
    /// De-serializes an object of type CharacterSkinSavedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize. </param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>CharacterTemplateId</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>SkinTemplateId</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	public global::Brivabex.Protocol.Messages.CharacterSkinSavedEvent Deserialize(byte[] buffer)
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
