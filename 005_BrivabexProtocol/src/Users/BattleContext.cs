/*
 * Validates a user's battle and lobby-team requests and server notices, and turns each one into an
 * event with an R value; it also builds battle setup data from the user's characters, runes and
 * past results. Each public command reads State and config, runs its checks in a fixed order and
 * returns an event whose R is set by the first failing check. Many commands take an optional
 * response from a lobby service: when it is present, its ids are copied in or its failure is
 * mapped onto the event's own R. OnApplyEvent is where State changes: it sends each event to a
 * private handler that usually returns at once unless R is Ok. The query helpers near the end
 * build player settings, training and newbie scenes, and matching stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Battle;
using Random = System.Random;
using Character = Brivabex.Protocol.Characters.Character;
using Brivabex.Protocol.Battle.Tutorials;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.EventSourcing;
using Event = Brivabex.Protocol.EventSourcing.Event;
using Brivabex.Protocol.LobbyTeams;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Users
{
	/// <summary>
	/// Each public command pairs with a private On...Event handler reached through OnApplyEvent.
	/// The commands only read State, so every change to current battle, team, tutorial or layout
	/// data goes through an applied event.
	/// </summary>
	public sealed class BattleContext : GameplayContext<BattleSnapshot>
	{
		#region New INS

		/// <summary>
		/// Internal, so only code in this assembly creates the context; the user and snapshot go
		/// straight to the base constructor.
		/// </summary>
		internal BattleContext(UserEntity user, BattleSnapshot snapshot)
			: base(user, snapshot)
		{
		}

		#endregion

		#region ApplySinglePlayerBattle (user)

		/// <summary>
		/// Checks run in this order: lobby unlock level, tutorial, open ladder season for ladder
		/// lobbies, no battle in progress, not in a lobby team. With response null only these
		/// checks run. With a response, an Ok copies the lobby uid and application id, and any
		/// other code is mapped through AsEnum, with CreateUserApplicationFailure as the fallback.
		/// </summary>
		public SinglePlayerBattleAppliedEvent ApplySinglePlayerBattle(ApplySinglePlayerBattle request,
		                                                              LobbyApplicationCreatedEvent response = null)
		{
			// The preferences are copied before any check, so even a rejected event carries what
			// the user asked for.
			var result = User.CreateEvent<SinglePlayerBattleAppliedEvent>();
			result.BattleTeamPref = request.BattleTeamPref;
			result.BattleCharacterPref = request.BattleCharacterPref;

			// The lobby template for the requested type supplies both the unlock level and the
			// BattleEntry used for the season check below.
			var lobbyTemplate = DataConfig.User.Lobby.Lobbies.FindElement(request.LobbyType);
			// Strictly below fails: at level 4 with UnlockLevel 5 the result is LevelNotEnough,
			// and at level 5 the check passes.
			if (Player.Level < lobbyTemplate.UnlockLevel) {
				result.R = SinglePlayerBattleAppliedEvent.Result.LevelNotEnough;
				return result;
			}

			// The preference decides which role's tutorial counts for freestyle lobbies; ladder
			// lobbies ignore it (see IsTutorialCompleted).
			if (IsTutorialCompleted(request.LobbyType, request.BattleCharacterPref) == false) {
				result.R = SinglePlayerBattleAppliedEvent.Result.TutorialNotCompleted;
				return result;
			}

			if (lobbyTemplate.BattleEntry == BattleEntry.LadderTournament) {
				//判断: 赛季是否结束
				var season = DataConfig.User.LadderTournament.Seasons.FindSeason(ServerTimeHelper.UtcNow);
				// When no season covers now, season?.IsEnded yields null and ?? true rejects the
				// request, so a missing season reads as SeasonNotStarted. The end test is made
				// against the server reset time for now, not the raw UTC clock.
				if (season?.IsEnded(ServerTimeHelper.ToServerResetTime(ServerTimeHelper.UtcNow)) ?? true) {
					result.R = SinglePlayerBattleAppliedEvent.Result.SeasonNotStarted;
					return result;
				}
			}

			//不能参与多场战斗
			if (CurrentBattle != null) {
				result.R = SinglePlayerBattleAppliedEvent.Result.BattleNotCompleted;
				return result;
			}

			//不能在小队中参与多人模式
			if (CurrentLobbyTeam != null) {
				result.R = SinglePlayerBattleAppliedEvent.Result.InOtherLobbyTeam;
				return result;
			}

			// OnSinglePlayerBattleAppliedEvent reads ApplicationId.Value, so an Ok event is meant
			// to be applied only after a successful response has filled that id in.
			if (response != null) {
				if (response.R == LobbyApplicationCreatedEvent.Result.Ok) {
					result.LobbyUid = response.LobbyUid;
					result.ApplicationId = response.ApplicationId;
				}
				else
					result.R = response.R.AsEnum(SinglePlayerBattleAppliedEvent.Result.CreateUserApplicationFailure);
			}

			return result;
		}

		#endregion

		#region ApplyTeamBattle (user)

		/// <summary>
		/// The order differs from the single-player path: battle in progress, then team existence,
		/// then leadership, then the season. The lobby type comes from the current team, not from
		/// the request.
		/// </summary>
		public TeamBattleAppliedEvent ApplyTeamBattle(ApplyTeamBattle request, TeamApplicationCreatedEvent response = null)
		{
			var result = User.CreateEvent<TeamBattleAppliedEvent>();

            //不能参与多场战斗
            if (CurrentBattle != null) {
                result.R = TeamBattleAppliedEvent.Result.BattleNotCompleted;
                return result;
            }

			if (CurrentLobbyTeam == null) {
				result.R = TeamBattleAppliedEvent.Result.LobbyTeamNotExist;
				return result;
			}

			// Only the team leader may put the whole team into a battle application.
			if (CurrentLobbyTeam.LeaderUserId != User.UserId) {
				result.R = TeamBattleAppliedEvent.Result.NotTeamLeader;
				return result;
			}

			//判断: 赛季是否结束
			var lobbyTeamTemplate = DataConfig.User.Lobby.Lobbies.FindElement(CurrentLobbyTeam.LobbyTeamUid.Type);
			if (lobbyTeamTemplate.BattleEntry == BattleEntry.LadderTournament) {
				var season = DataConfig.User.LadderTournament.Seasons.FindSeason(ServerTimeHelper.UtcNow);
				if (season?.IsEnded(ServerTimeHelper.ToServerResetTime(ServerTimeHelper.UtcNow)) ?? true) {
					result.R = TeamBattleAppliedEvent.Result.SeasonNotStarted;
					return result;
				}
			}

			// A failed response returns before the ids are copied, so a failed event never carries
			// a lobby uid or application id; the fallback code is CreateLobbyApplicationFailure.
			if (response != null) {
				if (response.R != TeamApplicationCreatedEvent.Result.Ok) {
					result.R = response.R.AsEnum(TeamBattleAppliedEvent.Result.CreateLobbyApplicationFailure);
					return result;
				}

				result.LobbyUid = response.LobbyUid;
				result.ApplicationId = response.ApplicationId;
			}
			return result;
		}

		#endregion

		#region AbortLobbyBattle (user)

		/// <summary>
		/// Once a battle has left Created it can be aborted only with ForceAbort. Both Ok and
		/// BattleNotExist reach the handler, which moves CurrentBattle into LastAbortBattle and
		/// clears it.
		/// </summary>
		public LobbyBattleAbortedEvent AbortLobbyBattle(AbortLobbyBattle req, LobbyApplicationRemovedEvent res = null)
		{
			var e = User.CreateEvent<LobbyBattleAbortedEvent>();
			// The outcomes are: no battle gives BattleNotExist; a status past Created without
			// ForceAbort gives BattleAlreadyStarted; anything else gives Ok.
			BattleSnapshot.Battle battle = State.CurrentBattle;

			//判断, 是否存在
			if (battle == null)
				e.R = LobbyBattleAbortedEvent.Result.BattleNotExist;
			//判断: 是否已经开始
			else if (battle.Status != BattleSnapshot.BattleStatus.Created && !req.ForceAbort)
				e.R = LobbyBattleAbortedEvent.Result.BattleAlreadyStarted;
			else
				e.R = LobbyBattleAbortedEvent.Result.Ok;

			return e;
		}

		#endregion

		#region StartLobbyBattle (user)

		/// <summary>
		/// The battle must exist, have a room id and a server address, and not already be Started.
		/// The handler then marks it Started, records teammates and registers the battle chat room.
		/// </summary>
		public LobbyBattleStartedEvent StartLobbyBattle(StartLobbyBattle req)
		{
			var e = User.CreateEvent<LobbyBattleStartedEvent>();

			//判断, 是否存在
			if (CurrentBattle == null) {
				e.R = LobbyBattleStartedEvent.Result.BattleNotExist;
				return e;
			}

			//判断: BattleRoomId是否应用成功
			if (State.CurrentBattle.BattleRoomId == null) {
				e.R = LobbyBattleStartedEvent.Result.BattleRoomNotExist;
				return e;
			}

			//判断: 战斗房间是否已经开始
			if (string.IsNullOrEmpty(State.CurrentBattle.ServerAddress)) {
				e.R = LobbyBattleStartedEvent.Result.BattleRoomNotStarted;
				return e;
			}

			//判断: 是否已经开始
			if (CurrentBattle.Status == BattleSnapshot.BattleStatus.Started) {
				e.R = LobbyBattleStartedEvent.Result.AlreadyStarted;
				return e;
			}

            e.LobbyUid = State.CurrentBattle.LobbyUid;

            e.SinglePlayCount = 0;
		    e.TeamPlayCount = 0;

            // Takes a snapshot of the ladder season at start. The id, tier and best tier are all
            // null when there is no current season.
            var ladderSeason = LadderTournament.CurrentSeason;
		    e.LadderTournamentSeasonId = ladderSeason?.Id;
		    e.LadderTournamentSeasonTier = ladderSeason?.Tier;
		    e.LadderTournamentSeasonBestTier = ladderSeason?.BestTier;
			return e;
		}

		#endregion

		#region CompleteLobbyBattle (user)

		/// <summary>
		/// Without an ack this only reports BattleNotCompleted for a running battle. With the ack
		/// from a room status query it settles the battle. A battle already Completed returns its
		/// stored GameResult with BattleAlreadyCompleted, so repeating the call does not redo the
		/// rewards.
		/// </summary>
		public LobbyBattleCompletedEvent CompleteLobbyBattle(QueryBattleRoomStatusAck ack = null)
		{
			var result = User.CreateEvent<LobbyBattleCompletedEvent>();
			BattleSnapshot.Battle battle = State.CurrentBattle;

			//判断, 是否存在
			if (battle == null) {
				result.R = LobbyBattleCompletedEvent.Result.BattleNotExist;
				return result;
			}

			//判断: 是否已经开始
			if (battle.Status == BattleSnapshot.BattleStatus.Created) {
				result.R = LobbyBattleCompletedEvent.Result.BattleNotStarted;
				return result;
			}

			// The ids are copied before the Completed check, so every outcome past this point
			// carries them.
			result.LobbyUid = battle.LobbyUid;
			result.BattleRoomId = battle.BattleRoomId;

			if (battle.Status == BattleSnapshot.BattleStatus.Completed) {
				result.R = LobbyBattleCompletedEvent.Result.BattleAlreadyCompleted;
				result.GameResult = battle.GameResult;
				return result;
			}

			if (ack != null)
				CompleteLobbyBattle(result, battle, ack);
			else
				result.R = LobbyBattleCompletedEvent.Result.BattleNotCompleted;

			return result;
		}

		/// <summary>
		/// Maps the room query: Ok with a Completed room goes to the full completion; Ok with the
		/// room still running gives BattleNotCompleted; BattleRoomNotExist passes through, so the
		/// handler drops the battle; any other code gives QueryBattleRoomStatusFailure.
		/// </summary>
		private void CompleteLobbyBattle(LobbyBattleCompletedEvent e, BattleSnapshot.Battle battle, QueryBattleRoomStatusAck ack)
		{
			switch (ack.R) {
				case QueryBattleRoomStatusAck.Result.Ok:
					if (ack.BattleRoomStatus != BattleRoomSnapshot.RoomStatus.Completed)
						e.R = LobbyBattleCompletedEvent.Result.BattleNotCompleted;
					else
						CompleteLobbyBattle(e, battle, ack.BattleResult, ack.PlayerLikes);
					break;

				case QueryBattleRoomStatusAck.Result.BattleRoomNotExist:
					e.R = LobbyBattleCompletedEvent.Result.BattleRoomNotExist;
					break;

				default:
					e.R = LobbyBattleCompletedEvent.Result.QueryBattleRoomStatusFailure;
					break;
			}
		}

		#endregion

		#region CompleteNewbieBattle (user)

		/// <summary>
		/// Accepts a result that the client reports for a newbie battle with no lobby room. It must
		/// be a Complete game with exactly two teams with different ids and exactly the player
		/// count of the Cheese gameplay's small room. The caller's own player must also be in it
		/// with a role that FreestyleMatch allows for a newbie battle.
		/// </summary>
		public LobbyBattleCompletedEvent CompleteNewbieBattle(CompleteNewbieBattle request)
		{
			var result = User.CreateEvent<LobbyBattleCompletedEvent>();
			var template = DataConfig.Battle.FindGameplay(BattleGameplay.Cheese);
			var room = template.FindRoom(BattleRoomSize.Small);
			// For example, if the small room's TotalPlayerCount is 5 and Players holds 4 entries,
			// the result is InvalidBattleResult before anything else is read.
			if (request.GameResult.CompletionType != GameCompletionType.Complete
				|| request.GameResult.Teams == null || request.GameResult.Teams.Length != 2
				|| request.GameResult.Teams[0].TeamId == request.GameResult.Teams[1].TeamId
				|| request.GameResult.Players == null || request.GameResult.Players.Length != room.TotalPlayerCount) {
				result.R = LobbyBattleCompletedEvent.Result.InvalidBattleResult;
				return result;
			}

			var localPlayer = request.GameResult.GetPlayer(User.UserId);
			if (localPlayer == null || FreestyleMatch.CanStartNewbieBattle(localPlayer.CharacterRole) == false) {
				result.R = LobbyBattleCompletedEvent.Result.InvalidBattleResult;
				return result;
			}

			// Room id and lobby id are 0. The FreestyleMatch_Cheese type is what makes
			// CompleteLobbyBattle_Reward send this battle to FreestyleMatch.
			result.BattleRoomId = 0;
			result.LobbyUid = new LobbyUid(LobbyType.FreestyleMatch_Cheese, 0);

			// This Completed battle object exists only to carry the lobby uid and result into the
			// reward path; it is not put into State here.
			var battle = new BattleSnapshot.Battle {
				LobbyUid = result.LobbyUid,
				Status = BattleSnapshot.BattleStatus.Completed,
				GameResult = request.GameResult
			};
			CompleteLobbyBattle(result, battle, request.GameResult, null);

			return result;
		}

		/// <summary>
		/// This is the shared finish for room and newbie completions. Rewards and default updates
		/// happen only for a Complete game. Other completion types still get R Ok and the game
		/// result, so the handler closes the battle in either case.
		/// </summary>
		private void CompleteLobbyBattle(LobbyBattleCompletedEvent e, BattleSnapshot.Battle battle, GameResult gameResult, QueryBattleRoomStatusAck.PlayerLike[] playerLikes)
		{
			// Player likes come only from the room ack; the newbie path passes null.
			e.PlayerLikes = playerLikes;

			if (gameResult?.CompletionType == GameCompletionType.Complete) {
				var localPlayer = gameResult.GetPlayer(User.UserId);
				CompleteLobbyBattle_Reward(e, battle, localPlayer, gameResult);
				
				// The character, skin and rune page the player just used become the new defaults.
				// The returned sub-events are stored on e and applied later by
				// OnLobbyBattleCompletedEvent.
				e.DefaultCharacterUpdated = Characters.UpdateDefaultCharacter(new UpdateDefaultCharacter {
					CharacterTemplateId = localPlayer.CharacterTemplateId,
					SkinTemplateId = localPlayer.CharacterSkinTemplateId
				});
				e.DefaultRunePageIndexUpdated = Rune.UpdateDefaultRunePageIndex(new UpdateDefaultRunePageIndex {
					RunePageIndex = localPlayer.RunePageIndex
				});
			}

			e.GameResult = gameResult;
			e.R = LobbyBattleCompletedEvent.Result.Ok;
		}

		/// <summary>
		/// When BattleFlags.CompleteMatch is set, rewards are skipped entirely. Otherwise the
		/// lobby's BattleEntry picks FreestyleMatch or LadderTournament to fill reward sub-events
		/// on e, and any other entry throws NotSupportedException.
		/// </summary>
		private void CompleteLobbyBattle_Reward(LobbyBattleCompletedEvent e, BattleSnapshot.Battle battle, GameResult.Player localPlayer, GameResult result)
		{
			if ((result.BattleFlags & BattleFlags.CompleteMatch) != 0)
				return;

			switch (battle.LobbyUid.BattleEntry) {
				case BattleEntry.FreestyleMatch:
					FreestyleMatch.CompleteLobbyBattle(e, battle, localPlayer, result);
					break;

				case BattleEntry.LadderTournament:
					LadderTournament.CompleteLobbyBattle(e, battle, localPlayer, result);
					break;

				default:
					throw new NotSupportedException(battle.LobbyUid.BattleEntry.ToString());
			}
		}

		#endregion

		#region SaveBattleLayout (user)

		/// <summary>
		/// A null or empty layout is rejected; otherwise the string is copied into the event and
		/// stored by the handler.
		/// </summary>
		public BattleLayoutSavedEvent SaveBattleLayout(SaveBattleLayout request)
		{
			var result = User.CreateEvent<BattleLayoutSavedEvent>();
			if (string.IsNullOrEmpty(request.Layout)) {
				result.R = BattleLayoutSavedEvent.Result.LayoutIsEmpty;
				return result;
			}

			result.Layout = request.Layout;
			result.R = BattleLayoutSavedEvent.Result.Ok;

			return result;
		}

		#endregion

		#region SaveBattleTutorialProgress (user)

		/// <summary>
		/// An unknown chapter id is rejected. So is a chapter lower than the one already recorded
		/// for that chapter's role and gameplay. For example, with 12 recorded, a request for 10
		/// fails and a request for 12 or 13 passes.
		/// </summary>
		public BattleTutorialProgressSavedEvent SaveBattleTutorialProgress(SaveBattleTutorialProgress request)
		{
			var result = User.CreateEvent<BattleTutorialProgressSavedEvent>();
			result.R = BattleTutorialProgressSavedEvent.Result.Ok;
			result.TutorialChapterId = request.TutorialChapterId;

			var template = DataConfig.Battle.Tutorial.FindElement(result.TutorialChapterId);
			if (template == null) {
				result.R = BattleTutorialProgressSavedEvent.Result.InvalidTutorialChapterId;
				return result;
			}

			// Progress is kept per pair of role and gameplay, so the template's CharacterRole and
			// BattleGameplay choose which record to compare against.
			var completedChapterId = State.TutorialProgress.GetChapterId(template.CharacterRole, template.BattleGameplay);
			if (result.TutorialChapterId < completedChapterId) {
				result.R = BattleTutorialProgressSavedEvent.Result.InvalidTutorialChapterId;
				return result;
			}

			return result;
		}

		#endregion

		#region ResetBattleTutorialProgress (user)

		/// <summary>
		/// There are no checks. Each flag is nullable: null leaves that track alone, true marks it
		/// as finished and false resets it, as applied in OnBattleTutorialProgressResetEvent.
		/// </summary>
		public BattleTutorialProgressResetEvent ResetBattleTutorialProgress(ResetBattleTutorialProgress request)
		{
			var result = User.CreateEvent<BattleTutorialProgressResetEvent>();
			result.CompleteCat = request.CompleteCat;
			result.CompleteMouse = request.CompleteMouse;
			result.Complete3v3 = request.Complete3v3;
			return result;
		}

		#endregion

		#region ChangeInBattleView (user)

		/// <summary>
		/// There are no checks; the handler stores the flag only when R is Ok, and
		/// ValidateBattleStatus later refuses team battles while it is true.
		/// </summary>
		public InBattleViewChangedEvent ChangeInBattleView(ChangeInBattleView request)
		{
			var result = User.CreateEvent<InBattleViewChangedEvent>();
			result.InBattleView = request.InBattleView;
			return result;
		}

		#endregion

		#region LikeBattlePlayer (user)

		/// <summary>
		/// Checks in order: a last completed battle exists, it has a result and is completed, the
		/// target was one of its players, the target is not the caller, and no like was given yet.
		/// When a response is given, its code decides R through AsBattle.
		/// </summary>
		public BattlePlayerLikedEvent LikeBattlePlayer(LikeBattlePlayer requset, BattleRoomPlayerLikeAddedEvent response = null)
		{
			var e = User.CreateEvent<BattlePlayerLikedEvent>();
			e.UserId = requset.UserId;

			if (LastCompleteBattle == null) {
				e.R = BattlePlayerLikedEvent.Result.BattleNotFind;
				return e;
			}

			if (LastCompleteBattle.GameResult == null || !LastCompleteBattle.IsCompleted) {
				e.R = BattlePlayerLikedEvent.Result.BattleNotComplete;
				return e;
			}

			// The target must appear among the players of the last completed game; players from
			// earlier games cannot be liked.
			if (!Enumerable.Any(LastCompleteBattle.GameResult.Players, p => p.UserId == requset.UserId)) {
				e.R = BattlePlayerLikedEvent.Result.PlayerNotFind;
				return e;
			}

			if (requset.UserId == User.UserId) {
				e.R = BattlePlayerLikedEvent.Result.CanNotLikeSelf;
				return e;
			}

			// Only one like is allowed per completed battle, whoever the target is; HasLiked is
			// set by OnBattlePlayerLikedEvent.
			if (LastCompleteBattle.HasLiked) {
				e.R = BattlePlayerLikedEvent.Result.AleadyLiked;
				return e;
			}

			if (response != null) {
				e.R = response.R.AsBattle();
				return e;
			}
			
			e.R = BattlePlayerLikedEvent.Result.Ok;
			return e;
		}


		#endregion

		#region LaunchLobbyTeam (user)

		/// <summary>
		/// Checks in order: not already in a team, lobby unlock level, then type rules. Ladder
		/// needs its tutorials and an open season, Sym3v3 freestyle needs the Sym3v3 tutorial, and
		/// other types check only the level. An Ok response supplies the team id and chat room id,
		/// which the handler reads with .Value.
		/// </summary>
		public LobbyTeamLaunchedEvent LaunchLobbyTeam(LaunchLobbyTeam request, LobbyTeamCreatedEvent response = null)
		{
			var result = User.CreateEvent<LobbyTeamLaunchedEvent>();
			result.LobbyTeamType = request.LobbyTeamType;
			result.BattleTeamPref = request.BattleTeamPref;
			result.BattleCharacterPref = request.BattleCharacterPref;

			//判断: 是否已经在组队中
			if (CurrentLobbyTeam != null) {
				result.R = LobbyTeamLaunchedEvent.Result.InOtherLobbyTeam;
				return result;
			}

			//检查: 玩家等级
			var lobbyTemplate = DataConfig.User.Lobby.Lobbies.FindElement(request.LobbyTeamType);
			if (Player.Level < lobbyTemplate.UnlockLevel) {
				result.R = LobbyTeamLaunchedEvent.Result.LevelNotEnough;
				return result;
			}

			//判断: 教程是否完成
			if (request.LobbyTeamType == LobbyType.LadderTournament) {
				// The preference is passed on, but the ladder branch of IsTutorialCompleted does
				// not read it.
				if (IsTutorialCompleted(request.LobbyTeamType, request.BattleCharacterPref) == false) {
					result.R = LobbyTeamLaunchedEvent.Result.TutorialNotCompleted;
					return result;
				}

				//判断: 赛季是否结束
				var season = DataConfig.User.LadderTournament.Seasons.FindSeason(ServerTimeHelper.UtcNow);
				if (season?.IsEnded(ServerTimeHelper.ToServerResetTime(ServerTimeHelper.UtcNow)) ?? true) {
					result.R = LobbyTeamLaunchedEvent.Result.SeasonNotStarted;
					return result;
				}
			} else if (request.LobbyTeamType == LobbyType.FreestyleMatch_Sym3v3) {
				if(TutorialProgress.IsCompleted(BattleGameplay.Sym3v3)==false)
				{
					result.R = LobbyTeamLaunchedEvent.Result.TutorialNotCompleted;
					return result;
				}
			}

			if (response != null) {
				if (response.R == LobbyTeamCreatedEvent.Result.Ok) {
					result.LobbyTeamId = response.LobbyTeamId;
					result.ChatRoomId = response.ChatRoomId;
				}
				else
					result.R = response.R.AsEnum<LobbyTeamCreatedEvent.Result, LobbyTeamLaunchedEvent.Result>(LobbyTeamLaunchedEvent.Result.CreateLobbyTeamFailure);
			}

			return result;
		}

		#endregion

		#region DismissLobbyTeam (user)

		/// <summary>
		/// Only the leader may dismiss. Besides Ok, the handler also clears the local team when R
		/// is AlreadyRemoved.
		/// </summary>
		public LobbyTeamDismissedEvent DismissLobbyTeam(DismissLobbyTeam request, LobbyTeamRemovedEvent response = null)
		{
			var result = User.CreateEvent<LobbyTeamDismissedEvent>();

			//判断: 小队必须已经存在
			if (CurrentLobbyTeam == null) {
				result.R = LobbyTeamDismissedEvent.Result.TeamNotExist;
				return result;
			}

			//判断: 必须是小队队长才能解散
			if (CurrentLobbyTeam.LeaderUserId != User.UserId) {
				result.R = LobbyTeamDismissedEvent.Result.NotTeamLeader;
				return result;
			}

			// An Ok response leaves R as CreateEvent produced it; only a failing response is
			// mapped, with RemoveLobbyTeamFailure as the fallback.
			if (response != null && response.R != LobbyTeamRemovedEvent.Result.Ok)
				result.R = response.R.AsEnum(LobbyTeamDismissedEvent.Result.RemoveLobbyTeamFailure);
			return result;
		}

		#endregion

		#region InviteLobbyTeamMember (user)

		/// <summary>
		/// Leader-only. The request fields are copied first so a rejected event still shows who was
		/// invited and to which slot.
		/// </summary>
		public LobbyTeamMemberInvitedEvent InviteLobbyTeamMember(InviteLobbyTeamMember request,
		                                                         LobbyUserInvitationAddedEvent response = null)
		{
			var result = User.CreateEvent<LobbyTeamMemberInvitedEvent>();
			result.UserId = request.UserId;
			result.BattleTeamPref = request.BattleTeamPref;
			result.BattleCharacterPref = request.BattleCharacterPref;
			result.PositionOrder = request.PositionOrder;

			//判断: 小队必须已经存在
			if (CurrentLobbyTeam == null) {
				result.R = LobbyTeamMemberInvitedEvent.Result.TeamNotExist;
				return result;
			}

			//判断: 必须是小队队长才能邀请
			if (CurrentLobbyTeam.LeaderUserId != User.UserId) {
				result.R = LobbyTeamMemberInvitedEvent.Result.NotTeamLeader;
				return result;
			}

			// Without a response R is set to Ok here. With one, its code is mapped even when Ok,
			// with AddLobbyUserInvitationFailure as the fallback. The handler changes no State for
			// this event.
			if (response == null)
				result.R = LobbyTeamMemberInvitedEvent.Result.Ok;
			else
				result.R = response.R.AsEnum(LobbyTeamMemberInvitedEvent.Result.AddLobbyUserInvitationFailure);
			return result;
		}

		#endregion

		#region KickLobbyTeamMember (user)

		/// <summary>
		/// Leader-only, and the leader cannot kick themselves. The handler changes no State for
		/// this event.
		/// </summary>
		public LobbyTeamMemberKickedEvent KickLobbyTeamMember(KickLobbyTeamMember request,
		                                                      LobbyTeamMemberRemovedEvent response = null)
		{
			var result = User.CreateEvent<LobbyTeamMemberKickedEvent>();
			result.UserId = request.UserId;

			//判断: 小队必须已经存在
			if (CurrentLobbyTeam == null) {
				result.R = LobbyTeamMemberKickedEvent.Result.TeamNotExist;
				return result;
			}

			//判断: 必须是小队队长才能踢人
			if (CurrentLobbyTeam.LeaderUserId != User.UserId) {
				result.R = LobbyTeamMemberKickedEvent.Result.NotTeamLeader;
				return result;
			}

			//判断: 不能踢出自己, 即队长
			if (CurrentLobbyTeam.LeaderUserId == result.UserId) {
				result.R = LobbyTeamMemberKickedEvent.Result.CanNotKickLeader;
				return result;
			}

			if (response != null && response.R != LobbyTeamMemberRemovedEvent.Result.Ok)
				result.R = response.R.AsEnum(LobbyTeamMemberKickedEvent.Result.RemoveLobbyMemberFailure);
			return result;
		}

		#endregion

		#region JoinLobbyTeam (user)

		/// <summary>
		/// These are the shared checks for all join paths, in order: lobby unlock level, tutorial
		/// and season for ladder, Sym3v3 tutorial for Sym3v3 freestyle, no battle in progress, not
		/// in a team. R is left as CreateEvent produced it when every check passes, and the
		/// overloads below go on only when R reads Ok.
		/// </summary>
		public LobbyTeamJoinedEvent JoinLobbyTeam(JoinLobbyTeam request)
		{
			var result = User.CreateEvent<LobbyTeamJoinedEvent>();
			result.InvitationType = request.InvitationType;
			result.LobbyTeamUid = request.LobbyTeamUid;
			result.InvitationSequence = request.InvitationSequence;
			result.AcceptInvitation = request.AcceptInvitation;

			//检查: 玩家等级
			var lobbyTemplate = DataConfig.User.Lobby.Lobbies.FindElement(request.LobbyTeamUid.Type);
			if (Player.Level < lobbyTemplate.UnlockLevel) {
				result.R = LobbyTeamJoinedEvent.Result.LevelNotEnough;
				return result;
			}

			//判断: 教程是否完成
			if (request.LobbyTeamUid.Type == LobbyType.LadderTournament) {
				// The ladder branch of IsTutorialCompleted ignores the preference, so passing null
				// here is enough.
				if (IsTutorialCompleted(request.LobbyTeamUid.Type, null) == false) {
					result.R = LobbyTeamJoinedEvent.Result.TutorialNotCompleted;
					return result;
				}

				//判断: 赛季是否结束
				var season = DataConfig.User.LadderTournament.Seasons.FindSeason(ServerTimeHelper.UtcNow);
				if (season?.IsEnded(ServerTimeHelper.ToServerResetTime(ServerTimeHelper.UtcNow)) ?? true) {
					result.R = LobbyTeamJoinedEvent.Result.SeasonNotStarted;
					return result;
				}
			} else if (request.LobbyTeamUid.Type == LobbyType.FreestyleMatch_Sym3v3)
			{
				if(TutorialProgress.IsCompleted(BattleGameplay.Sym3v3)==false)
				{
					result.R = LobbyTeamJoinedEvent.Result.TutorialNotCompleted;
					return result;
				}
			}

			//判断: 不能参与多场战斗
			if (CurrentBattle != null) {
				result.R = LobbyTeamJoinedEvent.Result.BattleNotCompleted;
				return result;
			}

			//判断: 因为已经加入一个小队, 所以新的邀请不能被接受
			if (CurrentLobbyTeam != null) {
				// Being in the same team gives AlreadyJoined and being in a different team gives
				// InOtherLobbyTeam; either way no further response is read.
				if (CurrentLobbyTeam.LobbyTeamUid == request.LobbyTeamUid) {
					result.R = LobbyTeamJoinedEvent.Result.AlreadyJoined;
				}
				else
					result.R = LobbyTeamJoinedEvent.Result.InOtherLobbyTeam;
				return result;
			}

			return result;
		}

		/// <summary>
		/// Join by user invitation. Only the response that matches AcceptInvitation is read, so the
		/// other may be null.
		/// </summary>
		public LobbyTeamJoinedEvent JoinLobbyTeam(JoinLobbyTeam request,
		                                          LobbyUserInvitationAcceptedEvent acceptResponse,
		                                          LobbyUserInvitationRemovedEvent rejectResponse)
		{
			LobbyTeamJoinedEvent result = JoinLobbyTeam(request);
			if (result.R != LobbyTeamJoinedEvent.Result.Ok)
				return result;

			//判断: 是否愿意接受邀请
			if (result.AcceptInvitation) {
				// TeamMemberAlreadyAdded maps to AlreadyJoined, which the handler ignores because
				// it applies only Ok.
				if (acceptResponse.R == LobbyUserInvitationAcceptedEvent.Result.Ok) {
					result.LeaderUserId = acceptResponse.LeaderUserId;
					result.ChatRoomId = acceptResponse.ChatRoomId;
				}
				else if (acceptResponse.R == LobbyUserInvitationAcceptedEvent.Result.TeamMemberAlreadyAdded)
					result.R = LobbyTeamJoinedEvent.Result.AlreadyJoined;
				else
					result.R = acceptResponse.R.AsEnum(LobbyTeamJoinedEvent.Result.AcceptLobbyUserInvitationFailure);
			}
			else {
				// A successful reject keeps R Ok, and OnLobbyTeamJoinedEvent then does nothing
				// because AcceptInvitation is false.
				if (rejectResponse.R != LobbyUserInvitationRemovedEvent.Result.Ok)
					result.R = rejectResponse.R.AsEnum(LobbyTeamJoinedEvent.Result.RemoveLobbyUserInvitationFailure);
			}

			return result;
		}

		/// <summary>
		/// Join by world invitation. It has no reject path, so only the accept response is read,
		/// with AcceptLobbyWorldInvitationFailure as the fallback.
		/// </summary>
		public LobbyTeamJoinedEvent JoinLobbyTeam(JoinLobbyTeam request, LobbyWorldInvitationAcceptedEvent acceptResponse)
		{
			LobbyTeamJoinedEvent result = JoinLobbyTeam(request);
			if (result.R != LobbyTeamJoinedEvent.Result.Ok)
				return result;

			if (acceptResponse.R == LobbyWorldInvitationAcceptedEvent.Result.Ok) {
				result.LeaderUserId = acceptResponse.LeaderUserId;
				result.ChatRoomId = acceptResponse.ChatRoomId;
			}
			else if (acceptResponse.R == LobbyWorldInvitationAcceptedEvent.Result.TeamMemberAlreadyAdded)
				result.R = LobbyTeamJoinedEvent.Result.AlreadyJoined;
			else
				result.R = acceptResponse.R.AsEnum(LobbyTeamJoinedEvent.Result.AcceptLobbyWorldInvitationFailure);
			return result;
		}

		#endregion

		#region LeaveLobbyTeam (user)

		/// <summary>
		/// The leader cannot leave and has to dismiss the team instead. A failed removal is mapped
		/// with RemoveLobbyTeamMemberFailure as the fallback.
		/// </summary>
		public LobbyTeamLeftEvent LeaveLobbyTeam(LeaveLobbyTeam request, LobbyTeamMemberRemovedEvent response = null)
		{
			var result = User.CreateEvent<LobbyTeamLeftEvent>();

			//判断: 小队必须已经存在
			if (CurrentLobbyTeam == null) {
				result.R = LobbyTeamLeftEvent.Result.TeamNotExist;
				return result;
			}

			//判断: 队长不能离开小队
			if (CurrentLobbyTeam.LeaderUserId == User.UserId) {
				result.R = LobbyTeamLeftEvent.Result.LeaderCanNotLeave;
				return result;
			}

			if (response != null && response.R != LobbyTeamMemberRemovedEvent.Result.Ok)
				result.R = response.R.AsEnum(LobbyTeamLeftEvent.Result.RemoveLobbyTeamMemberFailure);
			return result;
		}

		#endregion

		#region UpdateLobbyTeamStatus (user)

		/// <summary>
		/// With no response only the team's existence is checked. With an Ok response, a Removed
		/// team gives TeamNotExist and a team without this user as a member gives
		/// TeamMemberNotExist; both make the handler drop CurrentLobbyTeam.
		/// </summary>
		public LobbyTeamStatusUpdatedEvent UpdateLobbyTeamStatus(UpdateLobbyTeamStatus request, QueryLobbyTeamStatusAck response = null)
		{
			var result = User.CreateEvent<LobbyTeamStatusUpdatedEvent>();

			//判断: 小队必须已经存在
			if (CurrentLobbyTeam == null) {
				result.R = LobbyTeamStatusUpdatedEvent.Result.TeamNotExist;
				return result;
			}

			if (response != null) {
				if (response.R == QueryLobbyTeamStatusAck.Result.Ok) {
					//判断: 小队是否已经被队长解散
					if (response.TeamStatus == LobbyTeamSnapshot.TeamStatus.Removed) {
						result.R = LobbyTeamStatusUpdatedEvent.Result.TeamNotExist;
						return result;
					}

					//检查: 小队里是否还包含自己?
					bool included = Enumerable.Any(response.TeamSlots, s => s.UserId == User.UserId && s.Status == LobbyTeamSnapshot.TeamSlotStatus.Member);
					if (included == false) {
						result.R = LobbyTeamStatusUpdatedEvent.Result.TeamMemberNotExist;
						return result;
					}

					// Status and slots are copied so the handler can refresh the local team,
					// including the Members list read by UpdateRecentTeamFriends.
					result.TeamStatus = response.TeamStatus;
					result.TeamMembers = response.TeamSlots;
				}
				else
					result.R = response.R.AsEnum(LobbyTeamStatusUpdatedEvent.Result.QueryTeamStatusFailure);
			}

			return result;
		}

		#endregion

		#region ExchangeLobbyTeamMemberPrefs (user)

		/// <summary>
		/// Leader-only, with a failing response mapped through ChangeTeamMemberPrefsFailure; the
		/// handler changes no State.
		/// </summary>
		public LobbyTeamMemberPrefsExchangedEvent ExchangeLobbyTeamMemberPrefs(ExchangeLobbyTeamMemberPrefs request,
		                                                                       LobbyTeamMemberPrefsChangedEvent response = null)
		{
			var result = User.CreateEvent<LobbyTeamMemberPrefsExchangedEvent>();

			//判断: 小队必须已经存在
			if (CurrentLobbyTeam == null) {
				result.R = LobbyTeamMemberPrefsExchangedEvent.Result.TeamNotExist;
				return result;
			}

			//判断: 必须是小队队长才能交换
			if (CurrentLobbyTeam.LeaderUserId != User.UserId) {
				result.R = LobbyTeamMemberPrefsExchangedEvent.Result.NotTeamLeader;
				return result;
			}

			if (response != null && response.R != LobbyTeamMemberPrefsChangedEvent.Result.Ok)
				result.R = response.R.AsEnum(LobbyTeamMemberPrefsExchangedEvent.Result.ChangeTeamMemberPrefsFailure);
			return result;
		}

		#endregion

		#region SendWorldInvitation (user)

		/// <summary>
		/// Leader-only, subject to a cooldown since the last world invitation and to a ready world
		/// chat room. The cooldown start is written by OnWorldInvitationSentEvent.
		/// </summary>
		public WorldInvitationSentEvent SendWorldInvitation(SendWorldInvitation request,
		                                                    LobbyWorldInvitationAddedEvent response = null)
		{
			var result = User.CreateEvent<WorldInvitationSentEvent>();

			//判断: 小队必须已经存在
			if (CurrentLobbyTeam == null) {
				result.R = WorldInvitationSentEvent.Result.TeamNotExist;
				return result;
			}

			//判断: 必须是小队队长才能邀请
			if (CurrentLobbyTeam.LeaderUserId != User.UserId) {
				result.R = WorldInvitationSentEvent.Result.NotTeamLeader;
				return result;
			}

			//判断: 世界邀请冷却时间是否已经到了
			long? elapsed = ServerTimeHelper.TimestampNow - State.LastWorldInvitationTime;
			long cooldown = DataConfig.User.Chat.WorldInvitationCooldownDuration;
			if (elapsed < cooldown) {
				result.R = WorldInvitationSentEvent.Result.WorldInvitationCooldown;
				return result;
			}

			//判断: 世界聊天室是否准备就绪?
			if (Chat.WorldChatRoom == null) {
				result.R = WorldInvitationSentEvent.Result.WorldChatRoomNotInitialized;
				return result;
			}

			if (response != null && response.R != LobbyWorldInvitationAddedEvent.Result.Ok)
				result.R = response.R.AsEnum(WorldInvitationSentEvent.Result.AddLobbyWorldInvitationFailure);
			return result;
		}

		#endregion

		#region WithdrawUserInvitation (user)

		/// <summary>
		/// Leader-only, and the leader's own invitation cannot be withdrawn; that case reuses the
		/// CanNotKickLeader code.
		/// </summary>
		public UserInvitationWithdrewEvent WithdrawUserInvitation(WithdrawUserInvitation request,
		                                                          LobbyUserInvitationRemovedEvent response = null)
		{
			var result = User.CreateEvent<UserInvitationWithdrewEvent>();
			result.UserId = request.UserId;

			//判断: 小队必须已经存在
			if (CurrentLobbyTeam == null) {
				result.R = UserInvitationWithdrewEvent.Result.TeamNotExist;
				return result;
			}

			//判断: 必须是小队队长才能撤消邀请
			if (CurrentLobbyTeam.LeaderUserId != User.UserId) {
				result.R = UserInvitationWithdrewEvent.Result.NotTeamLeader;
				return result;
			}

			//判断: 不能撤消对自己, 即队长的邀请
			if (CurrentLobbyTeam.LeaderUserId == result.UserId) {
				result.R = UserInvitationWithdrewEvent.Result.CanNotKickLeader;
				return result;
			}

			if (response != null && response.R != LobbyUserInvitationRemovedEvent.Result.Ok)
				result.R = response.R.AsEnum(UserInvitationWithdrewEvent.Result.RemoveLobbyUserInvitationFailure);
			return result;
		}

		#endregion

		#region NotifyLobbyApplicationStatusChange (user)

		/// <summary>
		/// Turns a lobby application notice into flags: matched covers BattleRoomCreated and
		/// BattleRoomStarted, and removed covers ApplicationRemoved. The lack counts and room id
		/// are copied for the handler.
		/// </summary>
		public LobbyApplicationStatusChangedEvent NotifyLobbyApplicationStatusChange(NotifyLobbyApplicationStatusChange notify)
		{
			var result = User.CreateEvent<LobbyApplicationStatusChangedEvent>();
			result.LobbyUid = notify.LobbyUid;
			result.ApplicationId = notify.ApplicationId;
			result.IsApplicationMatched = notify.R == Messages.NotifyLobbyApplicationStatusChange.Result.BattleRoomCreated || notify.R == Messages.NotifyLobbyApplicationStatusChange.Result.BattleRoomStarted;
			result.IsApplicationRemoved = notify.R == Messages.NotifyLobbyApplicationStatusChange.Result.ApplicationRemoved;
			result.CatLackCount = notify.CatLackCount;
			result.MouseLackCount = notify.MouseLackCount;
			result.BattleRoomId = notify.BattleRoomId;

			//如果重连成功, 说明服务端只是告诉你状态改变了
			if (State.CurrentBattle == null
			    && !(State.LastAbortBattle?.LobbyUid == notify.LobbyUid && State.LastAbortBattle?.ApplicationId == notify.ApplicationId)
			    && notify.R == Messages.NotifyLobbyApplicationStatusChange.Result.ApplicationCreated) {
				// Reached with no current battle, a notice that does not match the last aborted
				// battle, and code ApplicationCreated. This lets the handler rebuild CurrentBattle
				// from the notice, for example after a reconnect. The LastAbortBattle test keeps a
				// late notice for a battle the user just aborted from bringing it back.
				result.R = LobbyApplicationStatusChangedEvent.Result.Ok;
				return result;
			}

			//判断: 是否存在此Battle
			if (State.CurrentBattle?.LobbyUid != notify.LobbyUid || State.CurrentBattle?.ApplicationId != notify.ApplicationId) {
				// With no current battle the ?. yields null, which never equals the notice's
				// values, so the notice is rejected as BattleNotExist.
				result.R = LobbyApplicationStatusChangedEvent.Result.BattleNotExist;
				return result;
			}

			return result;
		}

		#endregion

		#region NotifyBattleRoomStatusChange (user)

		/// <summary>
		/// Copies the room's connection details, such as chat room, token, scene, address and port.
		/// They are kept only when the notice matches the current battle's lobby uid and
		/// application id.
		/// </summary>
		public LobbyBattleStatusChangedEvent NotifyBattleRoomStatusChange(NotifyBattleRoomStatusChange notify)
		{
			var result = User.CreateEvent<LobbyBattleStatusChangedEvent>();
			result.LobbyUid = notify.LobbyUid;
			result.ApplicationId = notify.ApplicationId;
			result.BattleRoomId = notify.BattleRoomId;
			result.ChatRoomId = notify.ChatRoomId;
			result.LoginToken = notify.LoginToken;
			result.SceneName = notify.SceneName;
			result.ServerAddress = notify.ServerAddress;
			result.ServerPort = notify.ServerPort;

			//判断: 是否存在此Battle
			if (State.CurrentBattle?.LobbyUid != notify.LobbyUid || State.CurrentBattle?.ApplicationId != notify.ApplicationId) {
				result.R = LobbyBattleStatusChangedEvent.Result.BattleNotExist;
				return result;
			}

			return result;
		}

		#endregion

		#region NotifyLobbyTeamStatusChange (user)

		/// <summary>
		/// Team removal is flagged for both TeamNotExist and TeamMemberNotExist. A notice for some
		/// other team gets TeamNotExist, so the handler, which needs Ok, ignores it.
		/// </summary>
		public LobbyTeamStatusChangedEvent NotifyLobbyTeamStatusChange(NotifyLobbyTeamStatusChange notify)
		{
			LobbyTeamStatusChangedEvent result = User.CreateEvent<LobbyTeamStatusChangedEvent>();
			result.LobbyTeamUid = notify.LobbyTeamUid;
			result.IsTeamRemoved = notify.R == Messages.NotifyLobbyTeamStatusChange.Result.TeamNotExist || notify.R == Messages.NotifyLobbyTeamStatusChange.Result.TeamMemberNotExist;

			if (State.CurrentLobbyTeam?.LobbyTeamUid != notify.LobbyTeamUid) {
				result.R = LobbyTeamStatusChangedEvent.Result.TeamNotExist;
				return result;
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Dispatches on the event's runtime type; event types not listed here pass through without
		/// touching State.
		/// </summary>
		override internal void OnApplyEvent(Event @event)
		{
			switch (@event) {
				case SinglePlayerBattleAppliedEvent e:
					OnSinglePlayerBattleAppliedEvent(e);
					break;

				case TeamBattleAppliedEvent e:
					OnTeamBattleAppliedEvent(e);
					break;

				case LobbyBattleAbortedEvent e:
					OnLobbyBattleAbortedEvent(e);
					break;

				case LobbyBattleStartedEvent e:
					OnLobbyBattleStartedEvent(e);
					break;

				case LobbyBattleCompletedEvent e:
					OnLobbyBattleCompletedEvent(e);
					break;

				case BattleLayoutSavedEvent e:
					OnBattleLayoutSavedEvent(e);
					break;

				case BattleTutorialProgressSavedEvent e:
					OnBattleTutorialProgressSavedEvent(e);
					break;

				case BattleTutorialProgressResetEvent e:
					OnBattleTutorialProgressResetEvent(e);
					break;

				case InBattleViewChangedEvent e:
					OnInBattleViewChangedEvent(e);
					break;

				case BattlePlayerLikedEvent e:
					OnBattlePlayerLikedEvent(e);
					break;

				case LobbyTeamLaunchedEvent e:
					OnLobbyTeamLaunchedEvent(e);
					break;

				case LobbyTeamDismissedEvent e:
					OnLobbyTeamDismissedEvent(e);
					break;

				case LobbyTeamMemberInvitedEvent e:
					OnLobbyTeamMemberInvitedEvent(e);
					break;

				case LobbyTeamMemberKickedEvent e:
					OnLobbyTeamMemberKickedEvent(e);
					break;

				case LobbyTeamJoinedEvent e:
					OnLobbyTeamJoinedEvent(e);
					break;

				case LobbyTeamLeftEvent e:
					OnLobbyTeamLeftEvent(e);
					break;

				case LobbyTeamStatusUpdatedEvent e:
					OnLobbyTeamStatusUpdatedEvent(e);
					break;

				case LobbyTeamMemberPrefsExchangedEvent e:
					OnLobbyTeamMemberPrefsExchangedEvent(e);
					break;

				case WorldInvitationSentEvent e:
					OnWorldInvitationSentEvent(e);
					break;

				case UserInvitationWithdrewEvent e:
					OnUserInvitationWithdrewEvent(e);
					break;

				case LobbyApplicationStatusChangedEvent e:
					OnLobbyApplicationStatusChangedEvent(e);
					break;

				case LobbyBattleStatusChangedEvent e:
					OnLobbyBattleStatusChangedEvent(e);
					break;

				case LobbyTeamStatusChangedEvent e:
					OnLobbyTeamStatusChangedEvent(e);
					break;
			}
		}

		/// <summary>
		/// Starts a fresh battle in Created status and replaces any CurrentBattle;
		/// ApplicationId.Value needs the id supplied by a successful response.
		/// </summary>
		private void OnSinglePlayerBattleAppliedEvent(SinglePlayerBattleAppliedEvent e)
		{
			if (e.R != SinglePlayerBattleAppliedEvent.Result.Ok)
				return;

			State.CurrentBattle = new BattleSnapshot.Battle {
				LobbyUid = e.LobbyUid,
				ApplicationId = e.ApplicationId.Value,
				Status = BattleSnapshot.BattleStatus.Created
			};
		}

		/// <summary>
		/// Same as the single-player case: the team application becomes a Created battle keyed by
		/// lobby uid and application id.
		/// </summary>
		private void OnTeamBattleAppliedEvent(TeamBattleAppliedEvent e)
		{
			if (e.R != TeamBattleAppliedEvent.Result.Ok)
				return;

			State.CurrentBattle = new BattleSnapshot.Battle() {
				LobbyUid = e.LobbyUid,
				ApplicationId = e.ApplicationId.Value,
				Status = BattleSnapshot.BattleStatus.Created
			};
		}

		/// <summary>
		/// With BattleNotExist, CurrentBattle is already null, so LastAbortBattle is cleared as
		/// well.
		/// </summary>
		private void OnLobbyBattleAbortedEvent(LobbyBattleAbortedEvent e)
		{
			if (e.R != LobbyBattleAbortedEvent.Result.Ok && e.R != LobbyBattleAbortedEvent.Result.BattleNotExist)
				return;

			State.LastAbortBattle = State.CurrentBattle;
			State.CurrentBattle = null;
		}

		/// <summary>
		/// On Ok the battle becomes Started, teammates are recorded when in a team, and the battle
		/// chat room is registered. That needs ChatRoomId and BattleRoomId, both filled by
		/// OnLobbyBattleStatusChangedEvent. On BattleNotExist any remaining battle is marked
		/// Completed and dropped; other codes leave State unchanged.
		/// </summary>
		private void OnLobbyBattleStartedEvent(LobbyBattleStartedEvent e)
		{
			if (e.R == LobbyBattleStartedEvent.Result.Ok) {
				State.CurrentBattle.Status = BattleSnapshot.BattleStatus.Started;

				if (CurrentLobbyTeam != null)
					UpdateRecentTeamFriends(e);

				Chat.AddChatRoom(State.CurrentBattle.ChatRoomId.Value, ChatRoomUid.CreateBattle(State.CurrentBattle.BattleRoomId.Value), e.Timestamp);
			} else if (e.R == LobbyBattleStartedEvent.Result.BattleNotExist) {
				if (State.CurrentBattle != null)
					State.CurrentBattle.Status = BattleSnapshot.BattleStatus.Completed;
				State.CurrentBattle = null;
			}
		}

		/// <summary>
		/// Keeps RecentTeamFriends ordered from oldest to newest battle. Each teammate moves to the
		/// end with the new time, then the oldest are trimmed to RecentTeamFriendCount. For
		/// example, with a limit of 3 and the list [A,B,C], a battle with B and D gives [A,C,B,D],
		/// which is trimmed to [C,B,D].
		/// </summary>
		private void UpdateRecentTeamFriends(LobbyBattleStartedEvent e)
		{
			if (State.RecentTeamFriends == null)
				State.RecentTeamFriends = new List<BattleSnapshot.RecentTeamFriend>();

			// Members is the slot list last copied in by OnLobbyTeamStatusUpdatedEvent; the user's
			// own slot is skipped.
			foreach (LobbyTeamSnapshot.TeamSlot member in State.CurrentLobbyTeam.Members) {
				if (member.UserId == User.UserId)
					continue;

				//更新最近队友的战斗时间
				int index = State.RecentTeamFriends.FindIndex(f => f.UserId == member.UserId);
				if (index == -1) {
					State.RecentTeamFriends.Add(new BattleSnapshot.RecentTeamFriend {
						UserId = member.UserId,
						LastBattleTime = e.Timestamp
					});
				}
				else {
					// RemoveAt followed by Add moves an existing friend to the end, which keeps
					// the list in battle-time order for the trim below.
					BattleSnapshot.RecentTeamFriend friend = State.RecentTeamFriends[index];
					friend.LastBattleTime = e.Timestamp;
					State.RecentTeamFriends.RemoveAt(index);
					State.RecentTeamFriends.Add(friend);
				}
			}

			//只保留配置数量的最近队友
			if (State.RecentTeamFriends.Count > DataConfig.User.RecentTeamFriendCount)
				State.RecentTeamFriends.RemoveRange(0, (int)(State.RecentTeamFriends.Count - DataConfig.User.RecentTeamFriendCount));
		}

		/// <summary>
		/// Ok moves the battle, with its result, into LastCompleteBattle, then applies every reward
		/// and default sub-event present. The sub-events are applied even with no CurrentBattle,
		/// which is the case for the newbie path.
		/// </summary>
		private void OnLobbyBattleCompletedEvent(LobbyBattleCompletedEvent e)
		{
			switch (e.R) {
				//情况1: 成功查询战斗状态, 战斗已经完成, 应该从CurrentBattle转移到LastCompleteBattle
				case LobbyBattleCompletedEvent.Result.Ok:
					if (State.CurrentBattle != null) {
						State.CurrentBattle.GameResult = e.GameResult;
						State.CurrentBattle.Status = BattleSnapshot.BattleStatus.Completed;

						State.LastCompleteBattle = State.CurrentBattle;
						State.CurrentBattle = null;
					}

					if (e.DefaultCharacterUpdated != null)
						Characters.OnApplyEvent(e.DefaultCharacterUpdated);

					if (e.DefaultRunePageIndexUpdated != null)
						Rune.OnApplyEvent(e.DefaultRunePageIndexUpdated);

					// These sub-events come from the FreestyleMatch or LadderTournament reward
					// code. CurrencyIncreased goes through User.ApplyEvent, while the others go
					// straight to each context's OnApplyEvent.
					if (e.ExpIncreased != null)
						Player.OnApplyEvent(e.ExpIncreased);

					if (e.CurrencyIncreased != null)
						User.ApplyEvent(e.CurrencyIncreased);

					if (e.EveryDayMissionReset != null)
						User.Missions.OnApplyEvent(e.EveryDayMissionReset);

					if (e.EveryDayMissionIncreaseds != null) {
						foreach (var r in e.EveryDayMissionIncreaseds)
							Missions.OnApplyEvent(r);
					}
					break;

				//情况2: 成功查询战斗状态, 但没有查到对应的BattleRoom -> 相当于Battle被Abort了, 状态直接从CurrentBattle变成NULL
				case LobbyBattleCompletedEvent.Result.BattleRoomNotExist:
					// A vanished room closes the battle without keeping it as LastCompleteBattle.
					// Other codes, such as BattleNotCompleted, leave State unchanged.
					State.CurrentBattle.Status = BattleSnapshot.BattleStatus.Completed;
					State.CurrentBattle = null;
					break;
			}
		}

		private void OnBattleLayoutSavedEvent(BattleLayoutSavedEvent e)
		{
			if (e.R != BattleLayoutSavedEvent.Result.Ok)
				return;

			State.BattleLayout = e.Layout;
		}

		/// <summary>
		/// Looks up the chapter template again to learn which role and gameplay the saved chapter
		/// id belongs to.
		/// </summary>
		private void OnBattleTutorialProgressSavedEvent(BattleTutorialProgressSavedEvent e)
		{
			if (e.R != BattleTutorialProgressSavedEvent.Result.Ok)
				return;

			var archive = DataConfig.Battle.Tutorial.FindElement(e.TutorialChapterId);
			State.TutorialProgress.SetChapterId(archive.CharacterRole, e.TutorialChapterId, archive.BattleGameplay);
		}

		/// <summary>
		/// For each flag that is set, true records the last chapter in the config array as reached
		/// and false records 0. Cat and Mouse are stored under Cheese, and the 3v3 flag sets both
		/// roles under Sym3v3 to the same chapter id.
		/// </summary>
		private void OnBattleTutorialProgressResetEvent(BattleTutorialProgressResetEvent e)
		{
			if (e.CompleteCat != null) {
				if (e.CompleteCat.Value)
					State.TutorialProgress.SetChapterId(CharacterRole.Cat, DataConfig.Battle.Tutorial.CatChapters[DataConfig.Battle.Tutorial.CatChapters.Length - 1].Id, BattleGameplay.Cheese);
				else
					State.TutorialProgress.SetChapterId(CharacterRole.Cat, 0, BattleGameplay.Cheese);
			}

			if (e.CompleteMouse != null) {
				if (e.CompleteMouse.Value)
					State.TutorialProgress.SetChapterId(CharacterRole.Mouse, DataConfig.Battle.Tutorial.MouseChapters[DataConfig.Battle.Tutorial.MouseChapters.Length - 1].Id, BattleGameplay.Cheese);
				else
					State.TutorialProgress.SetChapterId(CharacterRole.Mouse, 0, BattleGameplay.Cheese);
			}
			
			if (e.Complete3v3 != null) {
				if (e.Complete3v3.Value)
				{
					uint chapterId=DataConfig.Battle.Tutorial.Sym3v3Chapters[DataConfig.Battle.Tutorial.Sym3v3Chapters.Length - 1].Id;
					State.TutorialProgress.SetChapterId(CharacterRole.Cat, chapterId, BattleGameplay.Sym3v3);
					State.TutorialProgress.SetChapterId(CharacterRole.Mouse, chapterId, BattleGameplay.Sym3v3);
				}
				else
				{
					State.TutorialProgress.SetChapterId(CharacterRole.Cat, 0, BattleGameplay.Sym3v3);
					State.TutorialProgress.SetChapterId(CharacterRole.Mouse, 0, BattleGameplay.Sym3v3);
				}
			}
		}

		private void OnInBattleViewChangedEvent(InBattleViewChangedEvent e)
		{
			if (e.R != InBattleViewChangedEvent.Result.Ok)
				return;

			State.InBattleView = e.InBattleView;
		}

		/// <summary>
		/// Marks the last completed battle as liked, which blocks any further like in
		/// LikeBattlePlayer.
		/// </summary>
		private void OnBattlePlayerLikedEvent(BattlePlayerLikedEvent e)
		{
			if (e.R != BattlePlayerLikedEvent.Result.Ok || LastCompleteBattle==null)
				return;

			LastCompleteBattle.HasLiked = true;
		}

		/// <summary>
		/// The launching user becomes the leader; ChatRoomId.Value and LobbyTeamId.Value need the
		/// ids from a successful team creation.
		/// </summary>
		private void OnLobbyTeamLaunchedEvent(LobbyTeamLaunchedEvent e)
		{
			if (e.R != LobbyTeamLaunchedEvent.Result.Ok)
				return;

			State.CurrentLobbyTeam = new BattleSnapshot.LobbyTeam {
				LobbyTeamUid = new LobbyTeamUid(e.LobbyTeamType, e.LobbyTeamId.Value),
				LeaderUserId = UserId,
				ChatRoomId = e.ChatRoomId.Value
			};
		}

		private void OnLobbyTeamDismissedEvent(LobbyTeamDismissedEvent e)
		{
			if (e.R != LobbyTeamDismissedEvent.Result.Ok && e.R != LobbyTeamDismissedEvent.Result.AlreadyRemoved)
				return;

			State.CurrentLobbyTeam = null;
		}

		/// <summary>
		/// State is left unchanged whatever R is.
		/// </summary>
		private void OnLobbyTeamMemberInvitedEvent(LobbyTeamMemberInvitedEvent e)
		{
			if (e.R != LobbyTeamMemberInvitedEvent.Result.Ok)
				return;
		}

		private void OnLobbyTeamMemberKickedEvent(LobbyTeamMemberKickedEvent e)
		{
			if (e.R != LobbyTeamMemberKickedEvent.Result.Ok)
				return;
		}

		/// <summary>
		/// Only an accepted, Ok join creates the local team; a declined invitation ends Ok but
		/// joins nothing.
		/// </summary>
		private void OnLobbyTeamJoinedEvent(LobbyTeamJoinedEvent e)
		{
			if (e.R != LobbyTeamJoinedEvent.Result.Ok || !e.AcceptInvitation)
				return;

			State.CurrentLobbyTeam = new BattleSnapshot.LobbyTeam {
				LobbyTeamUid = e.LobbyTeamUid,
				LeaderUserId = e.LeaderUserId.Value,
				ChatRoomId = e.ChatRoomId.Value
			};
		}

		private void OnLobbyTeamLeftEvent(LobbyTeamLeftEvent e)
		{
			if (e.R != LobbyTeamLeftEvent.Result.Ok)
				return;

			State.CurrentLobbyTeam = null;
		}

		/// <summary>
		/// Ok refreshes status and members; either "not exist" code drops the local team. Other
		/// codes leave it unchanged.
		/// </summary>
		private void OnLobbyTeamStatusUpdatedEvent(LobbyTeamStatusUpdatedEvent e)
		{
			switch (e.R) {
				case LobbyTeamStatusUpdatedEvent.Result.Ok:
					State.CurrentLobbyTeam.Status = e.TeamStatus;
					State.CurrentLobbyTeam.Members = e.TeamMembers;
					break;

				case LobbyTeamStatusUpdatedEvent.Result.TeamNotExist:             //小队被解散
				case LobbyTeamStatusUpdatedEvent.Result.TeamMemberNotExist:       //小队被解散的同时自己已经被踢出去了
					State.CurrentLobbyTeam = null;
					break;
			}
		}

		private void OnLobbyTeamMemberPrefsExchangedEvent(LobbyTeamMemberPrefsExchangedEvent e)
		{
			if (e.R != LobbyTeamMemberPrefsExchangedEvent.Result.Ok)
				return;
		}

		/// <summary>
		/// The event timestamp becomes the cooldown start that SendWorldInvitation compares against
		/// TimestampNow.
		/// </summary>
		private void OnWorldInvitationSentEvent(WorldInvitationSentEvent e)
		{
			if (e.R != WorldInvitationSentEvent.Result.Ok)
				return;

			State.LastWorldInvitationTime = e.Timestamp;
		}

		private void OnUserInvitationWithdrewEvent(UserInvitationWithdrewEvent e)
		{
			if (e.R != UserInvitationWithdrewEvent.Result.Ok)
				return;
		}

		/// <summary>
		/// A removed application drops the battle. Otherwise a missing battle is recreated from the
		/// notice, for the reconnect path allowed by NotifyLobbyApplicationStatusChange. Then
		/// Created moves to Matched on a match, and either the room id or the lack counts are
		/// recorded.
		/// </summary>
		private void OnLobbyApplicationStatusChangedEvent(LobbyApplicationStatusChangedEvent e)
		{
			if (e.R != LobbyApplicationStatusChangedEvent.Result.Ok)
				return;

			if (e.IsApplicationRemoved) {
				State.CurrentBattle = null;
				return;
			}

			if (State.CurrentBattle == null) {
				// Status is not set here, so it takes the Battle type's default value.
				State.CurrentBattle = new BattleSnapshot.Battle {
					LobbyUid = e.LobbyUid,
					ApplicationId = e.ApplicationId,
				};
			}

			if (State.CurrentBattle.Status == BattleSnapshot.BattleStatus.Created && e.IsApplicationMatched)
				State.CurrentBattle.Status = BattleSnapshot.BattleStatus.Matched; // 状态 Matched 会导致客户端不再Pending

			// 自动匹配成功
			if (e.BattleRoomId != null) {
				State.CurrentBattle.BattleRoomId = e.BattleRoomId.Value;
			}
			// Pending 状态
			else {
				State.CurrentBattle.CatLackCount = e.CatLackCount;
				State.CurrentBattle.MouseLackCount = e.MouseLackCount;
			}
		}

		/// <summary>
		/// R is Ok only when the notice matched the current battle's lobby uid and application id,
		/// so CurrentBattle is present here.
		/// </summary>
		private void OnLobbyBattleStatusChangedEvent(LobbyBattleStatusChangedEvent e)
		{
			if (e.R != LobbyBattleStatusChangedEvent.Result.Ok)
				return;

			State.CurrentBattle.BattleRoomId = e.BattleRoomId;
			State.CurrentBattle.ChatRoomId = e.ChatRoomId;
			State.CurrentBattle.LoginToken = e.LoginToken;
			State.CurrentBattle.SceneName = e.SceneName;
			State.CurrentBattle.ServerAddress = e.ServerAddress;
			State.CurrentBattle.ServerPort = e.ServerPort;
		}

		/// <summary>
		/// Clears the team on removal; other Ok notices change nothing.
		/// </summary>
		private void OnLobbyTeamStatusChangedEvent(LobbyTeamStatusChangedEvent e)
		{
			if (e.R != LobbyTeamStatusChangedEvent.Result.Ok)
				return;

			//小队解散
			if (e.IsTeamRemoved)
				State.CurrentLobbyTeam = null;
		}

		#region Query

		/// <summary>
		/// Returns this user's settings for the requested team and role, with no checks.
		/// </summary>
		public QueryPlayerSettingsAck QueryPlayerSettings(QueryPlayerSettings req)
		{
			return new QueryPlayerSettingsAck {
				UserId = User.UserId,
				PlayerSettings = CreatePlayerSettings(req.BattleTeamPref, req.BattleCharacterPref)
			};
		}

		/// <summary>
		/// The role picks the default character and the usable list: Cat uses the cat default and
		/// AllCats, and any other role uses the mouse default and AllMice. Each rune slot's level
		/// is looked up from the owned rune with the same template id, and each page keeps only its
		/// slot array.
		/// </summary>
		public PlayerSettings CreatePlayerSettings(BattleTeamId teamPref, CharacterRole characterPref)
		{
			Character defaultCharacter;
			IEnumerable<Character> usableCharacters;
			if (characterPref == CharacterRole.Cat) {
				defaultCharacter = Characters.FindCharacter(Characters.DefaultCatTemplateId);
				usableCharacters = Characters.AllCats;
			}
			else {
				defaultCharacter = Characters.FindCharacter(Characters.DefaultMouseTemplateId);
				usableCharacters = Characters.AllMice;
			}

			//创建玩家设置
			return new PlayerSettings {
				UserId = User.UserId,
				UserDisplayName = Player.InternalDisplayName,
				Level = Player.Level,
				AvailableCharacters = usableCharacters.Select(c => new PlayerSettings.Character {
					TemplateId = c.TemplateId,
					Skins = c.Skins.ToArray(),
					CurrentSkinTemplateId = c.CurrentSkinTemplateId
				}).ToArray(),
				DefaultCharacterTemplateId = defaultCharacter.TemplateId,
				TeamId = teamPref,
				RunePages = Rune.RunePages
					.Select(rp => new {
						rp = rp,
						slots = rp.RunePageSlots.Select(s => new PlayerSettings.RuneSlot {
							Index = s.Index,
							TemplateId = s.RuneTemplateId,
							Level = Rune.FindRune(s.RuneTemplateId).Level
						}).ToArray()
					})
					.Select(a => new PlayerSettings.RunePage {
						RuneSlots = a.slots
					})
					.ToArray(),
				DefaultRunePageIndex = Rune.DefaultRunePageIndex
			};
		}

		#region QueryTopWorldRankings (user)

		/// <summary>
		/// Only enforces the QueryMaxTopCount limit; an allowed count returns the ack as created.
		/// </summary>
		public QueryTopWorldRankingsAck QueryTopWorldRankings(QueryTopWorldRankings request)
		{
			var ack = new QueryTopWorldRankingsAck();

			if (request.TopCount > DataConfig.User.Rankings.QueryMaxTopCount) {
				ack.R = QueryTopWorldRankingsAck.Result.InvalidQueryCount;
				return ack;
			}

			return ack;
		}

		#endregion

		#region ValidateBattleStatus (user)

		/// <summary>
		/// Run before a team battle for one team member. The checks are: same team, no battle in
		/// progress, not in battle view, tutorial done; the first failure sets R. Matching stats
		/// for the team's lobby type are attached whatever the outcome.
		/// </summary>
		public ValidateBattleStatusAck ValidateBattleStatus(ValidateBattleStatus request)
		{
			var result = new ValidateBattleStatusAck {
				LobbyTeamUid = request.LobbyTeamUid,
				UserId = request.UserId,
				BattleTeamPref = request.BattleTeamPref,
				BattleCharacterPref = request.BattleCharacterPref,
				Stats = CreateMatchingStats(request.LobbyTeamUid.Type)
			};

			//判断: 小队是否匹配?
			if (CurrentLobbyTeam == null || CurrentLobbyTeam.LobbyTeamUid != request.LobbyTeamUid)
				result.R = ValidateBattleStatusAck.Result.TeamNotMatch;
			//判断: 是否仍处在战斗中?
			else if (CurrentBattle != null)
				result.R = ValidateBattleStatusAck.Result.BattleNotComplete;
			//判断: 玩家是否处于小队界面?
			else if (State.InBattleView)
				result.R = ValidateBattleStatusAck.Result.NotInTeamView;
			//判断: 教程是否完成
			else if (IsTutorialCompleted(request.LobbyTeamUid.Type, request.BattleCharacterPref) == false)
				result.R = ValidateBattleStatusAck.Result.TutorialNotComplete;
			else
				result.R = ValidateBattleStatusAck.Result.Ok;

			return result;
		}

		#endregion

		#region CreateTrainingSceneSettings (user)

		/// <summary>
		/// Throws ArgumentNullException for an unknown gameplay, an unknown room size, or a scene
		/// that is missing or above the player's level. Slots are filled team by team, cats first
		/// and then mice. The first slot matching the requested team and role goes to the user and
		/// every other slot gets an AI.
		/// </summary>
		public BattleSceneSettings CreateTrainingSceneSettings(BattleGameplay battleGameplay, BattleRoomSize battleRoomSize, string sceneName, BattleTeamId teamId, CharacterRole characterRole)
		{
			GameplayTemplate gameplay = DataConfig.Battle.FindGameplay(battleGameplay);
			if (gameplay == null)
				throw new ArgumentNullException(nameof(gameplay));

			GameplayTemplate.Room room = gameplay.FindRoom(battleRoomSize);
			if (room == null)
				throw new ArgumentNullException(nameof(room));

			UserConfig.SceneUnlockConfig scene = DataConfig.User.SceneUnlock.FirstOrDefault(s => s.Name == sceneName);
			if (scene == null || scene.UnlockLevel > Player.Level)
				throw new ArgumentNullException(nameof(sceneName));

			// One Random serves all AI slots, so names and AI picks vary across slots within a
			// scene.
			Random random = new System.Random();
			bool selfCreated = false;
			ulong userIdOffset = 0;
			var players = new List<PlayerSettings>();
			// For example, in a room whose first team has 1 cat and whose second has 4 mice, a
			// user on the second team as Mouse gets AI 1 for the cat slot, then the user, then AIs
			// 2 to 4.
			foreach (GameplayTemplate.Team team in room.Teams) {
				for (var i = 0; i < (int)team.CatCount; i++) {
					if (selfCreated == false && team.Id == teamId && characterRole == CharacterRole.Cat) {
						players.Add(CreatePlayerSettings(team.Id, characterRole));
						selfCreated = true;
					}
					else {
						players.Add(CreateAIPlayer(random, team, true, ref userIdOffset));
					}
				}

				for (var i = 0; i < (int)team.MouseCount; i++) {
					if (selfCreated == false && team.Id == teamId && characterRole == CharacterRole.Mouse) {
						players.Add(CreatePlayerSettings(team.Id, characterRole));
						selfCreated = true;
					}
					else {
						players.Add(CreateAIPlayer(random, team, false, ref userIdOffset));
					}
				}
			}

			return new BattleSceneSettings {
				BattleEntry = BattleEntry.TrainingCamp,
				BattleGameplay = battleGameplay,
				BattleRoomSize = battleRoomSize,
				SceneName = sceneName,
				Players = players.ToArray(),
				EnableCharacterAI = true,
				GameTotalDuration = DataConfig.Battle.TrainingBattleTotalDuration
			};
		}

		/// <summary>
		/// The AI's id is the user's id plus a running offset passed by ref, so the AIs in one
		/// scene get UserId+1, UserId+2 and so on. It gets a random display name and an AI name
		/// picked from the training cat or mouse list.
		/// </summary>
		private PlayerSettings CreateAIPlayer(Random random, GameplayTemplate.Team team, bool isCat, ref ulong userIdOffset)
		{
			userIdOffset++;
			string displayName = DataConfig.RandomAINames.GetRandomName(random);
			string[] aiNames = isCat ? DataConfig.Battle.TrainingCatAIs : DataConfig.Battle.TrainingMouseAIs;
			string aiName = aiNames[random.Next(0, aiNames.Length)];
			return PlayerSettings.CreateWithAllCharacters(team.Id, User.UserId + userIdOffset, displayName, Player.Level, isCat, true, aiName, random, null);
		}

		#region CreateNewbieSceneSettings (user)

		/// <summary>
		/// Counts the user's past FreestyleMatch games in the requested role and picks the newbie
		/// battle config for that count; the method returns null when no config matches. It then
		/// builds the scene from the user's settings and their win rate in that role.
		/// </summary>
		public BattleSceneSettings CreateNewbieSceneSettings(bool isCat)
		{
			var characterRole = isCat ? CharacterRole.Cat : CharacterRole.Mouse;

			// This query is lazy and is enumerated twice, once by each Sum call below.
			var results = FreestyleMatch.LobbyGameResults
				.Select(b => new {
					b,
					p = b.GameResult.GetPlayer(User.UserId)
				})
				.Where(a => a.p.CharacterRole == characterRole)
				.Select(a => new {
					a,
					t = a.b.GameResult.GetTeam(a.p.TeamId)
				})
				.Select(a => new {
					a,
					win = (a.t.Result == GameResultType.Win) ? 1 : 0
				})
				.Select(a => new {
					a.win,
					total = 1
				});
			int totalCount = results.Sum(b => b.total);

			UserConfig.NewbieBattle find = DataConfig.User.NewbieBattles.FindBattle((uint) totalCount);
			if (find == null)
				return null;

			BattleTeamId teamId = isCat ? BattleTeamId.Cat : BattleTeamId.Mouse;
			PlayerSettings player = CreatePlayerSettings(teamId, characterRole);
			int winCount = results.Sum(b => b.win);
			// With zero games the rate is 0 instead of a division by zero; for example, 1 win in 4
			// games gives 0.25.
			float winRate = totalCount > 0 ? (float) winCount / totalCount : 0;
			BattleSceneSettings result = find.CreateBattleSceneSettings(player, winRate, isCat);
			
			return result;
		}

		#endregion

		/// <summary>
		/// Builds the stats sent to matching: level, ladder cups (0 without a season), tier index,
		/// and per-group win counts over recent games. Results are chosen by lobby type, and any
		/// other lobby type throws NotSupportedException.
		/// </summary>
		public LobbySnapshot.MatchStats CreateMatchingStats(LobbyType lobbyType)
		{
			uint cups = LadderTournament.CurrentSeason?.TotalCups ?? 0;
			LadderTier tier = DataConfig.User.LadderTournament.Tiers.CalculateTier(cups);
			int tierIndex = DataConfig.User.LadderTournament.Tiers.FindTierIndex(tier);
			var stats = new LobbySnapshot.MatchStats {
				PlayerLevel = Player.Level,
				LadderCups = cups,
				LadderTierIndex = (uint) tierIndex
			};

			IEnumerable<MatchSnapshot.LobbyGameResult> results;
			switch (lobbyType) {
				case LobbyType.FreestyleMatch_Cheese:
					results = FreestyleMatch.LobbyGameResults.Where(b => b.GameResult.BattleGameplay == BattleGameplay.Cheese);
					break;

				case LobbyType.FreestyleMatch_Sym3v3:
					results = FreestyleMatch.LobbyGameResults.Where(b => b.GameResult.BattleGameplay == BattleGameplay.Sym3v3);
					break;

				case LobbyType.LadderTournament:
					results = LadderTournament.LobbyGameResults;
					break;

				default:
					throw new NotSupportedException(lobbyType.ToString());
			}

			// Reversed so that Take below keeps the entries from the end of the stored list.
			results = results.Reverse();

			// Games are grouped by gameplay, room size and the user's role in that game, and each
			// group becomes one entry.
			stats.Entries = results
				.Select(b => new {
					b,
					characterRole = b.GameResult.GetPlayer(User.UserId).CharacterRole
				})
				.GroupBy(a => new {
					a.b.GameResult.BattleGameplay,
					a.b.GameResult.BattleRoomSize,
					CharacterRole = a.characterRole
				}, a => a.b)
				.Select(g => {
					// Only the first RecentWinRateCount games of each group count; with a limit of
					// 10 and 15 games, WinCount and TotalCount cover 10 games.
					var recent = g.Take((int) DataConfig.User.RecentWinRateCount);
					return new LobbySnapshot.MatchStatsEntry {
						BattleGameplay = g.Key.BattleGameplay,
						BattleRoomSize = g.Key.BattleRoomSize,
						CharacterRole = g.Key.CharacterRole,
						WinCount = (uint) recent.Count(r => r.GameResult.GetTeam(User.UserId).Result == GameResultType.Win),
						TotalCount = (uint) recent.Count()
					};
				})
				.ToArray();

			return stats;
		}
		
		#endregion

		#endregion

		/// <summary>
		/// Ladder needs the Cheese tutorial, and also the Sym3v3 tutorial once the player's level
		/// reaches the Sym3v3 unlock level; the preference is ignored there. Otherwise, a null
		/// preference passes, and a freestyle lobby needs that role's tutorial for its gameplay.
		/// Any other lobby type fails.
		/// </summary>
		private bool IsTutorialCompleted(LobbyType lobbyType, BattleCharacterPref? battleCharacterPref)
		{
			if (lobbyType == LobbyType.LadderTournament) {
				//天梯：猫鼠交叉组队必须完成猫鼠训练营
				if (TutorialProgress.IsCompleted(BattleGameplay.Cheese) == false)
					return false;

				//天梯：需要判断三打三教程
				var currentLevel = Player.Level;
				var gameplayTemplate = DataConfig.Battle.FindGameplay(BattleGameplay.Sym3v3);
				if (currentLevel >= gameplayTemplate.UnlockLevel)
				{
					if (TutorialProgress.IsCompleted(BattleGameplay.Sym3v3) == false)
						return false;
				}
				
				return true;
			}

			//自由匹配，猫只能，或者鼠只能
			if (battleCharacterPref == null)
				return true;

			// The Cheese starting value is always replaced or bypassed by the branches that
			// follow.
			BattleGameplay gameplay = BattleGameplay.Cheese;
			if (lobbyType == LobbyType.FreestyleMatch_Cheese)
				gameplay = BattleGameplay.Cheese;
			else if (lobbyType == LobbyType.FreestyleMatch_Sym3v3)
				gameplay = BattleGameplay.Sym3v3;
			else
				return false;

			//玩家:猫或鼠
			//教程:完成猫或鼠教程
			if (TutorialProgress.IsCompleted(battleCharacterPref.Value, gameplay) == false)
				return false;

			return true;
		}

		#region Property

		/// <summary>
		/// These properties read through to State, so they reflect the latest applied event.
		/// </summary>
		public BattleSnapshot.Battle CurrentBattle => State.CurrentBattle;

		public BattleSnapshot.Battle LastCompleteBattle => State.LastCompleteBattle;

		public BattleSnapshot.Battle LastAbortBattle => State.LastAbortBattle;

		public string BattleLayout => State.BattleLayout;

		public IEnumerable<BattleSnapshot.RecentTeamFriend> RecentTeamFriends => State.RecentTeamFriends;

		/// <summary>
		/// Converts the stored timestamp to UTC time; it is null when no world invitation has been
		/// sent.
		/// </summary>
		public DateTime? LastWorldInvitationTime => State.LastWorldInvitationTime ==null ? (DateTime?) null : ServerTimeHelper.ToUtcTime(State.LastWorldInvitationTime.Value);

	    public BattleTutorialProgress TutorialProgress => State.TutorialProgress;

		public BattleSnapshot.LobbyTeam CurrentLobbyTeam => State.CurrentLobbyTeam;

		public bool InBattleView => State.InBattleView;

		#endregion
	}
}
