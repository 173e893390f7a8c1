/*
 * Tick returns null while the user's CurrentLobbyTeam is null; once the team exists, it returns a
 * TeamRoomDirector built with the showTips flag given to Create.
 */
using Brivabex.App;
using Dvm;

namespace Brivabex.Main
{
    class TeamRoomProxyDirector : GameDirector
    {
        bool m_showTips;

        public static TeamRoomProxyDirector Create(bool showTips = true)
        {
            var director = CreateDefault<TeamRoomProxyDirector>();
            director.m_showTips = showTips;
            return director;
        }

        public override GameDirector Tick()
        {
            if (AppRuntime.User.Entity.Battle.CurrentLobbyTeam == null)
            {
                return null;
            }

            return TeamRoomDirector.Create(m_showTips);
        }
    }
}
