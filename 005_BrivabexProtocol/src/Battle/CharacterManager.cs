/*
 * Tracks one player's chosen character, skin and rune page, and spawns that character into the
 * battle scene. All state lives in a CharacterManagerSnapshot and changes only inside
 * OnEventApplied. On the server, incoming commands are checked first and then turned into events.
 * Spawning happens once, either at start when the scene chooses characters automatically, or when
 * the process controller starts its choose-character countdown. After a spawn, the server can
 * subscribe to the player's ConnectionManager so the character's AI takes over while a human
 * player is disconnected. CurrentCharacter is not stored; it is looked up in the scene by the
 * snapshot's entity id and cached.
 */
using System;
using System.Linq;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Users;

namespace Brivabex.Protocol.Battle
{
    public sealed class CharacterManager : PlayerComponent
    {
        /// <summary>
        /// Cached scene lookup of the spawned character, kept in step with
        /// TheState.CharacterEntityId by the checker and getter built in OnInitialize.
        /// </summary>
        private CachedProperty<Character> m_character;

        public event CharacterSpawnedEventHandler OnCharacterSpawned;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The checker accepts the cached value only if it still matches the entity id: with id
            // 7 it needs a non-null character whose Id is 7, and with id 0 it needs null.
            // Otherwise the getter looks the id up again with Scene.FindEntity.
            m_character = new CachedProperty<Character>(
                checker: v => TheState.CharacterEntityId > 0
                    ? v != null && v.Id.Value == TheState.CharacterEntityId
                    : v == null,
                getter: () => TheState.CharacterEntityId > 0
                    ? Scene.FindEntity<Character>((InstanceId) TheState.CharacterEntityId)
                    : null);

            // Builds the starting snapshot from settings. First throws if
            // DefaultCharacterTemplateId is not among AvailableCharacters.
            var settings = (PlayerSettings) Player.Settings;
            var defaultCharacter = settings.AvailableCharacters.First(c => c.TemplateId == settings.DefaultCharacterTemplateId);
            State = new CharacterManagerSnapshot
            {
                CharacterTemplateId = settings.DefaultCharacterTemplateId,
                SkinTemplateId = defaultCharacter.CurrentSkinTemplateId,
                RunePageIndex = settings.DefaultRunePageIndex
            };
        }
        
        protected override void OnStart()
        {
            base.OnStart();

            // Only the server decides when to spawn. Clients learn of the spawn through the events
            // it applies.
            if (IsServer)
            {
                if (Scene.Settings.AutoChooseCharacter)
                {
                    SpawnDefaultCharacter();
                }
                else if (GameManager.ProcessController != null)
                {
                    // The handler unsubscribes itself when it runs, so the default character
                    // spawns at most once from the countdown.
                    GameManager.ProcessController.OnChooseCharacterCountdownStarted += OnChooseCharacterCountdownStarted;
                }
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                if (GameManager.ProcessController != null)
                    GameManager.ProcessController.OnChooseCharacterCountdownStarted -= OnChooseCharacterCountdownStarted;

                // Removing a handler that was never added does nothing in C#, so these lines are
                // harmless when ApplyCharacterSpawnedEvents never subscribed.
                ConnectionManager.OnConnected -= ConnectionManager_OnConnected;
                ConnectionManager.OnDisconnected -= ConnectionManager_OnDisconnected;
            }

            base.OnDestroy();
        }

        private void OnChooseCharacterCountdownStarted(ProcessController sender)
        {
            // Unsubscribes before spawning, so a second countdown start does not try to spawn
            // again.
            GameManager.ProcessController.OnChooseCharacterCountdownStarted -= OnChooseCharacterCountdownStarted;

            SpawnDefaultCharacter();
        }
        
        private void ConnectionManager_OnDisconnected(ConnectionManager sender)
        {
            // A disconnect hands the character to the AI.
            ApplyEvent(new CharacterAIEnabledEvent());
        }

        private void ConnectionManager_OnConnected(ConnectionManager sender)
        {
            // Takes control back from the AI on reconnect, then resets the character's move input
            // through its Motion component.
            ApplyEvent(new CharacterAIDisabledEvent());
            CurrentCharacter.Motion.ApplyResetMoveInputEvent();
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);

