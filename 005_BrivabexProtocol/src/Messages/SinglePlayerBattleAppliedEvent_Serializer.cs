/*
 * Converts a SinglePlayerBattleAppliedEvent to and from ProtoSharp's tagged fields. The part
 * handled by Event_Serializer travels as a nested block under tag 127. The event's own fields
 * follow: R, BattleTeamPref and BattleCharacterPref at tags 1 to 3 are required enum values.
 * LobbyUid at tag 4, encoded by LobbyUid_Serializer, and the nullable ApplicationId at tag 5 are
 * optional. Reading fills one message object, handing the tag-127 block to Event_Serializer
 * through a sub-reader, and then checks that the three required tags appeared. The instance and
 * interface methods forward to the static ones.
 */
using System;
using ProtoSharp;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;

namespace Brivabex.Protocol.Messages
{
	public class SinglePlayerBattleAppliedEvent_Serializer : IProtoSerializer<SinglePlayerBattleAppliedEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly SinglePlayerBattleAppliedEvent_Serializer Instance = new SinglePlayerBattleAppliedEvent_Serializer();

		public static readonly System.Guid MetaId_Static = new Guid("82ebb41d-e135-3734-9412-399efce42ae9");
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

		public static byte[] Serialize_Static(SinglePlayerBattleAppliedEvent message)
		{
			if (message == null)
				throw new ArgumentNullException("message");
			var __writer = new ProtoWriter();
			__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
			__writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VariableLength);
			// The enum preferences are value types, so they are written even when they hold their
			// default value. This keeps the required-field check on the reading side satisfied for
			// any message this method produced.
			__writer.WriteInt32(2, (int)message.BattleTeamPref, ProtoFieldEncoding.VariableLength);
			__writer.WriteInt32(3, (int)message.BattleCharacterPref, ProtoFieldEncoding.VariableLength);
			// LobbyUid and ApplicationId form the optional pair. A null LobbyUid, or an
			// ApplicationId without a value, writes no field, and after reading such a field stays
			// as the constructor leaves it.
			if (message.LobbyUid != null) __writer.WriteBytes(4, LobbyUid_Serializer.Serialize_Static(message.LobbyUid));
			// Only the underlying ulong is written. For an ApplicationId of 42 the field holds 42,
			// and reading it back stores 42 with HasValue true.
			if (message.ApplicationId.HasValue) __writer.WriteUInt64(5, message.ApplicationId.Value, ProtoFieldEncoding.FixedLength);
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((SinglePlayerBattleAppliedEvent)message);
		}

		public byte[] Serialize(SinglePlayerBattleAppliedEvent message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((SinglePlayerBattleAppliedEvent)message);
		}

		public static void DeserializeFields_Static(SinglePlayerBattleAppliedEvent message, ProtoReader reader)
		{
			// Flags track only tags 1 to 3; tags 4 and 5 may be absent.
			var __isInitializedR = false;
			var __isInitializedBattleTeamPref = false;
			var __isInitializedBattleCharacterPref = false;
			foreach (var __item in reader)
			{
				switch (__item.Tag)
				{
					case 1:
						// The enum casts here and below do not check the integer against the
						// declared members, so an unknown value is stored as it is.
						message.R = (SinglePlayerBattleAppliedEvent.Result)__item.ToInt32(ProtoFieldEncoding.VariableLength);
						__isInitializedR = true;
						break;
					case 2:
						message.BattleTeamPref = (BattleTeamPref)__item.ToInt32(ProtoFieldEncoding.VariableLength);
						__isInitializedBattleTeamPref = true;
						break;
					case 3:
						message.BattleCharacterPref = (BattleCharacterPref)__item.ToInt32(ProtoFieldEncoding.VariableLength);
						__isInitializedBattleCharacterPref = true;
						break;
					case 4:
						{
							var __value = __item.ToBytesRef();
							// The nested identifier is decoded from its own slice of the buffer. A
							// repeated tag 4 replaces the earlier identifier.
							message.LobbyUid = LobbyUid_Serializer.Deserialize_Static(__value.Buffer, __value.Start, __value.Length);
						}
						break;
					case 5:
						// Assigning the ulong gives the nullable field a value, so HasValue is
						// true after any tag 5, even one holding 0.
						message.ApplicationId = __item.ToUInt64(ProtoFieldEncoding.FixedLength);
						break;
					default:
						// Only tag 127 is matched in this branch; every other unknown tag is
						// skipped.
						switch (__item.Tag)
						{
							case 127:
								{
									var __value = __item.ToBytesRef();
									// A zero-length Event block is skipped rather than parsed.
									if (__value.Length > 0)
									{
										var __subreader = new ProtoReader(__value.Buffer, __value.Start, __value.Length);
										// Fills the same message object, so the Event part's
										// values land directly on the result.
										Event_Serializer.DeserializeFields_Static(message, __subreader);
									}
								}
								break;
						}
						break;
				}
			}
			// The checks run in tag order. When both tags 2 and 3 are missing, the exception names
			// BattleTeamPref.
			if (!__isInitializedR) throw new ProtoMissingRequiredFieldException(typeof(SinglePlayerBattleAppliedEvent), 1, "R");
			if (!__isInitializedBattleTeamPref) throw new ProtoMissingRequiredFieldException(typeof(SinglePlayerBattleAppliedEvent), 2, "BattleTeamPref");
			if (!__isInitializedBattleCharacterPref) throw new ProtoMissingRequiredFieldException(typeof(SinglePlayerBattleAppliedEvent), 3, "BattleCharacterPref");
		}

		public static SinglePlayerBattleAppliedEvent Deserialize_Static(byte[] buffer, int start, int length)
		{
			// With three required fields, empty input fails at once and names tag 1.
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SinglePlayerBattleAppliedEvent), 1, "R");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new SinglePlayerBattleAppliedEvent();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public SinglePlayerBattleAppliedEvent Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public SinglePlayerBattleAppliedEvent Deserialize(byte[] buffer)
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
