using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	/// <summary>
	/// Proto and Fb field numbers identify the fields in serialized data. Keep them stable and
	/// unique.
	/// </summary>
	[ProtoMessage, FbMessage]
	public class DoorTemplate : SceneElementTemplate
	{
		[XmlAttribute, ProtoField(1), FbField(1)]
		public Door.Direction Direction;

		/// <summary>
		/// All durations are in milliseconds and default to 0.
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
		/// Validate rejects 0.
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
		/// Opening is allowed only with a non-zero OpenLockDuration, so the default 0 makes a door
		/// that cannot be opened.
		/// </summary>
		[XmlIgnore]
		public bool           CanOpen => OpenLockDuration != 0;

		/// <summary>
		/// Closing likewise requires a non-zero CloseLockDuration.
		/// </summary>
		[XmlIgnore]
		public bool           CanClose => CloseLockDuration != 0;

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

	/// <summary>
	/// In the open and closed states StopTime is optional. The locked states always carry one.
	/// </summary>
	[ProtoMessage, FbMessage]
	public class DoorOpenSnapshot : ComponentSnapshot.IArgs
	{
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
		[ProtoField(1), FbField(1)]
		public uint StopTime;
	}

	[ProtoMessage, FbMessage]
	public class DoorCloseLockedEvent : Event.IArgs
	{
		[ProtoField(1), FbField(1)]
		public uint StopTime;
	}
}
