using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Users
{
	/// <summary>
	/// 非消耗品模板
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class NonConsumableItemTemplate : ItemTemplate
	{
		/// <summary>
		/// 类型
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
        [XmlAttribute]
		public ItemType Type;
		
		/// <summary>
		/// 道具类型
		/// </summary>
		public enum ItemType
		{
			/// <summary> 角色皮肤碎片</summary>
			CharacterSkinFragment,
		}

		/// <summary>
		/// 校验
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			Type.ValidateIsDefined("类型");
		}
		
		/// <summary>
		/// Gives the enum member's name, for example "CharacterSkinFragment". A value outside the
		/// enum would print as its number instead.
		/// </summary>
		public override string GetTypeString()
		{
			return $"{Type}";
		}
	}
}
