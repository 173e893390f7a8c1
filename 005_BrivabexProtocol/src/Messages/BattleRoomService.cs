/*
 * Converts three battle-room messages to and from tagged binary records with ProtoSharp's
 * ProtoWriter and ProtoReader, using one serializer class per message type. Serialize_Static
 * checks the required fields and then writes each present field under its tag number; where the
 * type has base-class fields, the base type's serializer produces them and they are nested as one
 * bytes record under tag 127. DeserializeFields_Static walks the records in whatever order they
 * arrive and dispatches on the tag. It collects repeated fields into temporary lists and checks
 * the required-field flags only after the loop. Every other entry point, instance or interface,
 * funnels into these two static methods, so a tag or encoding change must be made in both the
 * writer and the reader of the same class.
 */
using System;
using System.Linq;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
/// <summary>
/// Serializer for BattleRoomCreatedEvent. Its base-class portion goes through Event_Serializer
/// under tag 127, and its own fields use tags 1 to 8. Those tags differ from the tags that
/// same-named fields get in the other two serializers in this file, for example LobbyUid is 2 here
/// but 1 in the others.
/// </summary>
public class BattleRoomCreatedEvent_Serializer : global::ProtoSharp.IProtoSerializer<BattleRoomCreatedEvent>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
{
	#region static fields

	/// <summary>
	/// The class has no instance fields, so this one instance serves every caller that needs the
	/// interface form, and all real work happens in the static methods.
	/// </summary>
	public static readonly BattleRoomCreatedEvent_Serializer Instance = new BattleRoomCreatedEvent_Serializer();

	/// <summary>此serializer对应的元数据（对于map类型定义，不是对于内部的protrait结点的元数据）</summary>
	public static readonly Guid MetaId_Static = new Guid("ae80a958-8dc8-38f8-90ff-4c33e63d48b9");

	/// <summary>类型的域的元数据序列化后的数据</summary>
	public static readonly byte[] MetaData_Static = null;

	/// <summary>类型的所有依赖的类型对应的数据序列化后的数据</summary>
	public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	#endregion

	#region meta provider

	/// <summary>
	/// Fixed identifier for this message type's metadata; each serializer class here carries a
	/// distinct value.
	/// </summary>
	public Guid MetaId
	{
		get { return MetaId_Static; }
	}

	/// <summary>
	/// Returns the static field, which is initialised to null, so IProtoMetaProvider callers
	/// receive null here and also from ReferenceMetaProviders.
	/// </summary>
	public byte[] MetaData
	{
		get { return MetaData_Static; }
	}

	public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
	{
		get { return ReferenceMetaProviders_Static; }
	}

	#endregion

	#region serialize methods

