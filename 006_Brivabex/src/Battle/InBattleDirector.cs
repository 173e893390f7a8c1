/*
 * Drives the in-battle HUD for the local player and turns on-screen input into simulator commands.
 * A coroutine waits for the local character, then runs InitializeWindow. That step replays
 * existing scene entities through Scene_OnEntityCreated, subscribes to creation and removal, and
 * starts the throttled UpdateWindow loop. It then blocks until the local player is marked ready.
 * After that, each frame updates button states and the progress ring, and forwards commands until
 * the battle is aborted or over. FinalizeWindow then pauses the simulator and shows results or
 * tutorial outcome. Event handlers share m_annulusType and m_buffs, which decide which ring
 * animation and buff icons the window shows.
 */
using Brivabex.App;
using Brivabex.Audio;
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Tutorials;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using Brivabex.Utils;
using Dvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Cheese = Brivabex.Protocol.Battle.Cheese;
using Component = Brivabex.Protocol.Battle.Component;
using Transform = Brivabex.Protocol.Battle.Transform;

namespace Brivabex.Battle
{
	/// <summary>
	/// Director for a running battle. It must be built through Create so that Initialize runs
	/// before Start launches MainCoroutine; otherwise the user, m_eyes and the review flag are
	/// unset when entities are replayed.
	/// </summary>
	internal class InBattleDirector : BaseBattleDirector
	{
		/// <summary>
		/// Raised by FinalizeWindow only when the battle ended through IsBattleAborted; in that
		/// case no result screen or tutorial dialog is shown.
		/// </summary>
		public event Action OnAbort;
		/// <summary>
		/// Ends the main loop when set. It is set by the window's exit button in training or review
		/// mode, and by the second button of the tutorial result box.
		/// </summary>
		public bool IsBattleAborted { get; private set; }

		/// <summary>
		/// Frame-time samples are added only while battle debugging is enabled, and are reset after
		/// each long update that reports them.
		/// </summary>
		private FpsCounter m_fpsCounter = new FpsCounter();
		/// <summary>
		/// Buff icons shown per character role id, at most three per character, keyed in practice
		/// by icon sprite; see AddBuff.
		/// </summary>
		private Dictionary<InstanceId, List<Buff>> m_buffs = new Dictionary<InstanceId, List<Buff>>();

		/// <summary>
		/// Every registered field of view, used to decide which enemies appear on the minimap.
		/// </summary>
		private UIMapEyes m_eyes;
		private bool m_isTutorialReviewMode;
		private InBattleWindow m_window;
		/// <summary>
		/// Handle of the UpdateWindow loop, kept so FinalizeWindow can stop it before the final
		/// score is drawn.
		/// </summary>
		private Coroutine m_windowUpdateCoroutine;
		/// <summary>
		/// Non-null only when the local character's skill is a Tunnel; UpdateWindowPerFrame polls
		/// it to toggle the cannot-pass marker.
		/// </summary>
		private Tunnel m_tunnel;
		/// <summary>
		/// Seconds between the heavier HUD passes (ping, ranking, targets, energy). The next field
		/// sets the interval for the lighter passes (timers, warnings, arrows, minimap).
		/// </summary>
		[SerializeField] private float m_longUpdateCD = 0.5f;
		[SerializeField] private float m_shortUpdateCD = 0.1f;
		/// <summary>
		/// Remaining whole seconds at or below which the end-of-game countdown hint fires once.
		/// </summary>
		[SerializeField] private int m_countDownHintSeconds = 10;
		private GvoiceController m_gVoiceController;
		/// <summary>
		/// Bundle locks taken in Awake and the device performance setup taken in MainCoroutine; all
		/// three are released in OnDispose.
		/// </summary>
		private IDisposable m_characterAbLocker;
		private IDisposable m_battleAbLocker;
		private IDisposable m_performanceLocker;
		/// <summary>
		/// Which process currently owns the shared progress ring, or null when none. A handler
		/// stops the ring only if the type matches its own, so an unrelated event cannot cancel
		/// another process's ring.
		/// </summary>
		private AnnulusType? m_annulusType;

		/// <summary>
		/// Creates the director component, then binds it to the battle user before Unity calls
		/// Start.
		/// </summary>
		public static InBattleDirector Create(BattleUser user, bool isTutorialReviewMode)
		{
			var result = GameDirector.Create<InBattleDirector>();
			result.Initialize(user, isTutorialReviewMode);
			return result;
		}
		/// <summary>
		/// Base initialization runs first so the User-based properties are usable. UIMapEyes must
		/// exist before any entity is replayed in InitializeWindow.
		/// </summary>
		private void Initialize(BattleUser user, bool isTutorialReviewMode)
		{
			Initialize(user);

			m_eyes = new UIMapEyes(this);
			m_isTutorialReviewMode = isTutorialReviewMode;
		}

		/// <summary>
		/// Turns off the default camera clear and enables multi-touch for the battle. It pins the
		/// character and battle asset bundles for the director's lifetime; OnDispose undoes each of
		/// these.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			var app = GameApp.Instance;
			app.DefaultCameraColorClearEnabled = false;

			Input.multiTouchEnabled = true;

			m_characterAbLocker = AppRuntime.AssetDepot.LockBundle("characters");
			m_battleAbLocker = AppRuntime.AssetDepot.LockBundle("battle");
			// Cast assumes this director's window is always an InBattleWindow; an unexpected type
			// throws here.
			m_window = (InBattleWindow)Window;
		}

		void Start()
		{
			CreateMainCoroutine(MainCoroutine());
		}

		/// <summary>
		/// Pauses the simulator first so no more events reach handlers while engine settings are
		/// restored and locks are released.
		/// </summary>
		protected override void OnDispose()
		{
			User.PauseSimulator(true);

			GameApp.Instance.DefaultCameraColorClearEnabled = true;

			Input.multiTouchEnabled = false;

			GameApp.Instance.ReturnAudioListener();

			DisposableObject.SafeDispose(ref m_characterAbLocker);
			DisposableObject.SafeDispose(ref m_battleAbLocker);
			DisposableObject.SafeDispose(ref m_performanceLocker);
			
			base.OnDispose();
		}

		/// <summary>
		/// Sequences the whole battle: wait for the local character, set up the window, loop per
		/// frame, then finalize. Each stage waits for the previous one through nested coroutines.
		/// </summary>
		private IEnumerator MainCoroutine()
		{
			// Most setup reads LocalCharacter, so nothing proceeds until the user has one.
			while (LocalCharacter == null)
			{
				yield return null;
			}

			yield return CreateCoroutine(InitializeWindow());

			// The performance setup stays active only for the playing loop; the using block
			// disposes it when the loop exits.
			using (m_performanceLocker = DevicePerformance.Setup(AppRuntime.ClientConfig))
			{
				IsBattleAborted = false;
				// Exits on abort or when the game manager reports game over. A missing game
				// manager keeps the loop running.
				while (!IsBattleAborted &&
						(Scene.GameManager == null || !Scene.GameManager.ProcessController.IsGameOver))
				{
					// Window state is refreshed before input is read, so buttons reflect this
					// frame's state when commands are sampled.
					UpdateWindowPerFrame();

					InputCommands();

					yield return null;
				}
			}

			yield return CreateCoroutine(FinalizeWindow());
		}

		/// <summary>
		/// Subscribes the director to one entity's events and registers it with the window and
		/// minimap. It is called for entities already in the scene and for each one created later,
		/// so every branch must be mirrored in Scene_OnEntityRemoved.
		/// </summary>
		private void Scene_OnEntityCreated(Entity entity)
		{
			if (entity is Player)
			{
				var player = ((Player)entity);
				if (player.IsLocalPlayer)
				{
					// Personal score and the cheese spawner events are wired only once, through
					// the local player. Team score and connection events are wired for every
					// player.
					player.ScoreManager.OnPlayerScoreChanged += ScoreManager_OnPlayerScoreChanged;
					Scene.CheeseSpawner2.OnSpawnCompleted += CheeseSpawner2_OnSpawnCompleted;
					Scene.CheeseSpawner2.OnEnabled += CheeseSpawner2_OnEnabled;
				}

				player.ScoreManager.OnTeamScoreChanged += ScoreManager_OnTeamScoreChanged;
				player.ConnectionManager.OnConnected += OnConnected;
				player.ConnectionManager.OnDisconnected += OnDisconnected;
			}
			else if (entity is Character)
			{
				var character = ((Character)entity);
				// A character gets eating-completed or transport-completed, never both; the eater
				// check wins.
				if (character.CheeseEater != null)
				{
					character.CheeseEater.OnEatingCompleted += CheeseEater_OnEatingCompleted;
				}
				else if (character.CheeseTransporter != null)
				{
					character.CheeseTransporter.OnTransportCompleted += CheeseTransporter_OnTransportCompleted;
				}

				// Characters with a Mimic get no life events, so they never trigger HP, death or
				// respawn barrage messages.
				if (character.Mimic == null)
				{
					character.Life.OnHPChanged += Life_OnHpChanged;
					character.Life.OnRespawned += Life_OnRespawned;
					character.Life.OnDied += Life_OnDied;
				}

				// Each character's role id must be new here; Dictionary.Add throws on a duplicate.
				m_buffs.Add(character.Role.Id, new List<Buff>());
				character.BuffManager.OnBuffAdded += BuffManager_OnBuffAdded;
				character.BuffManager.OnBuffRemoved += BuffManager_OnBuffRemoved;
				character.Chatter.OnQuickChatMessage += Chatter_OnQuickChatMessage;
				m_window.PreloadSprite(character.Template.Id, InBattleWindow.SpriteType.Portraits);

				// Shows buffs the character already had before it was seen, so late joiners and
				// replays start with correct icons. Only slots with at least one active buff and a
				// configured icon count.
				foreach (var slot in character.BuffManager.BuffSlots)
				{
					if (slot.Buffs.Count > 0)
					{
						var config = ((ScenePawn)Scene.Context).GetBuffConfig(slot.BuffTemplateId);
						if (config != null)
						{
							AddBuff(character, slot, config.Icon);
						}
					}
				}

				// Everything below applies only to the character the local user controls: ring
				// animations, skill button, perception arrows and AP hints.
				if (character.IsLocalCharacter)
				{
					if (character.CheeseEater != null)
					{
						character.CheeseEater.OnEatingStarted += CheeseEater_OnEatingStarted;
						character.CheeseEater.OnEatingAborted += CheeseEater_OnEatingAborted;
					}
					else
					{
						character.EnergyPotionPicker.OnPickFailed += EnergyPotion_OnPickFailed;
					}

					m_window.InitializePerceptionArrow(character);

					var skillSprite = m_window.PreloadSprite(LocalCharacter.CharacterSkill.SkillTemplate.Id, InBattleWindow.SpriteType.Skills);
					m_window.InitSkill(skillSprite);

					m_window.GameStatusWidget.SetTeams(LocalPlayer.GameManager.Team1, LocalPlayer.GameManager.Team2, LocalCharacter.Cat != null);

					// The as cast leaves m_tunnel null for any non-tunnel skill; the branch below
					// relies on it being set when the skill is a Tunnel.
					m_tunnel = character.CharacterSkill as Tunnel;
					character.CharacterSkill.OnReleasingStarted += CharacterSkill_OnReleasingStarted;
					character.CharacterSkill.OnCooldownStarted += CharacterSkill_OnCooldownStarted;
					if (character.CharacterSkill is ClimbOverWall)
					{
						((ClimbOverWall)character.CharacterSkill).OnClimbingOverWallStarted += OnClimbingOverWallStarted;
					}
					else if (character.CharacterSkill is Anywhere)
					{
						((Anywhere)character.CharacterSkill).OnInGroundStarted += OnInGroundStarted;
					}
					else if (character.CharacterSkill is Tunnel)
					{
						m_tunnel.OnTunnelOutStarted += new Tunnel.TunnelEventHandler(OnTunnelOutStarted);
					}

					if (character.TimeBombTransporter != null)
					{
						character.TimeBombTransporter.OnTransportStarted += TimeBomb_OnTransportStarted;
						character.TimeBombTransporter.OnTransportAborted += TimeBomb_OnTransportAborted;
					}

					character.AP.OnFullRecovered += AP_OnFullRecovered;
					character.AP.OnAPNoConsumeStarted += AP_OnAPNoConsumeStarted;
					character.AP.OnAPNoConsumeStopped += AP_OnAPNoConsumeStopped;
				}

				// Every character is registered as an eye, even if its view radius is zero; scene
				// elements and items register only with a positive radius.
				m_eyes.Add(character.Id, character.FieldOfView);
				m_window.AddCharacter(character);
			}
			else if (entity is SceneElement)
			{
				var sceneElement = ((SceneElement)entity);
				// Scene elements with no view radius are not tracked by the minimap visibility
				// check.
				if (sceneElement.FieldOfView != null && sceneElement.FieldOfView.Radius > 0f)
				{
					m_eyes.Add(sceneElement.Id, sceneElement.FieldOfView);
				}

				if (sceneElement.Role is CheeseStorageSpot)
				{
					var storage = ((CheeseStorageSpot)sceneElement.Role);
					storage.OnCheeseTransported += CheeseStorageSpot_OnCheeseTransported;
				}
			}
			else if (entity is Item)
			{
				var item = ((Item)entity);
				if (item.FieldOfView != null && item.FieldOfView.Radius > 0f)
				{
					m_eyes.Add(item.Id, item.FieldOfView);
				}

				if (item.Role is PickableItem)
				{
					var pickable = ((PickableItem)item.Role);
					pickable.OnPickFailed += PickableItem_OnPickFailed;
					pickable.OnReleased += PickableItem_OnReleased;
					pickable.OnUsed += PickableItem_OnUsed;
				}
			}
			else if (entity is GameManager)
			{
				var gm = ((GameManager)entity);
				gm.Team1.OnScoreChanged += OnTeamScoreChanged;
				gm.Team2.OnScoreChanged += OnTeamScoreChanged;
			}
		}

