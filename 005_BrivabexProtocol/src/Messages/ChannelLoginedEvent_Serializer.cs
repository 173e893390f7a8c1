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
/// Serializer to serialize and deserialize objects of type ChannelLoginedEvent.
/// </summary>
public class ChannelLoginedEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.ChannelLoginedEvent>
{
    /// <summary>
    /// The singleton instance of the serializer.
    /// </summary>
	public static readonly ChannelLoginedEvent_Serializer Instance = new ChannelLoginedEvent_Serializer();
    /// <summary>
    /// Static MetaId object that can be used without an instance of this serializer.
    /// </summary>
	public static readonly Guid MetaId_Static = new Guid("ffc411a6-7368-3246-b812-d264ea50a1f9");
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
		// This is always null for this serializer, as is ReferenceMetaProviders below, so callers
		// reading either property must accept null.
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
    /// Serializes a message of type ChannelLoginedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
	[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ChannelLoginedEvent message)
	{
		// A null message is rejected here, before any writer is created or any bytes are produced.
		if (message == null)
		{
			throw (new ArgumentNullException("message"));
		}
		ProtoWriter writer1 = new ProtoWriter();
		// The base Event part is serialized into its own buffer and embedded whole under tag 127.
		// The decoder finds it by tag, so where it sits on the wire is not relied on.
		writer1.WriteBytes(127, Event_Serializer.Serialize_Static(message));
		// R is written unconditionally, and that is what lets the decoder treat tag 1 as required.
		// Both sides use Fixed32, so changing the encoding on only one side breaks decoding.
		writer1.WriteInt32(1, (int) message.R, ProtoFieldEncoding.Fixed32);
		// Optional members are written only when set. A null string is left out, but an empty
		// string is written and decodes back as empty.
		if (message.SessionToken != null)
		{
			writer1.WriteString(2, message.SessionToken, ProtoFieldEncoding.LengthDelimited);
		}
		if (message.DeviceInfo != null)
		{
			writer1.WriteBytes(3, global::Brivabex.Protocol.Messages.DeviceInfo_Serializer.Serialize_Static(message.DeviceInfo));
		}
		if (message.ClientGuid != null)
		{
			writer1.WriteString(4, message.ClientGuid, ProtoFieldEncoding.LengthDelimited);
		}
		// A nullable flag that holds false is written just like true, so "false" and "not sent"
		// stay distinct after a round trip.
		if (message.IsRegister != null)
		{
			writer1.WriteBool(5, message.IsRegister.Value);
		}
		if (message.IsAlreadyLogin != null)
		{
			writer1.WriteBool(6, message.IsAlreadyLogin.Value);
		}
		if (message.FriendCount != null)
		{
			// Fixed32 gives every value the same width, so a count of 3 takes as much space as
			// 4,000,000,000.
			writer1.WriteUInt32(7, message.FriendCount.Value, ProtoFieldEncoding.Fixed32);
		}
		if (message.LoginCredentials != null)
		{
			writer1.WriteBytes(8, global::Brivabex.Protocol.Messages.LoginCredentials_Serializer.Serialize_Static(message.LoginCredentials));
		}
		if (message.DisplayName != null)
		{
			writer1.WriteString(9, message.DisplayName, ProtoFieldEncoding.LengthDelimited);
		}
		if (message.Gender != null)
		{
			// The enum goes out as its underlying int, so renumbering Gender members changes what
			// earlier data decodes to.
			writer1.WriteInt32(10, (int) message.Gender.Value, ProtoFieldEncoding.Fixed32);
		}
		if (message.ChannelIconUrl != null)
		{
			writer1.WriteString(11, message.ChannelIconUrl, ProtoFieldEncoding.LengthDelimited);
		}
		if (message.IsRelogin != null)
		{
			writer1.WriteBool(12, message.IsRelogin.Value);
		}
		return writer1.ToBytesBuffer();
	}

    /// <summary>
    /// Serializes a message of type ChannelLoginedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public static byte[] SerializeObject_Static(object message)
	{
		// A null argument passes this cast and is rejected by Serialize_Static. An object of any
		// other type throws InvalidCastException here.
		return Serialize_Static((global::Brivabex.Protocol.Messages.ChannelLoginedEvent) message);
	}

    /// <summary>
    /// Serializes a message of type ChannelLoginedEvent into a byte buffer.
    /// </summary>
    /// <param name="message">The message to serialize.</param>
    /// <returns>Returns the serialized message.</returns>
    /// <exception cref="ArgumentNullException">If the referenced by <paramref name="message"/> message object is <c>null</c>.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer")]
	public byte[] Serialize(global::Brivabex.Protocol.Messages.ChannelLoginedEvent message)
	{
		return Serialize_Static(message);
	}

