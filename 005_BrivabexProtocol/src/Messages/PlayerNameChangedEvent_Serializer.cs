/*
 * Converts a PlayerNameChangedEvent to and from ProtoSharp's tagged fields in two layers. The
 * fields handled by Event_Serializer travel as one nested byte block under tag 127. The event's
 * own fields follow: R, a required result at tag 1, and NewName, an optional string at tag 2.
 * Reading fills one message object: Event_Serializer sets its part from a sub-reader over the
 * tag-127 block, and this class sets the rest. The instance and interface methods forward to the
 * static ones.
 */
using System;
using ProtoSharp;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Messages
{
	public class PlayerNameChangedEvent_Serializer : IProtoSerializer<PlayerNameChangedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly PlayerNameChangedEvent_Serializer Instance = new PlayerNameChangedEvent_Serializer();

		public static readonly System.Guid MetaId_Static = new Guid("4cc494f7-a5f1-3a96-b7f5-3650506332f0");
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

		public static byte[] Serialize_Static(PlayerNameChangedEvent message)
		{
			if (message == null)
				throw new ArgumentNullException("message");
			var __writer = new ProtoWriter();
			// The Event block is always written first, even if it encodes to nothing; the reader
			// skips an empty block.
			__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
			__writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VariableLength);
			// A null name writes no tag 2. After reading, NewName then keeps the value the
			// constructor gives it.
			if (message.NewName != null) __writer.WriteString(2, message.NewName, ProtoFieldEncoding.LengthPrefixed);
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((PlayerNameChangedEvent)message);
		}

		public byte[] Serialize(PlayerNameChangedEvent message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((PlayerNameChangedEvent)message);
		}

		public static void DeserializeFields_Static(PlayerNameChangedEvent message, ProtoReader reader)
		{
			var __isInitializedR = false;
			foreach (var __item in reader)
			{
				switch (__item.Tag)
				{
					case 1:
						message.R = (PlayerNameChangedEvent.Result)__item.ToInt32(ProtoFieldEncoding.VariableLength);
						__isInitializedR = true;
						break;
					case 2:
						// No flag is kept because NewName is optional. If tag 2 repeats, the last
						// string read remains.
						message.NewName = __item.ToString(ProtoFieldEncoding.LengthPrefixed);
						break;
					// Only tag 127 is matched in this branch; every other unknown tag is skipped.
					default:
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
										// Fills the same message object rather than a separate
										// one, so the decoded values land directly on the result.
										Event_Serializer.DeserializeFields_Static(message, __subreader);
									}
								}
								break;
						}
						break;
				}
			}
			// Only R is checked. A payload that holds tags 127 and 2 but no tag 1 still fails.
			if (!__isInitializedR) throw new ProtoMissingRequiredFieldException(typeof(PlayerNameChangedEvent), 1, "R");
		}

		public static PlayerNameChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Because R is required, empty input fails at once and names tag 1.
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(PlayerNameChangedEvent), 1, "R");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new PlayerNameChangedEvent();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public PlayerNameChangedEvent Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public PlayerNameChangedEvent Deserialize(byte[] buffer)
		{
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