	/// <summary>序列化对象</summary>
	public static byte[] Serialize_Static(BattleRoomCreatedEvent message)
	{
		// A null message fails with ArgumentNullException before any bytes are written. The
		// object-typed entry points reach this check too when given null, because casting null to
		// the message type yields null.
		if (message == null)
			throw new ArgumentNullException("message");
		// The first record is tag 127. Event_Serializer.Serialize_Static receives this same
		// message object, and its output is embedded as one bytes field that
		// DeserializeFields_Static later unpacks with a sub-reader.
		var writer = new ProtoWriter();

		// (必须，obj)基类字段
		writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));

		// (必须，int)R
		writer.WriteInt32(1, (Int32)(message.R), ProtoFieldEncoding.Integer);

		// (必须，obj)LobbyUid
		if (message.LobbyUid == null) throw new ProtoMissingRequiredFieldException(typeof(BattleRoomCreatedEvent), 2, "LobbyUid");
		// LobbyUid is encoded by its own serializer and stored as a nested bytes record. The null
		// check above turns a missing value into ProtoMissingRequiredFieldException with tag 2,
		// the same tag the reader reports.
		writer.WriteBytes(2, global::Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));

		// (可选，重复)HumanPlayers
		if (message.HumanPlayers != null)
		{
			// Each player becomes its own tag-3 record, so a list of three players writes three
			// records. A null collection writes nothing, and the reader then produces an empty
			// array, so null does not survive a round trip.
			foreach (var item in message.HumanPlayers)
			{
				// A null element aborts the whole call with ProtoNullValueException; no bytes are
				// returned, so any records already written are simply dropped with the writer.
				if (item == null)
					throw new ProtoNullValueException();
				writer.WriteBytes(3, BattleRoomSnapshot_HumanPlayer_Serializer.Serialize_Static(item));
			}
		}

		// (可选，重复)AIPlayers
		if (message.AIPlayers != null)
		{
			foreach (var item in message.AIPlayers)
			{
				if (item == null)
					throw new ProtoNullValueException();
				writer.WriteBytes(4, BattleRoomSnapshot_AIPlayer_Serializer.Serialize_Static(item));
			}
		}

		// (必须，obj)SceneSettings
		if (message.SceneSettings == null) throw new ProtoMissingRequiredFieldException(typeof(BattleRoomCreatedEvent), 5, "SceneSettings");
		writer.WriteBytes(5, global::Brivabex.Protocol.Battle.BattleSceneSettings_Serializer.Serialize_Static(message.SceneSettings));

		// (可选，int?)BattleRoomId
		if (message.BattleRoomId != null)
		{
			// The cast is reached only after the null check, so a value is always present. The
			// reader assigns the UInt64 it reads straight back to BattleRoomId, and tags 6 and 7
			// use the same ProtoFieldEncoding on both sides.
			writer.WriteUInt64(6, (UInt64)(message.BattleRoomId), ProtoFieldEncoding.Immediate2Bytes);
		}

		// (可选，int?)ChatRoomId
		if (message.ChatRoomId != null)
		{
			writer.WriteUInt64(7, (UInt64)(message.ChatRoomId), ProtoFieldEncoding.Immediate2Bytes);
		}

		// (可选，string)LoginToken
		if (message.LoginToken != null)
		{
			// Only null is skipped, so an empty string is still written as a tag-8 record, while a
			// null token produces no record at all.
			writer.WriteString(8, message.LoginToken, ProtoFieldEncoding.LengthDelimited);
		}
		// Each call builds a fresh writer and returns its buffer; nothing is kept between calls.
		return writer.ToBytesBuffer();
	}

	/// <summary>序列化对象</summary>
	public static byte[] SerializeObject_Static(object message)
	{
		// Object-typed entry point. An argument of another type fails the cast with
		// InvalidCastException before anything is written.
		return Serialize_Static((BattleRoomCreatedEvent)message);
	}

	/// <summary>序列化对象</summary>
	public byte[] Serialize(BattleRoomCreatedEvent message)
	{
		return Serialize_Static(message);
	}

	/// <summary>序列化对象</summary>
	byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
	{
		// Explicit interface form used by generic ProtoSharp callers; it follows the same path,
		// with the same exceptions, as the typed overloads.
		return Serialize_Static((BattleRoomCreatedEvent)message);
	}
	#endregion

	#region deserialize method

	/// <summary>反序列化message对象</summary>
	public static void DeserializeFields_Static(BattleRoomCreatedEvent message, ProtoReader reader)
	{
		// 是否存在指定字段的标记
		var hasR = false;
		// One flag exists per required field. The loop sets these flags, and the checks after the
		// loop turn any flag still false into ProtoMissingRequiredFieldException.
		var hasLobbyUid = false;
		// Repeated records are gathered here in arrival order and copied into arrays after the
		// loop. A message with no tag-3 or tag-4 records therefore ends up with empty arrays, not
		// null.
		System.Collections.Generic.ICollection<BattleRoomSnapshot.HumanPlayer> tempHumanPlayers = new System.Collections.Generic.List<BattleRoomSnapshot.HumanPlayer>();
		System.Collections.Generic.ICollection<BattleRoomSnapshot.AIPlayer> tempAIPlayers = new System.Collections.Generic.List<BattleRoomSnapshot.AIPlayer>();
		var hasSceneSettings = false;

		// 遍历读取内容
		foreach (var fr in reader)
		{
			// Records are handled in whatever order they appear, so tag 127 need not come first. A
			// scalar tag that appears twice overwrites the earlier value; for example, two tag-8
			// records leave the second token.
			switch (fr.Tag)
			{
				case 1:
				{
					// The integer is cast to the Result enum without a range check, so a number
					// with no named member is kept as that raw value.
					message.R = (BattleRoomCreatedEvent.Result)(fr.ToInt32(ProtoFieldEncoding.Integer));
					hasR = true;
					break; // case 1 : message.R
				}
				case 2:
				{
					// ToBytesRef gives a window of buffer, start and length into this record, and
					// that window is passed on to the nested serializer without copying the bytes
					// here.
					var bytesRef = fr.ToBytesRef();
					message.LobbyUid = global::Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
					hasLobbyUid = true;
					break; // case 2 : message.LobbyUid
				}
				case 3:
				{
					var bytesRef = fr.ToBytesRef();
					tempHumanPlayers.Add(BattleRoomSnapshot_HumanPlayer_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
					break; // case 3 : message.HumanPlayers
				}
				case 4:
				{
					var bytesRef = fr.ToBytesRef();
					tempAIPlayers.Add(BattleRoomSnapshot_AIPlayer_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
					break; // case 4 : message.AIPlayers
				}
				case 5:
				{
					var bytesRef = fr.ToBytesRef();
					message.SceneSettings = global::Brivabex.Protocol.Battle.BattleSceneSettings_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
					hasSceneSettings = true;
					break; // case 5 : message.SceneSettings
				}
				case 6:
				{
					// The optional ids have no presence flag. When tag 6 or 7 is absent, the field
					// keeps the value it had on the newly constructed message.
					message.BattleRoomId = fr.ToUInt64(ProtoFieldEncoding.Immediate2Bytes);
					break; // case 6 : message.BattleRoomId
				}
				case 7:
				{
					message.ChatRoomId = fr.ToUInt64(ProtoFieldEncoding.Immediate2Bytes);
					break; // case 7 : message.ChatRoomId
				}
				case 8:
				{
					message.LoginToken = fr.ToString(ProtoFieldEncoding.LengthDelimited);
					break; // case 8 : message.LoginToken
				}
				case 127:
				{
					var bufRef = fr.ToBytesRef();
					// An empty tag-127 blob is skipped, so the base reader is never run over zero
					// bytes and the base-class fields stay at their initial values.
					if (bufRef.Length > 0)
					{
						var subReader = new ProtoReader(bufRef.Buffer, bufRef.Start, bufRef.Length);
						// The base reader fills the same message object, so the base fields and
						// this type's own fields end up on one instance.
						global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, subReader);
					}
					break; // case 127 : global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, global::ProtoSharp.ProtoReader)
				}
				// Unknown tags fall through here and are ignored, so input carrying extra fields
				// can still be read.
				default:
					break;
			}
		}

		// The required checks run in tag order after all input is read. For example, input holding
		// only a tag-5 record fails on R first and reports tag 1.
		if (!hasR)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomCreatedEvent), 1, "R");
		if (!hasLobbyUid)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomCreatedEvent), 2, "LobbyUid");
		// The arrays are assigned between the LobbyUid and SceneSettings checks. When only
		// SceneSettings is missing, the message already holds its player arrays before that
		// exception is thrown.
		message.HumanPlayers = tempHumanPlayers.ToArray();
		message.AIPlayers = tempAIPlayers.ToArray();
		if (!hasSceneSettings)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomCreatedEvent), 5, "SceneSettings");
	}

	/// <summary>反序列化message对象</summary>
	public static BattleRoomCreatedEvent Deserialize_Static(byte[] buffer, int start, int length)
	{
		// 首先检查是否有数据可以处理
		if (buffer == null || buffer.Length == 0 || length == 0)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomCreatedEvent), 1, "R");
		// A null or empty buffer, or a zero length, is reported above as a missing R rather than
		// as an argument error. Worked example with a 10-byte buffer: start 4 with length 6 passes
		// (4+6=10), start 4 with length 7 fails on length, and start 10 fails on start.
		if (start < 0 || start >= buffer.Length)
			throw new System.ArgumentOutOfRangeException("start");
		if (length < 0 || start + length > buffer.Length)
			throw new System.ArgumentOutOfRangeException("length");

		// 初始化message对象
		var message = new BattleRoomCreatedEvent();

		// 获取reader，以便进行读取内容
		var reader = new ProtoReader(buffer, start, length);

		// 进行字段读取
		DeserializeFields_Static(message, reader);

		// 返回解析得出的对象
		return message;
	}

	/// <summary>反序列化message对象</summary>
	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		// Object-returning form for callers that know the message only as object; its results and
		// exceptions match Deserialize_Static.
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>反序列化message对象</summary>
	public BattleRoomCreatedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>反序列化message对象</summary>
	public BattleRoomCreatedEvent Deserialize(byte[] buffer)
	{
		// A null buffer is forwarded as (null, 0, 0), so it gets the same missing-required-field
		// exception as empty input instead of failing on buffer.Length.
		if (buffer == null)
			return Deserialize_Static(null, 0, 0);
		else
			return Deserialize_Static(buffer, 0, buffer.Length);
	}

	/// <summary>反序列化message对象</summary>
	object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>反序列化message对象</summary>
	object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
	{
		// Same null forwarding as the typed Deserialize(byte[]) overload, exposed through the
		// non-generic interface.
		if (buffer == null)
			return Deserialize_Static(null, 0, 0);
		else
			return Deserialize_Static(buffer, 0, buffer.Length);
	}
	#endregion
}
/// <summary>
/// Serializer for BattleRoomSnapshot, whose base-class fields come from Snapshot_Serializer under
/// tag 127. Its tags run from 1 to 23 with gaps, and only tags 1 to 5 are required when reading.
/// </summary>
public class BattleRoomSnapshot_Serializer : global::ProtoSharp.IProtoSerializer<BattleRoomSnapshot>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
{
	#region static fields

