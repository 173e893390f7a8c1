/*
 * Reads and writes ObjectStorageConfig.ObjectConfig in ProtoSharp format as five required fields:
 * MaxProcessors, MaxFileBytes and MaxChunkBytes as unsigned varints on tags 1 to 3, Directory as a
 * string on tag 4 and UploadTimeout as a varint on tag 5. All overloads and interface members
 * funnel into the two static methods, and decoding fails unless every tag was seen.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.ObjectStorage
{
public class ObjectStorageConfig_ObjectConfig_Serializer: IProtoSerializer<ObjectStorageConfig.ObjectConfig>
{
	public Guid MetaId { get { return MetaId_Static; } }
	public Byte[] MetaData { get { return MetaData_Static; } }
	public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public ObjectStorageConfig_ObjectConfig_Serializer(){}

	public static readonly ObjectStorageConfig_ObjectConfig_Serializer Instance = new ObjectStorageConfig_ObjectConfig_Serializer();

	/// <summary>
	/// Fixed identifier returned by MetaId; no metadata bytes or reference providers are attached.
	/// </summary>
	public static readonly Guid MetaId_Static = new Guid("311de1d8-49da-3f4b-a3c1-8c5d4c52ec93");
	public static readonly Byte[] MetaData_Static = null;
	public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public static byte[] Serialize_Static(ObjectStorageConfig.ObjectConfig message)
	{
	     if (message == null) {
		throw new ArgumentNullException("message");
	     }
	     ProtoWriter __bufferedStream = new ProtoWriter();
		// Varint spends one byte per seven bits, so a limit of 100 takes one byte and 300 takes
		// two.
		__bufferedStream.WriteUInt32(1, message.MaxProcessors, ProtoFieldEncoding.Varint);
		__bufferedStream.WriteUInt32(2, message.MaxFileBytes, ProtoFieldEncoding.Varint);
		__bufferedStream.WriteUInt32(3, message.MaxChunkBytes, ProtoFieldEncoding.Varint);
 	    // Directory is the one reference-typed field, hence the only null check; a null here
 	    // aborts before any bytes are returned.
 	    if (message.Directory == null) {
		throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ObjectConfig), 4, "Directory");
	    }
		__bufferedStream.WriteString(4, message.Directory, ProtoFieldEncoding.LengthDelimited);
		__bufferedStream.WriteUInt32(5, message.UploadTimeout, ProtoFieldEncoding.Varint);
	    return __bufferedStream.ToBytesBuffer();
	}

	/// <summary>
	/// Used when the type is known only at run time; a null object reaches the
	/// ArgumentNullException in Serialize_Static.
	/// </summary>
	public static byte[] SerializeObject_Static(object message)
	{
		return Serialize_Static((ObjectStorageConfig.ObjectConfig)message);
	}

	public byte[] Serialize(ObjectStorageConfig.ObjectConfig message)
	{
		return Serialize_Static(message);
	}

	byte[] IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((ObjectStorageConfig.ObjectConfig)message);
	}

	public static void DeserializeFields_Static(ObjectStorageConfig.ObjectConfig message, ProtoReader reader)
	{
	    bool __has_MaxProcessors = false;
	    bool __has_MaxFileBytes = false;
	    bool __has_MaxChunkBytes = false;
	    bool __has_Directory = false;
	    bool __has_UploadTimeout = false;
	    foreach(var __field in reader) 
	    {
		// Fields may arrive in any order; unknown tags fall through the switch, and a later
		// duplicate replaces the earlier value.
		switch(__field.Tag) {
		case 1: {
		    message.MaxProcessors = __field.ToUInt32(ProtoFieldEncoding.Varint);
	            __has_MaxProcessors = true;
		}
		break;
		case 2: {
		    message.MaxFileBytes = __field.ToUInt32(ProtoFieldEncoding.Varint);
	            __has_MaxFileBytes = true;
		}
		break;
		case 3: {
		    message.MaxChunkBytes = __field.ToUInt32(ProtoFieldEncoding.Varint);
	            __has_MaxChunkBytes = true;
		}
		break;
		case 4: {
		    message.Directory = __field.ToString(ProtoFieldEncoding.LengthDelimited);
	            __has_Directory = true;
		}
		break;
		case 5: {
		    message.UploadTimeout = __field.ToUInt32(ProtoFieldEncoding.Varint);
	            __has_UploadTimeout = true;
		}
		break;
		        }
	    }
		// Zero is a valid value for the unsigned fields, so presence flags rather than the values
		// decide whether a field was sent; a stream with only tags 1, 2 and 4 fails on
		// MaxChunkBytes.
		if (!__has_MaxProcessors) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ObjectConfig), 1, "MaxProcessors");
		}
		if (!__has_MaxFileBytes) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ObjectConfig), 2, "MaxFileBytes");
		}
		if (!__has_MaxChunkBytes) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ObjectConfig), 3, "MaxChunkBytes");
		}
		if (!__has_Directory) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ObjectConfig), 4, "Directory");
		}
		if (!__has_UploadTimeout) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ObjectConfig), 5, "UploadTimeout");
		}
	}

	public static ObjectStorageConfig.ObjectConfig  Deserialize_Static(byte[] buffer, int start, int length)
	{
		// A zero-length input can hold none of the required fields and is reported as missing the
		// first one.
		if (buffer == null || buffer.Length == 0 || length == 0) {
		    throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig.ObjectConfig), 1, "MaxProcessors");
		}
	        // Reached only with a non-null, non-empty buffer; start must index an existing byte.
	        if (start < 0 || start >= buffer.Length) {
		     throw new ArgumentOutOfRangeException("start");
		}
		// The slice must end within the buffer: start 2 with length 8 fits a 10-byte buffer,
		// length 9 does not.
		if (length < 0 || start+length > buffer.Length) {
		     throw new ArgumentOutOfRangeException("length");
		}
		ObjectStorageConfig.ObjectConfig message = new ObjectStorageConfig.ObjectConfig();
		ProtoReader reader = new ProtoReader(buffer, start, length);
		DeserializeFields_Static(message, reader);
		return message;
	}

	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public ObjectStorageConfig.ObjectConfig  Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public ObjectStorageConfig.ObjectConfig  Deserialize(byte[] buffer)
	{
		// A null buffer is turned into the empty-input case, so it throws the same missing-field
		// exception instead of a null reference error.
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
