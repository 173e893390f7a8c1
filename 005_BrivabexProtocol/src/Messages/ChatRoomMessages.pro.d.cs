/*
 * Defines the user-validation and chat-room messages. Validation requests carry either credentials
 * plus an IP address or a user id plus a session token. Their acknowledgements return a Result
 * code and nullable identity fields. ChatRoomMessageEnvelop wraps any Dvm.Message as a
 * Dvm.BasicMessage together with a room type and id. ChatRoomSnapshot holds a room's state as user
 * entries, ChatMessage items and blocked user ids; plain messages carry command inputs, and Event
 * subclasses report a Result with the affected data. ChatMessage.RequireReminding decides, per
 * recipient, using the Type and ids that the ChatContent and ChatSender factories fill in.
 */
namespace Brivabex.Protocol.Messages
{
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ValidateUser : Dvm.Message
	{
		/// <summary>
		/// A required field: unlike the acknowledgement's fields, it carries no Optional rule.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.LoginCredentials LoginCredentials;
		
		/// <summary>
		/// IPAddress is a reference type, so this field stays null until it is set.
		/// </summary>
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public System.Net.IPAddress LoginIP;
		
		#region Meta Infomation
		/// <summary>
		/// As in every class in this namespace, Meta returns the class's own static s_metaInfo,
		/// which is shared by all instances and starts as null.
		/// </summary>
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ValidateUserAck : Dvm.Message
	{
		/// <summary>
		/// R defaults to Ok. Every other field is either Nullable or a string, so a missing value
		/// reads as null rather than zero.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ValidateUserAck.Result R;
		
		[ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ulong> UserId;
		
		[ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ushort> ShardId;
		
		[ProtoSharp.ProtoField(4, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Optional)]
		public string SessionToken;
		
		[ProtoSharp.ProtoField(5, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(5, Rule = FastBuff.FbFieldRule.Optional)]
		public string DisplayName;
		
		/// <summary>
		/// Wrapping the enum in Nullable keeps "not sent" distinct from the enum's zero member.
		/// </summary>
		[ProtoSharp.ProtoField(6, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(6, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<Brivabex.Protocol.Messages.Gender> Gender;
		
		[ProtoSharp.ProtoField(7, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(7, Rule = FastBuff.FbFieldRule.Optional)]
		public string ChannelIconUrl;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		/// <summary>
		/// Codes 1 to 6 each name the step that failed, and Ok is 0.
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
			
			/// <summary>
			/// 无效的渠道ID
			/// </summary>
			InvalidChannelId = 1,
			
			/// <summary>
			/// 更新用户Session信息失败
			/// </summary>
			UpdateSessionFailure = 2,
			
			/// <summary>
			/// 创建角色失败
			/// </summary>
			CreateUserFailure = 3,
			
			/// <summary>
			/// 校验失败
			/// </summary>
			VerifyFailure = 4,
			
			/// <summary>
			/// 校验超时
			/// </summary>
			VerifyTimeout = 5,
			
			/// <summary>
			/// 创建聊天室失败
			/// </summary>
			CreateChatRoomFailue = 6,
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ValidateUserSession : Dvm.Message
	{
		/// <summary>
		/// Both fields are required, and neither is nullable.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public ulong UserId;
		
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public string SessionToken;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ValidateUserSessionAck : Dvm.Message
	{
		/// <summary>
		/// UserId and ShardId use the same numbers (2 and 3) and the same nullable types as in
		/// ValidateUserAck.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ValidateUserSessionAck.Result R;
		
		[ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ulong> UserId;
		
		[ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ushort> ShardId;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		/// <summary>
		/// Ok is 0. Codes 1 and 2 reject the input, and code 3 reports that the session lookup
		/// itself failed.
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
			
			/// <summary>
			/// 用户ID无效
			/// </summary>
			InvalidUserId = 1,
			
			/// <summary>
			/// 会话凭据(token)无效
			/// </summary>
			InvalidSessionToken = 2,
			
			/// <summary>
			/// 查询会话凭据失败
			/// </summary>
			QuerySessionFailure = 3,
		}
	}
	
	/// <summary>
	/// 聊天室消息的包裹消息
	/// </summary>
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatRoomMessageEnvelop : Dvm.Message
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Chat.ChatRoomType ChatRoomType;
		
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public ulong ChatRoomId;
		
		/// <summary>
		/// Holds a Dvm.BasicMessage rather than the Dvm.Message it came from, and Create does that
		/// conversion.
		/// </summary>
		[ProtoSharp.ProtoField(3)]
		[FastBuff.FbField(3)]
		public Dvm.BasicMessage Message;
		
		/// <summary>
		/// Reads message.BasicMessage, so passing a null message throws NullReferenceException
		/// before any envelope is built.
		/// </summary>
		public static ChatRoomMessageEnvelop Create(Brivabex.Protocol.Chat.ChatRoomType chatRoomType, ulong chatRoomId, Dvm.Message message)
		{
			return new ChatRoomMessageEnvelop { ChatRoomType = chatRoomType, ChatRoomId = chatRoomId, Message = message.BasicMessage };
		}
		
		public override string ToString()
		{
			// For example, a ChatRoomId of 42 gives "ChatRoomMessageEnvelop(<type>#42, Msg:
			// <message>)". GetType().Name reports the runtime class name, and string.Format prints
			// a null Message as empty text.
			return string.Format("{0}({1}#{2}, Msg: {3})", this.GetType().Name, this.ChatRoomType, this.ChatRoomId, this.Message);
		}
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
	}
	
	/// <summary>
	/// 聊天室消息
	/// </summary>
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatMessage
	{
		/// <summary>
		/// 消息序列号
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public ulong Sequence;
		
		/// <summary>
		/// 消息发送者
		/// </summary>
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public Brivabex.Protocol.Messages.ChatSender Sender;
		
		/// <summary>
		/// 消息内容
		/// </summary>
		[ProtoSharp.ProtoField(3)]
		[FastBuff.FbField(3)]
		public Brivabex.Protocol.Messages.ChatContent Content;
		
		/// <summary>
		/// 时间戳 存储UTC时间(从1970-01-01到目前时间的UTC总滴答数)
		/// </summary>
		[ProtoSharp.ProtoField(4)]
		[FastBuff.FbField(4)]
		public System.Int64 Timestamp;
		
		/// <summary>
		/// Returns whether the user with id userId should be reminded of this message, choosing by
		/// Content.Type. A null Content throws NullReferenceException at the switch.
		/// </summary>
		public bool RequireReminding(System.UInt64 userId)
		{

			switch (this.Content.Type)
			{
				case ChatContentType.Text:
					// Text: any sender that is not a User, for example one made by CreateSystem,
					// gives true. A User sender with UserId 7 gives false for userId 7 and true
					// for userId 8. Sender is dereferenced directly here, without a null check.
					return (this.Sender.Type != ChatSenderType.User ||
						    this.Sender.UserId != userId); 

				case ChatContentType.TeamInvitation:
					// The null-conditional makes a null Sender yield null, and userId != null is
					// true. Sender.Type is not checked, so a system sender with no UserId also
					// gives true.
					return userId != this.Sender?.UserId;

				case ChatContentType.TeamInvitationReceipt:
					// Receipts never remind anyone, whatever the sender is.
					return false;

				case ChatContentType.ContactFollower:
					// Every user is reminded, the follower included, whatever FollowerUserId
					// holds.
					return true;

				case ChatContentType.TeamInvitationExpire:
					// Expiry notices never remind anyone.
					return false;

				case ChatContentType.LikePlayer:
					// The user who gave the like is not reminded. If LikeFromUserId is null, the
					// lifted comparison is true and everyone is.
					return userId != this.Content.LikeFromUserId;

				default:
					// Any ChatContentType value without a case throws, with the type name as the
					// message. A new content type needs its own case here before RequireReminding
					// can be called on it.
					throw new System.NotSupportedException(this.Content.Type.ToString());
			}
		}
	}
	
	/// <summary>
	/// 消息发送者
	/// </summary>
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatSender
	{
		/// <summary>
		/// Type decides how RequireReminding reads this sender. UserId is set only through
		/// CreateUser, or by direct assignment.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ChatSenderType Type;
		
		[ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ulong> UserId;
		 
		/// <summary>
		/// Sets Type to User together with the id, so the Text branch of RequireReminding compares
		/// this id with the recipient's id.
		/// </summary>
		public static ChatSender CreateUser(ulong userId)
		{
			return new ChatSender { Type = ChatSenderType.User, UserId = userId };
		}
		
		/// <summary>
		/// Leaves UserId null. In RequireReminding, the Text branch then reminds every user,
		/// because Type is not User.
		/// </summary>
		public static ChatSender CreateSystem()
		{
			return new ChatSender { Type = ChatSenderType.System };
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatContent
	{
		/// <summary>
		/// Type picks which optional fields are meaningful. Each factory below sets only its own
		/// group: 2 for text, 11 to 16 for invitations, 21 and 22 for receipts, 31 for a follower,
		/// 51 for a like. All other fields stay null.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ChatContentType Type;
		
		[ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
		public string Text;
		 
		/// <summary>
		/// Set by both CreateTeamInvitation and CreateTeamInvitationExpire.
		/// </summary>
		[ProtoSharp.ProtoField(11, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(11, Rule = FastBuff.FbFieldRule.Optional)]
		public Brivabex.Protocol.LobbyTeams.LobbyTeamUid LobbyTeamUid;
		 
		[ProtoSharp.ProtoField(13, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(13, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ulong> TeamLeaderUserId;
		 
		[ProtoSharp.ProtoField(14, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(14, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<Brivabex.Protocol.Messages.TeamInvitationType> InvitationType;
		
		/// <summary>
		/// 战队偏好（其中：AssistHeroType与enumHeroType对应，不可修改参考枚举）
		/// </summary>
		[ProtoSharp.ProtoField(15, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(15, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<Brivabex.Protocol.Lobbies.BattleTeamPref> BattleTeamPref;

		[ProtoSharp.ProtoField(16, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(16, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<Brivabex.Protocol.Lobbies.BattleCharacterPref> BattleCharacterPref;
		 
		/// <summary>
		/// Set only by CreateTeamInvitationReceipt, together with AcceptTeamInvitation.
		/// </summary>
		[ProtoSharp.ProtoField(21, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(21, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ulong> InvitationSequence;
		 
		[ProtoSharp.ProtoField(22, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(22, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<bool> AcceptTeamInvitation;
		 
		[ProtoSharp.ProtoField(31, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(31, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ulong> FollowerUserId;
		 
		/// <summary>
		/// Read by the LikePlayer branch of RequireReminding to leave out the user who gave the
		/// like.
		/// </summary>
		[ProtoSharp.ProtoField(51, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(51, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Nullable<ulong> LikeFromUserId;
		
		/// <summary>
		/// Does no check on text, so null or empty text is stored as given.
		/// </summary>
		public static ChatContent CreateText(string text)
		{
			return new ChatContent { Type = ChatContentType.Text, Text = text };
		}
		
		/// <summary>
		/// Both preference arguments default to null, which leaves those fields unset. The receipt
		/// fields InvitationSequence and AcceptTeamInvitation also stay null.
		/// </summary>
		public static ChatContent CreateTeamInvitation(
			Brivabex.Protocol.Messages.TeamInvitationType invitationType,
			Brivabex.Protocol.LobbyTeams.LobbyTeamUid lobbyTeamUid,
			System.UInt64 leaderUserId,
			Brivabex.Protocol.Lobbies.BattleTeamPref? battleTeamPref = null,
			Brivabex.Protocol.Lobbies.BattleCharacterPref? battleCharacterPref = null)
		{
			return new ChatContent
			{
				Type = ChatContentType.TeamInvitation,
				InvitationType = invitationType,
				LobbyTeamUid = lobbyTeamUid,
				TeamLeaderUserId = leaderUserId,
				BattleTeamPref = battleTeamPref,
				BattleCharacterPref = battleCharacterPref
			};
		}
		
		/// <summary>
		/// Carries the invitation type, a sequence number and the accept flag, but no LobbyTeamUid
		/// or leader id.
		/// </summary>
		public static ChatContent CreateTeamInvitationReceipt(
			Brivabex.Protocol.Messages.TeamInvitationType invitationType,
			System.UInt64 invitationSequence,
			System.Boolean accept)
		{
			return new ChatContent
			{
				Type = ChatContentType.TeamInvitationReceipt,
				InvitationType = invitationType,
				InvitationSequence = invitationSequence,
				AcceptTeamInvitation = accept
			};
		}
		
		/// <summary>
		/// Sets Type to ContactFollower even though the method name says Following.
		/// RequireReminding returns true for this type for every user.
		/// </summary>
		public static ChatContent CreateContactFollowing(
			System.UInt64 followerUserId)
		{
			return new ChatContent
			{
				Type = ChatContentType.ContactFollower,
				FollowerUserId = followerUserId,
			};
		}
		
		/// <summary>
		/// Carries the same invitation type and team uid as an invitation, but no leader id or
		/// preferences.
		/// </summary>
		public static ChatContent CreateTeamInvitationExpire(
			Brivabex.Protocol.Messages.TeamInvitationType invitationType,
			Brivabex.Protocol.LobbyTeams.LobbyTeamUid lobbyTeamUid)
		{
			return new ChatContent
			{
				Type = ChatContentType.TeamInvitationExpire,
				InvitationType = invitationType,
				LobbyTeamUid = lobbyTeamUid
			};
		}
		
		/// <summary>
		/// This factory always sets LikeFromUserId, so the null case handled in RequireReminding
		/// comes only from content built some other way.
		/// </summary>
		public static ChatContent CreateLikePlayer(System.UInt64 fromUserId)
		{
			return new ChatContent
			{
				Type = ChatContentType.LikePlayer,
				LikeFromUserId = fromUserId
			};
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatRoomSnapshot : Brivabex.Protocol.EventSourcing.Snapshot
	{
		/// <summary>
		/// RoomId is a plain ulong. The room's RoomUid is kept separately under number 2.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public ulong RoomId;
		
		/// <summary>
		/// Users and Messages start as empty lists, so a new snapshot can be appended to without a
		/// null check. The field numbers are declared out of order, 3 before 2 and 4 near the end.
		/// </summary>
		[ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Collections.Generic.List<ChatRoomSnapshot.User> Users = new System.Collections.Generic.List<ChatRoomSnapshot.User>();
		
		[ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
		public Brivabex.Protocol.Chat.ChatRoomUid RoomUid;
		
		/// <summary>
		/// 最后一条消息序列号
		/// </summary>
		[ProtoSharp.ProtoField(5, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(5, Rule = FastBuff.FbFieldRule.Optional)]
		public System.UInt64 MaxMessageSequence;
		
		/// <summary>
		/// CreateTime and UpdateTime are required Int64 fields, while the fields around them are
		/// optional.
		/// </summary>
		[ProtoSharp.ProtoField(6)]
		[FastBuff.FbField(6)]
		public System.Int64 CreateTime;
		
		[ProtoSharp.ProtoField(7)]
		[FastBuff.FbField(7)]
		public System.Int64 UpdateTime;
		
		/// <summary>
		/// 消息
		/// </summary>
		[ProtoSharp.ProtoField(4, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Optional)]
		public System.Collections.Generic.List<Brivabex.Protocol.Messages.ChatMessage> Messages = new System.Collections.Generic.List<Brivabex.Protocol.Messages.ChatMessage>();

		/// <summary>
		/// Has no initializer, unlike Users and Messages, so it stays null until an array is
		/// assigned. ChatRoomBlockedUsersUpdatedEvent carries the same UInt64[] shape.
		/// </summary>
		[ProtoSharp.ProtoField(8, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(8, Rule = FastBuff.FbFieldRule.Optional)]
		public System.UInt64[] BlockedUsers;
		  
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
			
		/// <summary>
		/// One entry per user with its own minimum message sequence and update time. The same type
		/// is sent as an array in ChatRoomInitializedEvent.
		/// </summary>
		[ProtoSharp.ProtoMessage]
		[FastBuff.FbMessage]
		public class User
		{
			[ProtoSharp.ProtoField(1)]
			[FastBuff.FbField(1)]
			public System.UInt64 UserId;
			 
			/// <summary>
			/// MinMessageSequence has the same UInt64 type as MaxMessageSequence and
			/// ChatMessage.Sequence.
			/// </summary>
			[ProtoSharp.ProtoField(2)]
			[FastBuff.FbField(2)]
			public System.UInt64 MinMessageSequence;
			 
			[ProtoSharp.ProtoField(3)]
			[FastBuff.FbField(3)]
			public System.Int64 UpdateTime;
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class InitializeChatRoom : Dvm.Message
	{
		/// <summary>
		/// The only field, a required room uid. ChatRoomInitializedEvent returns a uid of the same
		/// type as RoomUid.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Chat.ChatRoomUid Uid;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class CreateChatMessage : Dvm.Message
	{
		/// <summary>
		/// 会话发送者
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ChatSender Sender;
		
		/// <summary>
		/// Sender and Content use the same types as ChatMessage fields 2 and 3. Sequence and
		/// Timestamp are not part of this command.
		/// </summary>
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public Brivabex.Protocol.Messages.ChatContent Content;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class AddChatRoomUser : Dvm.Message
	{
		/// <summary>
		/// Add, Remove and Update each carry only a UserId. The matching events return that UserId
		/// together with a Result.
		/// </summary>
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public ulong UserId;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class RemoveChatRoomUser : Dvm.Message
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public ulong UserId;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class UpdateChatRoomUser : Dvm.Message
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public ulong UserId;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatRoomInitializedEvent : Brivabex.Protocol.EventSourcing.Event
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ChatRoomInitializedEvent.Result R;
		
		/// <summary>
		/// RoomUid is required, even on the AlreadyInitialized result.
		/// </summary>
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public Brivabex.Protocol.Chat.ChatRoomUid RoomUid;
		
		/// <summary>
		/// Users is optional and is an array, while ChatRoomSnapshot holds the same entries in a
		/// List.
		/// </summary>
		[ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
		public Brivabex.Protocol.Messages.ChatRoomSnapshot.User[] Users;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
			
			/// <summary>
			/// 聊天室已经初始化
			/// </summary>
			AlreadyInitialized = 1,
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatMessageCreatedEvent : Brivabex.Protocol.EventSourcing.Event
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ChatMessageCreatedEvent.Result R;
		
		/// <summary>
		/// Message is optional, so it can be absent alongside a nonzero R.
		/// </summary>
		[ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
		public Brivabex.Protocol.Messages.ChatMessage Message;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		/// <summary>
		/// Ok is 0. Codes 1 to 3 report an uninitialized room, a rejected sender or a failed
		/// create.
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
			
			/// <summary>
			/// 聊天室未初始化
			/// </summary>
			ChatRoomNotInitialized = 1,
			
			/// <summary>
			/// 无效发送者
			/// </summary>
			InvalidSender = 2,
			
			/// <summary>
			/// 创建消息失败
			/// </summary>
			CreateMessageFailure = 3,
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatRoomUserAddedEvent : Brivabex.Protocol.EventSourcing.Event
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ChatRoomUserAddedEvent.Result R;
		
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public ulong UserId;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		/// <summary>
		/// UserAlreadyExists (2) lets a repeated add be reported apart from a general
		/// AddUserFailure (3).
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
			
			/// <summary>
			/// 聊天室未初始化
			/// </summary>
			ChatRoomNotInitialized = 1,
			
			/// <summary>
			/// 用户已经存在
			/// </summary>
			UserAlreadyExists = 2,
			
			/// <summary>
			/// 添加用户失败
			/// </summary>
			AddUserFailure = 3,
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatRoomUserRemovedEvent : Brivabex.Protocol.EventSourcing.Event
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ChatRoomUserRemovedEvent.Result R;
		
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public ulong UserId;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		/// <summary>
		/// UserNotExist (2) lets the removal of an unknown user be reported apart from
		/// RemoveUserFailure (3).
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
			
			/// <summary>
			/// 聊天室未初始化
			/// </summary>
			ChatRoomNotInitialized = 1,
			
			/// <summary>
			/// 用户不存在
			/// </summary>
			UserNotExist = 2,
			
			/// <summary>
			/// 移除用户失败
			/// </summary>
			RemoveUserFailure = 3,
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatRoomBlockedUsersUpdatedEvent : Brivabex.Protocol.EventSourcing.Event
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ChatRoomBlockedUsersUpdatedEvent.Result R;
		
		/// <summary>
		/// An optional array of ids, so null and an empty array can both appear here.
		/// </summary>
		[ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional)]
		[FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
		public System.UInt64[] UserIds;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		/// <summary>
		/// Ok is the only defined code, so R carries no failure reason for this event.
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
		}
	}
	
	[ProtoSharp.ProtoMessage]
	[FastBuff.FbMessage]
	public class ChatRoomUserUpdatedEvent : Brivabex.Protocol.EventSourcing.Event
	{
		[ProtoSharp.ProtoField(1)]
		[FastBuff.FbField(1)]
		public Brivabex.Protocol.Messages.ChatRoomUserUpdatedEvent.Result R;
		
		[ProtoSharp.ProtoField(2)]
		[FastBuff.FbField(2)]
		public System.UInt64 UserId;
		
		#region Meta Infomation
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
		
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		#endregion
		
		/// <summary>
		/// Ok is the only defined code here as well.
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// ok
			/// </summary>
			Ok = 0,
		}
	}
}
