/*
 * An event whose only field is a Result code. Its failure codes cover a missing or removed team, a
 * sender who is not the leader, the chat room state, cooldown and an add failure.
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
	public class WorldInvitationSentEvent : Event
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		public enum Result
		{
			/// <summary>
			/// Ok is 0 and is the enum default, so R reads as Ok until it is set.
			/// </summary>
			Ok = 0,
			TeamNotExist = 1,
			NotTeamLeader = 2,
			WorldChatRoomNotInitialized = 3,
			WorldInvitationCooldown = 4,
			AddLobbyWorldInvitationFailure = 5,
			TeamRemoved = 6,
		}

		[ProtoField(1)]
		[FbField(1)]
		public Result R;

	}
}