		/// <summary>
		/// Reverses Scene_OnEntityCreated for one entity. It unsubscribes the same handlers and
		/// drops its buff list, eye and window entry so no callbacks or icons refer to it
		/// afterwards.
		/// </summary>
		private void Scene_OnEntityRemoved(Entity entity)
		{
			if (entity is Player)
			{
				var player = ((Player)entity);
				// Compares by reference to the local player; the created path uses IsLocalPlayer
				// for the same decision.
				if (player == LocalPlayer)
				{
					LocalPlayer.ScoreManager.OnPlayerScoreChanged -= ScoreManager_OnPlayerScoreChanged;
					Scene.CheeseSpawner2.OnSpawnCompleted -= CheeseSpawner2_OnSpawnCompleted;
					Scene.CheeseSpawner2.OnEnabled -= CheeseSpawner2_OnEnabled;
				}

				player.ScoreManager.OnTeamScoreChanged -= ScoreManager_OnTeamScoreChanged;
				player.ConnectionManager.OnConnected -= OnConnected;
				player.ConnectionManager.OnDisconnected -= OnDisconnected;
			}
			else if (entity is Character)
			{
				var character = ((Character)entity);
				if (character.CheeseEater != null)
				{
					character.CheeseEater.OnEatingCompleted -= CheeseEater_OnEatingCompleted;
				}
				else if (character.CheeseTransporter != null)
				{
					character.CheeseTransporter.OnTransportCompleted -= CheeseTransporter_OnTransportCompleted;
				}

				if (character.Mimic == null)
				{
					character.Life.OnHPChanged -= Life_OnHpChanged;
					character.Life.OnRespawned -= Life_OnRespawned;
					character.Life.OnDied -= Life_OnDied;
				}

				m_buffs.Remove(character.Role.Id);
				character.BuffManager.OnBuffAdded -= BuffManager_OnBuffAdded;
				character.BuffManager.OnBuffRemoved -= BuffManager_OnBuffRemoved;
				character.Chatter.OnQuickChatMessage -= Chatter_OnQuickChatMessage;
				if (character.IsLocalCharacter)
				{
					if (character.CheeseEater != null)
					{
						character.CheeseEater.OnEatingStarted -= CheeseEater_OnEatingStarted;
						character.CheeseEater.OnEatingAborted -= CheeseEater_OnEatingAborted;
					}
					else
					{
						character.EnergyPotionPicker.OnPickFailed -= EnergyPotion_OnPickFailed;
					}

					character.CharacterSkill.OnReleasingStarted -= CharacterSkill_OnReleasingStarted;
					character.CharacterSkill.OnCooldownStarted -= CharacterSkill_OnCooldownStarted;
					if (character.CharacterSkill is ClimbOverWall)
					{
						((ClimbOverWall)character.CharacterSkill).OnClimbingOverWallStarted -= OnClimbingOverWallStarted;
					}
					else if (character.CharacterSkill is Anywhere)
					{
						((Anywhere)character.CharacterSkill).OnInGroundStarted -= OnInGroundStarted;
					}
					else if (character.CharacterSkill is Tunnel)
					{
						m_tunnel.OnTunnelOutStarted -= new Tunnel.TunnelEventHandler(OnTunnelOutStarted);
					}

					if (character.TimeBombTransporter != null)
					{
						character.TimeBombTransporter.OnTransportStarted -= TimeBomb_OnTransportStarted;
						character.TimeBombTransporter.OnTransportAborted -= TimeBomb_OnTransportAborted;
					}

					character.AP.OnFullRecovered -= AP_OnFullRecovered;
				}
				
				// Removing an id that was never added is harmless; Dictionary.Remove returns
				// false.
				m_eyes.Remove(character.Id);
				m_window.RemoveCharacter(character);
			}
			else if (entity is SceneElement)
			{
				var sceneElement = ((SceneElement)entity);
				if (sceneElement.FieldOfView != null && sceneElement.FieldOfView.Radius > 0f)
				{
					m_eyes.Remove(sceneElement.Id);
				}

				if (sceneElement.Role is CheeseStorageSpot)
				{
					var storage = ((CheeseStorageSpot)sceneElement.Role);
					storage.OnCheeseTransported -= CheeseStorageSpot_OnCheeseTransported;
				}
			}
			else if (entity is Item)
			{
				var item = ((Item)entity);
				if (item.FieldOfView != null && item.FieldOfView.Radius > 0f)
				{
					// Uses entity.Id, which refers to the same entity as item.Id in the created
					// path.
					m_eyes.Remove(entity.Id);
				}

				if (item.Role is PickableItem)
				{
					var pickable = ((PickableItem)item.Role);
					pickable.OnPickFailed -= PickableItem_OnPickFailed;
					pickable.OnReleased -= PickableItem_OnReleased;
					pickable.OnUsed -= PickableItem_OnUsed;
				}
			}
			else if (entity is GameManager) 
			{
				var gm = ((GameManager)entity);
				gm.Team1.OnScoreChanged -= OnTeamScoreChanged;
				gm.Team2.OnScoreChanged -= OnTeamScoreChanged;
			}
		}

		/// <summary>
		/// Samples the command manager once per frame in a fixed order: move, skill, item, runner,
		/// low-AP warning, QTE. Each accepted command goes to the simulator. Where no command was
		/// produced, the failure result, if any, becomes a hint on the matching button.
		/// AI-controlled local players issue no input.
		/// </summary>
		private void InputCommands()
		{
			if (LocalPlayer.IsAI)
			{
				return;
			}

			Component component;
			Command.IArgs args;
			// Movement is sent independently of the other commands, so moving and using a skill in
			// the same frame both go through.
			if (CommandManager.GetMoveCommand(out component, out args))
			{
				User.InputCommand(component, args);
			}

			// A failure result is only examined when no skill command was produced this frame.
			if (CommandManager.GetSkillCommand(out component, out args))
			{
				User.InputCommand(component, args);
			}
			else
			{
				UseSkillResult? skillResult = CommandManager.GetUseSkillResult();
				if (skillResult != null)
				{
					switch (skillResult.Value)
					{
						case UseSkillResult.Ok:
							// do nothing
							break;

						case UseSkillResult.SkillCooldown:
						case UseSkillResult.CanNotUseSkill:
						case UseSkillResult.ItemBeingReleasing:
						case UseSkillResult.AttackCooldown:
							// The enum name of the result is passed as the hint key, so each
							// listed value needs a matching hint entry in the window.
							m_window.ShowHint(InBattleWindow.ButtonType.Skill, skillResult.ToString());
							break;

						default:
							LogWarning("UseSkillResult: {0}", skillResult);
							break;
					}
				}
			}

			if (CommandManager.GetItemCommand(out component, out args))
			{
				User.InputCommand(component, args);
			}
			else if (LocalCharacter.CheeseTransporter != null && LocalCharacter.CheeseTransporter.Cheese != null)
			{
				AbortCheeseResult? result = CommandManager.GetAbortCheeseResult();
				if (result != null)
				{
					switch (result)
					{
						case AbortCheeseResult.NotOnGround:
						case AbortCheeseResult.LostControl:
							m_window.ShowHint(InBattleWindow.ButtonType.Item, result.ToString());
							break;
						default:
							// Do Nothing
							break;
					}
				}
			}
			else
			{
				// Any result not listed, including success, is only logged as a warning.
				UseItemResult? result = CommandManager.GetUseItemResult();
				if (result != null)
				{
					switch (result)
					{
						case UseItemResult.NoFakeableElementAround:
						case UseItemResult.Unusable:
						case UseItemResult.HasEnemyAround:
						case UseItemResult.AlreadyUsed:
						case UseItemResult.SkillBeingUsed:
							m_window.ShowHint(InBattleWindow.ButtonType.Item, result.ToString());
							break;
						default:
							LogWarning("UseItemResult: {0}", result);
							break;
					}
				}
			}

			if (CommandManager.GetRunnerCommand(out component, out args))
			{
				User.InputCommand(component, args);
			}

			if (CommandManager.ShowLowAPWarning())
			{
				m_window.ShowLowAPHint();
			}

			if (CommandManager.GetQteCommand(out component, out args))
			{
				User.InputCommand(component, args);

				if (args is UseQteCommand)
				{
					m_window.QteComplete(((UseQteCommand)args).Progress);
				}
			}
			else
			{
				bool? result;
				// The nullable result is compared with false, so a null result (no attempt) shows
				// nothing; only an explicit failed attempt shows the invalid hint.
				if((result = CommandManager.GetUseQteResult()) == false)
				{
					m_window.ShowHint(InBattleWindow.ButtonType.Qte, "QteInvalid");
				}
			}
		}

