/*
 * Runs the phase in which each player picks a hero before the match. Initialize fills the
 * selection window from the local player's available characters. Window events become
 * choose-character or rune-page commands on the battle user. The director also follows every
 * player's character spawns and, in network battles, the chat rooms. A RefreshStartButton call
 * repeated every 0.1 s shows the countdown until selection ends. MainCoroutine then shows the VS
 * window and waits for it. OnDispose removes the spawn and chat handlers.
 */
using Brivabex.App;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.DataAdapters;
using Brivabex.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Chat;

namespace Brivabex.Battle
{
    /// <summary>
    /// 玩家选择自己战斗英雄的过程
    /// </summary>
    class CharacterSelectionDirector : BaseBattleDirector, ChatDirector.IHost
    {
        /// <summary>
        /// Cast is deferred, so each query such as First in OnCharacterChanged enumerates
        /// AvailableCharacters again.
        /// </summary>
        private IEnumerable<ICharacterHasSkins> m_characters;
        private CharacterSelectionWindow m_window;

        public override void Initialize(BattleUser user)
        {
            base.Initialize(user);

            m_characters = User.LocalPlayer.AvailableCharacters.Cast<ICharacterHasSkins>();
            m_window = (CharacterSelectionWindow)Window;
            m_window.Initialize(
                User.Scene.Players,
                m_characters,
                User.LocalPlayer.DefaultCharacterTemplateId
            );
            m_window.OnCharacterChanged += OnCharacterChanged;
            m_window.OnCharacterSkinChanged += OnCharacterSkinChanged;
            m_window.OnClickStart += OnClickStart;
            // The result of RequestSelectRunePage is discarded, so a declined rune choice is
            // silent.
            m_window.OnSelectRunePage += (uint index) => { RequestSelectRunePage(index); };

            if (user.Mode == BattleMode.Network)
            {
                m_window.ChatButton.OnClick += () => { CreateCoroutine(OnClickChatButton()); };
                AppRuntime.User.ChatRooms.OnRedPointChange += m_window.ChatButton.ShowRedHint;
                AppRuntime.User.ChatRooms.OnNewMessageBubble += m_window.ChatButton.ShowNewMessage;
                m_window.ChatButton.ShowRedHint(AppRuntime.User.ChatRooms.HasUnremindChatMessges);
            }

            foreach (var player in User.Scene.Players)
            {
                player.CharacterManager.OnCharacterSpawned += OnCharacterSpawned;
            }

            // When selection has already ended, the countdown is hidden with -1 and no polling
            // starts.
            if (GameStarted || User.Scene.GameManager.ProcessController.IsChoosingCharactersCountdown)
            {
                m_window.RemainingSeconds = -1;
            }
            else
            {
                // Started by method name, as is CancelInvoke, so renaming RefreshStartButton
                // breaks both calls.
                InvokeRepeating("RefreshStartButton", 0, 0.1f);
            }

            CreateMainCoroutine(MainCoroutine());
            AppRuntime.MusicPlayer.PlayPreBattle(true);
        }

        protected override void OnDispose()
        {
            foreach (var player in User.Scene.Players)
            {
                player.CharacterManager.OnCharacterSpawned -= OnCharacterSpawned;
            }

            if (AppRuntime.User && (User.Mode == BattleMode.Network))
            {
                AppRuntime.User.ChatRooms.OnRedPointChange -= m_window.ChatButton.ShowRedHint;
                AppRuntime.User.ChatRooms.OnNewMessageBubble -= m_window.ChatButton.ShowNewMessage;
            }

            base.OnDispose();
        }

        private void OnCharacterChanged(UI.CharacterWidget current)
        {
            // First throws if no available character matches the widget's id.
            var selectedCharacter = m_characters.First(
                c => c.TemplateId == current.CharacterId
            );
            m_window.Reset(selectedCharacter);

            // Sent with isSubmit false, as a preview; only OnClickStart submits with true.
            RequestChooseCharacter(current.CharacterId, false);
        }

        private void OnCharacterSkinChanged()
        {
            RequestChooseCharacter(m_window.LastSelectedCharacterWidget.CharacterId, false);
        }

        /// <summary>
        /// Handles spawns during selection. When another player spawns the hero the local user last
        /// picked, and the local user has none yet and the start button is disabled, the start
        /// button is enabled again and the tips are shown.
        /// </summary>
        private void OnCharacterSpawned(CharacterManager manager, Brivabex.Protocol.Battle.Character character)
        {
            if (!GameStarted
                && !User.Scene.GameManager.ProcessController.IsChoosingCharactersCountdown
                && !m_window.StartButtonEnabled
                && !character.IsLocalCharacter
                && character.Template.Id == m_window.LastSelectedCharacterWidget.CharacterId
                && User.LocalCharacter == null)
            {
                m_window.StartButtonEnabled = true;
                m_window.ShowCharacterBeenSelectedTips();
            }

            m_window.OnCharacterSpawned(character);
        }

