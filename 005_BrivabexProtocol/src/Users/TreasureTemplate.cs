/*
 * Treasure template: adds drop list IDs and an opening time in minutes to the base template.
 * Validate runs the base Id check first, then requires a non-empty drop list and nonzero minutes.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Users
{
	/// <summary>
	/// 宝箱模板
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class TreasureTemplate : ItemTemplate
	{
		/// <summary>
		/// 校验
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			ItemFallLists.ValidateNotEmpty("掉落列表ID");
			OpenMinutes.ValidateNotZero("开启时间（分钟）");
		}
		
		/// <summary>
		/// 掉落列表ID
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
        [XmlAttribute]
		public string[] ItemFallLists;

		/// <summary>
		/// 开启时间（分钟）
		/// </summary>
		[ProtoField(2)]
		[FbField(2)]
        [XmlAttribute]
		public uint OpenMinutes;
		
		public override string GetTypeString()
		{
			// Every treasure reports this same fixed type string, whatever its Id.
			return "Treasure";
		}
	}
}