	public static readonly BattleRoomSnapshot_Serializer Instance = new BattleRoomSnapshot_Serializer();

	/// <summary>此serializer对应的元数据（对于map类型定义，不是对于内部的protrait结点的元数据）</summary>
	public static readonly Guid MetaId_Static = new Guid("115f8c8d-519e-3884-a951-9bc5f0f1366d");

	/// <summary>类型的域的元数据序列化后的数据</summary>
	public static readonly byte[] MetaData_Static = null;

	/// <summary>类型的所有依赖的类型对应的数据序列化后的数据</summary>
	public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	#endregion

	#region meta provider

	public Guid MetaId
	{
		get { return MetaId_Static; }
	}

	public byte[] MetaData
	{
		get { return MetaData_Static; }
	}

	public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
	{
		get { return ReferenceMetaProviders_Static; }
	}

	#endregion

	#region serialize methods

	/// <summary>序列化对象</summary>
	public static byte[] Serialize_Static(BattleRoomSnapshot message)
	{
		if (message == null)
			throw new ArgumentNullException("message");
		// Tag 127 carries Snapshot_Serializer's output for this same object. BattleRoomId,
		// ChatRoomId, Status and CreateTime are written unconditionally, so even a zero value is
		// sent and sets the reader's presence flag.
		var writer = new ProtoWriter();

		// (必须，obj)基类字段
		writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Snapshot_Serializer.Serialize_Static(message));

