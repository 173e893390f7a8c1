/*
 * Aggregates one user's full state as a Snapshot: the user id, a queue of pending events and one
 * tagged section per area from channel to runes. Every section field is built with the snapshot,
 * so a new instance has no null sections and callers can write into them at once. Sections such as
 * ChannelSnapshot, PlayerSnapshot and CharactersSnapshot derive from the nested GameplaySnapshot,
 * which marks them as parts of this aggregate.
 */
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol;
using Brivabex.Protocol.EventSourcing;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class UserSnapshot : Brivabex.Protocol.EventSourcing.Snapshot
	{
		/// <summary>
		/// An abstract base with a protected constructor, so it cannot be built directly and acts
		/// only as the common type of the sections.
		/// </summary>
		public abstract class GameplaySnapshot
		{
			protected GameplaySnapshot()
			{
			}
		}
		[ProtoField(1), FbField(1)]
		public ulong UserId;
		/// <summary>
		/// EventQueue has no initializer and is null until assigned.
		/// </summary>
		[ProtoField(2, Rule = ProtoFieldRule.None), FbField(2, Rule = FbFieldRule.None)]
		public Dvm.BasicMessage[] EventQueue;
		/// <summary>
		/// Section tags start at 10, leaving 3 to 9 unused. Each section is created here and so is
		/// non-null until replaced.
		/// </summary>
		[ProtoField(10), FbField(10)]
		public Brivabex.Protocol.Messages.ChannelSnapshot Channel = new Brivabex.Protocol.Messages.ChannelSnapshot();
		[ProtoField(11), FbField(11)]
		public Brivabex.Protocol.Messages.PlayerSnapshot Player = new Brivabex.Protocol.Messages.PlayerSnapshot();
		[ProtoField(12), FbField(12)]
		public Brivabex.Protocol.Messages.BattleSnapshot Battle = new Brivabex.Protocol.Messages.BattleSnapshot();
		[ProtoField(13), FbField(13)]
		public Brivabex.Protocol.Messages.CharactersSnapshot Characters = new Brivabex.Protocol.Messages.CharactersSnapshot();
		[ProtoField(14), FbField(14)]
		public Brivabex.Protocol.Messages.ChatSnapshot Chat = new Brivabex.Protocol.Messages.ChatSnapshot();
		[ProtoField(15), FbField(15)]
		public Brivabex.Protocol.Messages.ObjectStorageSnapshot ObjectStorage = new Brivabex.Protocol.Messages.ObjectStorageSnapshot();
		[ProtoField(16), FbField(16)]
		public Brivabex.Protocol.Messages.ContactsSnapshot Contacts = new Brivabex.Protocol.Messages.ContactsSnapshot();
		[ProtoField(17), FbField(17)]
		public Brivabex.Protocol.Messages.NotificationsSnapshot Notifications = new Brivabex.Protocol.Messages.NotificationsSnapshot();
		[ProtoField(18), FbField(18)]
		public Brivabex.Protocol.Messages.FreestyleMatchSnapshot FreestyleMatch = new Brivabex.Protocol.Messages.FreestyleMatchSnapshot();
		[ProtoField(19), FbField(19)]
		public Brivabex.Protocol.Messages.LadderTournamentSnapshot LadderTournament = new Brivabex.Protocol.Messages.LadderTournamentSnapshot();
		[ProtoField(20), FbField(20)]
		public Brivabex.Protocol.Messages.RankingsSnapshot Rankings = new Brivabex.Protocol.Messages.RankingsSnapshot();
		[ProtoField(21), FbField(21)]
		public Brivabex.Protocol.Messages.MissionSnapshot Missions = new Brivabex.Protocol.Messages.MissionSnapshot();
		[ProtoField(22), FbField(22)]
		public Brivabex.Protocol.Messages.PackageSnapshot Package = new Brivabex.Protocol.Messages.PackageSnapshot();
		[ProtoField(23), FbField(23)]
		public Brivabex.Protocol.Messages.RuneSnapshot Rune = new Brivabex.Protocol.Messages.RuneSnapshot();
		/// <summary>
		/// Static and unset here, so Meta returns null until it is assigned.
		/// </summary>
		public static Dvm.Message.MetaInfo s_metaInfo;
		protected override Dvm.Message.MetaInfo Meta
		{
			get
			{
				return Brivabex.Protocol.Messages.UserSnapshot.s_metaInfo;
			}
		}
	}
}
