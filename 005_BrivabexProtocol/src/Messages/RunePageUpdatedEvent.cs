/*
 * An event carrying a Result code, the RunePageIndex, and the page's RunePageSlot array. Its
 * failure codes cover the page index, the slot count, the slot index, the rune count per slot, the
 * rune template ID and the rune type.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Messages
{
	[ProtoMessage]
	[FbMessage]
	public class RunePageUpdatedEvent : Event
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		public enum Result
		{
			Ok = 0,
			InvalidRunePageIndex = 1,
			InvalidRunePageSlotCount = 2,
			InvalidRunePageSlotIndex = 3,
			MaxRunePageSlotRuneCount = 4,
			InvalidRuneTemplateId = 5,
			InvalidRuneType = 6,
		}

		[ProtoField(1)]
		[FbField(1)]
		public Result R;

		[ProtoField(2, Rule = ProtoFieldRule.Required)]
		[FbField(2, Rule = FbFieldRule.Required)]
		public uint RunePageIndex;

		/// <summary>
		/// The slots use the nested RunePageSlot type declared inside RuneSnapshot.
		/// </summary>
		[ProtoField(3, Rule = ProtoFieldRule.Required)]
		[FbField(3, Rule = FbFieldRule.Required)]
		public RuneSnapshot.RunePageSlot[] RunePageSlots;
	}
}