		// (必须，obj)LobbyUid
		if (message.LobbyUid == null) throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot), 1, "LobbyUid");
		// LobbyUid uses tag 1 in this type, unlike tag 2 in BattleRoomCreatedEvent; the reader
		// below and the empty-input exception both name tag 1.
		writer.WriteBytes(1, global::Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));

		// (必须，int)BattleRoomId
		writer.WriteUInt64(2, message.BattleRoomId, ProtoFieldEncoding.Immediate2Bytes);

		// (必须，int)ChatRoomId
		writer.WriteUInt64(3, message.ChatRoomId, ProtoFieldEncoding.Immediate2Bytes);

		// (必须，int)Status
		writer.WriteInt32(4, (Int32)(message.Status), ProtoFieldEncoding.Integer);

		// (必须，int)CreateTime
		writer.WriteInt64(5, message.CreateTime, ProtoFieldEncoding.Immediate2Bytes);

		// (可选，重复)HumanPlayers
		if (message.HumanPlayers != null)
		{
			// Human and AI players reuse the nested HumanPlayer and AIPlayer serializers under
			// tags 6 and 7. A null element throws ProtoNullValueException, just as in the event
			// serializer.
			foreach (var item in message.HumanPlayers)
			{
				if (item == null)
					throw new ProtoNullValueException();
				writer.WriteBytes(6, BattleRoomSnapshot_HumanPlayer_Serializer.Serialize_Static(item));
			}
		}

		// (可选，重复)AIPlayers
		if (message.AIPlayers != null)
		{
			foreach (var item in message.AIPlayers)
			{
				if (item == null)
					throw new ProtoNullValueException();
				writer.WriteBytes(7, BattleRoomSnapshot_AIPlayer_Serializer.Serialize_Static(item));
			}
		}

		// (可选，string)LoginToken
		if (message.LoginToken != null)
		{
			writer.WriteString(8, message.LoginToken, ProtoFieldEncoding.LengthDelimited);
		}

		// (可选，obj)SceneSettings
		if (message.SceneSettings != null)
		{
			// SceneSettings is optional in a snapshot, unlike in the other two messages, so a null
			// value writes no tag-11 record and reads back as absent.
			writer.WriteBytes(11, global::Brivabex.Protocol.Battle.BattleSceneSettings_Serializer.Serialize_Static(message.SceneSettings));
		}

		// (可选，string)ServerAddress
		if (message.ServerAddress != null)
		{
			writer.WriteString(12, message.ServerAddress, ProtoFieldEncoding.LengthDelimited);
		}

		// (可选，ushort?)ServerPort
		if (message.ServerPort != null)
		{
			// The ushort port is widened to Int32 for writing, and the reader narrows it back with
			// a UInt16 cast, so a port such as 8080 round-trips unchanged.
			writer.WriteInt32(13, message.ServerPort.Value, ProtoFieldEncoding.Integer);
		}

		// (可选，long?)StartTime
		if (message.StartTime != null)
		{
			// StartTime and CompleteTime are nullable longs. Only present values are written, and
			// the reader assigns them back using the same encoding for tags 14 and 22.
			writer.WriteInt64(14, message.StartTime.Value, ProtoFieldEncoding.Immediate2Bytes);
		}

		// (可选，obj)BattleResult
		if (message.BattleResult != null)
		{
			// The battle result is nested through GameResult_Serializer as a tag-21 bytes record,
			// and it is written only when non-null.
			writer.WriteBytes(21, global::Brivabex.Protocol.Battle.GameResult_Serializer.Serialize_Static(message.BattleResult));
		}

		// (可选，long?)CompleteTime
		if (message.CompleteTime != null)
		{
			writer.WriteInt64(22, message.CompleteTime.Value, ProtoFieldEncoding.Immediate2Bytes);
		}

		// (可选，重复)PlayerLikes
		if (message.PlayerLikes != null)
		{
			// Like entries go under tag 23. The reader collects them into a List rather than an
			// array, so after a round trip this field is a List, and an absent field becomes an
			// empty List.
			foreach (var item in message.PlayerLikes)
			{
				if (item == null)
					throw new ProtoNullValueException();
				writer.WriteBytes(23, BattleRoomSnapshot_PlayerLike_Serializer.Serialize_Static(item));
			}
		}
		return writer.ToBytesBuffer();
	}

	/// <summary>序列化对象</summary>
	public static byte[] SerializeObject_Static(object message)
	{
		return Serialize_Static((BattleRoomSnapshot)message);
	}

	/// <summary>序列化对象</summary>
	public byte[] Serialize(BattleRoomSnapshot message)
	{
		return Serialize_Static(message);
	}

	/// <summary>序列化对象</summary>
	byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((BattleRoomSnapshot)message);
	}
	#endregion

	#region deserialize method

	/// <summary>反序列化message对象</summary>
	public static void DeserializeFields_Static(BattleRoomSnapshot message, ProtoReader reader)
	{
		// 是否存在指定字段的标记
		var hasLobbyUid = false;
		// Presence flags exist only for tags 1 to 5. Every later tag is optional and simply stays
		// unset when its record is missing.
		var hasBattleRoomId = false;
		var hasChatRoomId = false;
		var hasStatus = false;
		var hasCreateTime = false;
		System.Collections.Generic.ICollection<BattleRoomSnapshot.HumanPlayer> tempHumanPlayers = new System.Collections.Generic.List<BattleRoomSnapshot.HumanPlayer>();
		System.Collections.Generic.ICollection<BattleRoomSnapshot.AIPlayer> tempAIPlayers = new System.Collections.Generic.List<BattleRoomSnapshot.AIPlayer>();
		// PlayerLikes gets a fresh List before the loop, and the loop adds straight into it.
		// Unlike the player arrays, this field is therefore already set on the message if a
		// required check later throws.
		message.PlayerLikes = new System.Collections.Generic.List<BattleRoomSnapshot.PlayerLike>();
		System.Collections.Generic.ICollection<BattleRoomSnapshot.PlayerLike> tempPlayerLikes = message.PlayerLikes;

		// 遍历读取内容
		foreach (var fr in reader)
		{
			// Because the required flags are checked only after the loop, records for tags 1 to 5
			// may appear anywhere in the input, even after optional records.
			switch (fr.Tag)
			{
				case 1:
				{
					var bytesRef = fr.ToBytesRef();
					message.LobbyUid = global::Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
					hasLobbyUid = true;
					break; // case 1 : message.LobbyUid
				}
				case 2:
				{
					message.BattleRoomId = fr.ToUInt64(ProtoFieldEncoding.Immediate2Bytes);
					hasBattleRoomId = true;
					break; // case 2 : message.BattleRoomId
				}
				case 3:
				{
					message.ChatRoomId = fr.ToUInt64(ProtoFieldEncoding.Immediate2Bytes);
					hasChatRoomId = true;
					break; // case 3 : message.ChatRoomId
				}
				case 4:
				{
					// Status is cast to RoomStatus without a range check, so an unnamed number is
					// kept as is.
					message.Status = (BattleRoomSnapshot.RoomStatus)(fr.ToInt32(ProtoFieldEncoding.Integer));
					hasStatus = true;
					break; // case 4 : message.Status
				}
				case 5:
				{
					message.CreateTime = fr.ToInt64(ProtoFieldEncoding.Immediate2Bytes);
					hasCreateTime = true;
					break; // case 5 : message.CreateTime
				}
				case 6:
				{
					var bytesRef = fr.ToBytesRef();
					tempHumanPlayers.Add(BattleRoomSnapshot_HumanPlayer_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
					break; // case 6 : message.HumanPlayers
				}
				case 7:
				{
					var bytesRef = fr.ToBytesRef();
					tempAIPlayers.Add(BattleRoomSnapshot_AIPlayer_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
					break; // case 7 : message.AIPlayers
				}
				case 8:
				{
					message.LoginToken = fr.ToString(ProtoFieldEncoding.LengthDelimited);
					break; // case 8 : message.LoginToken
				}
				// Tags 9, 10 and 15 to 20 are matched explicitly but do nothing, so records
				// carrying them are read past and dropped. Serialize_Static never writes these
				// tags.
				case 9:
				{
					break; // case 9 : removed
				}
				case 10:
				{
					break; // case 10 : removed
				}
				case 11:
				{
					var bytesRef = fr.ToBytesRef();
					message.SceneSettings = global::Brivabex.Protocol.Battle.BattleSceneSettings_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
					break; // case 11 : message.SceneSettings
				}
				case 12:
				{
					message.ServerAddress = fr.ToString(ProtoFieldEncoding.LengthDelimited);
					break; // case 12 : message.ServerAddress
				}
				case 13:
				{
					// The Int32 read here is narrowed to UInt16, which pairs with the widening
					// write in Serialize_Static.
					message.ServerPort = (UInt16)(fr.ToInt32(ProtoFieldEncoding.Integer));
					break; // case 13 : message.ServerPort
				}
				case 14:
				{
					message.StartTime = fr.ToInt64(ProtoFieldEncoding.Immediate2Bytes);
					break; // case 14 : message.StartTime
				}
				case 15:
				{
					break; // case 15 : removed
				}
				case 16:
				{
					break; // case 16 : removed
				}
				case 17:
				{
					break; // case 17 : removed
				}
				case 18:
				{
					break; // case 18 : removed
				}
				case 19:
				{
					break; // case 19 : removed
				}
				case 20:
				{
					break; // case 20 : removed
				}
				case 21:
				{
					var bytesRef = fr.ToBytesRef();
					message.BattleResult = global::Brivabex.Protocol.Battle.GameResult_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
					break; // case 21 : message.BattleResult
				}
				case 22:
				{
					message.CompleteTime = fr.ToInt64(ProtoFieldEncoding.Immediate2Bytes);
					break; // case 22 : message.CompleteTime
				}
				case 23:
				{
					var bytesRef = fr.ToBytesRef();
					// Each tag-23 record appends one PlayerLike to the list that is already
					// attached to the message.
					tempPlayerLikes.Add(BattleRoomSnapshot_PlayerLike_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
					break; // case 23 : message.PlayerLikes
				}
				case 127:
				{
					var bufRef = fr.ToBytesRef();
					// As in the event serializer, an empty base blob is skipped and the base
					// fields keep their initial values.
					if (bufRef.Length > 0)
					{
						var subReader = new ProtoReader(bufRef.Buffer, bufRef.Start, bufRef.Length);
						global::Brivabex.Protocol.EventSourcing.Snapshot_Serializer.DeserializeFields_Static(message, subReader);
					}
					break; // case 127 : global::Brivabex.Protocol.EventSourcing.Snapshot_Serializer.DeserializeFields_Static(message, global::ProtoSharp.ProtoReader)
				}
				default:
					break;
			}
		}

		// Example: input with records for tags 1, 2 and 4 but not 3 passes the first two checks,
		// then throws for ChatRoomId with tag 3.
		if (!hasLobbyUid)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot), 1, "LobbyUid");
		if (!hasBattleRoomId)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot), 2, "BattleRoomId");
		if (!hasChatRoomId)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot), 3, "ChatRoomId");
		if (!hasStatus)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot), 4, "Status");
		if (!hasCreateTime)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot), 5, "CreateTime");
		// The player arrays are set only after all five required checks pass; if any check throws,
		// they stay unassigned.
		message.HumanPlayers = tempHumanPlayers.ToArray();
		message.AIPlayers = tempAIPlayers.ToArray();
	}

	/// <summary>反序列化message对象</summary>
	public static BattleRoomSnapshot Deserialize_Static(byte[] buffer, int start, int length)
	{
		// 首先检查是否有数据可以处理
		if (buffer == null || buffer.Length == 0 || length == 0)
			throw new ProtoMissingRequiredFieldException(typeof(BattleRoomSnapshot), 1, "LobbyUid");
		// Empty or null input is reported above as a missing LobbyUid, the first required field
		// here. Non-empty input then goes through the same start and length range checks as the
		// event serializer.
		if (start < 0 || start >= buffer.Length)
			throw new System.ArgumentOutOfRangeException("start");
		if (length < 0 || start + length > buffer.Length)
			throw new System.ArgumentOutOfRangeException("length");

		// 初始化message对象
		var message = new BattleRoomSnapshot();

		// 获取reader，以便进行读取内容
		var reader = new ProtoReader(buffer, start, length);

		// 进行字段读取
		DeserializeFields_Static(message, reader);

		// 返回解析得出的对象
		return message;
	}

	/// <summary>反序列化message对象</summary>
	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>反序列化message对象</summary>
	public BattleRoomSnapshot Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>反序列化message对象</summary>
	public BattleRoomSnapshot Deserialize(byte[] buffer)
	{
		// A null buffer is routed through Deserialize_Static so it gets the missing-LobbyUid
		// exception rather than a null dereference.
		if (buffer == null)
			return Deserialize_Static(null, 0, 0);
		else
			return Deserialize_Static(buffer, 0, buffer.Length);
	}

	/// <summary>反序列化message对象</summary>
	object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>反序列化message对象</summary>
	object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
	{
		if (buffer == null)
			return Deserialize_Static(null, 0, 0);
		else
			return Deserialize_Static(buffer, 0, buffer.Length);
	}
	#endregion
}
/// <summary>
/// Serializer for CreateBattleRoom, which has no base-class record. Tag 127 is never written, and
/// if it appears on input it falls to the default case and is ignored. LobbyUid (tag 1) and
/// SceneSettings (tag 4) are required.
/// </summary>
public class CreateBattleRoom_Serializer : ProtoSharp.IProtoSerializer<CreateBattleRoom>, ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
{
	#region static fields

