/*
 * Base for match contexts: it records each fully completed lobby battle in the snapshot and offers
 * a hook that derived contexts override to compute a battle's rewards.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Users
{
    public abstract class MatchContext<T> : GameplayContext<T> where T : MatchSnapshot
    {
        #region Constructors
        protected MatchContext(UserEntity user, T snapshot)
            : base(user, snapshot)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Does nothing by default; derived contexts fill the event here.
        /// </summary>
        protected internal virtual void CompleteLobbyBattle(LobbyBattleCompletedEvent e, BattleSnapshot.Battle battle, GameResult.Player localPlayer, GameResult result) { }
        #endregion

        #region Event Handling
        protected virtual void OnLobbyBattleCompletedEvent(LobbyBattleCompletedEvent e)
        {
            // Only successful, fully completed games that have a lobby and a game result are
            // recorded. Abandoned or incomplete games are left out.
            if (e.R != LobbyBattleCompletedEvent.Result.Ok || e.LobbyUid == null)
                return;
            if (e.GameResult == null)
                return;
            if (e.GameResult.CompletionType != GameCompletionType.Complete)
                return;

            GameResult.Player localPlayer = e.GameResult.GetPlayer(User.UserId);
            GameResult.Team localTeam = e.GameResult.GetTeam(localPlayer.TeamId);

            // Create a LobbyGameResult and add to the list
            State.LobbyGameResults.Add(new MatchSnapshot.LobbyGameResult
            {
                BattleRoomId = e.BattleRoomId.Value,
                GameResult = e.GameResult,
                LobbyUid = e.LobbyUid,
                Time = e.Timestamp
            });
        }
        #endregion

        #region Properties
        public IEnumerable<MatchSnapshot.LobbyGameResult> LobbyGameResults => State.LobbyGameResults;
        #endregion
    }
}
