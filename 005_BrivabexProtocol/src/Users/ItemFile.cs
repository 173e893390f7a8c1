/*
 * Converts the Users protocol messages ItemTemplate, Mission, RandomAINames, RuneTemplate,
 * ItemFallList, its nested ItemFall, and ItemProps to and from ProtoSharp byte buffers, with one
 * serializer class per message. Each class exposes a shared Instance, static *_Static methods, and
 * generic and non-generic IProtoSerializer members, and all of them lead into the same
 * Serialize_Static and Deserialize_Static. Serializing writes each field under a fixed tag through
 * a fresh ProtoWriter. Deserializing checks the buffer range, builds a new message and lets
 * DeserializeFields_Static walk the fields by tag, skipping unknown tags and checking required
 * fields once every field has been read. The classes hold no mutable state, only readonly statics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;


namespace Brivabex.Protocol.Users
{
	/// <summary>
	/// Serializes ItemTemplate, whose only field is the required string Id under tag 1.
	/// </summary>
	public class ItemTemplate_Serializer : IProtoSerializer<ItemTemplate>
	{
		/// <summary>
		/// Shared singleton. The class keeps only readonly statics, so one instance serves every
		/// caller.
		/// </summary>
		public static readonly ItemTemplate_Serializer Instance = new ItemTemplate_Serializer();
		
		/// <summary>
		/// Fixed identifier handed out through MetaId. Each serializer class here carries its own
		/// distinct value.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("11f55cc2-d8c7-3af5-b14f-308e08651557");
		public Guid MetaId { get { return MetaId_Static; } }
		
		/// <summary>
		/// Left null, as is ReferenceMetaProviders_Static below, so both instance properties hand
		/// callers null rather than an empty array.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }
		
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		/// <summary>
		/// Rejects a null message first. It then checks the required Id before writing, so a
		/// message lacking Id never yields bytes. Id is written as tag 1 with UcsString encoding,
		/// and the writer's buffer is returned.
		/// </summary>
		public static byte[] Serialize_Static(ItemTemplate message)
		{
			if(message == null) throw new ArgumentNullException("message");
			var writer = new ProtoWriter();
			
			if(message.Id == null) throw new ProtoMissingRequiredFieldException(typeof(ItemTemplate), 1, "Id");
			writer.WriteString(1, message.Id, ProtoFieldEncoding.UcsString);
			
			return writer.ToBytesBuffer();
		}

		/// <summary>
		/// Non-generic entry point. A message of another type fails the cast with
		/// InvalidCastException, while null passes the cast and reaches the ArgumentNullException
		/// in Serialize_Static.
		/// </summary>
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((ItemTemplate)message);
		}

		public byte[] Serialize(ItemTemplate message)
		{
			return Serialize_Static(message);
		}

		/// <summary>
		/// Explicit implementation for the non-generic interface, so callers holding only
		/// IProtoSerializer take the same cast-then-serialize path.
		/// </summary>
		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((ItemTemplate)message);
		}

		/// <summary>
		/// Fills the given message in place from fields in whatever order the reader yields them,
		/// matching by tag, so wire order does not matter. A repeated tag 1 overwrites Id and the
		/// last value wins. HasId records presence for the check after the loop.
		/// </summary>
		public static void DeserializeFields_Static(ItemTemplate message, ProtoReader reader)
		{
			var HasId = false;

			foreach(var fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
				case 1:
					{
						var value = fieldReader.ToString(ProtoFieldEncoding.UcsString);
						message.Id = value;
						HasId = true;
						break;
					}
				default:
					// Skipping unknown message field. For example if later on extra
					// fields are added in new version, the code here would not break as it skips unknown fields.
					break;
				}
			}

			// Runs only after the whole loop, because tag 1 may appear anywhere in the input,
			// including after unknown fields.
			if(!HasId) throw new ProtoMissingRequiredFieldException(typeof(ItemTemplate), 1, "Id");
		}

		/// <summary>
		/// Checks the slice, creates an empty message and hands it to DeserializeFields_Static,
		/// which fills it in place and throws if a required tag never arrived.
		/// </summary>
		public static ItemTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input is treated as a message with no fields, so it fails the same way as
			// bytes lacking Id. This test runs before the range checks, so length 0 with any start
			// throws the missing-field error, not ArgumentOutOfRangeException.
			if(buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ItemTemplate), 1, "Id");
			// start must index inside the buffer. For a 10-byte buffer, start 10 is rejected here
			// because a zero length was already handled above.
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			// The slice must end within the buffer. For a 10-byte buffer, start 4 with length 6
			// ends exactly at 10 and is accepted, while length 7 is rejected.
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			
			var message = new ItemTemplate();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ItemTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer is routed as Deserialize_Static(null, 0, 0), so it takes the same
		/// empty-input path instead of failing on buffer.Length.
		/// </summary>
		public ItemTemplate Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Non-generic overloads return the typed result as object, with the same empty-input and
		/// range rules as the typed ones.
		/// </summary>
		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}
	}

	/// <summary>
	/// Serializes Mission, which has two required fields: RewardId as a string under tag 2 and
	/// Level as a varint uint under tag 1.
	/// </summary>
	public class Mission_Serializer : IProtoSerializer<Mission>
	{
		public static readonly Mission_Serializer Instance = new Mission_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("b33674fe-f8e1-3370-a041-e5270c424462");
		public Guid MetaId { get { return MetaId_Static; } }
		
		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }
		
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		/// <summary>
		/// Fields are written in the order RewardId, then Level, rather than in tag order. The
		/// reader matches by tag, so the order has no effect on decoding. A null RewardId throws
		/// before anything is written.
		/// </summary>
		public static byte[] Serialize_Static(Mission message)
		{
			if(message == null) throw new ArgumentNullException("message");
			var writer = new ProtoWriter();
			
			if(message.RewardId == null) throw new ProtoMissingRequiredFieldException(typeof(Mission), 2, "RewardId");
			writer.WriteString(2, message.RewardId, ProtoFieldEncoding.UcsString);
			// Level is a value type and is always written, even when 0, so a round trip sets
			// HasLevel and passes the required check.
			writer.WriteUInt32(1, message.Level, ProtoFieldEncoding.VariableSize);
			
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((Mission)message);
		}

		public byte[] Serialize(Mission message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((Mission)message);
		}

		/// <summary>
		/// Both tags are required. Each case sets its flag, and a duplicated tag keeps the last
		/// value read.
		/// </summary>
		public static void DeserializeFields_Static(Mission message, ProtoReader reader)
		{
			var HasRewardId = false;
			var HasLevel = false;

			foreach(var fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
				case 2:
					{
						var value = fieldReader.ToString(ProtoFieldEncoding.UcsString);
						message.RewardId = value;
						HasRewardId = true;
						break;
					}
				case 1:
					{
						var value = fieldReader.ToUInt32(ProtoFieldEncoding.VariableSize);
						message.Level = value;
						HasLevel = true;
						break;
					}
				default:
					// Skipping unknown message field. For example if later on extra
					// fields are added in new version, the code here would not break as it skips unknown fields.
					break;
				}
			}

			// The checks run in this order, so input missing both fields reports RewardId. For
			// example, bytes holding only tag 1 with value 5 set Level to 5 and then throw for
			// RewardId.
			if(!HasRewardId) throw new ProtoMissingRequiredFieldException(typeof(Mission), 2, "RewardId");
			if(!HasLevel) throw new ProtoMissingRequiredFieldException(typeof(Mission), 1, "Level");
		}

		public static Mission Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input is reported as missing RewardId, the first required field checked after
			// the loop.
			if(buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(Mission), 2, "RewardId");
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			
			var message = new Mission();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public Mission Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public Mission Deserialize(byte[] buffer)
		{
			// Null goes down the empty-input path and therefore throws for RewardId.
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}
	}

	/// <summary>
	/// Serializes RandomAINames, whose only field is a repeated string list under tag 1. No field
	/// is required.
	/// </summary>
	public class RandomAINames_Serializer : IProtoSerializer<RandomAINames>
	{
		public static readonly RandomAINames_Serializer Instance = new RandomAINames_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("6e88b6f2-a932-3980-81c3-1acc4dfe4828");
		public Guid MetaId { get { return MetaId_Static; } }
		
		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }
		
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(RandomAINames message)
		{
			if(message == null) throw new ArgumentNullException("message");
			var writer = new ProtoWriter();
			
			// A null Names writes no fields at all, and that reads back as an empty array, so null
			// and empty are not told apart after a round trip.
			if(message.Names != null)
			{
				// Each name becomes its own tag-1 field in list order. For example, Names holding
				// a and b yields two tag-1 entries, which read back as a two-element array in the
				// same order.
				foreach(var item in message.Names)
				{
					writer.WriteString(1, item, ProtoFieldEncoding.UcsString);
				}
			}
			
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((RandomAINames)message);
		}

		public byte[] Serialize(RandomAINames message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((RandomAINames)message);
		}

		/// <summary>
		/// Collects every tag-1 string in arrival order. Unlike the single-value serializers, a
		/// repeated tag adds an entry instead of overwriting one.
		/// </summary>
		public static void DeserializeFields_Static(RandomAINames message, ProtoReader reader)
		{
			ICollection<string> Names_collection = new List<string>();

			foreach(var fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
				case 1:
					{
						var value = fieldReader.ToString(ProtoFieldEncoding.UcsString);
						Names_collection.Add(value);
						break;
					}
				default:
					// Skipping unknown message field. For example if later on extra
					// fields are added in new version, the code here would not break as it skips unknown fields.
					break;
				}
			}
			
			// Assigned once after the loop, so Names always ends up as a new array, empty when no
			// tag 1 appeared, and any earlier contents are replaced.
			message.Names = Enumerable.ToArray<string>(Names_collection);
		}

		public static RandomAINames Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input counts as a valid message here because no field is required. This path
			// returns a bare new RandomAINames and skips DeserializeFields_Static, so Names keeps
			// whatever the constructor gives it rather than being set to an empty array as the
			// field loop would do.
			if(buffer == null || buffer.Length == 0 || length == 0) return new RandomAINames();
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			
			var message = new RandomAINames();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public RandomAINames Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public RandomAINames Deserialize(byte[] buffer)
		{
			// Null takes the empty-input path and yields a new message rather than an exception.
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}
	}

	/// <summary>
	/// Serializes RuneTemplate: enum Type and Role, UnlockLevel and UnlockGold as varints, an
	/// optional packed uint list UngradeGold, and the required string Id.
	/// </summary>
	public class RuneTemplate_Serializer : IProtoSerializer<RuneTemplate>
	{
		public static readonly RuneTemplate_Serializer Instance = new RuneTemplate_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("6e64c09c-a2c7-3274-a076-17898dbcb1f4");
		public Guid MetaId { get { return MetaId_Static; } }
		
		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }
		
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(RuneTemplate message)
		{
			if(message == null) throw new ArgumentNullException("message");
			var writer = new ProtoWriter();
			// Enums are written as their Int32 value with varint encoding. The read side casts the
			// number back without checking that it is a defined member.
			writer.WriteInt32(2, (Int32)message.Type, ProtoFieldEncoding.VariableSize);
			writer.WriteInt32(3, (Int32)message.Role, ProtoFieldEncoding.VariableSize);
			// UnlockLevel and UnlockGold are value types and are always written, zero included,
			// which keeps their required flags satisfied on a round trip.
			writer.WriteUInt32(4, message.UnlockLevel, ProtoFieldEncoding.VariableSize);
			writer.WriteUInt32(5, message.UnlockGold, ProtoFieldEncoding.VariableSize);
			// UngradeGold is optional, so null writes nothing. When present, all entries are
			// packed into a single tag-6 field rather than one field per entry.
			if(message.UngradeGold != null)
			{
				writer.WritePackedUInt32s(6, message.UngradeGold, ProtoFieldEncoding.VariableSize);
			}
			
			// Id is checked only after tags 2 to 6 have been written. A null Id therefore still
			// throws, the partly filled writer is discarded, and no bytes are returned.
			if(message.Id == null) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate), 1, "Id");
			writer.WriteString(1, message.Id, ProtoFieldEncoding.UcsString);
			
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((RuneTemplate)message);
		}

		public byte[] Serialize(RuneTemplate message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((RuneTemplate)message);
		}

		/// <summary>
		/// Five of the six tags are required. Tag 6 has no presence flag, so when it is absent
		/// UngradeGold stays as the constructor set it.
		/// </summary>
		public static void DeserializeFields_Static(RuneTemplate message, ProtoReader reader)
		{
			var HasType = false;
			var HasRole = false;
			var HasUnlockLevel = false;
			var HasUnlockGold = false;
			var HasId = false;

			foreach(var fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
				case 2:
					{
						// Any Int32 read is cast straight to RuneType, so numbers without a named
						// member survive as enum values.
						var value = (RuneType)fieldReader.ToInt32(ProtoFieldEncoding.VariableSize);
						message.Type = value;
						HasType = true;
						break;
					}
				case 3:
					{
						// Role uses the CharacterFlags type from Brivabex.Protocol.Battle, so this
						// message depends on that namespace. The raw Int32 is cast with no range
						// check.
						var value = (Brivabex.Protocol.Battle.CharacterFlags)fieldReader.ToInt32(ProtoFieldEncoding.VariableSize);
						message.Role = value;
						HasRole = true;
						break;
					}
				case 4:
					{
						var value = fieldReader.ToUInt32(ProtoFieldEncoding.VariableSize);
						message.UnlockLevel = value;
						HasUnlockLevel = true;
						break;
					}
				case 5:
					{
						var value = fieldReader.ToUInt32(ProtoFieldEncoding.VariableSize);
						message.UnlockGold = value;
						HasUnlockGold = true;
						break;
					}
				case 6:
					{
						// The packed entries are copied into a new array. A second tag-6 field
						// replaces the first array instead of being appended to it.
						var value = Enumerable.ToArray<uint>(fieldReader.ToPackedUInt32s(ProtoFieldEncoding.VariableSize));
						message.UngradeGold = value;
						break;
					}
				case 1:
					{
						var value = fieldReader.ToString(ProtoFieldEncoding.UcsString);
						message.Id = value;
						HasId = true;
						break;
					}
				default:
					// Skipping unknown message field. For example if later on extra
					// fields are added in new version, the code here would not break as it skips unknown fields.
					break;
				}
			}

			// The checks run in the order tags 2, 3, 4, 5 and then 1, so the first missing field
			// in that order is the one reported.
			if(!HasType) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate), 2, "Type");
			if(!HasRole) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate), 3, "Role");
			if(!HasUnlockLevel) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate), 4, "UnlockLevel");
			if(!HasUnlockGold) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate), 5, "UnlockGold");
			if(!HasId) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate), 1, "Id");
		}

		public static RuneTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input reports Type, tag 2, the first field checked after the loop, even though
			// Id is tag 1.
			if(buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate), 2, "Type");
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			
			var message = new RuneTemplate();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public RuneTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public RuneTemplate Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}
	}

	/// <summary>
	/// Serializes ItemFallList with a single required string Id under tag 1, using the same checks
	/// as ItemTemplate_Serializer.
	/// </summary>
	public class ItemFallList_Serializer : IProtoSerializer<ItemFallList>
	{
		public static readonly ItemFallList_Serializer Instance = new ItemFallList_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("5bf867b5-3138-3546-ac6b-a013d1c33891");
		public Guid MetaId { get { return MetaId_Static; } }
		
		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }
		
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(ItemFallList message)
		{
			if(message == null) throw new ArgumentNullException("message");
			var writer = new ProtoWriter();
			
			// A null Id throws before writing, so no buffer is ever produced without tag 1.
			if(message.Id == null) throw new ProtoMissingRequiredFieldException(typeof(ItemFallList), 1, "Id");
			writer.WriteString(1, message.Id, ProtoFieldEncoding.UcsString);
			
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((ItemFallList)message);
		}

		public byte[] Serialize(ItemFallList message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((ItemFallList)message);
		}

		/// <summary>
		/// Only tag 1 is recognized. Any other tags in the input go to the default branch and never
		/// reach the message.
		/// </summary>
		public static void DeserializeFields_Static(ItemFallList message, ProtoReader reader)
		{
			var HasId = false;

			foreach(var fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
				case 1:
					{
						var value = fieldReader.ToString(ProtoFieldEncoding.UcsString);
						message.Id = value;
						HasId = true;
						break;
					}
				default:
					// Skipping unknown message field. For example if later on extra
					// fields are added in new version, the code here would not break as it skips unknown fields.
					break;
				}
			}

			// Thrown when no tag 1 was read, even if the input held other, skipped fields.
			if(!HasId) throw new ProtoMissingRequiredFieldException(typeof(ItemFallList), 1, "Id");
		}

		public static ItemFallList Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input fails as missing Id.
			if(buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ItemFallList), 1, "Id");
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			
			var message = new ItemFallList();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ItemFallList Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ItemFallList Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}
	}

	/// <summary>
	/// Serializes the nested ItemFallList.ItemFall, which holds two optional strings: ItemId under
	/// tag 1 and ListId under tag 2.
	/// </summary>
	public class ItemFallList_ItemFall_Serializer : IProtoSerializer<ItemFallList.ItemFall>
	{
		public static readonly ItemFallList_ItemFall_Serializer Instance = new ItemFallList_ItemFall_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("213c16e9-ded5-31cc-9156-44ca38ecc36f");
		public Guid MetaId { get { return MetaId_Static; } }
		
		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }
		
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(ItemFallList.ItemFall message)
		{
			if(message == null) throw new ArgumentNullException("message");
			var writer = new ProtoWriter();
			// Null strings are simply left out, so a message with both null writes no fields and
			// reads back with neither property set.
			if(message.ItemId != null)
			{
				writer.WriteString(1, message.ItemId, ProtoFieldEncoding.UcsString);
			}
			if(message.ListId != null)
			{
				writer.WriteString(2, message.ListId, ProtoFieldEncoding.UcsString);
			}
			
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((ItemFallList.ItemFall)message);
		}

		public byte[] Serialize(ItemFallList.ItemFall message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((ItemFallList.ItemFall)message);
		}

		/// <summary>
		/// There are no presence flags. A tag that does not appear leaves its property as the
		/// constructor set it, and nothing is thrown. A repeated tag keeps the last value.
		/// </summary>
		public static void DeserializeFields_Static(ItemFallList.ItemFall message, ProtoReader reader)
		{

			foreach(var fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
				case 1:
					{
						var value = fieldReader.ToString(ProtoFieldEncoding.UcsString);
						message.ItemId = value;
						break;
					}
				case 2:
					{
						var value = fieldReader.ToString(ProtoFieldEncoding.UcsString);
						message.ListId = value;
						break;
					}
				default:
					// Skipping unknown message field. For example if later on extra
					// fields are added in new version, the code here would not break as it skips unknown fields.
					break;
				}
			}
		}

		public static ItemFallList.ItemFall Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input returns a new ItemFall, the same result as reading a buffer that holds
			// no known tags.
			if(buffer == null || buffer.Length == 0 || length == 0) return new ItemFallList.ItemFall();
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			
			var message = new ItemFallList.ItemFall();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ItemFallList.ItemFall Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ItemFallList.ItemFall Deserialize(byte[] buffer)
		{
			// Null takes the empty-input path and yields a new ItemFall.
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}
	}

	/// <summary>
	/// Serializes ItemProps: the required string Id under tag 1 plus the required uints Amount
	/// under tag 2 and ValueAfterChanged under tag 3.
	/// </summary>
	public class ItemProps_Serializer : IProtoSerializer<ItemProps>
	{
		public static readonly ItemProps_Serializer Instance = new ItemProps_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("92c73ee6-32eb-3dda-b66b-33c51a5ec843");
		public Guid MetaId { get { return MetaId_Static; } }
		
		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }
		
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(ItemProps message)
		{
			if(message == null) throw new ArgumentNullException("message");
			var writer = new ProtoWriter();
			
			// A null Id throws before any field is written. Amount and ValueAfterChanged are value
			// types and are written every time, zero included, so the reader's required checks
			// pass on a round trip.
			if(message.Id == null) throw new ProtoMissingRequiredFieldException(typeof(ItemProps), 1, "Id");
			writer.WriteString(1, message.Id, ProtoFieldEncoding.UcsString);
			writer.WriteUInt32(2, message.Amount, ProtoFieldEncoding.VariableSize);
			writer.WriteUInt32(3, message.ValueAfterChanged, ProtoFieldEncoding.VariableSize);
			
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((ItemProps)message);
		}

		public byte[] Serialize(ItemProps message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((ItemProps)message);
		}

		/// <summary>
		/// All three tags are required. For example, input with tags 1 and 2 but no tag 3 fills Id
		/// and Amount and then throws for ValueAfterChanged.
		/// </summary>
		public static void DeserializeFields_Static(ItemProps message, ProtoReader reader)
		{
			var HasId = false;
			var HasAmount = false;
			var HasValueAfterChanged = false;

			foreach(var fieldReader in reader)
			{
				switch(fieldReader.Tag)
				{
				case 1:
					{
						var value = fieldReader.ToString(ProtoFieldEncoding.UcsString);
						message.Id = value;
						HasId = true;
						break;
					}
				case 2:
					{
						var value = fieldReader.ToUInt32(ProtoFieldEncoding.VariableSize);
						message.Amount = value;
						HasAmount = true;
						break;
					}
				case 3:
					{
						var value = fieldReader.ToUInt32(ProtoFieldEncoding.VariableSize);
						message.ValueAfterChanged = value;
						HasValueAfterChanged = true;
						break;
					}
				default:
					// Skipping unknown message field. For example if later on extra
					// fields are added in new version, the code here would not break as it skips unknown fields.
					break;
				}
			}

			// The checks run in tag order 1 to 3, so input missing several fields reports the
			// lowest-numbered one.
			if(!HasId) throw new ProtoMissingRequiredFieldException(typeof(ItemProps), 1, "Id");
			if(!HasAmount) throw new ProtoMissingRequiredFieldException(typeof(ItemProps), 2, "Amount");
			if(!HasValueAfterChanged) throw new ProtoMissingRequiredFieldException(typeof(ItemProps), 3, "ValueAfterChanged");
		}

		public static ItemProps Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input reports Id, the first required field.
			if(buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ItemProps), 1, "Id");
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			
			var message = new ItemProps();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ItemProps Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ItemProps Deserialize(byte[] buffer)
		{
			// Null takes the empty-input path and throws for Id.
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			return buffer != null ? Deserialize_Static(buffer, 0, buffer.Length) : Deserialize_Static(null, 0, 0);
		}
	}
}
