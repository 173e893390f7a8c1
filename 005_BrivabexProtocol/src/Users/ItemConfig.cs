/*
 * Item configuration: the template list, drop lists, and limits on item count, treasure slots and
 * diamonds per minute of opening a treasure. Validate checks that both lists are set and that the
 * limits are nonzero or positive. CalculateOpenTreasureDiamonds turns a duration into a diamond
 * cost.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Users
{
	/// <summary>
	/// 道具配置信息
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class ItemConfig: IConfg
	{
		/// <summary>
		/// 道具项
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		[XmlElement]
		public ItemTemplateList Items;
		[ProtoField(2)]
		[FbField(2)]
		[XmlElement]
		public ItemFallLists ItemFallLists;

		/// <summary>
		/// 配置项校验
		/// </summary>
		public void Validate()
		{
			Items.ValidateNotNull("道具项");
			ItemFallLists.ValidateNotNull("道具掉落列表");
			MaxItemCount.ValidateNotZero("道具最大数量 ");
			MaxTreasureSlotCount.ValidateNotZero("最大宝箱槽位数");
			OpenTreasureDiamondsPerMinute.ValidateGreaterThanZero("每分钟开宝箱所需的钻石数");
		}

		/// <summary>
		/// 道具最大数量 
		/// </summary>
		[ProtoField(3)]
		[FbField(3)]
		[XmlAttribute]
		public uint MaxItemCount = 9999;

		/// <summary>
		/// 最大宝箱槽位数
		/// </summary>
		[ProtoField(4)]
		[FbField(4)]
		[XmlAttribute]
		public uint MaxTreasureSlotCount = 3;

		/// <summary>
		/// 每分钟开宝箱所需的钻石数
		/// </summary>
		[ProtoField(5)]
		[FbField(5)]
		[XmlAttribute]
		public float OpenTreasureDiamondsPerMinute = 0.1f;

		public uint CalculateOpenTreasureDiamonds(long time)
		{
			// The time is divided by 60 and then by 1000, so it is read as milliseconds and the
			// result is rounded up. For example, 90000 ms gives 1.5 minutes × 0.1 = 0.15, which
			// becomes 1 diamond. Any positive time with a positive rate costs at least 1 diamond,
			// and a time of 0 costs 0.
			return (uint)Math.Ceiling(time / 60f / 1000f * OpenTreasureDiamondsPerMinute);
		}
	}
}