	public static readonly CreateBattleRoom_Serializer Instance = new CreateBattleRoom_Serializer();

	/// <summary>此serializer对应的元数据（对于map类型定义，不是对于内部的protrait结点的元数据）</summary>
	public static readonly Guid MetaId_Static = new Guid("0bd74ce1-0076-341b-a482-8c7849314524");

	/// <summary>类型的域的元数据序列化后的数据</summary>
	public static readonly byte[] MetaData_Static = null;

	/// <summary>类型的所有依赖的类型对应的数据序列化后的数据</summary>
	public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	#endregion

	#region meta provider

	public Guid MetaId
	{
		get { return MetaId_Static; }
	}

	public byte[] MetaData
	{
		get { return MetaData_Static; }
	}

	public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
	{
		get { return ReferenceMetaProviders_Static; }
	}

	#endregion

	#region serialize methods

	/// <summary>序列化对象</summary>
	public static byte[] Serialize_Static(CreateBattleRoom message)
	{
		if (message == null)
			throw new ArgumentNullException("message");
		// Records are written in tag order 1 to 6, and each required field is checked just before
		// its own record. A message missing both LobbyUid and SceneSettings therefore reports
		// LobbyUid.
		var writer = new ProtoWriter();

		// (必须，obj)LobbyUid
		if (message.LobbyUid == null) throw new ProtoMissingRequiredFieldException(typeof(CreateBattleRoom), 1, "LobbyUid");
		writer.WriteBytes(1, global::Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));

