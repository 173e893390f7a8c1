/*
 * A flat set of properties describing one user, and it implements IPlayerDetail. It holds
 * identity, level, profile text, gender, follow counts, ladder standing, currency, likes, tutorial
 * progress, login state and icon. The ladder fields are nullable, and the two object fields start
 * as new instances.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Users;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// 用户视图
	/// 
	/// 某个时刻用户快照的视图。
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class UserViewProps : IPlayerDetail
	{
		[ProtoField(1)]
		[FbField(1)]
		public ulong UserId { get; set; }

		[ProtoField(2)]
		[FbField(2)]
		public string DisplayName { get; set; }

		[ProtoField(5)]
		[FbField(5)]
		public uint Level { get; set; }

		[ProtoField(6)]
		[FbField(6)]
		public uint Exp { get; set; }

		[ProtoField(7, Rule = ProtoFieldRule.Required)]
		[FbField(7, Rule = FbFieldRule.Required)]
		public string Signature { get; set; }

		[ProtoField(8, Rule = ProtoFieldRule.Required)]
		[FbField(8, Rule = FbFieldRule.Required)]
		public string Location { get; set; }

		[ProtoField(9)]
		[FbField(9)]
		public Gender Gender { get; set; }

		[ProtoField(10)]
		[FbField(10)]
		public uint FollowingCount { get; set; }

		[ProtoField(11)]
		[FbField(11)]
		public uint FollowerCount { get; set; }

		/// <summary>
		/// LadderSeasonId, LadderTier and LadderTierCups are nullable, so a user with no ladder
		/// data has null values rather than zeros.
		/// </summary>
		[ProtoField(12, Rule = ProtoFieldRule.Required)]
		[FbField(12, Rule = FbFieldRule.Required)]
		public uint? LadderSeasonId { get; set; }

		[ProtoField(13, Rule = ProtoFieldRule.Required)]
		[FbField(13, Rule = FbFieldRule.Required)]
		public LadderTier? LadderTier { get; set; }

		[ProtoField(14, Rule = ProtoFieldRule.Required)]
		[FbField(14, Rule = FbFieldRule.Required)]
		public uint? LadderTierCups { get; set; }

		[ProtoField(15)]
		[FbField(15)]
		public uint Gold { get; set; }

		[ProtoField(16)]
		[FbField(16)]
		public uint Diamond { get; set; }

		[ProtoField(17)]
		[FbField(17)]
		public uint LikedCount { get; set; }

		/// <summary>
		/// This is initialized to a new BattleTutorialProgress, so a freshly created view never has
		/// a null TutorialProgress until something assigns one.
		/// </summary>
		[ProtoField(18, Rule = ProtoFieldRule.Required)]
		[FbField(18, Rule = FbFieldRule.Required)]
		public BattleTutorialProgress TutorialProgress { get; set; } = new BattleTutorialProgress();
		/// <summary>
		/// 是否已登录
		/// </summary>
		[ProtoField(20)]
		[FbField(20)]
		public bool IsLogin { get; set; }

		/// <summary>
		/// IsLogin is declared above this property but has number 20, while PlayerIcon has 19. The
		/// attribute numbers identify each field, not the order in the file.
		/// </summary>
		[ProtoField(19, Rule = ProtoFieldRule.Required)]
		[FbField(19, Rule = FbFieldRule.Required)]
		public PlayerIcon PlayerIcon { get; set; } = new PlayerIcon();
	}
}
