/*
 * Converts the device, player snapshot and tutorial progress messages to and from a tagged binary
 * form with ProtoSharp's writer and reader. Each serializer writes required fields unconditionally
 * or throws when they are null, and skips optional reference fields that are null. Nested messages
 * are written as byte blobs by their own serializers. On read, a loop dispatches on each tag and
 * records which required fields were seen, then throws for the first one missing. Instance and
 * interface methods forward to the statics. BattleTutorialProgress has no required field, so an
 * empty buffer yields an empty message instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages {
	//>-------------------------------------------------------------------------
	public class DeviceInfo_Serializer : IProtoSerializer<DeviceInfo> {

		/// <summary>
		/// Shared instance with no state; every member delegates to the static methods.
		/// </summary>
		public static readonly DeviceInfo_Serializer Instance = new DeviceInfo_Serializer();

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public static readonly Guid MetaId_Static = new Guid(new byte[] {
			0xa6,0x15,0xc2,0xb5,0x5b,0x06,0x36,0x33,0xa1,0x2f,0x0d,0x96,0x09,0x65,0x5b,0xa8
		});

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public static readonly byte[] MetaData_Static = null;

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		
		#region Serializers
		/// <summary>
		/// Fields are written in tag order 1 to 12; a null message throws before a writer is
		/// created.
		/// </summary>
		public static byte[] Serialize_Static(DeviceInfo message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoWriter();
			// Required strings are null-checked right before they are written, so a null
			// AppVersion throws after DeviceId has already been written into the discarded writer.
			if (message.DeviceId == null) {
				throw new ProtoMissingRequiredFieldException(typeof(DeviceInfo), 1, "DeviceId");
			}
			writer.WriteString(1, message.DeviceId, ProtoFieldEncoding.LengthDelimited);
			if (message.AppVersion == null) {
				throw new ProtoMissingRequiredFieldException(typeof(DeviceInfo), 2, "AppVersion");
			}
			writer.WriteString(2, message.AppVersion, ProtoFieldEncoding.LengthDelimited);
			// AbVersion is a value type, so it is always written, even as 0, which satisfies the
			// reader's presence check.
			writer.WriteUInt32(3, message.AbVersion, ProtoFieldEncoding.Fixed32);
			// Tags 4 to 11 are optional strings: a null value writes nothing, and the reader
			// leaves that member unassigned.
			if (message.Cpu != null) {
				writer.WriteString(4, message.Cpu, ProtoFieldEncoding.LengthDelimited);
			}
			if (message.Gpu != null) {
				writer.WriteString(5, message.Gpu, ProtoFieldEncoding.LengthDelimited);
			}
			if (message.SystemHardware != null) {
				writer.WriteString(6, message.SystemHardware, ProtoFieldEncoding.LengthDelimited);
			}
			if (message.TelecomOper != null) {
				writer.WriteString(7, message.TelecomOper, ProtoFieldEncoding.LengthDelimited);
			}
			if (message.Network != null) {
				writer.WriteString(8, message.Network, ProtoFieldEncoding.LengthDelimited);
			}
			if (message.RegChannel != null) {
				writer.WriteString(9, message.RegChannel, ProtoFieldEncoding.LengthDelimited);
			}
			if (message.LoginChannel != null) {
				writer.WriteString(10, message.LoginChannel, ProtoFieldEncoding.LengthDelimited);
			}
			if (message.LoginIP != null) {
				writer.WriteString(11, message.LoginIP, ProtoFieldEncoding.LengthDelimited);
			}
			// The nested tag-12 message is written only when present, as one byte blob from its
			// own serializer.
			if (message.AppleInfo != null) {
				byte[] buffer = AppleInfo_Serializer.Serialize_Static(message.AppleInfo);
				writer.WriteBytes(12, buffer);
			}
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((DeviceInfo)message);
		}

		/// <summary>
		/// Serialize the given message to a byte buffer.
		/// </summary>
		public byte[] Serialize(DeviceInfo message) {
			return Serialize_Static(message);
		}
		
		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((DeviceInfo)message);
		}
		#endregion

		#region Deserializers
		/// <summary>
		/// Only tags 1, 2 and 3 are tracked for presence, because they are the only fields the
		/// writer requires.
		/// </summary>
		public static void DeserializeFields_Static(DeviceInfo message, ProtoReader reader) {
			Boolean __Has_AbVersion = false;
			Boolean __Has_AppVersion = false;
			Boolean __Has_DeviceId = false;
			foreach (var __field in reader) {
				switch ((Int32)__field.Tag) {
				case 1:
					message.DeviceId = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					__Has_DeviceId = true;
					break;
				case 2:
					message.AppVersion = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					__Has_AppVersion = true;
					break;
				case 3:
					message.AbVersion = __field.ToUInt32(ProtoFieldEncoding.Fixed32);
					__Has_AbVersion = true;
					break;
				case 4:
					message.Cpu = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 5:
					message.Gpu = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 6:
					message.SystemHardware = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 7:
					message.TelecomOper = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 8:
					message.Network = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 9:
					message.RegChannel = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 10:
					message.LoginChannel = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 11:
					message.LoginIP = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 12:
					{
						var __subBuffer = __field.ToBytesRef();
						message.AppleInfo = AppleInfo_Serializer.Deserialize_Static(__subBuffer.Buffer, __subBuffer.Start, __subBuffer.Length);
					}
					break;
				}
			}
			// The checks run in tag order, so the exception names the lowest-numbered missing
			// field.
			if (!__Has_DeviceId) {
				throw new ProtoMissingRequiredFieldException(typeof(DeviceInfo), 1, "DeviceId");
			}
			if (!__Has_AppVersion) {
				throw new ProtoMissingRequiredFieldException(typeof(DeviceInfo), 2, "AppVersion");
			}
			if (!__Has_AbVersion) {
				throw new ProtoMissingRequiredFieldException(typeof(DeviceInfo), 3, "AbVersion");
			}
		}

		public static DeviceInfo Deserialize_Static(byte[] buffer, int start, int length) {
			// An empty or null buffer is reported as missing DeviceId, the first required field.
			if (buffer == null || (buffer.Length == 0 || length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(DeviceInfo), 1, "DeviceId");
			}
			// The start check runs after the empty check. For example, a 5-byte buffer with start
			// 5 and length 1 throws for "start", but with length 0 it throws the missing-field
			// exception instead.
			if (start < 0 || (start >= buffer.Length)) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length > buffer.Length)) {
				throw new ArgumentOutOfRangeException("length");
			}
			DeviceInfo message = new DeviceInfo();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Deserialize an instance of <see cref="DeviceInfo"/> from the given byte buffer.
		/// </summary>
		public DeviceInfo Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		/// <summary>
		/// Deserialize an instance of <see cref="DeviceInfo"/> from the given byte buffer.
		/// </summary>
		public DeviceInfo Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
		#endregion
	} // class DeviceInfo_Serializer

	//>-------------------------------------------------------------------------
	public class PlayerSnapshot_Serializer : IProtoSerializer<PlayerSnapshot> {

		public static readonly PlayerSnapshot_Serializer Instance = new PlayerSnapshot_Serializer();

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public static readonly Guid MetaId_Static = new Guid(new byte[] {
			0x37,0xfb,0xa8,0x29,0xd9,0x08,0x3b,0x7e,0xb5,0x6a,0xe6,0x8e,0x65,0x89,0xb7,0xef
		});

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public static readonly byte[] MetaData_Static = null;

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		
		#region Serializers
		public static byte[] Serialize_Static(PlayerSnapshot message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoWriter();
			// DisplayName is optional, so the first required field is Level at tag 2.
			if (message.DisplayName != null) {
				writer.WriteString(1, message.DisplayName, ProtoFieldEncoding.LengthDelimited);
			}
			// Level and Exp are value types and are always written; the reader requires both.
			writer.WriteUInt32(2, message.Level, ProtoFieldEncoding.Fixed32);
			writer.WriteUInt32(3, message.Exp, ProtoFieldEncoding.Fixed32);
			// Gold and Diamonds use the same nested serializer under different tags, 4 and 5; both
			// are required, and a null value throws.
			if (message.Gold == null) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 4, "Gold");
			}
			{
				byte[] buffer = Brivabex.Protocol.Utils.CurrencyPropertyProps_Serializer.Serialize_Static(message.Gold);
				writer.WriteBytes(4, buffer);
			}
			if (message.Diamonds == null) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 5, "Diamonds");
			}
			{
				byte[] buffer = Brivabex.Protocol.Utils.CurrencyPropertyProps_Serializer.Serialize_Static(message.Diamonds);
				writer.WriteBytes(5, buffer);
			}
			if (message.Signature != null) {
				writer.WriteString(8, message.Signature, ProtoFieldEncoding.LengthDelimited);
			}
			// The enum is written as its Int32 value. The reader casts back without a range check,
			// so an undefined number becomes an unnamed Gender value rather than an error.
			writer.WriteInt32(9, (Int32)(message.Gender), ProtoFieldEncoding.Fixed32);
			if (message.Location != null) {
				writer.WriteString(10, message.Location, ProtoFieldEncoding.LengthDelimited);
			}
			// A null SignInTimes is skipped; otherwise all values go into one packed tag-12 entry.
			if (message.SignInTimes != null) {
				writer.WritePackedInt64s(12, message.SignInTimes, ProtoFieldEncoding.Variant);
			}
			writer.WriteUInt32(13, message.ContinuousSignCount, ProtoFieldEncoding.Fixed32);
			// PlayerIcon is the last required field; it is checked only after every earlier field
			// has been written.
			if (message.PlayerIcon == null) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 14, "PlayerIcon");
			}
			{
				byte[] buffer = PlayerIcon_Serializer.Serialize_Static(message.PlayerIcon);
				writer.WriteBytes(14, buffer);
			}
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((PlayerSnapshot)message);
		}

		/// <summary>
		/// Serialize the given message to a byte buffer.
		/// </summary>
		public byte[] Serialize(PlayerSnapshot message) {
			return Serialize_Static(message);
		}
		
		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((PlayerSnapshot)message);
		}
		#endregion

		#region Deserializers
		public static void DeserializeFields_Static(PlayerSnapshot message, ProtoReader reader) {
			Boolean __Has_Level = false;
			Boolean __Has_Exp = false;
			Boolean __Has_Gold = false;
			Boolean __Has_Diamonds = false;
			Boolean __Has_Gender = false;
			// The list is created and assigned before reading, and tag-12 values are added to it
			// directly through the alias. The result always has a non-null SignInTimes, empty when
			// tag 12 is absent, and several tag-12 entries are appended in arrival order.
			message.SignInTimes = new List<System.Int64>();
			var __list_SignInTimes = message.SignInTimes;
			Boolean __Has_ContinuousSignCount = false;
			Boolean __Has_PlayerIcon = false;
			foreach (var __field in reader) {
				// Tags 6, 7 and 11 and any other tag not handled here are ignored.
				switch ((Int32)__field.Tag) {
				case 1:
					message.DisplayName = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 2:
					message.Level = __field.ToUInt32(ProtoFieldEncoding.Fixed32);
					__Has_Level = true;
					break;
				case 3:
					message.Exp = __field.ToUInt32(ProtoFieldEncoding.Fixed32);
					__Has_Exp = true;
					break;
				case 4:
					{
						var __subBuffer = __field.ToBytesRef();
						message.Gold = Brivabex.Protocol.Utils.CurrencyPropertyProps_Serializer.Deserialize_Static(__subBuffer.Buffer, __subBuffer.Start, __subBuffer.Length);
						__Has_Gold = true;
					}
					break;
				case 5:
					{
						var __subBuffer = __field.ToBytesRef();
						message.Diamonds = Brivabex.Protocol.Utils.CurrencyPropertyProps_Serializer.Deserialize_Static(__subBuffer.Buffer, __subBuffer.Start, __subBuffer.Length);
						__Has_Diamonds = true;
					}
					break;
				case 8:
					message.Signature = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 9:
					// The value is cast straight to Gender with no validation, for example 7
					// becomes (Gender)7.
					message.Gender = (Gender)(__field.ToInt32(ProtoFieldEncoding.Fixed32));
					__Has_Gender = true;
					break;
				case 10:
					message.Location = __field.ToString(ProtoFieldEncoding.LengthDelimited);
					break;
				case 12:
					// Each packed entry may hold several values, and all of them are appended.
					foreach (System.Int64 __item in __field.ToPackedInt64s(ProtoFieldEncoding.Variant)) {
						__list_SignInTimes.Add(__item);
					}
					break;
				case 13:
					message.ContinuousSignCount = __field.ToUInt32(ProtoFieldEncoding.Fixed32);
					__Has_ContinuousSignCount = true;
					break;
				case 14:
					{
						var __subBuffer = __field.ToBytesRef();
						message.PlayerIcon = PlayerIcon_Serializer.Deserialize_Static(__subBuffer.Buffer, __subBuffer.Start, __subBuffer.Length);
						__Has_PlayerIcon = true;
					}
					break;
				}
			}
			// Required checks follow tag order, so the exception names the lowest-numbered missing
			// field among 2, 3, 4, 5, 9, 13 and 14.
			if (!__Has_Level) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 2, "Level");
			}
			if (!__Has_Exp) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 3, "Exp");
			}
			if (!__Has_Gold) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 4, "Gold");
			}
			if (!__Has_Diamonds) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 5, "Diamonds");
			}
			if (!__Has_Gender) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 9, "Gender");
			}
			if (!__Has_ContinuousSignCount) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 13, "ContinuousSignCount");
			}
			if (!__Has_PlayerIcon) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 14, "PlayerIcon");
			}
		}

		public static PlayerSnapshot Deserialize_Static(byte[] buffer, int start, int length) {
			// Level is reported here because it is the first required tag.
			if (buffer == null || (buffer.Length == 0 || length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(PlayerSnapshot), 2, "Level");
			}
			if (start < 0 || (start >= buffer.Length)) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length > buffer.Length)) {
				throw new ArgumentOutOfRangeException("length");
			}
			PlayerSnapshot message = new PlayerSnapshot();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Deserialize an instance of <see cref="PlayerSnapshot"/> from the given byte buffer.
		/// </summary>
		public PlayerSnapshot Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		/// <summary>
		/// Deserialize an instance of <see cref="PlayerSnapshot"/> from the given byte buffer.
		/// </summary>
		public PlayerSnapshot Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
		#endregion
	} // class PlayerSnapshot_Serializer

	//>-------------------------------------------------------------------------
	public class BattleTutorialProgress_Serializer : IProtoSerializer<BattleTutorialProgress> {

		public static readonly BattleTutorialProgress_Serializer Instance = new BattleTutorialProgress_Serializer();

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public static readonly Guid MetaId_Static = new Guid(new byte[] {
			0xb9,0x0a,0x48,0x3e,0x8c,0x05,0x3e,0x1e,0x87,0x10,0x80,0xb8,0xc2,0xed,0x4c,0xa4
		});

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public static readonly byte[] MetaData_Static = null;

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		
		#region Serializers
		public static byte[] Serialize_Static(BattleTutorialProgress message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoWriter();
			// A null Groups writes nothing; otherwise each group becomes its own tag-1 entry. A
			// null element throws ProtoNullValueException.
			if (message.Groups != null) {
				foreach (BattleTutorialProgress.Group __item in message.Groups) {
					if (__item == null) {
						throw new ProtoNullValueException();
					}
					byte[] buffer = BattleTutorialProgress_Group_Serializer.Serialize_Static(__item);
					writer.WriteBytes(1, buffer);
				}
			}
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((BattleTutorialProgress)message);
		}

		/// <summary>
		/// Serialize the given message to a byte buffer.
		/// </summary>
		public byte[] Serialize(BattleTutorialProgress message) {
			return Serialize_Static(message);
		}
		
		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((BattleTutorialProgress)message);
		}
		#endregion

		#region Deserializers
		public static void DeserializeFields_Static(BattleTutorialProgress message, ProtoReader reader) {
			// Groups is replaced with a fresh list before reading, so any tag-1 entries are added
			// in arrival order, and the list is empty when none arrive.
			message.Groups = new List<BattleTutorialProgress.Group>();
			var __list_Groups = message.Groups;
			foreach (var __field in reader) {
				switch ((Int32)__field.Tag) {
				case 1:
					{
						var __subBuffer = __field.ToBytesRef();
						var __item = BattleTutorialProgress_Group_Serializer.Deserialize_Static(__subBuffer.Buffer, __subBuffer.Start, __subBuffer.Length);
						__list_Groups.Add(__item);
					}
					break;
				}
			}
		}

		public static BattleTutorialProgress Deserialize_Static(byte[] buffer, int start, int length) {
			// With no required fields, empty input returns a default message. This path skips
			// DeserializeFields_Static, so Groups is whatever the constructor leaves, not the
			// fresh list. Because this check comes first, start -5 with length 0 also returns an
			// empty message instead of throwing.
			if (buffer == null || (buffer.Length == 0 || length == 0)) {
				return new BattleTutorialProgress();
			}
			if (start < 0 || (start >= buffer.Length)) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length > buffer.Length)) {
				throw new ArgumentOutOfRangeException("length");
			}
			BattleTutorialProgress message = new BattleTutorialProgress();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Deserialize an instance of <see cref="BattleTutorialProgress"/> from the given byte buffer.
		/// </summary>
		public BattleTutorialProgress Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		/// <summary>
		/// Deserialize an instance of <see cref="BattleTutorialProgress"/> from the given byte buffer.
		/// </summary>
		public BattleTutorialProgress Deserialize(byte[] buffer) {
			// A null buffer reaches the empty-input branch above and returns a default message
			// rather than throwing.
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
		#endregion
	} // class BattleTutorialProgress_Serializer

} // namespace Brivabex.Protocol.Messages