		// (可选，重复)HumanPlayers
		if (message.HumanPlayers != null)
		{
			// The same HumanPlayer and AIPlayer serializers as the snapshot are used here, under
			// tags 2 and 3. A null collection is skipped, and a null element throws.
			foreach (var item in message.HumanPlayers)
			{
				if (item == null)
					throw new ProtoNullValueException();
				writer.WriteBytes(2, BattleRoomSnapshot_HumanPlayer_Serializer.Serialize_Static(item));
			}
		}

		// (可选，重复)AIPlayers
		if (message.AIPlayers != null)
		{
			foreach (var item in message.AIPlayers)
			{
				if (item == null)
					throw new ProtoNullValueException();
				writer.WriteBytes(3, BattleRoomSnapshot_AIPlayer_Serializer.Serialize_Static(item));
			}
		}

		// (必须，obj)SceneSettings
		if (message.SceneSettings == null) throw new ProtoMissingRequiredFieldException(typeof(CreateBattleRoom), 4, "SceneSettings");
		writer.WriteBytes(4, global::Brivabex.Protocol.Battle.BattleSceneSettings_Serializer.Serialize_Static(message.SceneSettings));

		// (可选，int?)BattleRoomId
		if (message.BattleRoomId != null)
		{
			// The optional ids are written only when present, under tags 5 and 6, and are read
			// back into the same nullable properties.
			writer.WriteUInt64(5, (UInt64)(message.BattleRoomId), ProtoFieldEncoding.Immediate2Bytes);
		}

