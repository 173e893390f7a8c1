/*
 * The reply to QueryPlayerSettings, which returns the UserId and a PlayerSettings object.
 * PlayerSettings is marked Required in both serializer attributes.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// QueryPlayerSettings 的反馈结果
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryPlayerSettingsAck : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		public enum Result
		{
			/// <summary>
			/// Ok is the only result value and is also the default, so R carries no failure case.
			/// </summary>
			Ok = 0,
		}

		/// <summary>
		/// Field numbers start at 1 with R, then UserId takes 2 and PlayerSettings takes 3.
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		public Result R;

		/// <summary>
		/// 用户 ID
		/// </summary>
		[ProtoField(2)]
		[FbField(2)]
		public ulong UserId;

		/// <summary>
		/// 玩家的可用设置
		/// </summary>
		[ProtoField(3, Rule = ProtoFieldRule.Required)]
		[FbField(3, Rule = FbFieldRule.Required)]
		public PlayerSettings PlayerSettings;
	}
}
