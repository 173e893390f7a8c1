/*
 * Converts ObjectStorageConfig.ImageStyle to and from ProtoSharp wire bytes with four required
 * fields: Id on tag 1, Width on tag 2, Height on tag 3 and Format on tag 4. Every instance and
 * explicit-interface entry point forwards to Serialize_Static or Deserialize_Static.
 * Deserialize_Static checks the buffer range, then DeserializeFields_Static reads the tags and
 * throws if any required one was absent.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.ObjectStorage
{
public class ObjectStorageConfig_ImageStyle_Serializer: IProtoSerializer<ObjectStorageConfig.ImageStyle>
{
	public Guid MetaId { get { return MetaId_Static; } }
	public Byte[] MetaData { get { return MetaData_Static; } }
	public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public ObjectStorageConfig_ImageStyle_Serializer(){}

	public static readonly ObjectStorageConfig_ImageStyle_Serializer Instance = new ObjectStorageConfig_ImageStyle_Serializer();

	/// <summary>
	/// Constant identifier exposed through MetaId; the metadata and reference provider statics are
	/// null, so those properties return null.
	/// </summary>
	public static readonly Guid MetaId_Static = new Guid("d6493dcd-d682-3088-8de0-1e818a4b98e3");
	public static readonly Byte[] MetaData_Static = null;
	public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public static byte[] Serialize_Static(ObjectStorageConfig.ImageStyle message)
	{
	     if (message == null) {
		throw new ArgumentNullException("message");
	     }
	     ProtoWriter __bufferedStream = new ProtoWriter();
 	    // Only the two strings can be null, so only they are checked; the int fields are always
 	    // written.
 	    if (message.Id == null) {
		throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ImageStyle), 1, "Id");
	    }
		__bufferedStream.WriteString(1, message.Id, ProtoFieldEncoding.LengthDelimited);
		// ZigZag maps signed values to small unsigned ones, e.g. -1 to 1 and 1 to 2, so negative
		// sizes stay short on the wire.
		__bufferedStream.WriteInt32(2, message.Width, ProtoFieldEncoding.ZigZag);
		__bufferedStream.WriteInt32(3, message.Height, ProtoFieldEncoding.ZigZag);
 	    if (message.Format == null) {
		throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ImageStyle), 4, "Format");
	    }
		__bufferedStream.WriteString(4, message.Format, ProtoFieldEncoding.LengthDelimited);
	    return __bufferedStream.ToBytesBuffer();
	}

	public static byte[] SerializeObject_Static(object message)
	{
		return Serialize_Static((ObjectStorageConfig.ImageStyle)message);
	}

	public byte[] Serialize(ObjectStorageConfig.ImageStyle message)
	{
		return Serialize_Static(message);
	}

	/// <summary>
	/// A null argument passes the cast and reaches the ArgumentNullException; an object of another
	/// type throws InvalidCastException.
	/// </summary>
	byte[] IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((ObjectStorageConfig.ImageStyle)message);
	}

	public static void DeserializeFields_Static(ObjectStorageConfig.ImageStyle message, ProtoReader reader)
	{
	    bool __has_Id = false;
	    bool __has_Width = false;
	    bool __has_Height = false;
	    bool __has_Format = false;
	    foreach(var __field in reader) 
	    {
		// Tags without a case are skipped, and a repeated tag overwrites the earlier value.
		switch(__field.Tag) {
		case 1: {
		    message.Id = __field.ToString(ProtoFieldEncoding.LengthDelimited);
	            __has_Id = true;
		}
		break;
		case 2: {
		    message.Width = __field.ToInt32(ProtoFieldEncoding.ZigZag);
	            __has_Width = true;
		}
		break;
		case 3: {
		    message.Height = __field.ToInt32(ProtoFieldEncoding.ZigZag);
	            __has_Height = true;
		}
		break;
		case 4: {
		    message.Format = __field.ToString(ProtoFieldEncoding.LengthDelimited);
	            __has_Format = true;
		}
		break;
		        }
	    }
		// Presence is checked after the whole buffer is read and in tag order, so a message
		// lacking both Width and Format reports Width.
		if (!__has_Id) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ImageStyle), 1, "Id");
		}
		if (!__has_Width) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ImageStyle), 2, "Width");
		}
		if (!__has_Height) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ImageStyle), 3, "Height");
		}
		if (!__has_Format) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ImageStyle), 4, "Format");
		}
	}

	public static ObjectStorageConfig.ImageStyle  Deserialize_Static(byte[] buffer, int start, int length)
	{
		// Empty input is reported as a missing Id, the first required field, rather than as an
		// argument error.
		if (buffer == null || buffer.Length == 0 || length == 0) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ImageStyle), 1, "Id");
		}
	        if (start < 0 || start >= buffer.Length) {
		     throw new ArgumentOutOfRangeException("start");
		}
		// With a 10-byte buffer, start 4 and length 7 would end at 11 and are rejected.
		if (length < 0 || start+length > buffer.Length) {
		     throw new ArgumentOutOfRangeException("length");
		}
		ObjectStorageConfig.ImageStyle message = new ObjectStorageConfig.ImageStyle();
		ProtoReader reader = new ProtoReader(buffer, start, length);
		DeserializeFields_Static(message, reader);
		return message;
	}

	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public ObjectStorageConfig.ImageStyle  Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public ObjectStorageConfig.ImageStyle  Deserialize(byte[] buffer)
	{
		// A null buffer goes through the same empty-input check and raises the missing-Id
		// exception.
		if (buffer == null) {
			return Deserialize_Static(null, 0, 0);
		}
		return Deserialize_Static(buffer, 0, buffer.Length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer)
	{
		if (buffer == null) {
			return Deserialize_Static(null, 0, 0);
		}
		return Deserialize_Static(buffer, 0, buffer.Length);
	}

}
}
