/*
 * Declares the battle-room messages: a status query that carries only a room id, its
 * acknowledgement, and an event that records a player like. The acknowledgement holds a Result
 * code and a set of optional fields for connection details, the battle result and per-player like
 * counts. Each class is marked with both ProtoSharp and FastBuff attributes, and every field gets
 * the same number in both. Each class overrides Meta to return its own static s_metaInfo, which
 * starts as null.
 */
namespace Brivabex.Protocol.Messages
{
	
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class BattleRoomPlayerLikeAddedEvent : Brivabex.Protocol.EventSourcing.Event
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.BattleRoomPlayerLikeAddedEvent.Result R;
		
		/// <summary>
		/// This field has the type BattleRoomSnapshot.PlayerLike. The nested
		/// QueryBattleRoomStatusAck.PlayerLike declared further down is a separate type, and values
		/// of one cannot be stored in the other.
		/// </summary>
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public Brivabex.Protocol.Messages.BattleRoomSnapshot.PlayerLike PlayerLike;
		
		/// <summary>
		/// 返回世界积分更新事件
		/// </summary>
		[ProtoSharp.ProtoField(4, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Optional)]
		public Brivabex.Protocol.Messages.UpdateWorldScore UpdateWorldScore;
		
		#region Meta Infomation
		/// <summary>
		/// Meta returns the class-wide static field, so every instance of this class reports the
		/// same metadata object.
		/// </summary>
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		/// <summary>
		/// Starts as null and is public and writable, so any assignment changes what Meta returns
		/// for all instances at once.
		/// </summary>
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		/// <summary>
		/// Ok is 0 and matches the default value of R. The nonzero codes 1 to 3 each name one
		/// reason the like was not recorded.
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
			
			BattleNotComplete = 1,
			
			PlayerNotFind = 2,
			
			AleadyLiked = 3,
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class QueryBattleRoomStatus : Dvm.Message
	{
		/// <summary>
		/// This is the query's only field. The acknowledgement carries its own BattleRoomId under
		/// number 3 rather than 1.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public ulong BattleRoomId;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
	}
	
	/// <summary>
	/// 请求战斗房间状态
	/// </summary>
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class QueryBattleRoomStatusAck : Dvm.Message
	{
		/// <summary>
		/// Only Ok and BattleRoomNotExist are defined, and R defaults to Ok. The optional fields
		/// use numbers 5 to 7, 11 to 12 and 21 to 22, which leaves gaps between the groups.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.Result R;
		
		/// <summary>
		/// 发送大厅队伍UID
		/// </summary>
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public Brivabex.Protocol.Lobbies.LobbyUid LobbyUid;
		
		/// <summary>
		/// 发送/返回的战斗房间ID
		/// </summary>
		[ProtoSharp.ProtoField(3)]
		[FastBuff.FbField(3)]
		public ulong BattleRoomId;
		
		/// <summary>
		/// 战斗房间状态
		/// </summary>
		[ProtoSharp.ProtoField(4)]
		[FastBuff.FbField(4)]
		public Brivabex.Protocol.Messages.BattleRoomSnapshot.RoomStatus BattleRoomStatus;
		
		/// <summary>
		/// 战斗聊天室ID
		/// </summary>
		[ProtoSharp.ProtoField(5, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(5, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ulong> ChatRoomId;
		
		/// <summary>
		/// 登陆的场景名
		/// </summary>
		[ProtoSharp.ProtoField(6, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(6, Rule = FastBuff.FbFieldRule.Optional)]
		public string SceneName;
		
		/// <summary>
		/// 登陆战斗的Token，门票
		/// </summary>
		[ProtoSharp.ProtoField(7, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(7, Rule = FastBuff.FbFieldRule.Optional)]
		public string LoginToken;
		
		/// <summary>
		/// 登陆战斗服务器地址
		/// </summary>
		[ProtoSharp.ProtoField(11, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(11, Rule = FastBuff.FbFieldRule.Optional)]
		public string ServerAddress;
		
		/// <summary>
		/// 登陆战斗服务器端口
		/// </summary>
		[ProtoSharp.ProtoField(12, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(12, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ushort> ServerPort;
		
		/// <summary>
		/// 战斗结果
		/// </summary>
		[ProtoSharp.ProtoField(21, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(21, Rule = FastBuff.FbFieldRule.Optional)]
		public Brivabex.Protocol.Battle.GameResult BattleResult;
		
		/// <summary>
		/// 玩家点赞信息
		/// </summary>
		[ProtoSharp.ProtoField(22, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(22, Rule = FastBuff.FbFieldRule.Optional)]
		public Brivabex.Protocol.Messages.QueryBattleRoomStatusAck.PlayerLike[] PlayerLikes;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		/// <summary>
		/// Pairs a user id with an unsigned like count. The PlayerLikes array uses this type, and
		/// that array stays null when no likes are attached.
		/// </summary>
		[ProtoSharp.ProtoMessage]
		[FastBuff.FbMessage]
		public class PlayerLike
		{
			[ProtoSharp.ProtoField(1)]
			[FastBuff.FbField(1)]
			public ulong UserId;
			
			[ProtoSharp.ProtoField(2)]
			[FastBuff.FbField(2)]
			public uint LikeCount;
		}
		
		/// <summary>
		/// The default value 0 is Ok, so a newly built acknowledgement reports success unless R is
		/// set to BattleRoomNotExist.
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
			
			/// <summary>
			/// 战斗房间不存在
			/// </summary>
			BattleRoomNotExist = 1,
		}
	}
}