            if (IsServer)
            {
                // Any other command type is ignored here.
                switch (args)
                {
                    case ChooseCharacterCommand c: OnChooseCharacterCommand(c); break;
                    case PlayerReadyCommand c: OnPlayerReadyCommand(c); break;
                    case ChooseRunePageCommand c: OnChooseRunePageCommand(c); break;
                }
            }
        }

        private void OnChooseCharacterCommand(ChooseCharacterCommand c)
        {
            // An invalid choice is dropped without reply.
            if (CanChooseCharacter(c.CharacterTemplateId, c.SkinTemplateId))
            {
                // A submitted choice spawns right away. A non-submitted choice only records a
                // tentative pick, which ChooseDefaultCharacter tries first later.
                if (c.IsSubmit)
                {
                    SpawnCharacter(c.CharacterTemplateId, c.SkinTemplateId);
                }
                else
                {
                    ApplyEvent(new CharacterChosenEvent
                    {
                        CharacterTemplateId = c.CharacterTemplateId,
                        SkinTemplateId = c.SkinTemplateId
                    });
                }
            }
        }

        private void OnPlayerReadyCommand(PlayerReadyCommand c)
        {
            // A ready command counts only while the process controller is waiting for players to
            // be ready.
            if (GameManager.ProcessController.IsWaitingPlayerReady)
                GameManager.ProcessController.ApplyPlayerReadyEvent(UserId);
        }

        private void OnChooseRunePageCommand(ChooseRunePageCommand c)
        {
            // The rune page is locked once the game has started.
            if (GameManager.ProcessController.IsGameStarted)
            {
                return;
            }
            // The index must fall inside RunePages. With 3 pages, indices 0 to 2 pass and 3 is
            // rejected. The uint type rules out negative values.
            if (c.RunePageIndex >= Player.RunePages.Count)
            {
                return;
            }
            
            ApplyEvent(new RuneChosenEvent{RunePageIndex = c.RunePageIndex});
        }

        private void SpawnDefaultCharacter()
        {
            // Nothing spawns if no character passes CanChooseCharacter.
            if (ChooseDefaultCharacter(out var characterTemplateId, out var skinTemplateId))
            {
                SpawnCharacter(characterTemplateId, skinTemplateId);
            }
        }
        
        private void SpawnCharacter(string characterTemplateId, string skinTemplateId)
        {
            // Throws if the template id is unknown to DataConfig.
            var characterTemplate = DataConfig.Characters.FindElement(characterTemplateId);
            if (characterTemplate == null)
                throw new InvalidOperationException($"Character '{characterTemplateId}' not exist");

            var characterSpawner = CharacterSpawner.SelectDefaultSpawner(Scene, Team);
            ApplyCharacterSpawnedEvents(characterSpawner, characterTemplate, skinTemplateId);
        }

        /// <summary>
        /// Creates the character entity at a random spot from the given spawner, then records its
        /// id through a CharacterSpawnedEvent. Both First calls throw if the template or the skin
        /// is not in the player's available characters.
        /// </summary>
        internal void ApplyCharacterSpawnedEvents(CharacterSpawner characterSpawner, Characters.CharacterTemplate characterTemplate, string skinTemplateId)
        {
            characterSpawner.SelectRandomPosition(characterTemplate, out var position, out var rotationAngle);

            var entityCreatedEvent = Scene.CreateEntityCreatedEvent(
                new CharacterSettings
                {
                    OwnerEntityId = Player.Id.Value,
                    TemplateId = characterTemplate.Id,
                    CurrentSkin = Player.AvailableCharacters.First(c => c.TemplateId == characterTemplate.Id).Skins.First(s => s.TemplateId == skinTemplateId),
                    Position = position,
                    RotationAngle = rotationAngle,
                    AISettings = new Battle.AI.StatedCharacterAISettings
                    {
                        AIAgentTemplateId = Player.AIAgentTemplateId
                    }
                });

            // The entity goes into the scene before the spawned event. That way the id-based
            // lookup resolves when OnCharacterSpawned fires.
            Scene.ApplyEvent(entityCreatedEvent);
            ApplyEvent(new CharacterSpawnedEvent { CharacterEntityId = entityCreatedEvent.EntityId });

            // Only human players on the server with the config flag enabled get AI takeover. If
            // the player is already disconnected at spawn, the AI starts at once. These
            // subscriptions are removed in OnDestroy.
            if (IsServer && !Player.IsAI && DataConfig.Battle.EnableCharacterAIForDisconnectedPlayers)
            {
                if (!ConnectionManager.IsConnected) ApplyEvent(new CharacterAIEnabledEvent());
                ConnectionManager.OnConnected += ConnectionManager_OnConnected;
                ConnectionManager.OnDisconnected += ConnectionManager_OnDisconnected;
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Every event this component applies must be listed here. Any other event throws.
            switch (args)
            {
                case CharacterSpawnedEvent c:
                    // Changing the id makes the cached property's checker fail, so
                    // CurrentCharacter resolves the new entity before the handlers run.
                    TheState.CharacterEntityId = c.CharacterEntityId;
                    OnCharacterSpawned?.Invoke(this, CurrentCharacter);
                    break;

                case CharacterChosenEvent c:
                    TheState.CharacterTemplateId = c.CharacterTemplateId;
                    TheState.SkinTemplateId = c.SkinTemplateId;
                    break;
                    
                case CharacterAIEnabledEvent _:
                    TheState.CharacterAIEnabled = true;
                    // Clients only record the flag. The server starts or stops the AI, which needs
                    // a spawned character.
                    if (IsServer) CurrentCharacter.AI.StartAI();
                    break;

                case CharacterAIDisabledEvent _:
                    TheState.CharacterAIEnabled = false;
                    if (IsServer) CurrentCharacter.AI.StopAI();
                    break;
                    
                case RuneChosenEvent c:
                    TheState.RunePageIndex = c.RunePageIndex;
                    break;

                default:
                    throw new NotSupportedException(args.ToString());
            }
        }

        /// <summary>
        /// A character can be chosen only when all of these hold: the game is not over, no
        /// character has been spawned yet, and both the template and the skin are in the player's
        /// available list. Unless checkSameCharacter is false, no teammate may already have spawned
        /// the same template.
        /// </summary>
        public bool CanChooseCharacter(string characterTemplateId, string skinTemplateId, bool checkSameCharacter = true)
        {
            if (GameManager.ProcessController.IsGameOver)
                return false;
            
            if (TheState.CharacterEntityId != 0)
                return false;

            var character = Player.AvailableCharacters.FirstOrDefault(c => c.TemplateId == characterTemplateId);
            if (character == null)
                return false;

            var skin = character.Skins.FirstOrDefault(s => s.TemplateId == skinTemplateId);
            if (skin == null)
                return false;

            if (checkSameCharacter && Team.Players.Any(p => p.CharacterManager.CurrentCharacter != null && p.CharacterManager.CurrentCharacter.Template.Id == characterTemplateId))
                return false; // 角色调重

            return true;
        }

        /// <summary>
        /// Tries three passes in order. First, the recorded choice under normal rules. Second,
        /// every other available character with its current skin. Third, the recorded choice again
        /// with duplicates against teammates allowed. Example: the recorded choice is A and a
        /// teammate already has A. If B and C are also taken, the second pass fails and the third
        /// pass returns A anyway.
        /// </summary>
        internal bool ChooseDefaultCharacter(out string characterTemplateId, out string skinTemplateId)
        {
            characterTemplateId = null;
            skinTemplateId = null;
            
            if (TheState.CharacterEntityId != 0)
                return false;
            
            if (CanChooseCharacter(TheState.CharacterTemplateId, TheState.SkinTemplateId))
            {
                characterTemplateId = TheState.CharacterTemplateId;
                skinTemplateId = TheState.SkinTemplateId;
                return true;
            }

            for (int i = 0; i < Player.AvailableCharacters.Count; i++)
            {
                var character = Player.AvailableCharacters[i];
                // Skips the recorded template, which the third pass handles. The second pass uses
                // the character's CurrentSkinTemplateId, not the recorded skin.
                if (character.TemplateId == TheState.CharacterTemplateId) continue;

                if (CanChooseCharacter(character.TemplateId, character.CurrentSkinTemplateId))
                {
                    characterTemplateId = character.TemplateId;
                    skinTemplateId = character.CurrentSkinTemplateId;
                    return true;
                }
            }

            if (CanChooseCharacter(TheState.CharacterTemplateId, TheState.SkinTemplateId, checkSameCharacter: false))
            {
                characterTemplateId = TheState.CharacterTemplateId;
                skinTemplateId = TheState.SkinTemplateId;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Valid once OnInitialize has set State.
        /// </summary>
        private CharacterManagerSnapshot TheState => (CharacterManagerSnapshot) State;

        /// <summary>
        /// Null until a CharacterSpawnedEvent has been applied.
        /// </summary>
        public Character CurrentCharacter => m_character.GetValue();

        public bool IsCharacterAIEnabled => TheState.CharacterAIEnabled;

        public uint RunePageIndex => TheState.RunePageIndex;

        public delegate void CharacterSpawnedEventHandler(CharacterManager manager, Character character);
    }
}
