/*
 * Serializes RewardList as a single repeated field: each RewardConfig is encoded by
 * RewardConfig_Serializer and written as a byte block on tag 1. Decoding collects the blocks back
 * into an array in wire order. With no required field, empty input decodes to a fresh RewardList
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol
{

public class RewardList_Serializer: IProtoSerializer<RewardList>
{
	public Guid MetaId { get { return MetaId_Static; } }
	public Byte[] MetaData { get { return MetaData_Static; } }
	public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public RewardList_Serializer(){}

	public static readonly RewardList_Serializer Instance = new RewardList_Serializer();

	public static readonly Guid MetaId_Static = new Guid("fb88bb7b-2df4-363c-8b0c-fe98b833b4d3");
	public static readonly Byte[] MetaData_Static = null;
	public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public static byte[] Serialize_Static(RewardList message)
	{
	     if (message == null) {
		throw new ArgumentNullException("message");
	     }
	     ProtoWriter __bufferedStream = new ProtoWriter();
            // Null or empty Rewards writes no fields, and a null element throws before the buffer
            // is returned.
            if (message.Rewards != null) {
 		foreach(var __v in message.Rewards) {
 		     if (__v == null) {
 			     throw new ProtoNullValueException();
 		     }
		     __bufferedStream.WriteBytes(1, global::Brivabex.Protocol.RewardConfig_Serializer.Serialize_Static(__v));
		}
	    }
	    return __bufferedStream.ToBytesBuffer();
	}

	public static byte[] SerializeObject_Static(object message)
	{
		return Serialize_Static((RewardList)message);
	}

	public byte[] Serialize(RewardList message)
	{
		return Serialize_Static(message);
	}

	byte[] IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((RewardList)message);
	}

	public static void DeserializeFields_Static(RewardList message, ProtoReader reader)
	{
	    var __Rewards = new List<RewardConfig>();
	    foreach(var __field in reader) 
	    {
		switch(__field.Tag) {
		case 1: {
			var __t = __field.ToBytesRef();
			 // Each element is a full RewardConfig decode, so one reward without an Id makes the
			 // whole list fail.
			 __Rewards.Add(global::Brivabex.Protocol.RewardConfig_Serializer.Deserialize_Static(__t.Buffer, __t.Start, __t.Length));
		}
		break;
		        }
	    }
	    // Set only on this path; whenever input is parsed, Rewards becomes an array, possibly
	    // empty.
	    message.Rewards = __Rewards.ToArray();
	}

	public static RewardList  Deserialize_Static(byte[] buffer, int start, int length)
	{
		// Empty or null input returns early without calling DeserializeFields_Static, so Rewards
		// keeps whatever the RewardList constructor gives it.
		if (buffer == null || buffer.Length == 0 || length == 0) {
		    return new RewardList();
		}
	        // Reached only with a non-null, non-empty buffer and nonzero length; start must still
	        // fall inside it.
	        if (start < 0 || start >= buffer.Length) {
		     throw new ArgumentOutOfRangeException("start");
		}
		if (length < 0 || start+length > buffer.Length) {
		     throw new ArgumentOutOfRangeException("length");
		}
		RewardList message = new RewardList();
		ProtoReader reader = new ProtoReader(buffer, start, length);
		DeserializeFields_Static(message, reader);
		return message;
	}

	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public RewardList  Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public RewardList  Deserialize(byte[] buffer)
	{
		// A null buffer takes the early-return path and yields an empty RewardList rather than an
		// exception, unlike the serializers with required fields.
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
