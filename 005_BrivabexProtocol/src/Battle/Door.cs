/*
 * Defines the configuration for a door, a set of snapshot and event messages for its four states
 * (open, closed, open-locked, close-locked), and the protobuf serializer for the door template.
 * All durations in the template are in milliseconds, and the two lock durations also decide
 * whether the door can open or close. Each snapshot is paired with an event of the same shape. In
 * the open and closed cases StopTime is optional, while both locked cases require it. The
 * serializer writes the base template under tag 127 followed by ten fields, and on reading it
 * treats all ten as required.
 */
using System;
using ProtoSharp.Inspection;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage, FbMessage]
	public class DoorTemplate : SceneElementTemplate
	{
		[XmlAttribute, ProtoField(1), FbField(1)]
		public Door.Direction Direction;

		/// <summary>
		/// Zero is the default; the field is still required when deserializing.
		/// </summary>
		[XmlAttribute, ProtoField(2), FbField(2)]
		public uint           AutoOpenDuration = 0;     // ms

		[XmlAttribute, ProtoField(3), FbField(3)]
		public uint           AutoCloseDuration = 0;    // ms

		[XmlAttribute, ProtoField(4), FbField(4)]
		public uint           OpenLockDuration = 0;     // ms

		[XmlAttribute, ProtoField(5), FbField(5)]
		public uint           CloseLockDuration = 0;    // ms

		/// <summary>
		/// Must be nonzero according to Validate.
		/// </summary>
		[XmlAttribute, ProtoField(6), FbField(6)]
		public uint           MaxTriggerAngle = 60;     // degree

		[XmlAttribute, ProtoField(7), FbField(7)]
		public float          TriggerSize = 0.3f;

		[XmlAttribute, ProtoField(8), FbField(8)]
		public string         StunBuffTemplateId = "DoorStun";

		[XmlAttribute, ProtoField(9), FbField(9)]
		public uint           StunBuffDuration = 100;   // ms

		[XmlAttribute, ProtoField(10), FbField(10)]
		public bool           InitialOpen = true;

		/// <summary>
		/// A door can open only when OpenLockDuration is nonzero; with the default of 0 it cannot.
		/// </summary>
		[XmlIgnore]
		public bool           CanOpen => OpenLockDuration != 0;

		/// <summary>
		/// Likewise, a CloseLockDuration of 0 means the door cannot close.
		/// </summary>
		[XmlIgnore]
		public bool           CanClose => CloseLockDuration != 0;

		/// <summary>
		/// Checks run after the base template's checks: a collider must exist, Direction must be a
		/// defined value, MaxTriggerAngle and StunBuffDuration must be nonzero, TriggerSize must be
		/// positive, and StunBuffTemplateId must not be empty.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			ValidateColliderExists();
			Direction.ValidateIsDefined("方向");
			MaxTriggerAngle.ValidateNotZero("最大触发的角度");
			TriggerSize.ValidateGreaterThanZero("触发器大小");
			StunBuffTemplateId.ValidateNotEmpty("眩晕 Buff ID");
			StunBuffDuration.ValidateNotZero("眩晕 Buff 时间（毫秒）");
		}
	}

	[ProtoMessage, FbMessage]
	public class DoorOpenSnapshot : ComponentSnapshot.IArgs
	{
		/// <summary>
		/// Optional, so an open state may have no stop time, unlike the locked states.
		/// </summary>
		[ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
		public uint? StopTime;
	}

	[ProtoMessage, FbMessage]
	public class DoorClosedSnapshot : ComponentSnapshot.IArgs
	{
		[ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
		public uint? StopTime;
	}

	[ProtoMessage, FbMessage]
	public class DoorOpenLockedSnapshot : ComponentSnapshot.IArgs
	{
		/// <summary>
		/// Required: a locked state always carries the time it ends.
		/// </summary>
		[ProtoField(1), FbField(1)]
		public uint StopTime;
	}

	[ProtoMessage, FbMessage]
	public class DoorCloseLockedSnapshot : ComponentSnapshot.IArgs
	{
		[ProtoField(1), FbField(1)]
		public uint StopTime;
	}

	[ProtoMessage, FbMessage]
	public class DoorOpenedEvent : Event.IArgs
	{
		/// <summary>
		/// Optional, like the stop time of the open snapshot.
		/// </summary>
		[ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
		public uint? StopTime;
	}

	[ProtoMessage, FbMessage]
	public class DoorClosedEvent : Event.IArgs
	{
		[ProtoField(1, Rule = ProtoFieldRule.Optional), FbField(1, Rule = FbFieldRule.Optional)]
		public uint? StopTime;
	}

	[ProtoMessage, FbMessage]
	public class DoorOpenLockedEvent : Event.IArgs
	{
		/// <summary>
		/// Required, matching DoorOpenLockedSnapshot.
		/// </summary>
		[ProtoField(1), FbField(1)]
		public uint StopTime;
	}

	[ProtoMessage, FbMessage]
	public class DoorCloseLockedEvent : Event.IArgs
	{
		[ProtoField(1), FbField(1)]
		public uint StopTime;
	}


	public class DoorTemplate_Serializer : IProtoSerializer<DoorTemplate>, IProtoSerializer, IProtoMetaProvider
	{
		public Guid MetaId => MetaId_Static;

		public byte[] MetaData => MetaData_Static;

		public IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

		/// <summary>
		/// Writes the nested base template first, then fields 1 to 10; every unsigned duration and
		/// the angle use fixed-width encoding.
		/// </summary>
		public static byte[] Serialize_Static(DoorTemplate message)
		{
			if (message == null)
				throw new ArgumentNullException("message");
			ProtoWriter writer_ = new ProtoWriter();
			byte[] subBuffer;
			subBuffer = SceneElementTemplate_Serializer.Serialize_Static(message);
			writer_.WriteBytes(127, subBuffer);
			writer_.WriteInt32(1, (int)message.Direction, ProtoFieldEncoding.FixedInt);
			writer_.WriteUInt32(2, message.AutoOpenDuration, ProtoFieldEncoding.FixedInt);
			writer_.WriteUInt32(3, message.AutoCloseDuration, ProtoFieldEncoding.FixedInt);
			writer_.WriteUInt32(4, message.OpenLockDuration, ProtoFieldEncoding.FixedInt);
			writer_.WriteUInt32(5, message.CloseLockDuration, ProtoFieldEncoding.FixedInt);
			writer_.WriteUInt32(6, message.MaxTriggerAngle, ProtoFieldEncoding.FixedInt);
			writer_.WriteFloat(7, message.TriggerSize);
			// Among the fields only the string can be null, and a null value stops serialization
			// with a missing-field exception for tag 8.
			if (message.StunBuffTemplateId == null)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 8, "StunBuffTemplateId");
			writer_.WriteString(8, message.StunBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer_.WriteUInt32(9, message.StunBuffDuration, ProtoFieldEncoding.FixedInt);
			// InitialOpen is written as a bool under tag 10.
			writer_.WriteBool(10, message.InitialOpen);
			return writer_.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((DoorTemplate)message);
		}

		public byte[] Serialize(DoorTemplate message)
		{
			return DoorTemplate_Serializer.Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return DoorTemplate_Serializer.Serialize_Static((DoorTemplate)message);
		}

		/// <summary>
		/// One flag per field records whether its tag appeared, so a buffer that lacks any of tags
		/// 1 to 10 throws after the loop even if the class has a default for that field.
		/// </summary>
		public static void DeserializeFields_Static(DoorTemplate message, ProtoReader reader)
		{
			bool Direction_found = false;
			bool AutoOpenDuration_found = false;
			bool AutoCloseDuration_found = false;
			bool OpenLockDuration_found = false;
			bool CloseLockDuration_found = false;
			bool MaxTriggerAngle_found = false;
			bool TriggerSize_found = false;
			bool StunBuffTemplateId_found = false;
			bool StunBuffDuration_found = false;
			bool InitialOpen_found = false;
			foreach (ProtoFieldReader fld in reader)
			{
				switch (fld.Tag)
				{
					case 1:
						{
							// The integer is cast to Door.Direction without a range check here;
							// Validate is where undefined values are caught.
							message.Direction = (Door.Direction)fld.ToInt32(ProtoFieldEncoding.FixedInt);
							Direction_found = true;
						}
						break;
					case 2:
						{
							message.AutoOpenDuration = fld.ToUInt32(ProtoFieldEncoding.FixedInt);
							AutoOpenDuration_found = true;
						}
						break;
					case 3:
						{
							message.AutoCloseDuration = fld.ToUInt32(ProtoFieldEncoding.FixedInt);
							AutoCloseDuration_found = true;
						}
						break;
					case 4:
						{
							message.OpenLockDuration = fld.ToUInt32(ProtoFieldEncoding.FixedInt);
							OpenLockDuration_found = true;
						}
						break;
					case 5:
						{
							message.CloseLockDuration = fld.ToUInt32(ProtoFieldEncoding.FixedInt);
							CloseLockDuration_found = true;
						}
						break;
					case 6:
						{
							message.MaxTriggerAngle = fld.ToUInt32(ProtoFieldEncoding.FixedInt);
							MaxTriggerAngle_found = true;
						}
						break;
					case 7:
						{
							message.TriggerSize = fld.ToFloat();
							TriggerSize_found = true;
						}
						break;
					case 8:
						{
							message.StunBuffTemplateId = fld.ToString(ProtoFieldEncoding.LengthDelimited);
							StunBuffTemplateId_found = true;
						}
						break;
					case 9:
						{
							message.StunBuffDuration = fld.ToUInt32(ProtoFieldEncoding.FixedInt);
							StunBuffDuration_found = true;
						}
						break;
					case 10:
						{
							message.InitialOpen = fld.ToBool();
							InitialOpen_found = true;
						}
						break;
					// The base template arrives as a nested block; an empty block skips base
					// deserialization entirely.
					case 127:
						ProtoBufferRef buffer_;
						ProtoReader subReader_;

						buffer_ = fld.ToBytesRef();
						if (buffer_.Length > 0)
						{
							subReader_ = new ProtoReader(buffer_.Buffer, buffer_.Start, buffer_.Length);
							SceneElementTemplate_Serializer.DeserializeFields_Static(message, subReader_);
						}

						break;
					// Unknown tags are ignored, so extra fields in the buffer do not cause an
					// error.
					default:
						break;
				}
			}

			// The checks run in tag order, so the lowest missing tag is the one reported.
			if (!Direction_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 1, "Direction");
			if (!AutoOpenDuration_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 2, "AutoOpenDuration");
			if (!AutoCloseDuration_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 3, "AutoCloseDuration");
			if (!OpenLockDuration_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 4, "OpenLockDuration");
			if (!CloseLockDuration_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 5, "CloseLockDuration");
			if (!MaxTriggerAngle_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 6, "MaxTriggerAngle");
			if (!TriggerSize_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 7, "TriggerSize");
			if (!StunBuffTemplateId_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 8, "StunBuffTemplateId");
			if (!StunBuffDuration_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 9, "StunBuffDuration");
			if (!InitialOpen_found)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 10, "InitialOpen");
		}

		public static DoorTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// A null or empty input is reported as a missing Direction, the first required field.
			if (buffer == null || buffer.Length == 0 || length == 0)
				throw new ProtoMissingRequiredFieldException(typeof(DoorTemplate), 1, "Direction");
			// start must point inside the buffer and start + length must not run past its end.
			if (start < 0 || start >= buffer.Length)
				throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length)
				throw new ArgumentOutOfRangeException("length");

			// A new instance starts with the class defaults, and DeserializeFields_Static then
			// overwrites every required field.
			DoorTemplate message = new DoorTemplate();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DoorTemplate_Serializer.DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return DoorTemplate_Serializer.Deserialize_Static(buffer, start, length);
		}

		public DoorTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return DoorTemplate_Serializer.Deserialize_Static(buffer, start, length);
		}

		public DoorTemplate Deserialize(byte[] buffer)
		{
			// A null buffer is passed on as (null, 0, 0), which throws the missing-field
			// exception.
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);
			else
				return Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return DoorTemplate_Serializer.Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return DoorTemplate_Serializer.Deserialize_Static(null, 0, 0);
			else
				return DoorTemplate_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// One shared instance serves all callers; the serializer keeps no per-call state.
		/// </summary>
		public static readonly DoorTemplate_Serializer Instance = new DoorTemplate_Serializer();
		public static readonly Guid MetaId_Static = new Guid("b428f09a-09ec-3bba-91d1-9b4c6ebcb155");
		public static readonly byte[] MetaData_Static = null;
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
	}
}