		/// <summary>
		/// Announces a player's disconnection in the barrage; the name is decorated with the
		/// player's team.
		/// </summary>
		private void OnDisconnected(ConnectionManager sender)
		{
			string playerName = StringHelpers.ToTeamName(sender.Player.UserDisplayName, sender.Player.Team.TeamId);
			m_window.AddBarrageItem(string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.Disconnected"], playerName), true);
		}

		private void OnConnected(ConnectionManager sender)
		{
			string playerName = StringHelpers.ToTeamName(sender.Player.UserDisplayName, sender.Player.Team.TeamId);
			m_window.AddBarrageItem(string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.Connected"], playerName), true);
		}

		/// <summary>
		/// Resolves the slot's buff template to a config. It adds an icon only when a config
		/// exists; AddBuff then skips configs without an icon.
		/// </summary>
		private void BuffManager_OnBuffAdded(BuffManager sender, BuffSlot buffSlot, Brivabex.Protocol.Battle.Buff buff)
		{
			var config = ((ScenePawn)Scene.Context).GetBuffConfig(buffSlot.BuffTemplateId);
			if (config != null)
			{
				AddBuff(sender.Character, buffSlot, config.Icon);
			}
		}

		/// <summary>
		/// The icon is removed only when the slot's last buff is gone. Stacked buffs of the same
		/// slot keep their icon until then.
		/// </summary>
		private void BuffManager_OnBuffRemoved(BuffManager sender, BuffSlot buffSlot, Brivabex.Protocol.Battle.Buff buff)
		{
			if (buffSlot.Buffs.Count == 0)
			{
				var config = ((ScenePawn)Scene.Context).GetBuffConfig(buffSlot.BuffTemplateId);
				if (config != null)
				{
					RemoveBuff(sender.Character, buffSlot, config.Icon);
				}
			}
		}

		/// <summary>
		/// The full-AP hint is suppressed while AP is in no-consume mode.
		/// </summary>
		private void AP_OnFullRecovered(AP sender)
		{
			if (sender.IsNoConsuming)
			{
				return;
			}
			m_window.ShowFullAPHint();
		}

		private void AP_OnAPNoConsumeStarted(AP sender)
		{
			m_window.PlayNoConsumeAPAnimation();
		}

		private void AP_OnAPNoConsumeStopped(AP sender)
		{
			m_window.StopNoConsumeAPAnimation();
		}

		/// <summary>
		/// Quick chat is shown only for senders on the local player's team.
		/// </summary>
		private void Chatter_OnQuickChatMessage(Chatter sender, string message)
		{
			if (sender.Team.TeamId == LocalPlayer.Team.TeamId)
			{
				m_window.FastMessageViewWidget.AddMessage(sender.Player.Team.TeamId, sender.CharacterTemplate.Id, message);
			}
		}

		/// <summary>
		/// Records and shows a buff icon for a character. An icon already shown for another slot is
		/// kept, and retargeted to the new slot only when the new slot ends later. At three icons,
		/// the oldest one (index 0) is removed first. Example: icons A, B, C shown and D arrives,
		/// so A is removed and the list becomes B, C, D.
		/// </summary>
		private void AddBuff(Character character, BuffSlot buffSlot, Sprite icon)
		{
			if (icon == null)
			{
				return;
			}

			var buff = FindBuff(character.Role.Id, icon);
			if (buff != null)
			{
				// The icon follows whichever slot ends later, so the shorter buff cannot remove an
				// icon still backed by a longer one.
				if (buff.BuffSlot.EndTime < buffSlot.EndTime)
				{
					m_window.ResetBuffTemplateId(character.Role.Id, buff.BuffSlot.BuffTemplateId, buffSlot.BuffTemplateId);
					buff.BuffSlot = buffSlot;
				}
				return;
			}

			if (m_buffs[character.Role.Id].Count >= 3)
			{
				RemoveBuff(character, m_buffs[character.Role.Id][0].BuffSlot, m_buffs[character.Role.Id][0].Icon);
			}
			buff = new Buff(buffSlot, icon);
			m_buffs[character.Role.Id].Add(buff);
			m_window.AddBuffIcon(character.Role.Id, buffSlot.BuffTemplateId, icon);
		}

		/// <summary>
		/// Removes the icon only if it currently belongs to the same buff template. A slot whose
		/// icon was taken over by a longer-lasting slot in AddBuff therefore leaves it in place.
		/// </summary>
		private void RemoveBuff(Character character, BuffSlot buffSlot, Sprite icon)
		{
			var buff = FindBuff(character.Role.Id, icon);
			if (buff != null && buff.BuffSlot.BuffTemplateId == buffSlot.BuffTemplateId)
			{
				m_window.RemoveBuffIcon(character.Role.Id, icon.name);
				m_buffs[character.Role.Id].Remove(buff);
			}
		}

		/// <summary>
		/// Lookup is by sprite reference, so two buffs sharing a sprite share one entry. The role
		/// id must already be registered, or the indexer throws.
		/// </summary>
		private Buff FindBuff(InstanceId id, Sprite icon)
		{
			return m_buffs[id].Find(x => x.Icon == icon);
		}

		/// <summary>
		/// Starts the skill ring only for skills that report a countdown and currently have a
		/// progress value.
		/// </summary>
		private void CharacterSkill_OnReleasingStarted(Skill sender)
		{
			if (sender is ICountDownProgress)
			{
				if (((ICountDownProgress)sender).GetProgress() != null)
				{
					m_annulusType = AnnulusType.Skill;
					m_window.InitializeNormalAnnulusAnimation();
				}
			}
		}

		/// <summary>
		/// Cooldown start closes the ring only if the skill owns it.
		/// </summary>
		private void CharacterSkill_OnCooldownStarted(Skill sender)
		{
			if (sender is ICountDownProgress)
			{
				if (m_annulusType == AnnulusType.Skill)
				{
					m_window.StopAnnulusAnimation();
					m_annulusType = null;
				}
			}
		}

		private void OnClimbingOverWallStarted(ClimbOverWall sender, Vector2D? targetPosition, Vector2D? direction)
		{
			if (m_annulusType == AnnulusType.Skill)
			{
				m_window.StopAnnulusAnimation();
				m_annulusType = null;
			}
		}

		/// <summary>
		/// Equivalent to the plain equality checks in the sibling handlers: true only when the ring
		/// is owned by a skill.
		/// </summary>
		private void OnInGroundStarted(Anywhere sender, AnywhereDoor door)
		{
			if (m_annulusType.GetValueOrDefault() == AnnulusType.Skill && m_annulusType != null)
			{
				m_window.StopAnnulusAnimation();
				m_annulusType = null;
			}
		}

		/// <summary>
		/// Ends any skill ring when leaving the tunnel and hides the cannot-pass marker that
		/// UpdateWindowPerFrame shows during tunneling.
		/// </summary>
		private void OnTunnelOutStarted(Tunnel sender)
		{
			if (m_annulusType == AnnulusType.Skill)
			{
				m_window.StopAnnulusAnimation();
				m_annulusType = null;
			}
			m_window.ShowCantThrough(false);
		}

		/// <summary>
		/// A time bomb transport claims the ring for items; an abort closes it only while items
		/// still own it.
		/// </summary>
		private void TimeBomb_OnTransportStarted(TimeBombTransporter sender, TimeBomb timeBomb)
		{
			m_annulusType = AnnulusType.Item;
			m_window.InitializeNormalAnnulusAnimation();
		}

		private void TimeBomb_OnTransportAborted(TimeBombTransporter sender, TimeBomb timeBomb)
		{
			if (m_annulusType == AnnulusType.Item)
			{
				m_window.StopAnnulusAnimation();
				m_annulusType = null;
			}
		}

		/// <summary>
		/// Eating claims the ring and uses a separate eating style of animation. Completion or
		/// abort closes it only while eating still owns it.
		/// </summary>
		private void CheeseEater_OnEatingStarted(CheeseEater sender, Cheese cheese)
		{
			m_window.InitializeEatCheeseAnnulusAnimation();
			m_annulusType = AnnulusType.Eat;
		}

		private void CheeseEater_OnEatingAborted(CheeseEater sender, Cheese cheese)
		{
			if (m_annulusType == AnnulusType.Eat)
			{
				m_window.StopAnnulusAnimation();
				m_annulusType = null;
			}
		}

		private void EnergyPotion_OnPickFailed(EnergyPotionPicker sender)
		{
			m_window.ShowEpAnimation();
		}

		/// <summary>
		/// Completion is announced for every eater with a player, but only the local eater's ring
		/// is closed.
		/// </summary>
		private void CheeseEater_OnEatingCompleted(CheeseEater sender, Cheese cheese)
		{
			if (sender.Player != null)
			{
				m_window.AddBarrageItem(string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.Eat"], sender.Player.UserDisplayName.ToCatName()), true);
			}
			if (sender.IsLocalCharacter)
			{
				if (m_annulusType == AnnulusType.Eat)
				{
					m_window.StopAnnulusAnimation();
					m_annulusType = null;
				}
			}
		}

		private void Life_OnHpChanged(LifeManager sender, Character attacker)
		{
			m_window.UpdateHp(sender.Role.Id);
		}

		/// <summary>
		/// For cats only the HP bar is refreshed. A local non-cat starts the respawn ring and
		/// closes open hints. A barrage message is built from the death reason.
		/// </summary>
		private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
		{
			if(sender.Role.Cat != null)
			{
				m_window.UpdateHp(sender.Role.Id);
			}
			else if (sender.IsLocalCharacter)
			{
				m_window.InitializeReBornAnnulusAnimation();
				m_annulusType = AnnulusType.Reborn;
				m_window.CloseAllHint();
			}

			string message = null;
			switch (reason)
			{
				case DiedEvent.DeathReason.Attack:
					message = string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.Kill"], killer.Player.UserDisplayName.ToCatName(), sender.Player.UserDisplayName.ToMouseName());
					break;
				case DiedEvent.DeathReason.TimeBomb:
					message = string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.Bomb"], killer.Player.UserDisplayName.ToCatName(), sender.Player.UserDisplayName.ToMouseName());
					break;
				case DiedEvent.DeathReason.Tunnel:
					message = string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.Tunnel"], sender.Player.UserDisplayName.ToMouseName());
					break;
				case DiedEvent.DeathReason.GhostHammer:
					// For this reason the dead character's name is formatted as a cat name and the
					// killer's as a mouse name, the reverse of the attack and bomb cases.
					message = string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.GhostHammer"], sender.Player.UserDisplayName.ToCatName(), killer.Player.UserDisplayName.ToMouseName());
					break;
				default:
					break;
			}
			m_window.AddBarrageItem(message, true);
			m_window.ShowAP(sender.Character, false);
		}

		/// <summary>
		/// Announces the revival and puts back the AP display hidden on death. For the local
		/// non-cat it ends reborn mode and closes the respawn ring if it still owns it.
		/// </summary>
		private void Life_OnRespawned(LifeManager sender)
		{
			string message;
			if(sender.Role.Cat != null)
			{
				message = string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.CatRevive"], sender.Player.UserDisplayName.ToCatName());
			}
			else
			{
				message = string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.MouseRevive"], sender.Player.UserDisplayName.ToMouseName());
			}
			m_window.AddBarrageItem(message, true);
			
			if (sender.Role.Cat != null)
			{
				m_window.UpdateHp(sender.Role.Id);
			}
			else if(sender.IsLocalCharacter)
			{
				m_window.Reborn(false);
				if (m_annulusType == AnnulusType.Reborn)
				{
					m_window.StopAnnulusAnimation();
					m_annulusType = null;
				}
			}
			m_window.ShowAP(sender.Character, true);
		}

		/// <summary>
		/// Every personal score change shows an event. The camera's personal-score effect is
		/// skipped for treasure chest and rob reasons.
		/// </summary>
		private void ScoreManager_OnPlayerScoreChanged(ScoreManager sender, PlayerScoreReason reason, uint scoreChanged, bool isDouble)
		{
			m_window.ShowScoreEvent(reason, scoreChanged, isDouble);
			if (reason != PlayerScoreReason.OpenTreasureChest && reason != PlayerScoreReason.Rob)
			{
				((ScenePawn)Scene.Context).CameraPawn.PersonalScore();
			}
		}
		
		/// <summary>
		/// Only the local player's team score change triggers the camera effect and the
		/// flying-score animation.
		/// </summary>
		private void ScoreManager_OnTeamScoreChanged(ScoreManager sender)
		{
			if (sender.IsLocalPlayer)
			{
				// 幅度文字
				((ScenePawn)Scene.Context).CameraPawn.TeamScore();

				// 幅度动画
				m_window.PlayFlyScoreAnimation();
			}
		}

		/// <summary>
		/// The reason and delta are ignored; the widget always redraws both teams' current totals.
		/// </summary>
		private void OnTeamScoreChanged(Team sender, TeamScoreReason reason, uint scoreChanged)
		{
			m_window.GameStatusWidget.UpdateTeamScore(Scene.GameManager.Team1.Score, Scene.GameManager.Team2.Score);
		}

		private void CheeseSpawner2_OnEnabled(CheeseSpawner2 sender)
		{
			m_window.PlayGameProgressAnimation(false);
		}

		/// <summary>
		/// The cheese counter is visible only while the spawner is neither idle nor spawning. Only
		/// then is the count of cheeses against the spawn target pushed.
		/// </summary>
		private void CheeseSpawner2_OnSpawnCompleted(CheeseSpawner2 sender, CheeseLamp spawningLamp)
		{
			m_window.PlayGameProgressAnimation(true);
			m_window.ShowCheeseCount(!Scene.CheeseSpawner2.IsIdle && !Scene.CheeseSpawner2.IsSpawning);
			if (!Scene.CheeseSpawner2.IsIdle && !Scene.CheeseSpawner2.IsSpawning)
			{
				m_window.SetCheeseProgress(Scene.Cheeses.Count, Scene.CheeseSpawner2.SpawnCheeseCount);
			}
		}

		private void CheeseTransporter_OnTransportCompleted(CheeseTransporter sender, Cheese cheese)
		{			
			m_window.AddBarrageItem(string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.Transport"], sender.Player.UserDisplayName.ToMouseName()), true);
		}

		/// <summary>
		/// Casts the storage spot's entity id to uint to address the ripple effect in the window.
		/// </summary>
		private void CheeseStorageSpot_OnCheeseTransported(CheeseStorageSpot sender, CheeseTransporter transporter, Cheese cheese)
		{
			m_window.ShowRippleEffect((uint)sender.Entity.Id);
		}

		/// <summary>
		/// Only a local pick that fails because AP is already full gives feedback.
		/// </summary>
		private void PickableItem_OnPickFailed(PickableItem sender, ItemPicker picker, PickItemResult result)
		{
			if (picker.IsLocalCharacter && result == PickItemResult.PickerFullAP)
			{
				m_window.ShowFullAPHint();
			}
		}

		/// <summary>
		/// Releasing a countdown item owned by the local character claims the item ring.
		/// PickableItem_OnUsed closes it later if items still own it.
		/// </summary>
		private void PickableItem_OnReleased(PickableItem sender, ItemPicker picker)
		{
			if(!picker.Role.IsLocalCharacter)
			{
				return;
			}
			if (sender is ICountDownProgress)
			{
				if (((ICountDownProgress)sender).GetProgress() != null)
				{
					m_annulusType = AnnulusType.Item;
					m_window.InitializeNormalAnnulusAnimation();
				}
			}
		}

		private void PickableItem_OnUsed(PickableItem sender, ItemPicker picker)
		{
			if (!picker.Role.IsLocalCharacter)
			{
				return;
			}
			if (sender is ICountDownProgress)
			{
				if (m_annulusType == AnnulusType.Item)
				{
					m_window.StopAnnulusAnimation();
					m_annulusType = null;
				}
			}
		}

		private void TombstoneCharger_OnQteStarted(TombstoneCharger sender, float cursorSpeed)
		{
			m_window.ShowQte(sender);
		}

		private void TombstoneCharger_OnQteStopped(TombstoneCharger sender, float? progress)
		{
			m_window.CloseQte();
		}

		/// <summary>
		/// The countdown start plays the window's start animation; the game start decides whether
		/// the custom button layout is shown.
		/// </summary>
		private void ProcessController_OnCountdownStarted(ProcessController sender)
		{
			m_window.PlayGameStart();
		}

		/// <summary>
		/// The custom layout is offered only to a human player outside replay mode.
		/// </summary>
		private void ProcessController_OnGameStarted(ProcessController sender)
		{
			m_window.ShowCustomLayout(!LocalPlayer.IsAI && User.Mode != BattleMode.Replay);
		}
		
		/// <summary>
		/// One-time setup before the battle loop. It starts music by side, registers existing and
		/// future entities, starts UpdateWindow, and builds the minimap and widgets. It hooks the
		/// game process by its current phase, wires window callbacks, waits for the opening
		/// animation, then resends the ready command until the server accepts it.
		/// </summary>
		private IEnumerator InitializeWindow()
		{
			if (LocalCharacter.Cat != null)
			{
				AppRuntime.MusicPlayer.PlayBattleCat(Scene.Settings.BattleGameplay, true);
			}
			else
			{
				AppRuntime.MusicPlayer.PlayBattleMouse(Scene.Settings.BattleGameplay, true);
			}

			// Replays entities already in the scene through the creation handler. Everything
			// present before this director started is wired the same way as entities created
			// later.
			foreach (var entity in Scene.Entities)
			{
				Scene_OnEntityCreated(entity);
			}
			Scene.OnEntityCreated += Scene_OnEntityCreated;
			Scene.OnEntityRemoved += Scene_OnEntityRemoved;

			// UpdateWindow runs as a plain Unity coroutine, separate from MainCoroutine, so
			// FinalizeWindow can stop it by handle.
			m_windowUpdateCoroutine =  StartCoroutine(UpdateWindow());
			if (User.ServerAddress != null)
			{
				m_window.SetStatistics(User.ServerAddress, User.UserId);
			}

			var elementIcons = new List<InBattleWindow.UIMapIconData>();
			GetSceneElementsIcons(elementIcons, Scene);
			m_window.InitializeMapIcons(Scene.Template.Size.AsUnity(), elementIcons);

			m_window.FastMessageSendWidget.Initialize(LocalPlayer.Team.TeamId, LocalPlayer.CharacterManager.CurrentCharacter.Cat != null);
			m_window.FastMessageViewWidget.Initialize(m_window, Scene.Characters);

			m_window.InitializeItemEffectsConfig(((ScenePawn)Scene.Context).ItemEffectsConfig);
			m_window.InitializeStageProgressBg(Scene.CheeseSpawner2.Template.SpawnEnergy, Scene.CheeseSpawner2.SpawnCheeseCount);
			m_window.GameStatusWidget.UpdateTeamScore(Scene.GameManager.Team1.Score, Scene.GameManager.Team2.Score);
			m_window.PersonalScoreDetailWidget.Initialize(Scene.Players);

			// Hooks only the phases not yet reached. Before the countdown both handlers are
			// subscribed. During the countdown the start animation plays now. If the game has
			// already started, the start handler is called at once.
			var bpc = Scene.GameManager.ProcessController;
			if (bpc.IsWaitingPlayerReady || bpc.IsWaitingCountdown)
			{
				bpc.OnCountdownStarted += ProcessController_OnCountdownStarted;
				bpc.OnGameStarted += ProcessController_OnGameStarted;
			}
			else if (bpc.IsCountdown)
			{
				m_window.PlayGameStart();
				bpc.OnGameStarted += ProcessController_OnGameStarted;
			}
			else
			{
				ProcessController_OnGameStarted(bpc);
			}

			// Opening the statistics panel fills it immediately instead of waiting for the next
			// long update.
			m_window.OnOpenStatistics += delegate
			{
				m_window.UpdateStatistics(User.Ping, User.RoundTripTime, 
					m_fpsCounter.Average, m_fpsCounter.Min, m_fpsCounter.Max, User.TotalReceivedBytes, User.TotalSentBytes);
			};
			  
			// Quick chat text from the widget becomes a command only when the command manager
			// accepts it, for example outside its cooldown.
			m_window.FastMessageSendWidget.OnSendMessage += delegate (string message)
			{
				Component component;
				Command.IArgs args;
				if (CommandManager.CreateQuickChatMessageCommand(message, out component, out args))
				{
					User.InputCommand(component, args);
				}
			};

			// Training and tutorial review get an exit button that aborts the battle; plain
			// tutorials hide the barrage.
			if (User.Mode == BattleMode.Training || m_isTutorialReviewMode)
			{
				m_window.OnExit += delegate
				{
					IsBattleAborted = true;
				};
				m_window.SetSingleMode(true);
			}
			else if (User.Mode == BattleMode.Tutorial)
			{
				m_window.ToggleBarrage(false);
				m_window.SetSingleMode(false);
			}

			m_window.ShowGVoiceButton(User.WithGVoice);
			// The voice room id joins the battle's chat room id and the local team id, so each
			// team gets its own room.
			if (User.WithGVoice)
			{
				m_gVoiceController = gameObject.AddComponent<GvoiceController>();

				m_gVoiceController.Initialize($"{AppRuntime.User.Entity.Battle.CurrentBattle.ChatRoomUid}-{LocalPlayer.Team.TeamId}"
					, User.UserId);
				m_window.OnClickGVoiceButton += (enable) => { m_gVoiceController.Enabled = enable; };
			}

			// 等待对局开始动画播放完成
			UnityEngine.Transform vsShowRoot = UI.UIRoot.GetInstance().NormalRoot.Find("VsShowWindow");
			// When no VS window is present, the wait below is skipped.
			VsShowWindow vsShowWindow = null;
			if (vsShowRoot)
			{
				vsShowWindow = vsShowRoot.GetComponent<VsShowWindow>();
			}
			// Waits until the opening animator reaches its loop before the ready handshake.
			while (vsShowWindow && !vsShowWindow.AnimatorIsLooping)
			{
				yield return null;
			}

			// 对局开始倒计时
			var command = new PlayerReadyCommand();
			// Re-sends PlayerReadyCommand every 0.1 seconds until the server lists this user as
			// ready. It then yields each frame until every player is ready and the waiting phase
			// ends.
			var wfs = new WaitForSeconds(0.1f);
			while (User.Scene.GameManager.ProcessController.IsWaitingPlayerReady)
			{
				if (!User.Scene.GameManager.ProcessController.IsPlayerReady(User.UserId))
				{
					User.InputCommand(LocalPlayer.CharacterManager, command);
					yield return wfs;
				}
				else
				{
					yield return null;
				}
			}

			// The opening animation resumes only after the waiting phase ends.
			if (vsShowWindow)
			{
				vsShowWindow.ResumeAnimation();
			}
		}

		/// <summary>
		/// Stops the HUD loop and draws final scores and targets, then pauses the simulator. An
		/// aborted battle raises OnAbort and ends here. Otherwise it saves tutorial progress when
		/// the tutorial is completed, then shows the game result, the win or lose hint and the
		/// tutorial dialog.
		/// </summary>
		private IEnumerator FinalizeWindow()
		{
			bool isTutorialCompleted = true;
			// Stopped before drawing final values so a late UpdateWindow pass cannot overwrite
			// them.
			StopCoroutine(m_windowUpdateCoroutine);
			var bpc = Scene.GameManager.ProcessController;
			if(bpc != null)
			{
				m_window.GameStatusWidget.UpdateTeamScore(bpc.Team1.Score, bpc.Team2.Score);
				m_window.StopFlyScoreAnimation();
				if (LocalPlayer.CharacterManager.CurrentCharacter.Cat != null)
				{
					m_window.GameStatusWidget.UpdateTarget(LocalPlayer.ScoreManager.KillTeamScore, LocalCharacter.Life.DeathCount); 
				}
				else
				{
					m_window.GameStatusWidget.UpdateTarget(LocalPlayer.ScoreManager.CheeseTransportTeamScore, LocalCharacter.Life.DeathCount);
				}
			}

			// Pausing here freezes the scene for the result screens below.
			User.PauseSimulator(true);

			if (IsBattleAborted)
			{
				if (OnAbort != null)
				{
					OnAbort();
				}
				yield break;
			}

			// IsCompleted is nullable; comparing with true saves progress only for a completed
			// tutorial, not for null or false.
			var tc = Scene.GameManager.TutorialController;
			if (AppRuntime.User != null && tc != null && tc.IsCompleted == isTutorialCompleted)
			{
				yield return CreateCoroutine(SaveTutorialProgress());
			}

			yield return CreateCoroutine(ShowGameOverResult());

			// The win or lose hint appears only when the game actually reached game over.
			if (Scene.GameManager.ProcessController != null && Scene.GameManager.ProcessController.IsGameOver)
			{
				var win = User.LocalPlayer.Team.IsWin.Value;
				var lose = User.LocalPlayer.Team.IsLose.Value;
				AppRuntime.MusicPlayer.Stop();
				var window = CommonHintWindow.Create();
				window.BattleOver(win, lose);
				yield return window;
			}

			if (Scene.GameManager.TutorialController != null)
			{
				yield return CreateCoroutine(TutorialOver());
			}
		}

		/// <summary>
		/// Asks the battle entity to save the tutorial chapter and applies the same request to the
		/// user only when that call returns Ok. The chapter id must be set, or Value throws.
		/// </summary>
		private IEnumerator SaveTutorialProgress()
		{
			// 向Server发送完成教学的请求
			SaveBattleTutorialProgress request = new SaveBattleTutorialProgress
			{
				TutorialChapterId = User.SceneSettings.TutorialChapterId.Value
			};
			var response = AppRuntime.User.Entity.Battle.SaveBattleTutorialProgress(request);
			if (response.R == BattleTutorialProgressSavedEvent.Result.Ok)
			{
				yield return AppRuntime.User.SaveBattleTutorialProgress(request);
			}
		}

		/// <summary>
		/// Shows the tutorial outcome box. Its text key is built from chapter, result and mode.
		/// Example: chapter 3 failed in review mode gives "Guide.Chapter3FailReview".
		/// </summary>
		private IEnumerator TutorialOver()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("Guide.");
			builder.AppendFormat("Chapter{0}", Scene.Settings.TutorialChapterId);
			builder.Append(Scene.GameManager.TutorialController.IsCompleted.Value ? "Complete" : "Fail");
			if (m_isTutorialReviewMode)
			{
				builder.Append("Review");
			}
			string message = builder.ToString();

			TutorialChapterTemplate[] chapters;
			if (Scene.Settings.BattleGameplay == BattleGameplay.Sym3v3)
			{
				chapters = Brivabex.Protocol.DataConfig.Battle.Tutorial.Sym3v3Chapters;
			}
			else
			{
				chapters = LocalCharacter.Team.IsCat ? Brivabex.Protocol.DataConfig.Battle.Tutorial.CatChapters : Brivabex.Protocol.DataConfig.Battle.Tutorial.MouseChapters;
			}
			// The last chapter is the one with the highest id in the list for the current gameplay
			// and side; it assumes the list is ordered and non-empty.
			uint maxId = chapters[chapters.Length - 1].Id;
			bool isLastChapter = maxId == Scene.Settings.TutorialChapterId;

			string[] buttons;
			// A Yes/No choice is offered only in review mode for a user who finished this tutorial
			// track, unless this is the last chapter and it was just completed. Every other case
			// gets a single Ok button.
			if (m_isTutorialReviewMode 
				&& AppRuntime.User != null 
				&& AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(LocalCharacter.Template.Role, Scene.Settings.BattleGameplay) 
				&& (!isLastChapter || !Scene.GameManager.TutorialController.IsCompleted.Value))
			{
				buttons = new string[] { AppRuntime.StringTable["PopupBox.Yes"], AppRuntime.StringTable["PopupBox.No"] };
			}
			else
			{
				buttons = new string[] { AppRuntime.StringTable["PopupBox.Ok"] };
			}

			var msgBox = MessageBox.Create(AppRuntime.StringTable[message], buttons);
			yield return msgBox;
			// Choosing the second button marks the battle aborted; a single Ok box leaves it
			// false.
			IsBattleAborted = msgBox.ButtonIndex == 1;
		}

		/// <summary>
		/// A tie shows the result with no winner. Otherwise the winning team's reason and id are
		/// passed.
		/// </summary>
		private IEnumerator ShowGameOverResult()
		{
			var result = LocalPlayer.Team.GameResult.Value;
			if (result == GameResultType.Tie)
			{
				yield return CreateCoroutine(m_window.GameOver(result, null, null));
			}
			else
			{
				// First throws if the result is not a tie but no team has Win.
				var winTeam = LocalPlayer.Team.Teams.First(t => t.GameResult == GameResultType.Win);
				yield return CreateCoroutine(m_window.GameOver(result, winTeam.GameWinReason, winTeam.TeamId));
			}
		}

		/// <summary>
		/// Runs every frame in the main loop. It sets button states from the Get*ButtonStatus
		/// helpers, shows the tunnel marker, drives the progress ring by m_annulusType, and updates
		/// the chat cooldown and the cheese spawn countdown.
		/// </summary>
		private void UpdateWindowPerFrame()
		{
			m_window.SetRunButtonStatus(GetRunButtonStatus(), LocalCharacter);
			m_window.SetItemButtonStatus(GetItemButtonStatus(), LocalCharacter.ItemPicker.HoldingItem);
			m_window.SetQteButtonStatus(GetQteButtonStatus());

			// While tunneling, the marker is shown when the tunnel cannot be aborted.
			if(m_tunnel != null && m_tunnel.IsTunneling)
			{
				m_window.ShowCantThrough(!m_tunnel.CanAbort());
			}

			m_window.SetSkillStatus(GetSkillButtonStatus(), LocalCharacter.CharacterSkill.CooldownProgress);
			switch (m_annulusType)
			{
				case null:
					break;
				// While waiting to respawn, a mouse with no tombstone shows a full ring with 0.
				// With a tombstone the ring shows the energy still missing and the remaining time
				// divided by 1000, rounded up. Example: progress 0.25 and 2300 give ring 0.75 and
				// label 3.
				case AnnulusType.Reborn:
					if(LocalCharacter.Mouse != null)
					{
						var tb = LocalCharacter.Mouse.Tombstone;
						if (tb == null)
						{
							m_window.PlayAnnulusAnimation(1.0f, 0);
						}
						else
						{
							m_window.Reborn(true);
							m_window.PlayAnnulusAnimation(1f - tb.EnergyProgress, Mathf.CeilToInt(tb.RemainingTime / 1000f));
						}
					}
					break;
				// Any other owner shows the first local component that is counting down; with
				// none, the ring keeps its last state this frame.
				default:
					var countDownProgress = LocalCharacter.FindComponent(IsCountingDown) as ICountDownProgress;
					if (countDownProgress != null)
					{
						var ticks = countDownProgress.RemainingDuration.Value;
						m_window.PlayAnnulusAnimation(countDownProgress.GetProgress().Value, Mathf.CeilToInt(ticks / 1000f));
					}
					break;
			}

			m_window.FastMessageSendWidget.UpdateMessageCd(LocalCharacter.Chatter.CooldownProgress);
			// Frame timing is gathered only when battle debugging is on; the long update reports
			// and resets it.
			if (AppRuntime.ClientConfig && AppRuntime.ClientConfig.EnableBattleDebug)
			{
				m_fpsCounter.Update(Time.unscaledDeltaTime);
			}
			// 粮预警倒计时
			m_window.ShowCountDown(Scene.CheeseSpawner2.SpawnRemainingTime != null);
			// SpawnRemainingTime is non-null only while a spawn countdown is running, and its
			// visibility follows that.
			if (Scene.CheeseSpawner2.SpawnRemainingTime != null)
			{
				m_window.SetCheeseCountDown(Scene.CheeseSpawner2.SpawnRemainingTime.Value, Scene.CheeseSpawner2.Template.SpawnDuration);
			}
		}

		/// <summary>
		/// Predicate for FindComponent: a component counts only if it exposes a countdown and has a
		/// remaining duration right now.
		/// </summary>
		private bool IsCountingDown(Component component)
		{
			var cdp = component as ICountDownProgress;
			return cdp != null && cdp.RemainingDuration != null;
		}

		/// <summary>
		/// A dead mouse disables the QTE button; otherwise the command manager decides
		/// availability.
		/// </summary>
		private InBattleWindow.QteButtonStatus GetQteButtonStatus()
		{
			if (LocalCharacter.Mouse != null && LocalCharacter.Mouse.Life.IsDead)
			{
				return InBattleWindow.QteButtonStatus.Invalid;
			}

			return CommandManager.IsQteAvailable() ? InBattleWindow.QteButtonStatus.Available : InBattleWindow.QteButtonStatus.Unavailable;
		}

		/// <summary>
		/// A dead mouse disables the button. Riding a vehicle makes it an abort button. Otherwise
		/// it is available while the runner can start, is running, or is rolling.
		/// </summary>
		private InBattleWindow.RunButtonStatus GetRunButtonStatus()
		{
			if (LocalCharacter.Mouse != null && LocalCharacter.Mouse.Life.IsDead)
			{
				return InBattleWindow.RunButtonStatus.Invalid;
			}
			if (LocalCharacter.VehicleDriver.Vehicle != null)
			{
				return InBattleWindow.RunButtonStatus.Abortable;
			}

			return (LocalCharacter.Runner.CanStartRunning(false) || LocalCharacter.Runner.IsRunning || LocalCharacter.Runner.IsRolling) ? InBattleWindow.RunButtonStatus.Availiable : InBattleWindow.RunButtonStatus.Unavailable;
		}

		/// <summary>
		/// Checks in priority order. A dead mouse first, then carried cheese (abortable or not),
		/// then a held item that is mid-release with an abortable use, then a held item's
		/// usability. Nothing held gives None.
		/// </summary>
		private InBattleWindow.ItemButtonStatus GetItemButtonStatus()
		{
			if (LocalCharacter.Mouse != null && LocalCharacter.Mouse.Life.IsDead)
			{
				return InBattleWindow.ItemButtonStatus.Invalid;
			}
			if (LocalCharacter.CheeseTransporter != null && LocalCharacter.CheeseTransporter.Cheese != null)
			{
				return LocalCharacter.CheeseTransporter.CanAbortTransportCheese() 
					? InBattleWindow.ItemButtonStatus.CanAbortable : InBattleWindow.ItemButtonStatus.CantAbortable;
			}
			var holdingItem = LocalCharacter.ItemPicker.HoldingItem;
			if (holdingItem != null)
			{
				if (holdingItem.Template.IsUseAbortable && holdingItem.IsReleasing)
				{
					return LocalCharacter.ItemPicker.CanAbortItem() ? InBattleWindow.ItemButtonStatus.CanAbortable : InBattleWindow.ItemButtonStatus.CantAbortable;
				}
				return LocalCharacter.ItemPicker.CanUseItem() ? InBattleWindow.ItemButtonStatus.Availiable : InBattleWindow.ItemButtonStatus.Unavailable;
			}
			return InBattleWindow.ItemButtonStatus.None;
		}

		/// <summary>
		/// Checks in priority order. For a mouse the ghost hammer comes before death, so a dead
		/// mouse that can use it sees the hammer. Then cooldown, a pending second trigger,
		/// abortability, and finally plain usability.
		/// </summary>
		private InBattleWindow.SkillButtonStatus GetSkillButtonStatus()
		{
			if (LocalCharacter.Mouse != null)
			{
				if (LocalCharacter.Mouse.CanUseGhostHammer())
				{
					return InBattleWindow.SkillButtonStatus.Hammer;
				}
				if (LocalCharacter.Mouse.Life.IsDead)
				{
					return InBattleWindow.SkillButtonStatus.Invalid;
				}
			}
			var characterSkill = LocalCharacter.CharacterSkill;
			if (characterSkill.IsCoolingDown)
			{
				return InBattleWindow.SkillButtonStatus.CD;
			}
			if (characterSkill is ISkillReleasable && ((ISkillReleasable)characterSkill).CanRelease())
			{
				return InBattleWindow.SkillButtonStatus.SecondTrigger;
			}
			if (characterSkill is ISkillAbortable && ((ISkillAbortable)characterSkill).CanAbort())
			{
				return InBattleWindow.SkillButtonStatus.Abortable;
			}
			return characterSkill.CanUseSkill() ? InBattleWindow.SkillButtonStatus.Available : InBattleWindow.SkillButtonStatus.Unavailable;
		}

		/// <summary>
		/// HUD refresh loop with two schedules. The long pass every m_longUpdateCD seconds handles
		/// ping, statistics, ranking barrage, last-mouse hint, targets and energy. The short pass
		/// every m_shortUpdateCD seconds handles timers, enemy warning, perception arrows, minimap
		/// and cheese progress. Each pass is spread over several frames with yields between steps.
		/// The reusable lists below avoid new allocations each pass.
		/// </summary>
		private IEnumerator UpdateWindow()
		{
			float nextLongCDTime = Time.unscaledTime;
			float nextShortCDTime = Time.unscaledTime;
			bool hasShowGameStartCountDownTips = false;
			bool hasShowGameOverCountDownTips = false;

			// 以下临时变量可以复用，减少GC Alloc次数
			List<Character> sceneEnemies = new List<Character>();
			List<Character> visiableEnemies = new List<Character>();
			List<Character> perceptibleEnemies = new List<Character>();
			List<Cheese> perceptibleCheeses = new List<Cheese>();
			List<InBattleWindow.UIMapIconData> mapIconData = new List<InBattleWindow.UIMapIconData>();
			List<InBattleWindow.PerceptionArrowData> perceptionArrowData = new List<InBattleWindow.PerceptionArrowData>();
			List<Player> firstPlayers = new List<Player>();

			// The next due time is the earlier schedule; on a tie the long pass goes first.
			// Example: both start at 0, so the long pass runs first, then the short one at 0.
			// After that the short pass runs at 0.1, 0.2 and so on, and the long pass at 0.5.
			while (true)
			{
				var waitTime = Mathf.Min(nextLongCDTime, nextShortCDTime);
				var isLongCD = waitTime == nextLongCDTime;

				while (Time.unscaledTime < waitTime)
				{
					yield return null;
				}

				// Next times advance by fixed steps from their previous due time, not from now. If
				// the loop falls behind, passes run back to back until the schedule catches up.
				if(isLongCD)
				{
					m_window.UpdatePing(m_window.UsePing ? User.Ping : User.RoundTripTime);

					if (AppRuntime.ClientConfig.EnableBattleDebug)
					{
						m_window.UpdateStatistics(User.Ping, User.RoundTripTime, 
							m_fpsCounter.Average, m_fpsCounter.Min, m_fpsCounter.Max, User.TotalReceivedBytes, User.TotalSentBytes);
						m_fpsCounter.Reset();
					}

					yield return null;

					m_window.PersonalScoreDetailWidget.SetPlayerScore();

					yield return null;

					// Announces each player who reaches rank 1 with a positive score once. The
					// list forgets players who drop below rank 1, so regaining first place
					// announces them again.
					foreach (var player in Scene.Players)
					{
						if(player.ScoreManager.Ranking == 1 && player.ScoreManager.PlayerScore > 0 && !firstPlayers.Contains(player))
						{
							firstPlayers.Add(player);
							string name = StringHelpers.ToTeamName(player.UserDisplayName, player.Team.TeamId);
							m_window.AddBarrageItem(string.Format(AppRuntime.StringTable["InBattleWindow.Barrage.First"], name), false);

							if (player.IsLocalPlayer)
							{
								m_window.ShowTipsEvent(AppRuntime.StringTable["InBattleWindow.Event.First"]);
							}
						}
					}

					firstPlayers.RemoveAll(x => x.ScoreManager.Ranking > 1);

					yield return null;

					var bpc = Scene.GameManager.ProcessController;
					if (bpc != null && Scene.Settings.BattleGameplay == BattleGameplay.Cheese)
					{
						// In Cheese gameplay the hint reports when exactly one mouse is left
						// alive. Example: 4 mice with 3 dead gives 4 - 3 = 1, so the flag is true.
						var deathCount = Scene.Mice.Count(x => x.Life.IsDead);
						var leftMouse = (Scene.Mice.Count - deathCount) == 1;
						m_window.ShowLastMouseHint(leftMouse, LocalCharacter.Life.IsAlive, LocalPlayer.Team.IsCat);
					}

					yield return null;

					if (LocalPlayer.CharacterManager.CurrentCharacter.Cat != null)
					{
						m_window.GameStatusWidget.UpdateTarget(LocalPlayer.ScoreManager.KillTeamScore, LocalCharacter.Life.DeathCount);
					}
					else
					{
						m_window.GameStatusWidget.UpdateTarget(LocalPlayer.ScoreManager.CheeseTransportTeamScore, LocalCharacter.Life.DeathCount);
					}

					yield return null;

					if (Scene.CheeseSpawner2.IsIdle)
					{
						m_window.UpdateEnergyDistribution(Scene.EnergyPotions, Scene.Context as ScenePawn);
					}
					else
					{
						m_window.UpdateEnergyDistribution(null, Scene.Context as ScenePawn);
					}

					yield return null;

					nextLongCDTime += m_longUpdateCD;
				}
				else
				{
					// The short pass shows the start hint once per countdown. It shows the end
					// hint once when the time left falls to the threshold. It also updates both
					// timers while the game is not over.
					var bpc = Scene.GameManager.ProcessController;
					if (bpc != null)
					{
						if (bpc.IsCountdown && !hasShowGameStartCountDownTips)
						{
							hasShowGameStartCountDownTips = true;
							m_window.ShowCountDownHint(AppRuntime.StringTable["InBattleWindow.ReadyGo"]);
						}

						if (bpc.IsGameStarted && !hasShowGameOverCountDownTips)
						{
							TimeSpan remainTime = TimeSpan.FromMilliseconds(bpc.RemainingTime);
							// Only minutes and seconds of the remaining time are counted. Example:
							// 9500 ms is 0 minutes 9 seconds, and 9 is at most 10, so the hint
							// fires and never repeats.
							hasShowGameOverCountDownTips = (remainTime.Minutes * 60 + remainTime.Seconds) <= m_countDownHintSeconds;
							if (hasShowGameOverCountDownTips)
							{
								m_window.ShowCountDownHint(AppRuntime.StringTable["InBattleWindow.DrawToAClose"]);
							}
						}

						if (!bpc.IsGameOver)
						{
							// 展开页和持续倒计时
							m_window.GameStatusWidget.SetRemainTime(TimeSpan.FromMilliseconds(bpc.IsGameStarted ? bpc.RemainingTime : bpc.TotalTime));
							yield return null;
							m_window.SetCountDownHintTime(TimeSpan.FromMilliseconds(bpc.RemainingTime), m_countDownHintSeconds, bpc.IsGameStarted);
							yield return null;
						}
					}

					// The alive enemies gathered here feed both the warning and the arrows; the
					// minimap later refills the same list with all visible-team enemies, dead ones
					// included.
					GetSceneAliveEnemies(sceneEnemies, Scene);

					// 敌人预警
					float perceiveRadius = LocalCharacter.FieldOfView.Radius + Brivabex.Protocol.DataConfig.Battle.EnermyWarningRadius;
					// The warning radius extends the local view radius by a configured margin;
					// dead local characters never see the warning.
					GetVisibleEnemies(visiableEnemies, sceneEnemies, Scene, perceiveRadius);
					m_window.SetEnemyWarning(!LocalCharacter.Life.IsDead && visiableEnemies.Count > 0, LocalCharacter.Mouse != null);

					yield return null;

					// 可感知的敌人和奶酪，箭头指示
					perceiveRadius = Scene.Settings.PerceiveRadius != null 
						? Scene.Settings.PerceiveRadius.Value 
						: LocalCharacter.RuneManager.CharacterPerceiveRadius;
					// Arrows exclude enemies within the plain view radius, so they point only at
					// enemies outside direct sight. The scene's perceive radius, if set, overrides
					// the character's own radius for both enemies and cheese.
					GetVisibleEnemies(perceptibleEnemies, sceneEnemies, Scene, perceiveRadius, true);
					GetVisibleCheeses(perceptibleCheeses, Scene, Scene.Settings.PerceiveRadius != null ? Scene.Settings.PerceiveRadius.Value : LocalCharacter.Template.CheesePerceiveRadius);
					GetPerceptionArrows(perceptionArrowData, perceptibleEnemies, perceptibleCheeses, Scene.CheeseSpawner2.SpawningLamp);

					m_window.UpdatePerceptionItems(LocalCharacter.Life.IsDead ? null : perceptionArrowData);

					yield return null;

					// 场景物件和Map Icon
					GetSceneAllEnemies(sceneEnemies, Scene);

					// The minimap list is rebuilt from scratch each short pass: scene elements
					// first, then friends, then enemies that pass the eye check.
					mapIconData.Clear();
					GetSceneElementsIcons(mapIconData, Scene);
					GetFriendMapIcons(mapIconData, Scene);
					GetEnemyMapIcons(mapIconData, sceneEnemies, Scene);

					m_window.UpdateMapIcons(mapIconData);

					yield return null;

					// 粮进度条
					m_window.ShowEnergyProgress(Scene.CheeseSpawner2.Energy != null);
					// Energy progress is shown only while the spawner has an energy value; the
					// cheese count shows only when the spawner is disabled and will enable itself.
					if (Scene.CheeseSpawner2.Energy != null)
					{
						m_window.SetEnergyProgress(Scene.CheeseSpawner2.Energy.Value, Scene.CheeseSpawner2.Template.SpawnEnergy);
					}

					// 粮计数显示
					m_window.ShowCheeseCount(Scene.CheeseSpawner2.IsDisabled && Scene.CheeseSpawner2.IsAutoEnable);
					if (Scene.CheeseSpawner2.IsDisabled && Scene.CheeseSpawner2.IsAutoEnable)
					{
						m_window.SetCheeseProgress(Scene.Cheeses.Count, Scene.CheeseSpawner2.SpawnCheeseCount);
					}

					yield return null;

					nextShortCDTime += m_shortUpdateCD;
				}
			}
		}

		/// <summary>
		/// Tests whether a transform is near the local character. It counts as near when within
		/// radius, or inside a screen-shaped box of half-height equal to the configured view radius
		/// and half-width scaled by the screen aspect. The two flags reject points inside the view
		/// circle or inside that box. Example: view radius 10 on a 1920x1080 screen gives a
		/// half-width of about 17.8.
		/// </summary>
		private bool IsTransformInScreen(float radius, Transform transform, BattleScene scene, bool excludeViewRadius = false, bool excludeInScreen = false)
		{
			var visionRadius = Brivabex.Protocol.DataConfig.Battle.CharacterViewRadius;
			Vector2 characterPosition = LocalCharacter.Transform.GetPawnPosition();
			Vector2 entityPositioin = transform.GetPawnPosition();
			float distanceSqr = (entityPositioin - characterPosition).sqrMagnitude;
			// With excludeViewRadius set, anything within the view circle is rejected before any
			// other test.
			if (excludeViewRadius && distanceSqr <= visionRadius * visionRadius)
			{
				return false;
			}

			float height = visionRadius;
			float width = visionRadius * Screen.width / Screen.height;
			var inScreen = Mathf.Abs(entityPositioin.x - characterPosition.x) < width && Mathf.Abs(entityPositioin.y - characterPosition.y) < height;
			if (excludeInScreen && inScreen)
			{
				return false;
			}

			// Passes if either test succeeds, so the radius can only widen the on-screen area,
			// never shrink it.
			return distanceSqr <= radius * radius || inScreen;
		}
		
		/// <summary>
		/// Fills the list with living characters on an enemy team that the local team is allowed to
		/// see.
		/// </summary>
		private void GetSceneAliveEnemies(List<Character> list, BattleScene scene)
		{
			list.Clear();
			foreach (var character in scene.Characters)
			{
				if (character.Life.IsAlive && LocalCharacter.Team.IsEnemy(character.Team) && character.Role.CanBeSeen(LocalPlayer.Team))
				{
					list.Add(character);
				}
			}
		}

		/// <summary>
		/// Same as GetSceneAliveEnemies but keeps dead enemies, so they can still be drawn on the
		/// minimap.
		/// </summary>
		private void GetSceneAllEnemies(List<Character> list, BattleScene scene)
		{
			list.Clear();
			foreach (var character in scene.Characters)
			{
				if (LocalCharacter.Team.IsEnemy(character.Team) && character.Role.CanBeSeen(LocalPlayer.Team))
				{
					list.Add(character);
				}
			}
		}

		/// <summary>
		/// Filters enemies through IsTransformInScreen with the given radius and exclusion flags,
		/// reusing the caller's list.
		/// </summary>
		private void GetVisibleEnemies(List<Character> list, List<Character> enemies, BattleScene scene, float radius, bool excludeViewRadius = false, bool excludeInScreen = false)
		{
			list.Clear();
			foreach (var enemy in enemies)
			{
				if(IsTransformInScreen(radius, enemy.Transform, scene, excludeViewRadius, excludeInScreen))
				{
					list.Add(enemy);
				}
			}
		}

		private void GetVisibleCheeses(List<Cheese> list, BattleScene scene, float radius)
		{
			list.Clear();
			// Cheese arrows exist only for a character that can carry cheese and is not carrying
			// one. Only idle cheeses near the character count.
			if (LocalCharacter.CheeseTransporter != null && !LocalCharacter.CheeseTransporter.IsTransportingCheese)
			{
				foreach (var cheese in scene.Cheeses)
				{
					if (cheese.IsIdle 
						&& IsTransformInScreen(radius, cheese.Transform, scene))
					{
						list.Add(cheese);
					}
				}
			}
		}

		/// <summary>
		/// Builds arrow data for enemies, then cheeses, then the spawning lamp if there is one, in
		/// that order.
		/// </summary>
		private void GetPerceptionArrows(List<InBattleWindow.PerceptionArrowData> list, 
			List<Character> enemies, List<Cheese> cheeses, CheeseLamp cheeseLamp)
		{
			list.Clear();
			var cameraPawn = ((ScenePawn)Scene.Context).CameraPawn;
			foreach (var enemy in enemies)
			{
				Color? teamColor = ((ScenePawn)Scene.Context).GetTeamColor(enemy.Team.TeamId);
				// Enemies use their team's color when one is configured, otherwise the first
				// custom color of their current skin.
				Color color = teamColor != null ? teamColor.Value : enemy.CurrentSkin.CustomParameters[0].Color.AsUnity();
				var perceptionArrowData = m_window.AddPerceptionArrowData(InBattleWindow.PerceptionArrowType.Character,
					 enemy.Id, enemy.Template.Id, enemy.Transform, enemy.Collider.Center.AsUnity(), 
					 cameraPawn.Camera.transform, color, carryCheese: enemy.CheeseTransporter != null && enemy.CheeseTransporter.Cheese != null);

				list.Add(perceptionArrowData);
			}
			foreach (var cheese in cheeses)
			{
				var cheeseConfig = ((ScenePawn)Scene.Context).GetCheeseConfig(cheese.TheTemplate.Id);
				var perceptionArrowData = m_window.AddPerceptionArrowData(InBattleWindow.PerceptionArrowType.Cheese,
					cheese.Id, cheese.TheTemplate.Id, cheese.Transform, cheese.Collider.Center.AsUnity(),
					cameraPawn.Camera.transform, cheeseConfig.ArrowBgColor, iconSprite: cheeseConfig.MapIcon);

				list.Add(perceptionArrowData);
			}
			if (cheeseLamp != null)
			{
				var lampData = m_window.AddPerceptionArrowData(InBattleWindow.PerceptionArrowType.CheeseLamp,
					cheeseLamp.Id, cheeseLamp.Template.Id, cheeseLamp.Transform, cheeseLamp.Collider.Center.AsUnity(),
					cameraPawn.Camera.transform, Color.white, true);

				list.Add(lampData);
			}
		}

		/// <summary>
		/// Appends minimap icons for cheeses marked for the minimap, for every storage spot, and
		/// for every lamp. The caller clears the list first.
		/// </summary>
		private void GetSceneElementsIcons(List<InBattleWindow.UIMapIconData> list, BattleScene scene)
		{
			foreach (var cheese in scene.Cheeses)
			{
				if(cheese.ShowInMiniMap)
				{
					var data = m_window.GetUIMapIconData(cheese.Entity.Id.Value, InBattleWindow.UIMapIconType.Cheese, transform: cheese.Transform);
					data.RemainTime = cheese.RemainingTime;
					data.IconSprite = ((ScenePawn)Scene.Context).GetCheeseConfig(cheese.ItemTemplate.Id).MapIcon;
					list.Add(data);
				}
			}
			foreach (var storage in scene.CheeseStorageSpots)
			{
				// Storage spots appear enabled only while at least one cheese exists in the scene.
				var data = m_window.GetUIMapIconData(storage.Entity.Id.Value, InBattleWindow.UIMapIconType.CheeseStorageSpot,
						transform: storage.Transform, isEnabled: scene.Cheeses.Count > 0);
				data.TeamId = storage.Template.OwnerTeamId;
				list.Add(data);
			}
			// Lamps are enabled only while the spawner is idle. Every lamp shares the spawner's
			// energy progress, 0 when none, and is flagged when it is the spawning lamp.
			var cs2 = scene.CheeseSpawner2;
			foreach (var lamp in scene.CheeseLamps)
			{
				var data = m_window.GetUIMapIconData(lamp.Entity.Id.Value, InBattleWindow.UIMapIconType.Lamp,
					transform: lamp.Transform, isEnabled: cs2.IsIdle);
				data.EnergyProgress = cs2.EnergyProgress != null ? cs2.EnergyProgress.Value : 0f;
				data.IsSpawning = scene.CheeseSpawner2.SpawningLamp == lamp;
				list.Add(data);
			}
		}

		/// <summary>
		/// Friendly characters always appear on the minimap, with no visibility check.
		/// </summary>
		private void GetFriendMapIcons(List<InBattleWindow.UIMapIconData> list, BattleScene scene)
		{
			foreach (var character in scene.Characters)
			{
				if (LocalCharacter.Team.IsFriend(character.Team))
				{
					list.Add(CreateCharacterMapIconData(character));
				}
			}
		}

		/// <summary>
		/// Enemies appear only if some eye can see them or they carry the minimap-visible buff.
		/// </summary>
		private void GetEnemyMapIcons(List<InBattleWindow.UIMapIconData> list, List<Character> enemies, BattleScene scene)
		{
			foreach (var character in enemies)
			{
				if (m_eyes.CanSeeEnemy(character, LocalCharacter, scene))
				{
					list.Add(CreateCharacterMapIconData(character));
				}
			}
		}

		/// <summary>
		/// Builds a character's minimap icon. A carried cheese replaces the icon with that cheese's
		/// map icon.
		/// </summary>
		private InBattleWindow.UIMapIconData CreateCharacterMapIconData(Character character)
		{
			var data = m_window.GetUIMapIconData(character.Id.Value, InBattleWindow.UIMapIconType.Character,
				characterTemplateId: character.Template.Id, transform: character.Transform);
			data.IsLocal = character.IsLocalCharacter;
			data.IsDead = character.Life.IsDead;
			data.CarryCheese = character.CheeseTransporter != null && character.CheeseTransporter.Cheese != null;
			// Characters without a player take their team from the owner of their Mimic.
			data.TeamId = (character.Player != null) ? character.Player.Team.TeamId : character.Mimic.OwnerCharacter.Player.Team.TeamId;
			if (data.CarryCheese)
			{
				data.IconSprite = ((ScenePawn)Scene.Context).GetCheeseConfig(character.CheeseTransporter.Cheese.ItemTemplate.Id).MapIcon;
			}
			return data;
		}

		/// <summary>
		/// Shorthands for the battle user's simulator, scene, command manager, local player and
		/// local character; each read goes through User.
		/// </summary>
		private Simulator Simulator { get { return User.Simulator; } }
		private BattleScene Scene { get { return User.Scene; } }
		private CommandManager CommandManager { get { return User.CommandManager; } }
		private Player LocalPlayer { get { return User.LocalPlayer; } }
		private Character LocalCharacter { get { return User.LocalCharacter; } }

		/// <summary>
		/// Collects frame durations between resets and reports frames per second from them.
		/// </summary>
		private class FpsCounter
		{
			private float m_totalDeltaTime;
			private int m_frameCount;
			/// <summary>
			/// Start at the extremes so the first sample sets both bounds.
			/// </summary>
			private float m_minDeltaTime = float.MaxValue;
			private float m_maxDeltaTime = float.MinValue;

			public FpsCounter() { }

			public void Update(float deltaTime)
			{
				m_totalDeltaTime += deltaTime;
				if (deltaTime < m_minDeltaTime)
				{
					m_minDeltaTime = deltaTime;
				}
				if (deltaTime > m_maxDeltaTime)
				{
					m_maxDeltaTime = deltaTime;
				}
				++m_frameCount;
			}

			public void Reset()
			{
				m_totalDeltaTime = 0;
				m_minDeltaTime = float.MaxValue;
				m_maxDeltaTime = float.MinValue;
				m_frameCount = 0;
			}

			/// <summary>
			/// Frames divided by total time. Example: samples 0.02 and 0.04 give 2 / 0.06, about
			/// 33.3.
			/// </summary>
			public float Average
			{
				get { return 1f / (m_totalDeltaTime / m_frameCount); }
			}

			/// <summary>
			/// The lowest rate comes from the longest frame and the highest from the shortest. With
			/// 0.02 and 0.04 that gives 25 and 50.
			/// </summary>
			public float Min
			{
				get { return 1f / m_maxDeltaTime; }
			}

			public float Max
			{
				get { return 1f / m_minDeltaTime; }
			}
		}

		/// <summary>
		/// One shown buff icon and the slot whose end time currently backs it; the slot can be
		/// swapped by AddBuff.
		/// </summary>
		private class Buff
		{
			public BuffSlot BuffSlot;
			public Sprite Icon { get; private set; }
			public Buff(BuffSlot buffSlot, Sprite sprite)
			{
				Icon = sprite;
				BuffSlot = buffSlot;
			}
		}

		/// <summary>
		/// Registry of fields of view by entity id. An enemy is on the minimap if it carries the
		/// configured minimap-visible buff or if any registered eye can see it.
		/// </summary>
		private class UIMapEyes
		{
			private InBattleDirector m_director;
			private Dictionary<InstanceId, UIMapEye> m_eyes = new Dictionary<InstanceId, UIMapEye>();

			public UIMapEyes(InBattleDirector director) 
			{
				m_director = director;
			}

			public void Add(InstanceId entityId, FieldOfView fov)
			{
				m_eyes.Add(entityId, new UIMapEye(m_director, fov));
			}

			public void Remove(InstanceId entityId)
			{
				m_eyes.Remove(entityId);
			}

			/// <summary>
			/// The buff check comes first; otherwise the test stops at the first eye that sees the
			/// enemy.
			/// </summary>
			public bool CanSeeEnemy(Character enemy, Character localCharacter, BattleScene scene)
			{
				if (enemy.BuffManager.HasBuffSlot(Brivabex.Protocol.DataConfig.Battle.MiniMapVisibleBuffTemplateId))
				{
					return true;
				}
				return m_eyes.Values.Any(eye => eye.CanSeeEnemy(enemy, localCharacter, scene));
			}
		}

		/// <summary>
		/// One field of view and its owner's transform, used to decide minimap visibility of an
		/// enemy.
		/// </summary>
		private class UIMapEye
		{
			private InBattleDirector m_director;
			private FieldOfView m_fov;
			private Entity m_entity;
			private Transform m_transform;

			/// <summary>
			/// The owner's transform is looked up once here and reused on every check.
			/// </summary>
			public UIMapEye(InBattleDirector director, FieldOfView fov)
			{
				m_director = director;
				m_fov = fov;
				m_entity = fov.Entity;
				m_transform = fov.Entity.FindComponent<Transform>();
			}

			/// <summary>
			/// Character eyes on an enemy team see nothing, and the local character's own eye uses
			/// the screen test. Item eyes see nothing when they are carried cheese, owned by an
			/// enemy, idle, picked, or released by an enemy. Every other case is a plain distance
			/// check against this eye's radius.
			/// </summary>
			public bool CanSeeEnemy(Character enemy, Character localCharacter, BattleScene scene)
			{
				var pos = enemy.Transform.GetPawnPosition();

				if (m_entity is Character)
				{
					var character = (Character)m_entity;
					if (localCharacter.Team.IsEnemy(character.Team))
					{
						return false;
					}
					if (character.IsLocalCharacter)
					{
						return m_director.IsTransformInScreen(localCharacter.FieldOfView.Radius, enemy.Transform, scene);
					}
				}
				else if (m_entity is Item)
				{
					// Cheese being transported lends no vision.
					var item = (Item)m_entity;
					if (item.Cheese != null && item.Cheese.Transporter != null)
					{
						return false;
					}

					// LocalPlayer撞上角色的时候，会取得角色身上的道具，对敌人不应该可见
					if (item.OwnerCharacter != null && localCharacter.Team.IsEnemy(item.OwnerCharacter.Team))
					{
						return false;
					}

					// A pickable item lends vision only while in neither the idle nor the picked
					// state, and only when its picker is not an enemy.
					var pickableItem = item.Role as PickableItem;
					if (pickableItem != null)
					{
						if (pickableItem.IsIdle || pickableItem.IsPicked)
						{
							return false;
						} 
						if(localCharacter.Team.IsEnemy(pickableItem.Picker.Team))
						{
							return false;
						}
					}
				}
				return (m_transform.GetPawnPosition() - pos).sqrMagnitude <= m_fov.Radius * m_fov.Radius;
			}
		}

		/// <summary>
		/// Processes that can own the shared progress ring; see m_annulusType.
		/// </summary>
		private enum AnnulusType
		{
			Eat,
			Reborn,
			Skill,
			Item,
		}
	}
}