    /// <inheritdoc/>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	byte[] IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((global::Brivabex.Protocol.Messages.ChannelLoginedEvent) message);
	}

    /// <summary>
    /// Deserializes data from a <see cref="ProtoReader"/> provider to the specified message object.
    /// </summary>
    /// <param name="message">The message to deserialize the data into.</param>
    /// <param name="reader">The <see cref="ProtoReader"/> input provider.</param>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For serializer instance")]
	public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ChannelLoginedEvent message, ProtoReader reader)
	{
		// This records whether tag 1 was seen. It is checked only after the whole input is read,
		// so fields may arrive in any order.
		bool validate1 = false;
		foreach (var field1 in reader)
		{
			// Tags with no case here are skipped without error. A scalar tag that appears twice
			// overwrites the earlier value, so the last one wins.
			switch(field1.Tag)
			{
			case 1:
				// Any int32 is accepted and cast into Result, including values that name no
				// member.
				message.R = (global::Brivabex.Protocol.Messages.ChannelLoginedEvent.Result) field1.ToInt32(ProtoFieldEncoding.Fixed32);
				validate1 = true;
				break;
			case 2:
				message.SessionToken = field1.ToString(ProtoFieldEncoding.LengthDelimited);
				break;
			case 3:
				var tempRef12 = field1.ToBytesRef();
				// The offset and length of the nested payload within the buffer are passed
				// straight to the DeviceInfo serializer, and that serializer's own rules apply to
				// it.
				message.DeviceInfo = global::Brivabex.Protocol.Messages.DeviceInfo_Serializer.Deserialize_Static(tempRef12.Buffer, tempRef12.Start, tempRef12.Length);
				break;
			case 4:
				message.ClientGuid = field1.ToString(ProtoFieldEncoding.LengthDelimited);
				break;
			case 5:
				message.IsRegister = field1.ToBool();
				break;
			case 6:
				message.IsAlreadyLogin = field1.ToBool();
				break;
			case 7:
				message.FriendCount = field1.ToUInt32(ProtoFieldEncoding.Fixed32);
				break;
			case 8:
				var tempRef19 = field1.ToBytesRef();
				message.LoginCredentials = global::Brivabex.Protocol.Messages.LoginCredentials_Serializer.Deserialize_Static(tempRef19.Buffer, tempRef19.Start, tempRef19.Length);
				break;
			case 9:
				message.DisplayName = field1.ToString(ProtoFieldEncoding.LengthDelimited);
				break;
			case 10:
				message.Gender = (global::Brivabex.Protocol.Messages.Gender) field1.ToInt32(ProtoFieldEncoding.Fixed32);
				break;
			case 11:
				message.ChannelIconUrl = field1.ToString(ProtoFieldEncoding.LengthDelimited);
				break;
			case 12:
				message.IsRelogin = field1.ToBool();
				break;
			case 127:
				var tempRef23 = field1.ToBytesRef();
				// The base Event fields are read into this same message object. An empty payload
				// is skipped, so inherited members keep the values they already had.
				if (tempRef23.Length > 0)
				{
					var innerReader24 = new ProtoReader(tempRef23.Buffer, tempRef23.Start, tempRef23.Length);
					Event_Serializer.DeserializeFields_Static(message, innerReader24);
				}
				break;
			}
		}
		// Only R is enforced. Any other member that is missing is left as it was on the message,
		// which is its default on a freshly created one.
		if (validate1 == false)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(ChannelLoginedEvent), 1, "R"));
		}
	}

    /// <summary>
    /// De-serializes an object of type ChannelLoginedEvent from a byte buffer.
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
	public static global::Brivabex.Protocol.Messages.ChannelLoginedEvent Deserialize_Static(byte[] buffer, int start, int length)
	{
		// A null or empty input cannot hold tag 1, so it is reported as a missing R rather than as
		// an argument error.
		if (buffer == null || buffer.Length == 0 || length == 0)
		{
			throw (new ProtoMissingRequiredFieldException(typeof(ChannelLoginedEvent), 1, "R"));
		}
		// Zero length was rejected above, so start must index a real byte. A start equal to
		// buffer.Length fails.
		if (start < 0 || start >= buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("start"));
		}
		// For example, with a 10-byte buffer and start 4, lengths 1 to 6 pass and 7 fails.
		if (length < 0 || start + length > buffer.Length)
		{
			throw (new ArgumentOutOfRangeException("length"));
		}
		var message1 = new global::Brivabex.Protocol.Messages.ChannelLoginedEvent();
		var reader1 = new ProtoReader(buffer, start, length);
		DeserializeFields_Static(message1, reader1);
		return message1;
	}

    /// <summary>
    /// De-serializes an object of type ChannelLoginedEvent from a byte buffer.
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
    /// De-serializes an object of type ChannelLoginedEvent from a byte buffer.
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
	public global::Brivabex.Protocol.Messages.ChannelLoginedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

    /// <summary>
    /// De-serializes an object of type ChannelLoginedEvent from a byte buffer.
    /// </summary>
    /// <param name="buffer">The buffer to deserialize. </param>
    /// <returns>Returns the deserialized object.</returns>
    /// <exception cref="ProtoMissingRequiredFieldException">If <paramref name="buffer"/> is <c>null</c> or empty.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException">If the message lacks the <c>R</c> member.</exception>
    [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Serialization is an internal thing and shouldn't return param names to caller.")]
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "For IProtoSerializer interface implementation")]
	public global::Brivabex.Protocol.Messages.ChannelLoginedEvent Deserialize(byte[] buffer)
	{
		// A null buffer is routed into Deserialize_Static so that it fails with the same missing-R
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
