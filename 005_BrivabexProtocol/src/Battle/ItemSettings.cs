/*
 * Settings message for spawning an item, numbered for both the ProtoSharp and FastBuff
 * serializers.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ItemSettings : SimulatorObject.ISettings
	{
		/// <summary>
		/// Must match a key in the item config, or Item initialization throws.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public string TemplateId;

		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public Vector2D Position;

		[ProtoSharp.ProtoField(3)]
		[FastBuff.FbField(3)]
		public float RotationAngle;

		/// <summary>
		/// Optional; null creates an item with no owner, and therefore no team.
		/// </summary>
		[ProtoSharp.ProtoField(4, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Optional)]
		public uint? OwnerEntityId;

		[ProtoSharp.ProtoField(5, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(5, Rule = FastBuff.FbFieldRule.Optional)]
		public uint? EndTime;
	}
}
