/*
 * An event with a Result code R and the RunePageIndex it concerns. R is either Ok or
 * InvalidRunePageIndex.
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
	public class DefaultRunePageIndexUpdatedEvent : Event
	{
		/// <summary>
		/// This field is static and shared by every instance, and Meta returns whatever has been
		/// assigned here; it starts null.
		/// </summary>
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		public enum Result
		{
			Ok = 0,
			InvalidRunePageIndex = 1,
		}

		[ProtoField(1)]
		[FbField(1)]
		public Result R;

		[ProtoField(2, Rule = ProtoFieldRule.Required)]
		[FbField(2, Rule = FbFieldRule.Required)]
		public uint RunePageIndex;
	}
}
