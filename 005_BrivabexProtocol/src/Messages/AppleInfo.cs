/*
 * Declares the attribution record that DeviceInfo carries in its tag-12 field, with nine tagged
 * fields that take the same tag number under both ProtoSharp and FastBuff.
 */
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class AppleInfo
	{
		[ProtoField(1), FbField(1)]
		public int Attribution;
		/// <summary>
		/// Each field's number is shared by the two attributes, so changing a number changes both
		/// encodings of the field.
		/// </summary>
		[ProtoField(2, Rule = ProtoFieldRule.None), FbField(2, Rule = FbFieldRule.None)]
		public string OrgName;
		[ProtoField(3), FbField(3)]
		public int CampaignId;
		[ProtoField(4, Rule = ProtoFieldRule.None), FbField(4, Rule = FbFieldRule.None)]
		public string CampaignName;
		[ProtoField(5), FbField(5)]
		public long ConversionDate;
		[ProtoField(6), FbField(6)]
		public long ClickDate;
		[ProtoField(7), FbField(7)]
		public int AdgroupId;
		[ProtoField(8, Rule = ProtoFieldRule.None), FbField(8, Rule = FbFieldRule.None)]
		public string AdgroupName;
		[ProtoField(9, Rule = ProtoFieldRule.None), FbField(9, Rule = FbFieldRule.None)]
		public string KeyWord;
	}
}