        /// <summary>
        /// If no command can be built, the button stays enabled and the tips are shown instead.
        /// </summary>
        private void OnClickStart()
        {
            var characterId = m_window.LastSelectedCharacterWidget.CharacterId;
            bool result = RequestChooseCharacter(characterId, true);
            if (result)
            {
                m_window.StartButtonEnabled = false;
            }
            else
            {
                m_window.ShowCharacterBeenSelectedTips();
            }
        }

        /// <summary>
        /// Returns false without sending anything when the command manager does not build a
        /// command.
        /// </summary>
        private bool RequestChooseCharacter(string characterId, bool isSubmit)
        {
            Protocol.Battle.Component component;
            Protocol.Battle.Command.IArgs args;

            if (User.CommandManager.CreateCharacterCommand(
                characterId,
                m_window.SelectedSkinId,
                isSubmit,
                out component,
                out args))
            {
                User.InputCommand(component, args);
                return true;
            }

            return false;
        }

        private bool RequestSelectRunePage(uint pageIndex)
        {
            Protocol.Battle.Component component;
            Protocol.Battle.Command.IArgs args;

            if (User.CommandManager.SelectRuneCommand(pageIndex, out component, out args))
            {
                User.InputCommand(component, args);
                return true;
            }

            return false;
        }

        /// <summary>
        /// True from the ready-wait stage onward, not just once play begins.
        /// </summary>
        private bool GameStarted
        {
            get
            {
                var processController = User.Scene.GameManager.ProcessController;
                return processController.IsWaitingPlayerReady
                    || processController.IsWaitingCountdown
                    || processController.IsCountdown
                    || processController.IsGameStarted;
            }
        }

        private void RefreshStartButton()
        {
            if (GameStarted || User.Scene.GameManager.ProcessController.IsChoosingCharactersCountdown)
            {
                CancelInvoke("RefreshStartButton");
                m_window.RemainingSeconds = -1;
                m_window.StartButtonEnabled = false;
                m_window.PlayGameStart();
            }
            else
            {
                // Milliseconds are truncated to whole seconds: 12500 shows as 12.
                m_window.RemainingSeconds = (int)(User.Scene.GameManager.ProcessController.RemainingTime / 1000);
            }
        }

        private bool GameOver { get { return User.Scene.GameManager.ProcessController.IsGameOver; } }

        private IEnumerator MainCoroutine()
        {
            // Exits on game over, or once the local character exists and either the game has
            // started or the choosing countdown is running.
            while (!GameOver && (User.LocalCharacter == null || (!GameStarted && !User.Scene.GameManager.ProcessController.IsChoosingCharactersCountdown)))
            {
                yield return null;
            }

            if (!GameOver)
            {
                // Requires every player to have a current character. Select is deferred, so
                // VsShowWindow.Create enumerates it.
                var characters = User.Scene.Players.Select
                    (
                        player =>
                            new
                            {
                                player,
                                character = new VsShowWindow.CharacterInfo
                                (
                                    player.CharacterManager.CurrentCharacter.Template.Id,
                                    player.UserDisplayName,
                                    player.CharacterManager.CurrentCharacter.Template.Role,
                                    player.Team.TeamId
                                )
                            }
                    )
                    .Select(a => a.character);
                var vsShowWindow = VsShowWindow.Create(characters, User.Scene.Template.Series, User.SceneSettings.BattleGameplay, User.SceneSettings.BattleRoomSize);

                // Holds the director open until the game starts, the VS intro finishes and the
                // window's sound effect stops.
                while (!GameStarted || (!vsShowWindow.IsStartCompleted || m_window.SfxPlayer.IsPlaying))
                {
                    yield return null;
                }
            }
        }

        private IEnumerator OnClickChatButton()
        {
            // Waits for any relogin in progress before opening chat.
            while (IsReloginRequesting)
            {
                yield return null;
            }

            yield return ChatProxyDirector.Create(this, AppRuntime.User.Entity.Battle.CurrentBattle.ChatRoomUid);
        }

        /// <summary>
        /// Tells the chat director to close once hero selection is over.
        /// </summary>
        bool ChatDirector.IHost.End()
        {
            var processController = User.Scene.GameManager.ProcessController;
            return GameStarted || processController.IsChoosingCharactersCountdown;
        }
    }
}
