using System;
using System.Collections.Generic;

using Dvm;

namespace Brivabex.Protocol.Messages
{
  /// <summary>
  /// <para>告诉服务器应该购买一个皮肤</para>
  /// <para>购买成功的回复消息为<see cref="BuyCharacterSkinAck"/></para>
  /// <para>通常会触发的系统事件: <see cref="Brivabex.Protocol.Events.CharacterSkinBoughtEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class BuyCharacterSkin : Message
  {
    /// <summary>
/// 目标角色模板Id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public string CharacterTemplateId;
/// <summary>
/// 目标皮肤模板Id
/// </summary>
[ProtoSharp.ProtoField(2)]
[FastBuff.FbField(2)]
public string SkinTemplateId;
    
    /// <summary>
    /// Each message type keeps its own static s_metaInfo, and Meta returns that type's value, so
    /// metadata is shared per type rather than held per instance. Nothing in this type assigns the
    /// field, so Meta returns null until s_metaInfo has been set from outside.
    /// </summary>
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    /// <summary>
    /// The field is public and not readonly so it can be assigned after the type is loaded. Every
    /// instance of this type sees whatever value was stored last.
    /// </summary>
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>表示一个未进行初始化的用户创建自己</para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class InitializeUser : Message
  {
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器应该更新默认角色 或 角色皮肤</para>
  /// <para>如果 更新默认角色 成功 则回复消息为<see cref="UpdateDefaultCharacterAck"/></para>
  /// <para>如果 更新角色皮肤 成功 则回复消息为<see cref="UpdateCharacterSkinAck"/></para>
  /// <para>通常会触发的系统事件: <see cref="Brivabex.Protocol.Events.DefaultCharacterUpdatedEvent"/></para>
  /// <para>通常会触发的系统事件: <see cref="Brivabex.Protocol.Events.CharacterSkinUpdatedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class UpdateDefaultCharacter : Message
  {
    /// <summary>
/// 目标角色模板Id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public string CharacterTemplateId;
/// <summary>
/// 目标皮肤模板Id 如果为空, 则表示只更新角色
/// </summary>
[ProtoSharp.ProtoField(2)]
[FastBuff.FbField(2)]
public string SkinTemplateId;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器完成教程关卡</para>
  /// <para>如果 关卡设定是教程 则回复消息是 <see cref="CompleteNewbieBattleAck"/></para>
  /// <para>如果 关卡设定是一般战斗 则回复消息是 <see cref="CompleteBattleAck"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class CompleteNewbieBattle : Message
  {
    /// <summary>
/// 战斗游戏结果
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public Brivabex.Protocol.Battle.GameResult GameResult;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器加入世界聊天室</para>
  /// <para>加入成功的回复消息是 <see cref="JoinWorldChatRoomAck"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Events.WorldChatRoomJoinedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class JoinWorldChatRoom : Message
  {
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器执行【赞战斗玩家】操作 【赞】的目标是战斗中的其他玩家</para>
  /// <para>赞成功后 回复消息是 <see cref="LikeBattlePlayerAck"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Events.BattlePlayerLikedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class LikeBattlePlayer : Message
  {
    /// <summary>
/// 目标玩家的Id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public ulong UserId;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// <para>客户端发送 收取今天最佳玩家奖励 的请求</para>
/// <para>成功收取后 回复消息是 <see cref="AcquireBestPlayerRewardAck"/></para>
/// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Events.BestPlayerRewardAcquiredEvent"/></para>
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class AcquireBestPlayerReward : Message
  {
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器创建组队</para>
  /// <para>如果 队伍类型 = <see cref="LobbyType.Normal"/> [0], 则需要设置 队伍规则 = <see cref="BattleTeamPref.NormalTeam_PVP1"/>, 角色规则 = <see cref="BattleCharacterPref.NormalCharacter_Yogurt"/>, 创建成功后会回复 <see cref="CreateLobbyTeam"/> 消息</para>
  /// <para>如果 队伍类型 = <see cref="LobbyType.Ladder"/> [2], 则需要设置 队伍规则 = <see cref="BattleTeamPref.LadderTeam_PVP1"/>, 角色规则 = <see cref="BattleCharacterPref.LadderCharacter_Yogurt"/>, 创建成功后会回复 <see cref="LobbyTeamCreated"/> 消息</para>
  /// <para>通常会触发的系统事件: <see cref="Brivabex.Protocol.Events.UserLobbyTeamCreatedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class LaunchLobbyTeam : Message
  {
    /// <summary>
/// 大厅队伍类型
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public Brivabex.Protocol.Lobbies.LobbyType LobbyTeamType;
/// <summary>
/// 战斗队伍规则
/// </summary>
[ProtoSharp.ProtoField(2)]
[FastBuff.FbField(2)]
public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
/// <summary>
/// 战斗角色规则
/// </summary>
[ProtoSharp.ProtoField(3)]
[FastBuff.FbField(3)]
public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器解散大厅队伍</para>
  /// <para>解散成功 回复消息为 <see cref="DismissLobbyTeamAck"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Events.UserLobbyTeamDismissedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class DismissLobbyTeam : Message
  {
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务邀请玩家 （邀请后并不产生队伍成员）</para>
  /// <para>邀请成功后 回复消息是 <see cref="InviteLobbyTeamMember"/></para>
  /// <para>邀请他人时候队伍会增加一个邀请计数 直到被邀请的玩家回复加入队伍邀请或过期队伍的邀请计数才会减少</para>
  /// <para>队伍邀请计数会影响到创建组队的请求</para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Events.UserLobbyTeamInvitedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class InviteLobbyTeamMember : Message
  {
    /// <summary>
/// 目标玩家的Id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public ulong UserId;
/// <summary>
/// 队伍规则
/// </summary>
[ProtoSharp.ProtoField(2)]
[FastBuff.FbField(2)]
public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
/// <summary>
/// 角色规则
/// </summary>
[ProtoSharp.ProtoField(3)]
[FastBuff.FbField(3)]
public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
/// <summary>
/// 队伍位置(用于确定邀请他人的队伍中的位置) 合法队伍位置数字是[1, 2, 3, 4]
/// </summary>
[ProtoSharp.ProtoField(4)]
[FastBuff.FbField(4)]
public uint PositionOrder;
    
    /// <summary>
    /// The PositionOrder doc allows only positions 1 to 4. A uint field that is never set stays 0,
    /// which falls outside that range, so every invitation needs an explicit position.
    /// </summary>
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器将目标用户请出大厅队伍</para>
  /// <para>成功将目标用户请出大厅队伍 回复的消息是 <see cref="KickLobbyTeamMember"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Events.UserLobbyTeamMemberKickedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class KickLobbyTeamMember : Message
  {
    /// <summary>
/// 目标玩家的Id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public ulong UserId;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器加入队伍</para>
  /// <para>加入成功后 对于被邀请加入者的回复消息是 <see cref="JoinLobbyTeamAck"/> 和 <see cref="MemberJoinLobbyTeam"/></para>
  /// <para>对于队伍其他成员的回复消息是 <see cref="MemberJoinLobbyTeam"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Events.UserLobbyTeamMemberJoinedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class JoinLobbyTeam : Message
  {
    /// <summary>
/// 加入队伍的邀请者类型
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public TeamInvitationType InvitationType;
/// <summary>
/// 预加入的队伍uid
/// </summary>
[ProtoSharp.ProtoField(2)]
[FastBuff.FbField(2)]
public Brivabex.Protocol.LobbyTeams.LobbyTeamUid LobbyTeamUid;
/// <summary>
/// 指定具体某个邀请发出者的邀请序列号
/// </summary>
[ProtoSharp.ProtoField(3)]
[FastBuff.FbField(3)]
public ulong InvitationSequence;
/// <summary>
/// 是否接受组队邀请
/// </summary>
[ProtoSharp.ProtoField(4)]
[FastBuff.FbField(4)]
public bool AcceptInvitation = true;
    
    /// <summary>
    /// The initializer makes AcceptInvitation true, so a JoinLobbyTeam built without touching it
    /// accepts the invitation. A refusal has to set false explicitly.
    /// </summary>
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器自己离开大厅队伍</para>
  /// <para>离开成功的回复消息是 <see cref="LeaveLobbyTeam"/></para>
  /// <para>通常会发生的系统事件 <see cref="LobbyTeamMemberLeftEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class LeaveLobbyTeam : Message
  {
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器更新大厅队伍状态</para>
  /// <para>更新队伍状态成功 回复消息是 <see cref="UpdateLobbyTeamStatusAck"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Events.UserLobbyTeamStatusUpdatedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class UpdateLobbyTeamStatus : Message
  {
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>告诉服务器交换大厅队伍中的成员规则</para>
  /// <para>交换成功后 回复消息是 <see cref="ExchangeLobbyTeamMemberPrefsAck"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Event.UserLobbyTeamMemberPrefsExchangedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class ExchangeLobbyTeamMemberPrefs : Message
  {
    /// <summary>
/// 交换规则的队伍成员集合
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public ChangeLobbyTeamMemberPrefs.TeamSlot[] Members;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>根据邀请id上报标记邀请</para>
  /// <para>上报成功后 回复消息是 <see cref="SendWorldInvitationAck"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Event.WorldInvitationSendedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class SendWorldInvitation : Message
  {
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>根据目标userId撤回已经发送的邀请</para>
  /// <para>撤回成功后 回复消息是 <see cref="WithdrawUserInvitationAck"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Event.UserInvitationChangedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class WithdrawUserInvitation : Message
  {
    /// <summary>
/// 目标玩家id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public ulong UserId;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>账户登出</para>
  /// <para>通常会发生的系统事件 <see cref="ChannelLogoutEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class ChannelLogout : Message
  {
    /// <summary>
/// 玩家Id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public ulong UserId;
/// <summary>
/// 客户端Id
/// </summary>
[ProtoSharp.ProtoField(2, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(2, Rule = global::FastBuff.FbFieldRule.Optional)]
public string ClientGuid;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>账户登录, 客户端只传入 <see cref="ValidateSessionToken.SessionToken"/></para>
  /// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Event.ChannelLoginedEvent"/></para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class ValidateSessionToken : Message
  {
    /// <summary>
/// 之前登录时服务器返回的令牌
/// </summary>
[ProtoSharp.ProtoField(1, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(1, Rule = global::FastBuff.FbFieldRule.Optional)]
public string SessionToken;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// <para>拉取通知</para>
/// <para>成功拉取后 回复消息 <see cref="FetchNotificationsAck"/></para>
/// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Events.NotificationsSucceedFetchEvent"/></para>
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class FetchNotifications : Message
  {
    /// <summary>
/// 期望拉取通知的最大递增序列号
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public ulong StartNotificationSequence;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// <para>客户端发送 购买符石页 的请求</para>
/// <para>成功购买符石页后 回复消息是 <see cref="BuyRunePageAck"/></para>
/// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Event.RunePageBoughtEvent"/></para>
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class BuyRunePage : Message
  {
    /// <summary>
/// 新的符石页序号
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public uint NewPageIndex;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// <para>客户端发送 解锁符石 的请求</para>
/// <para>成功解锁符石后 回复消息是 <see cref="UnlockRuneAck"/></para>
/// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Event.RuneUnlockedEvent"/></para>
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class UnlockRune : Message
  {
    /// <summary>
/// 符石模板Id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public string TemplateId;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// <para>客户端发送 升级符石 的请求</para>
/// <para>成功升级符石后 回复消息是 <see cref="UpgradeRuneAck"/></para>
/// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Event.RunePageBoughtEvent"/></para>
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class UpgradeRune : Message
  {
    /// <summary>
/// 符石模板Id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public string TemplateId;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// <para>客户端发送 更新符石页 的请求</para>
/// <para>成功更新符石页后 回复消息是 <see cref="UpdateRunePageAck"/></para>
/// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Event.RunePageUpdatedEvent"/></para>
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class UpdateRunePage : Message
  {
    /// <summary>
/// 符石页序号
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public uint RunePageIndex;
/// <summary>
///  符石页槽数据
/// </summary>
[ProtoSharp.ProtoField(2)]
[FastBuff.FbField(2)]
public RuneSnapshot.RunePageSlot[] RunePageSlots;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// <para>客户端发送 更新符石页 的请求</para>
/// <para>成功更新符石页后 回复消息是 <see cref="UpdateRunePageAck"/></para>
/// <para>通常会发生的系统事件 <see cref="Brivabex.Protocol.Event.RunePageUpdatedEvent"/></para>
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class UpdateDefaultRunePageIndex : Message
  {
    /// <summary>
/// 符石页序号
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public uint RunePageIndex;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// The message carries no fields, so the type itself is the entire request. Besides Message it
  /// also implements IDevelopmentMessage.
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class DevUnlockAllRunes : Message, IDevelopmentMessage
  {
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// 玩家自定义昵称更改进展
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class PlayerNameChangedEvent : Brivabex.Protocol.EventSourcing.Event
  {
    /// <summary>
    /// The values are Ok = 0 through EmptyNewName = 9, and an unassigned R reads as Ok. New results
    /// go after EmptyNewName so that existing numbers keep their meaning. NewName is optional, so
    /// it can be null.
    /// </summary>
    public enum Result
{
/// <summary>
/// 更新玩家昵称成功
/// </summary>
Ok,
/// <summary>
/// 请求玩家昵称无效
/// </summary>
InvalidNewName,
/// <summary>
/// 玩家昵称相同
/// </summary>
SameAsOldName,
/// <summary>
/// 玩家昵称重复
/// </summary>
DuplicateName,
/// <summary>
/// 金币不足
/// </summary>
NotEnoughGold,
/// <summary>
/// 钻石不足
/// </summary>
NotEnoughDiamonds,
/// <summary>
/// 数据库操作失败
/// </summary>
DatabaseFailure,
/// <summary>
/// 玩家昵称超长
/// </summary>
OutOfMaxLength,
/// <summary>
/// 玩家昵称涉及敏感词
/// </summary>
ForbiddenKeywords,
/// <summary>
/// 玩家昵称为空
/// </summary>
EmptyNewName,
}
    
    /// <summary>
/// 更新结果
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public PlayerNameChangedEvent.Result R;
/// <summary>
/// 最新的玩家昵称
/// </summary>
[ProtoSharp.ProtoField(2, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(2, Rule = global::FastBuff.FbFieldRule.Optional)]
public string NewName;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// 玩家自定义头像更改进展
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class UserIconChangedEvent : Brivabex.Protocol.EventSourcing.Event
  {
    /// <summary>
    /// The values are Ok = 0, IconManifestNotExist = 1 and IconManifestNotComplete = 2. NewIconId
    /// is Nullable&lt;ulong&gt;, so an absent icon id is null and stays distinct from an icon id of
    /// 0.
    /// </summary>
    public enum Result
{
/// <summary>
/// 玩家头像更改OK
/// </summary>
Ok,
/// <summary>
/// 对应图集没有对应的Manifest
/// </summary>
IconManifestNotExist,
/// <summary>
/// 玩家头像未解开
/// </summary>
IconManifestNotComplete,
}
    
    /// <summary>
/// 更新结果
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public UserIconChangedEvent.Result R;
/// <summary>
/// 最新的玩家头像Id
/// </summary>
[ProtoSharp.ProtoField(2, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(2, Rule = global::FastBuff.FbFieldRule.Optional)]
public Nullable<ulong> NewIconId;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>表示 <see cref="ApplySinglePlayerBattle"/> 消息应用的结果</para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class SinglePlayerBattleAppliedEvent : Brivabex.Protocol.EventSourcing.Event
  {
    /// <summary>
    /// Values run from Ok = 0 to InvalidBattleCharacterPref = 9, and an unassigned R reads as Ok.
    /// ApplicationId is Nullable&lt;ulong&gt;, so an absent id stays null and is never confused
    /// with id 0.
    /// </summary>
    public enum Result
{
/// <summary>
/// 操作成功
/// </summary>
Ok,
/// <summary>
/// 尚未完成的战斗
/// </summary>
BattleNotCompleted,
/// <summary>
/// 自己队伍处于大厅队伍中
/// </summary>
InOtherLobbyTeam,
/// <summary>
/// 自己已经独自匹配了
/// </summary>
InOtherApplication,
/// <summary>
/// 创建玩家大厅队伍申请失败
/// </summary>
CreateUserApplicationFailure,
/// <summary>
/// 尚未完成的导师的引导战斗场
/// </summary>
TutorialNotCompleted,
/// <summary>
/// 赛季还没开始
/// </summary>
SeasonNotStarted,
/// <summary>
/// This member has implicit value 7 and sits between SeasonNotStarted (6) and InvalidBattleTeamPref
/// (8). Moving or deleting it would shift InvalidBattleTeamPref and InvalidBattleCharacterPref.
/// </summary>
LevelNotEnough,
/// <summary>
/// 战斗队伍规则不正确
/// </summary>
InvalidBattleTeamPref,
/// <summary>
/// 战斗角色规则不正确
/// </summary>
InvalidBattleCharacterPref,
}
    
    /// <summary>
/// 操作结果
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public SinglePlayerBattleAppliedEvent.Result R;
/// <summary>
/// 战斗队伍规则
/// </summary>
[ProtoSharp.ProtoField(2)]
[FastBuff.FbField(2)]
public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
/// <summary>
/// 战斗角色规则
/// </summary>
[ProtoSharp.ProtoField(3)]
[FastBuff.FbField(3)]
public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
/// <summary>
/// 大厅Uid
/// </summary>
[ProtoSharp.ProtoField(4, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(4, Rule = global::FastBuff.FbFieldRule.Optional)]
public Brivabex.Protocol.Lobbies.LobbyUid LobbyUid;
/// <summary>
/// 大厅申请Id
/// </summary>
[ProtoSharp.ProtoField(5, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(5, Rule = global::FastBuff.FbFieldRule.Optional)]
public Nullable<ulong> ApplicationId;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>指示大厅战斗已经中断事件结果</para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class LobbyBattleAbortedEvent : Brivabex.Protocol.EventSourcing.Event
  {
    /// <summary>
    /// The values are Ok = 0, BattleNotExist = 1, BattleAlreadyStarted = 2 and
    /// RemoveApplicationFailure = 3. R is this event's only field, so the result code is all it
    /// carries.
    /// </summary>
    public enum Result
{
/// <summary>
/// 操作成功
/// </summary>
Ok,
/// <summary>
/// 战斗不存在
/// </summary>
BattleNotExist,
/// <summary>
/// 战斗已经开始
/// </summary>
BattleAlreadyStarted,
/// <summary>
/// 移除大厅申请失败
/// </summary>
RemoveApplicationFailure,
AlreadyMatched = BattleAlreadyStarted,
}
    
    /// <summary>
/// 结果
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public LobbyBattleAbortedEvent.Result R;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>指示大厅战斗已经完成事件结果</para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class LobbyBattleCompletedEvent : Brivabex.Protocol.EventSourcing.Event
  {
    /// <summary>
    /// Enum values are implicit and count up from Ok = 0, ending at InvalidBattleResult = 8. New
    /// results belong at the end, because inserting one renumbers every later member for peers
    /// built against the old order. default(Result) is Ok, so an event whose R is never assigned
    /// reads as success.
    /// </summary>
    public enum Result
{
/// <summary>
/// 操作成功
/// </summary>
Ok,
/// <summary>
/// 尚未存在
/// </summary>
BattleNotExist,
/// <summary>
/// 尚未开始
/// </summary>
BattleNotStarted,
/// <summary>
/// 尚未结束 (尚未激活)
/// </summary>
BattleNotCompleted,
/// <summary>
/// 已经完成
/// </summary>
BattleAlreadyCompleted,
/// <summary>
/// 战斗房间不存在
/// </summary>
BattleRoomNotExist,
/// <summary>
/// 无效的英雄Id
/// </summary>
InvalidCharacterTemplateId,
/// <summary>
/// 查询战局最终状态失败
/// </summary>
QueryBattleRoomStatusFailure,
/// <summary>
/// 战场结果不合法
/// </summary>
InvalidBattleResult,
ObjectNotExist = 9,
RequestPending = 10,
SessionVersionConflict = 11,
}
    
    /// <summary>
/// 结果
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public LobbyBattleCompletedEvent.Result R;
/// <summary>
/// 游戏战斗对局结果
/// </summary>
[ProtoSharp.ProtoField(2, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(2, Rule = global::FastBuff.FbFieldRule.Optional)]
public Brivabex.Protocol.Battle.GameResult GameResult;
/// <summary>
/// 额外的 已经更新新序号的 玩家英雄数据
/// </summary>
[ProtoSharp.ProtoField(3, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(3, Rule = global::FastBuff.FbFieldRule.Optional)]
public DefaultCharacterUpdatedEvent DefaultCharacterUpdated;
/// <summary>
/// 额外 已经增长的等级数值 给玩家角色英雄
/// </summary>
[ProtoSharp.ProtoField(4, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(4, Rule = global::FastBuff.FbFieldRule.Optional)]
public Brivabex.Protocol.Utils.ExpIncreasedEvent ExpIncreased;
/// <summary>
/// 额外 已经增长的通货数值 给玩家角色英雄
/// </summary>
[ProtoSharp.ProtoField(5, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(5, Rule = global::FastBuff.FbFieldRule.Optional)]
public Brivabex.Protocol.Utils.CurrencyIncreasedEvent CurrencyIncreased;
/// <summary>
/// 额外 已经应用的世界排行榜分数
/// </summary>
[ProtoSharp.ProtoField(6, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(6, Rule = global::FastBuff.FbFieldRule.Optional)]
public List<WorldScore> WorldScores;
/// <summary>
/// 额外 已经更新的天梯数值
/// </summary>
[ProtoSharp.ProtoField(7, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(7, Rule = global::FastBuff.FbFieldRule.Optional)]
public LadderBattleCompletedEvent LadderBattleCompleted;
/// <summary>
/// 额外 已经更新的每日任务条目
/// </summary>
[ProtoSharp.ProtoField(8, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(8, Rule = global::FastBuff.FbFieldRule.Optional)]
public List<EveryDayMissionIncreasedEvent> EveryDayMissionIncreaseds;
/// <summary>
/// 额外 已经重置的每日任务条目
/// </summary>
[ProtoSharp.ProtoField(9, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(9, Rule = global::FastBuff.FbFieldRule.Optional)]
public EveryDayMissionResetEvent EveryDayMissionReset;
/// <summary>
/// 大厅Uid
/// </summary>
[ProtoSharp.ProtoField(10, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(10, Rule = global::FastBuff.FbFieldRule.Optional)]
public Brivabex.Protocol.Lobbies.LobbyUid LobbyUid;
/// <summary>
/// 玩家单挑次数
/// </summary>
[ProtoSharp.ProtoField(12, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(12, Rule = global::FastBuff.FbFieldRule.Optional)]
public uint SinglePlayCount;
/// <summary>
/// 玩家组队次数
/// </summary>
[ProtoSharp.ProtoField(13, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(13, Rule = global::FastBuff.FbFieldRule.Optional)]
public uint TeamPlayCount;
/// <summary>
/// 战斗房间Id
/// </summary>
[ProtoSharp.ProtoField(14, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(14, Rule = global::FastBuff.FbFieldRule.Optional)]
public Nullable<ulong> BattleRoomId;
/// <summary>
/// 玩家与之点赞过的玩家Id集合
/// </summary>
[ProtoSharp.ProtoField(15, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(15, Rule = global::FastBuff.FbFieldRule.Optional)]
public QueryBattleRoomStatusAck.PlayerLike[] PlayerLikes;
/// <summary>
/// 额外 已经更新新序号的 玩家符石页数据
/// </summary>
[ProtoSharp.ProtoField(16, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(16, Rule = global::FastBuff.FbFieldRule.Optional)]
public DefaultRunePageIndexUpdatedEvent DefaultRunePageIndexUpdated;
    
    /// <summary>
    /// SinglePlayCount and TeamPlayCount are plain uint even though they are marked Optional, so a
    /// reader cannot tell an absent count from zero. LobbyBattleStartedEvent uses
    /// Nullable&lt;uint&gt; for the same two counts. Field number 11 is not used by this type;
    /// numbers identify fields on the wire, so the gap has no effect on encoding. The List, array
    /// and nested event fields are null on a newly constructed instance until they are assigned.
    /// </summary>
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
  /// <para>指示大厅战斗已经开始事件结果</para>
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class LobbyBattleStartedEvent : Brivabex.Protocol.EventSourcing.Event
  {
    /// <summary>
    /// Ok is 0 and therefore the default of R. The fields from 11 onward are Nullable, so an absent
    /// count stays null instead of collapsing to 0, and an absent tier stays null instead of
    /// becoming LadderTier's zero member. The LobbyUid doc says it is left out when R is not Ok.
    /// </summary>
    public enum Result
{
/// <summary>
/// 操作成功
/// </summary>
Ok,
/// <summary>
/// 战斗不存在
/// </summary>
BattleNotExist,
/// <summary>
/// 战斗已经开始
/// </summary>
AlreadyStarted,
/// <summary>
/// 尚未存在
/// </summary>
BattleRoomNotExist,
/// <summary>
/// 尚未开始
/// </summary>
BattleRoomNotStarted,
Queueing = Ok,
BattleAbnormal = 6,
BattleOverdue = 7,
Battling = BattleRoomNotStarted,
Invalid = BattleNotExist,
MatchOk = AlreadyStarted,
Matching = BattleRoomNotExist,
}
    
    /// <summary>
/// 结果
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public LobbyBattleStartedEvent.Result R;
/// <summary>
/// 大厅Uid (如果操作结果不为OK则无)
/// </summary>
[ProtoSharp.ProtoField(2, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(2, Rule = global::FastBuff.FbFieldRule.Optional)]
public Brivabex.Protocol.Lobbies.LobbyUid LobbyUid;
/// <summary>
/// 玩家单挑次数
/// </summary>
[ProtoSharp.ProtoField(11, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(11, Rule = global::FastBuff.FbFieldRule.Optional)]
public Nullable<uint> SinglePlayCount;
/// <summary>
/// 玩家组队次数
/// </summary>
[ProtoSharp.ProtoField(12, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(12, Rule = global::FastBuff.FbFieldRule.Optional)]
public Nullable<uint> TeamPlayCount;
/// <summary>
/// 本赛季的天梯赛Id
/// </summary>
[ProtoSharp.ProtoField(13, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(13, Rule = global::FastBuff.FbFieldRule.Optional)]
public Nullable<uint> LadderTournamentSeasonId;
/// <summary>
/// 玩家在天梯赛上的当前段位
/// </summary>
[ProtoSharp.ProtoField(14, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(14, Rule = global::FastBuff.FbFieldRule.Optional)]
public Nullable<Brivabex.Protocol.Users.LadderTier> LadderTournamentSeasonTier;
/// <summary>
/// 玩家在天梯赛上的历史最高段位
/// </summary>
[ProtoSharp.ProtoField(15, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(15, Rule = global::FastBuff.FbFieldRule.Optional)]
public Nullable<Brivabex.Protocol.Users.LadderTier> LadderTournamentSeasonBestTier;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class BattleLayoutSavedEvent : Brivabex.Protocol.EventSourcing.Event
  {
    public enum Result
{
/// <summary>
/// Ok is 0 and so the default of R; an event created without setting R reports success. Layout is
/// optional and can be null.
/// </summary>
Ok,
/// <summary>
/// 未指定该设计样式内容
/// </summary>
LayoutIsEmpty,
}
    
    /// <summary>
/// 指定的结果
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public BattleLayoutSavedEvent.Result R;
/// <summary>
/// 设计的布局
/// </summary>
[ProtoSharp.ProtoField(2, Rule = global::ProtoSharp.ProtoFieldRule.Optional)]
[FastBuff.FbField(2, Rule = global::FastBuff.FbFieldRule.Optional)]
public string Layout;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
  
  /// <summary>
/// 世界排行积分
/// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class WorldScore
  {
    /// <summary>
/// 排行榜模板唯一Id
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public Brivabex.Protocol.Rankings.RankingsUid RankingUid;
/// <summary>
/// 分数
/// </summary>
[ProtoSharp.ProtoField(2)]
[FastBuff.FbField(2)]
public Int32 Score;
    /// <summary>
    /// WorldScore does not derive from Message and has no Meta; here it appears only as an element
    /// of LobbyBattleCompletedEvent.WorldScores. Score is a signed Int32, so negative scores can be
    /// represented.
    /// </summary>
    public WorldScore(Brivabex.Protocol.Rankings.RankingsUid rankingUid, Int32 score)
{
this.RankingUid = rankingUid;
this.Score = score;
}
    /// <summary>
    /// Declaring the two-argument constructor removes the implicit parameterless one, so this
    /// constructor keeps new WorldScore() compiling for code that creates an empty instance and
    /// fills its fields afterwards.
    /// </summary>
    public WorldScore()
{
}
  }
  
  /// <summary>
  /// TutorialChapterId is not marked Optional, unlike the payload fields of the other events here.
  /// As a uint it is 0 when never assigned.
  /// </summary>
  [global::ProtoSharp.ProtoMessage]
  [global::FastBuff.FbMessage]
  public class BattleTutorialProgressSavedEvent : Brivabex.Protocol.EventSourcing.Event
  {
    /// <summary>
    /// The values are Ok = 0 and InvalidTutorialChapterId = 1, and an unassigned R reads as Ok. New
    /// results go at the end.
    /// </summary>
    public enum Result
{
/// <summary>
/// 成功操作
/// </summary>
Ok,
/// <summary>
/// 不合法的引导关卡Id
/// </summary>
InvalidTutorialChapterId,
}
    
    /// <summary>
/// 执行的结果
/// </summary>
[ProtoSharp.ProtoField(1)]
[FastBuff.FbField(1)]
public BattleTutorialProgressSavedEvent.Result R;
/// <summary>
/// 保存的引导关卡Id
/// </summary>
[ProtoSharp.ProtoField(2)]
[FastBuff.FbField(2)]
public uint TutorialChapterId;
    
    protected override Message.MetaInfo Meta { get { return  s_metaInfo; } }
    public static Message.MetaInfo s_metaInfo = null;
  }
}
