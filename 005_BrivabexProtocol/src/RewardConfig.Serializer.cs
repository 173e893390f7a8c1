/*
 * Encodes RewardConfig as a required string Id on tag 1 plus repeated nested messages: each
 * CurrencyReward on tag 2 and each ItemReward on tag 3, every element serialized by its own
 * serializer and written as a byte block. Decoding gathers elements into lists, hands each block's
 * slice to the matching element serializer, then stores the lists as arrays and checks that Id
 * appeared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol
{

public class RewardConfig_Serializer: IProtoSerializer<RewardConfig>
{
	public Guid MetaId { get { return MetaId_Static; } }
	public Byte[] MetaData { get { return MetaData_Static; } }
	public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public RewardConfig_Serializer(){}

	public static readonly RewardConfig_Serializer Instance = new RewardConfig_Serializer();

	public static readonly Guid MetaId_Static = new Guid("4b0d0c69-6a67-36f5-a7dc-dd442830c794");
	public static readonly Byte[] MetaData_Static = null;
	public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public static byte[] Serialize_Static(RewardConfig message)
	{
	     if (message == null) {
		throw new ArgumentNullException("message");
	     }
	     ProtoWriter __bufferedStream = new ProtoWriter();
            // A null collection writes nothing, which decodes back to an empty array rather than
            // null.
            if (message.Currencies != null) {
 		foreach(var __v in message.Currencies) {
 		     // Null elements cannot be encoded, so one null aborts the whole message.
 		     if (__v == null) {
 			     throw new ProtoNullValueException();
 		     }
		     __bufferedStream.WriteBytes(2, global::Brivabex.Protocol.CurrencyReward_Serializer.Serialize_Static(__v));
		}
	    }
            if (message.Items != null) {
 		foreach(var __v in message.Items) {
 		     if (__v == null) {
 			     throw new ProtoNullValueException();
 		     }
		     __bufferedStream.WriteBytes(3, global::Brivabex.Protocol.ItemReward_Serializer.Serialize_Static(__v));
		}
	    }
 	    // Id is written after the lists; the reader matches by tag, so field order does not matter
 	    // on decode.
 	    if (message.Id == null) {
		throw new ProtoMissingRequiredFieldException(typeof(RewardConfig), 1, "Id");
	    }
		__bufferedStream.WriteString(1, message.Id, ProtoFieldEncoding.LengthDelimited);
	    return __bufferedStream.ToBytesBuffer();
	}

	public static byte[] SerializeObject_Static(object message)
	{
		return Serialize_Static((RewardConfig)message);
	}

	public byte[] Serialize(RewardConfig message)
	{
		return Serialize_Static(message);
	}

	byte[] IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((RewardConfig)message);
	}

	public static void DeserializeFields_Static(RewardConfig message, ProtoReader reader)
	{
	    // Elements accumulate across the whole loop because repeated tags may be interleaved with
	    // other fields.
	    var __Currencies = new List<CurrencyReward>();
	    var __Items = new List<ItemReward>();
	    bool __has_Id = false;
	    foreach(var __field in reader) 
	    {
		switch(__field.Tag) {
		case 2: {
			// ToBytesRef gives this element's slice, passed as buffer, start and length to the
			// element deserializer.
			var __t = __field.ToBytesRef();
			 __Currencies.Add(global::Brivabex.Protocol.CurrencyReward_Serializer.Deserialize_Static(__t.Buffer, __t.Start, __t.Length));
		}
		break;
		case 3: {
			var __t = __field.ToBytesRef();
			 __Items.Add(global::Brivabex.Protocol.ItemReward_Serializer.Deserialize_Static(__t.Buffer, __t.Start, __t.Length));
		}
		break;
		case 1: {
		    message.Id = __field.ToString(ProtoFieldEncoding.LengthDelimited);
	            __has_Id = true;
		}
		break;
		        }
	    }
	    // Arrays are assigned even when no element arrived, so both are non-null afterwards; this
	    // happens before the Id check, which can still throw.
	    message.Currencies = __Currencies.ToArray();
	    message.Items = __Items.ToArray();
		if (!__has_Id) {
		    throw new ProtoMissingRequiredFieldException(typeof(RewardConfig), 1, "Id");
		}
	}

	public static RewardConfig  Deserialize_Static(byte[] buffer, int start, int length)
	{
		if (buffer == null || buffer.Length == 0 || length == 0) {
		    // Any empty input fails here, since Id is required.
		    throw new ProtoMissingRequiredFieldException(typeof(RewardConfig), 1, "Id");
		}
	        if (start < 0 || start >= buffer.Length) {
		     throw new ArgumentOutOfRangeException("start");
		}
		if (length < 0 || start+length > buffer.Length) {
		     throw new ArgumentOutOfRangeException("length");
		}
		RewardConfig message = new RewardConfig();
		ProtoReader reader = new ProtoReader(buffer, start, length);
		DeserializeFields_Static(message, reader);
		return message;
	}

	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public RewardConfig  Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public RewardConfig  Deserialize(byte[] buffer)
	{
		// Null goes through the empty-input path and throws the missing-Id exception.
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
