/*
 * Opens a map list and records which map the player continues with. With no gameplay it lists
 * every scene in the unlock config. With a gameplay it maps that gameplay to a lobby type, takes
 * that lobby's first gameplay entry and resolves each available scene name to its unlock entry.
 * The window's continue event stores the choice, and disposing the window ends the director.
 */
using System;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Users;
using static Brivabex.Protocol.Users.UserConfig;
using UnityEngine;

namespace Brivabex.Main
{
    internal class MapListDirector : CoroutineDirector
    {
        private BattleGameplay? m_gameplay;

        private string m_selectedMap;

        public static MapListDirector Create(BattleGameplay? gameplay = null)
        {
            var director = GameDirector.Create<MapListDirector>();
            director.m_gameplay = gameplay;
            return director;
        }

        /// <summary>
        /// Only BattleGround and Survival are mapped; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static LobbyType GetLobbyType(BattleGameplay gameplay)
        {
            switch (gameplay)
            {
                case BattleGameplay.BattleGround:
                    return LobbyType.RuneBattle;
                case BattleGameplay.Survival:
                    return LobbyType.RuneSurvival;
                default:
                    throw new ArgumentOutOfRangeException("m_gameplay", gameplay, null);
            }
        }

        private void Start()
        {
            // A scene name missing from SceneUnlock makes First throw when the window enumerates
            // the list.
            var mapList = m_gameplay == null ?
                DataConfig.User.SceneUnlock :
                DataConfig.User.Lobby.Lobbies.FindElement(GetLobbyType(m_gameplay.Value))
                    .Gameplays[0].AvailableScenes.SelectMany(availableScene => availableScene.Scenes,
                        (availableScene, scene) => DataConfig.User.SceneUnlock.First(s => s.Name == scene));

            var window = (MapListWindow)Window;
            window.Initialize(m_gameplay != null, mapList);
            window.OnClickContinueButton += (map) => m_selectedMap = map;

            window.OnDisposing += End;
        }

        public string SelectedMap { get { return m_selectedMap; } }
    }
}
