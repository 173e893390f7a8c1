/*
 * Converts a UserIconChangedEvent to and from ProtoSharp's tagged fields. The part handled by
 * Event_Serializer travels as a nested block under tag 127. The event's own fields follow: R, a
 * required result at tag 1, and NewIconId, an optional nullable ulong at tag 2 in fixed-length
 * encoding. Reading fills one message object, handing the tag-127 block to Event_Serializer
 * through a sub-reader before the R check runs. The instance and interface methods forward to the
 * static ones.
 */
using System;
using ProtoSharp;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Messages
{
	public class UserIconChangedEvent_Serializer : IProtoSerializer<UserIconChangedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly UserIconChangedEvent_Serializer Instance = new UserIconChangedEvent_Serializer();

		public static readonly System.Guid MetaId_Static = new Guid("f865daba-2311-32f5-bb0e-02f0f1ece873");
		public static readonly byte[] MetaData_Static = null;
		public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId
		{
			get { return MetaId_Static; }
		}

		public byte[] MetaData
		{
			get { return MetaData_Static; }
		}

		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
		{
			get { return ReferenceMetaProviders_Static; }
		}

		public static byte[] Serialize_Static(UserIconChangedEvent message)
		{
			if (message == null)
				throw new ArgumentNullException("message");
			var __writer = new ProtoWriter();
			// The Event block is always written first, even if it encodes to nothing.
			__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
			__writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VariableLength);
			// An icon id without a value writes no tag 2. After reading, NewIconId then stays as
			// the constructor leaves it.
			if (message.NewIconId.HasValue) __writer.WriteUInt64(2, message.NewIconId.Value, ProtoFieldEncoding.FixedLength);
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((UserIconChangedEvent)message);
		}

		public byte[] Serialize(UserIconChangedEvent message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((UserIconChangedEvent)message);
		}

		public static void DeserializeFields_Static(UserIconChangedEvent message, ProtoReader reader)
		{
			var __isInitializedR = false;
			foreach (var __item in reader)
			{
				switch (__item.Tag)
				{
					case 1:
						// The cast stores any integer read, including one outside the enum's
						// declared members.
						message.R = (UserIconChangedEvent.Result)__item.ToInt32(ProtoFieldEncoding.VariableLength);
						__isInitializedR = true;
						break;
					case 2:
						// Any tag 2 gives the nullable field a value, even 0. If tag 2 repeats,
						// the last value read remains.
						message.NewIconId = __item.ToUInt64(ProtoFieldEncoding.FixedLength);
						break;
					default:
						// Only tag 127 is matched in this branch; every other unknown tag is
						// skipped.
						switch (__item.Tag)
						{
							case 127:
								{
									var __value = __item.ToBytesRef();
									// A zero-length block leaves the Event fields untouched
									// instead of running Event_Serializer over nothing.
									if (__value.Length > 0)
									{
										var __subreader = new ProtoReader(__value.Buffer, __value.Start, __value.Length);
										// Fills the same message object, so the decoded values
										// land directly on the result.
										Event_Serializer.DeserializeFields_Static(message, __subreader);
									}
								}
								break;
						}
						break;
				}
			}
			// Only R is checked. A payload that holds tags 127 and 2 but no tag 1 still fails.
			if (!__isInitializedR) throw new ProtoMissingRequiredFieldException(typeof(UserIconChangedEvent), 1, "R");
		}

		public static UserIconChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Because R is required, empty input fails at once and names tag 1.
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(UserIconChangedEvent), 1, "R");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new UserIconChangedEvent();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public UserIconChangedEvent Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public UserIconChangedEvent Deserialize(byte[] buffer)
		{
			// A null buffer ends in that missing-field exception, not in ArgumentNullException.
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