		// (可选，int?)ChatRoomId
		if (message.ChatRoomId != null)
		{
			writer.WriteUInt64(6, (UInt64)(message.ChatRoomId), ProtoFieldEncoding.Immediate2Bytes);
		}
		return writer.ToBytesBuffer();
	}

	/// <summary>序列化对象</summary>
	public static byte[] SerializeObject_Static(object message)
	{
		return Serialize_Static((CreateBattleRoom)message);
	}

	/// <summary>序列化对象</summary>
	public byte[] Serialize(CreateBattleRoom message)
	{
		return Serialize_Static(message);
	}

	/// <summary>序列化对象</summary>
	byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message)
	{
		return Serialize_Static((CreateBattleRoom)message);
	}
	#endregion

	#region deserialize method

	/// <summary>反序列化message对象</summary>
	public static void DeserializeFields_Static(CreateBattleRoom message, ProtoReader reader)
	{
		// 是否存在指定字段的标记
		var hasLobbyUid = false;
		// The player records collect here and become arrays after the loop, so an input without
		// tag-2 or tag-3 records yields empty arrays.
		System.Collections.Generic.ICollection<BattleRoomSnapshot.HumanPlayer> tempHumanPlayers = new System.Collections.Generic.List<BattleRoomSnapshot.HumanPlayer>();
		System.Collections.Generic.ICollection<BattleRoomSnapshot.AIPlayer> tempAIPlayers = new System.Collections.Generic.List<BattleRoomSnapshot.AIPlayer>();
		var hasSceneSettings = false;

		// 遍历读取内容
		foreach (var fr in reader)
		{
			// Records may arrive in any order. A repeated tag-1 or tag-4 record replaces the
			// earlier value, while tags 2 and 3 accumulate.
			switch (fr.Tag)
			{
				case 1:
				{
					var bytesRef = fr.ToBytesRef();
					message.LobbyUid = global::Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
					hasLobbyUid = true;
					break; // case 1 : message.LobbyUid
				}
				case 2:
				{
					var bytesRef = fr.ToBytesRef();
					tempHumanPlayers.Add(BattleRoomSnapshot_HumanPlayer_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
					break; // case 2 : message.HumanPlayers
				}
				case 3:
				{
					var bytesRef = fr.ToBytesRef();
					tempAIPlayers.Add(BattleRoomSnapshot_AIPlayer_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
					break; // case 3 : message.AIPlayers
				}
				case 4:
				{
					var bytesRef = fr.ToBytesRef();
					message.SceneSettings = global::Brivabex.Protocol.Battle.BattleSceneSettings_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
					hasSceneSettings = true;
					break; // case 4 : message.SceneSettings
				}
				case 5:
				{
					message.BattleRoomId = fr.ToUInt64(ProtoFieldEncoding.Immediate2Bytes);
					break; // case 5 : message.BattleRoomId
				}
				case 6:
				{
					message.ChatRoomId = fr.ToUInt64(ProtoFieldEncoding.Immediate2Bytes);
					break; // case 6 : message.ChatRoomId
				}
				// Unrecognised tags, including 127, are ignored here.
				default:
					break;
			}
		}

		// LobbyUid is checked first, then the arrays are assigned, then SceneSettings is checked;
		// input without tag 4 therefore throws only after the player arrays are already set.
		if (!hasLobbyUid)
			throw new ProtoMissingRequiredFieldException(typeof(CreateBattleRoom), 1, "LobbyUid");
		message.HumanPlayers = tempHumanPlayers.ToArray();
		message.AIPlayers = tempAIPlayers.ToArray();
		if (!hasSceneSettings)
			throw new ProtoMissingRequiredFieldException(typeof(CreateBattleRoom), 4, "SceneSettings");
	}

	/// <summary>反序列化message对象</summary>
	public static CreateBattleRoom Deserialize_Static(byte[] buffer, int start, int length)
	{
		// 首先检查是否有数据可以处理
		if (buffer == null || buffer.Length == 0 || length == 0)
			throw new ProtoMissingRequiredFieldException(typeof(CreateBattleRoom), 1, "LobbyUid");
		// Zero-length or null input is reported above as a missing LobbyUid. These range checks
		// reject a start at or past the end, and any length that runs beyond the buffer.
		if (start < 0 || start >= buffer.Length)
			throw new System.ArgumentOutOfRangeException("start");
		if (length < 0 || start + length > buffer.Length)
			throw new System.ArgumentOutOfRangeException("length");

		// 初始化message对象
		var message = new CreateBattleRoom();

		// 获取reader，以便进行读取内容
		var reader = new ProtoReader(buffer, start, length);

		// 进行字段读取
		DeserializeFields_Static(message, reader);

		// 返回解析得出的对象
		return message;
	}

	/// <summary>反序列化message对象</summary>
	public static object DeserializeObject_Static(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>反序列化message对象</summary>
	public CreateBattleRoom Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>反序列化message对象</summary>
	public CreateBattleRoom Deserialize(byte[] buffer)
	{
		// A null buffer is passed as (null, 0, 0) so that it reports the same missing-LobbyUid
		// exception as empty input.
		if (buffer == null)
			return Deserialize_Static(null, 0, 0);
		else
			return Deserialize_Static(buffer, 0, buffer.Length);
	}

	/// <summary>反序列化message对象</summary>
	object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>反序列化message对象</summary>
	object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
	{
		if (buffer == null)
			return Deserialize_Static(null, 0, 0);
		else
			return Deserialize_Static(buffer, 0, buffer.Length);
	}
	#endregion
}
}
