/*
 * Runs the scripted first mouse tutorial battle as coroutines driven by MainCoroutine.
 * MainLineTutorial loops through movement, energy-potion collecting and delivery, cheese spawning,
 * picking and storing. Once the mouse team scores, it launches four branch coroutines named Roll,
 * Skill, Run and Ghost. Whichever branch fires first stops "Main" and the other branches, runs its
 * lesson, then restarts "Main", which can launch the branches again. All coroutines share the
 * private counters and flags below, which decide which lesson is eligible and whether the long
 * first-time dialog or the short repeat hint is shown.
 */
using System.Linq;

namespace Brivabex.Battle
{
	internal class Mouse1TutorialController : BaseTutorialController
	{
		#region Private Fields

		/// <summary>
		/// Each counter below counts finished passes of one lesson. A value of 0 selects the
		/// first-time dialogs, and MainLineTutorial logs StepId210 once every counter except this
		/// one and m_mainLoops is above zero.
		/// </summary>
		private int m_mainLoops;
		private int m_joystickLoops;
		private int m_pickEnergyPotionLoops;
		private int m_transportEnergyPotionLoops;
		private int m_playerScoreIntroductionLoops;
		private int m_spawnCheeseIntroductionLoops;
		private int m_pickCheeseLoops;
		private int m_transportCheeseLoops;
		private int m_useRunLoops;
		private int m_useRollLoops;
		private int m_useSkillLoops;
		private int m_useHammerLoops;
		private int m_tryTransportBigCheese;

		/// <summary>
		/// True while the four branch coroutines exist; StartBranchLineTutorials sets it and
		/// StopOtherTutorialCoroutines clears it so they can be created again.
		/// </summary>
		private bool m_branchLineTutorialsStarted;
		private bool m_introduceEnergyPotion;
		/// <summary>
		/// Set once the cat has been brought to its spawner with AI Guide_Mouse1_Cat3, so that
		/// reveal happens at most once.
		/// </summary>
		private bool m_changeAICat2;
		private bool m_introduceFullEnergy;
		/// <summary>
		/// m_useRoll, m_useSkill and m_useRun pass a turn around the branch lessons: a completed
		/// roll enables Skill, a completed skill enables Run, and a completed run enables Roll.
		/// </summary>
		private bool m_useRoll;
		private bool m_useSkill;
		/// <summary>
		/// Ensures StepId210 is logged by MainLineTutorial at most once.
		/// </summary>
		private bool m_isMainProcess;
		/// <summary>
		/// Starts true so the roll lesson is the first branch lesson that can fire.
		/// </summary>
		private bool m_useRun = true;
		/// <summary>
		/// Limits the rebirth popup to one showing for the whole battle, across all GhostTutorial
		/// passes.
		/// </summary>
		private bool m_rebornTips;

		#endregion Private Fields

		#region Protected Methods

		/// <summary>
		/// Tags analytics step logs from this controller with the MouseTutorial1 step group after
		/// the base initialization.
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();
			StepGroupId = Protocol.Analytics.StepGroupId.MouseTutorial1;
		}

		/// <summary>
		/// Sets up the battle and starts the tutorial. It parks the first cat at (1000, 1000) and
		/// hides five controls that later lessons show one by one. The general intro page appears
		/// only when a user exists and has not started either the cat or mouse tutorial for this
		/// gameplay. After the countdown and a 3300 ms wait, "Main" runs while this coroutine waits
		/// for game over.
		/// </summary>
		protected override System.Collections.IEnumerator MainCoroutine()
		{
			Scene.Cats[0].Transform.ApplyTransformTeleportedEvent(new Physics.Vector2D(1000, 1000), 0);
			HideUI("Normal/InBattleWindow/CustomLayout/Skill"
				, "Normal/InBattleWindow/CustomLayout/Run"
				, "Normal/InBattleWindow/CustomLayout/Qte"
				, "Normal/InBattleWindow/CustomLayout/Item"
				, "Normal/InBattleWindow/CustomLayout/Joystick");
			if (Brivabex.App.AppRuntime.User != null
				&& !Brivabex.App.AppRuntime.User.Entity.Battle.TutorialProgress.IsStarted(Protocol.Characters.CharacterRole.Cat, Scene.Settings.BattleGameplay)
				&& !Brivabex.App.AppRuntime.User.Entity.Battle.TutorialProgress.IsStarted(Protocol.Characters.CharacterRole.Mouse, Scene.Settings.BattleGameplay))
			{
				yield return ShowUIPage("Page-TutorialIntro", "Guide.TutorialIntro");
			}
			yield return ShowUIPage("Page-MouseIntro1", "Guide.M1.FlowChart:MouseIntro");

			GameManager.ProcessController.ApplyCountdownStartedEvent();
			yield return WaitForTime(3300);
			CreateCoroutine(MainLineTutorial(), "Main");
			yield return WaitForGameOver();
		}

		/// <summary>
		/// Main tutorial loop, re-created by each branch lesson when it finishes. The check at the
		/// top runs once per creation, so the completion step is logged on the first restart after
		/// every lesson has been done at least once.
		/// </summary>
		private System.Collections.IEnumerator MainLineTutorial()
		{
			if (!m_isMainProcess
				&& m_useHammerLoops > 0
				&& m_useRunLoops > 0
				&& m_useSkillLoops > 0
				&& m_useRollLoops > 0
				&& m_transportCheeseLoops > 0
				&& m_pickCheeseLoops > 0
				&& m_spawnCheeseIntroductionLoops > 0
				&& m_playerScoreIntroductionLoops > 0
				&& m_transportEnergyPotionLoops > 0
				&& m_introduceFullEnergy
				&& m_pickEnergyPotionLoops > 0
				&& m_joystickLoops > 0
				&& m_tryTransportBigCheese > 0)
			{
				StepLog(Protocol.Analytics.StepId.StepId210);
				m_isMainProcess = true;
			}

			// Each pass walks the match phases in order and then waits 1000 ms. The spawner idle
			// phase teaches potions, the spawning phase teaches cheese spawning, and remaining
			// cheeses lead to picking or transporting.
			for (; ; )
			{
				// A team score of 2 or more opens the branch lessons; StartBranchLineTutorials
				// does nothing if they are already running.
				if (Scene.GameManager.TeamMouse.Score >= 2)
				{
					StartBranchLineTutorials();
				}

				if (m_joystickLoops == 0)
				{
					yield return JoystickTutorial();
				}

				// While the spawner is idle, potion picking repeats until Energy reaches
				// MaxPickableEnergyPotionCount, then delivery runs, until the spawner leaves the
				// idle state.
				while (Scene.CheeseSpawner2.IsIdle)
				{
					while (Scene.CheeseSpawner2.IsIdle
						&& LocalCharacter.EnergyPotionPicker.Energy < LocalCharacter.RuneManager.MaxPickableEnergyPotionCount)
					{
						yield return PickEnergyPotionTutorial();
					}
					if (Scene.CheeseSpawner2.IsIdle)
					{
						yield return TransportEnergyPotionTutorial();
					}
				}

				while (Scene.CheeseSpawner2.IsSpawning)
				{
					yield return IntroduceCheeseSpawning();
				}

				// Alternates picking and transporting until no cheese is left; the second check
				// lets a cheese picked during PickCheeseTutorial be carried in the same pass.
				while (Scene.Cheeses.Count > 0)
				{
					if (!LocalCharacter.CheeseTransporter.IsTransportingCheese)
					{
						yield return PickCheeseTutorial();
					}
					if (LocalCharacter.CheeseTransporter.IsTransportingCheese)
					{
						yield return TransportCheeseTutorial();
					}
				}

				m_mainLoops++;
				yield return WaitForTime(1000);
			}
		}

		#region Joystick

		/// <summary>
		/// Shows the joystick, waits on the move dialog and the slide hint, then hides both. On the
		/// first pass it switches the mouse AI to Guide_Mouse1_Mouse2. MainLineTutorial only calls
		/// this while m_joystickLoops is 0, so it runs once.
		/// </summary>
		private System.Collections.IEnumerator JoystickTutorial()
		{
			StepLog(Protocol.Analytics.StepId.StepId000);
			ShowUI("Normal/InBattleWindow/CustomLayout/Joystick");
			yield return ShowUIText("Guide.G.Dialog:MoveJoystick", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 100), false);
			yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Joystick/Root", 0, Protocol.Battle.Tutorials.UIHintType.Slide, new Physics.Vector2D(0, 0), true, false, null, null);
			HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
			HideUIHint();
			if (m_joystickLoops == 0)
			{
				ChangeMouseAI("Guide_Mouse1_Mouse2");
			}
			m_joystickLoops++;
			yield return WaitForTime(200);
		}

		#endregion

		#region EnergyPotion

		/// <summary>
		/// Guides the player to the nearest energy potion until the spawner stops idling, the
		/// potion count is full, or the player's first personal score arrives. The navigation
		/// selector stores its chosen potion in the captured variable, so the proximity check below
		/// uses the current navigation target.
		/// </summary>
		private System.Collections.IEnumerator PickEnergyPotionTutorial()
		{
			Protocol.Battle.EnergyPotion potion = null;
			CreateNavPathCoroutine(() =>
			{
				potion = GetNearestEnergyPotion(null);
				return potion != null ? potion.Transform : null;
			});
			yield return ShowUIHint("Normal/InBattleWindow/StageProgress/CountDown", 0, Protocol.Battle.Tutorials.UIHintType.Highlight, new Physics.Vector2D(0, 15), false, false, new Physics.Vector2D(55, 20), new Physics.Vector2D(-15, 0));
			yield return ShowUIText("Guide.M.Target:PickEnergyPotion", Protocol.Battle.Tutorials.UITextType.Tips, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -150), new Physics.Vector2D(300, 100), false);
			// The last clause keeps the loop going before the score lesson only while PlayerScore
			// is 0 or less. After that lesson has run once, score no longer ends the loop.
			while (Scene.CheeseSpawner2.IsIdle
				&& LocalCharacter.EnergyPotionPicker.EnergyPotionCount < LocalCharacter.RuneManager.MaxPickableEnergyPotionCount
				&& (m_playerScoreIntroductionLoops != 0 || LocalPlayer.ScoreManager.PlayerScore <= 0))
			{
				// The potion explanation fires once per battle, the first time the player comes
				// within 2.5 units of the targeted potion. The tip is hidden for the popup and
				// shown again afterwards.
				if (!m_introduceEnergyPotion
					&& potion != null
					&& CalculateDistance(potion.Item, LocalCharacter) < 2.5f)
				{
					StepLog(Protocol.Analytics.StepId.StepId080);
					m_introduceEnergyPotion = true;
					HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);
					yield return ShowUIText("Guide.M1.Dialog:IntroduceEnergyPotion", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 100), true);
					HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
					yield return ShowUIText("Guide.M.Target:PickEnergyPotion", Protocol.Battle.Tutorials.UITextType.Tips, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -150), new Physics.Vector2D(300, 100), false);
				}
				yield return null;
			}
			HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);
			StopNavPathCoroutine();
			// After the loop, a full potion count triggers the one-time full-energy lesson, and a
			// first positive score triggers the personal score lesson.
			if (!m_introduceFullEnergy
				&& LocalCharacter.EnergyPotionPicker.EnergyPotionCount >= LocalCharacter.RuneManager.MaxPickableEnergyPotionCount)
			{
				yield return IntroduceFullEnergy();
			}
			if (m_playerScoreIntroductionLoops == 0
				&& LocalPlayer.ScoreManager.PlayerScore > 0)
			{
				yield return IntroducePersonalScore();
			}
			m_pickEnergyPotionLoops++;
			yield return WaitForTime(400);
		}

		/// <summary>
		/// One-time lesson marking m_introduceFullEnergy, which the completion check in
		/// MainLineTutorial requires. It highlights the local EP bar during the transport dialog.
		/// </summary>
		private System.Collections.IEnumerator IntroduceFullEnergy()
		{
			StepLog(Protocol.Analytics.StepId.StepId090);
			m_introduceFullEnergy = true;
			yield return ShowUIHint("Normal/InBattleWindow/CharacterBars/LocalCharacter/EP", 0, Protocol.Battle.Tutorials.UIHintType.Highlight, new Physics.Vector2D(0, 0), false, false, new Physics.Vector2D(8, 20), new Physics.Vector2D(0, 0));
			yield return ShowUIText("Guide.M1.Dialog:TransportEnergyPotion", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-215, -190), new Physics.Vector2D(300, 100), true);
			HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
			HideUIHint();
		}

		/// <summary>
		/// Guides the player to the nearest cheese lamp to deliver energy. It waits until Energy
		/// drops to 0, the spawner stops idling, or the first personal score arrives. On the first
		/// delivery pass it logs StepId100 and switches the mouse AI to Guide_Mouse1_Mouse3.
		/// </summary>
		private System.Collections.IEnumerator TransportEnergyPotionTutorial()
		{
			// GetNearestCheeseLamp is dereferenced without a null check, so this relies on a lamp
			// existing while the spawner is idle.
			CreateNavPathCoroutine(() => GetNearestCheeseLamp().Transform);
			yield return ShowUIText("Guide.M.Target:TransportEnergyPotion", Protocol.Battle.Tutorials.UITextType.Tips, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -150), new Physics.Vector2D(300, 100), false);
			while (LocalCharacter.EnergyPotionPicker.Energy > 0
				&& Scene.CheeseSpawner2.IsIdle
				&& (m_playerScoreIntroductionLoops != 0 || LocalPlayer.ScoreManager.PlayerScore <= 0))
			{
				yield return null;
			}
			StopNavPathCoroutine();
			HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);
			if (m_playerScoreIntroductionLoops == 0
				&& LocalPlayer.ScoreManager.PlayerScore > 0)
			{
				yield return IntroducePersonalScore();
			}
			if (m_transportEnergyPotionLoops == 0)
			{
				StepLog(Protocol.Analytics.StepId.StepId100);
				ChangeMouseAI("Guide_Mouse1_Mouse3");
			}
			m_transportEnergyPotionLoops++;
			yield return WaitForTime(300);
		}

		/// <summary>
		/// Explains the personal score and increments m_playerScoreIntroductionLoops. Both potion
		/// lessons call it only while that counter is 0, so it runs once.
		/// </summary>
		private System.Collections.IEnumerator IntroducePersonalScore()
		{
			StepLog(Protocol.Analytics.StepId.StepId110);
			yield return WaitForTime(300);
			yield return ShowUIHint("Normal/InBattleWindow/CharacterBars/LocalCharacter/Event/Score", 0, Protocol.Battle.Tutorials.UIHintType.Highlight, new Physics.Vector2D(134, 64), false, false, new Physics.Vector2D(10, 10), new Physics.Vector2D(90, 60));
			yield return ShowUIText("Guide.G.Dialog:IntroducePersonalScore", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-210, -144), new Physics.Vector2D(300, 100), true);
			HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
			HideUIHint();
			m_playerScoreIntroductionLoops++;
			yield return WaitForTime(1000);
		}

		#endregion EnergyPotion

		#region CheeseSpawning

		/// <summary>
		/// Runs each time the spawner is spawning. Pass 0 adds the introduction before and the
		/// cheese explanation after. Passes 0 and 1 switch the mouse AI to Guide_Mouse1_Mouse5 and
		/// cancel the cheeses' auto end. Pass 1 queues four BigCheese spawns. From pass 2 on, only
		/// the navigation and tips remain.
		/// </summary>
		private System.Collections.IEnumerator IntroduceCheeseSpawning()
		{
			if (m_spawnCheeseIntroductionLoops == 0)
			{
				StepLog(Protocol.Analytics.StepId.StepId120);
				yield return WaitForTime(300);
				yield return ShowUIHint("Normal/InBattleWindow/PerceptionArrows/CheeseLamp/Arrow/Icon", 0, Protocol.Battle.Tutorials.UIHintType.Highlight, new Physics.Vector2D(0, 50), false, false, null, null);
				yield return ShowUIText("Guide.M1.Dialog:WaitForSpawningCheese", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 100), true);
				HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
				HideUIHint();
			}
			// Navigates to the spawner's current spawning lamp; the selector yields null when
			// there is none.
			CreateNavPathCoroutine(() =>
			{
				var lamp = Scene.CheeseSpawner2.SpawningLamp;
				return lamp != null ? lamp.Transform : null;
			});
			if (m_spawnCheeseIntroductionLoops < 2)
			{
				ChangeMouseAI("Guide_Mouse1_Mouse5");
			}
			yield return ShowUIHint("Normal/InBattleWindow/StageProgress/CountDown", 0, Protocol.Battle.Tutorials.UIHintType.Highlight, new Physics.Vector2D(0, 15), false, false, new Physics.Vector2D(55, 20), new Physics.Vector2D(-15, 0));
			yield return ShowUIText("Guide.M1.Target:WaitForSpawningCheese", Protocol.Battle.Tutorials.UITextType.Tips, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -150), new Physics.Vector2D(300, 100), false);
			// Pass 1 fills the manual list with four BigCheese entries, so the batch counted as
			// pass 2 is the one the big-cheese lesson in the pick and transport steps waits for.
			if (m_spawnCheeseIntroductionLoops == 1)
			{
				Scene.CheeseSpawner2.SetManualCheeseList(new System.Collections.Generic.List<string>() { "BigCheese", "BigCheese", "BigCheese", "BigCheese" });
			}
			// Polls every 100 ms until spawning ends, keeping the navigation and tip up meanwhile.
			while (Scene.CheeseSpawner2.IsSpawning)
			{
				yield return WaitForTime(100);
			}
			if (m_spawnCheeseIntroductionLoops < 2)
			{
				foreach (var c in Scene.Cheeses)
				{
					c.ApplyAutoEndCancelledEvent();
				}
			}
			StopNavPathCoroutine();
			HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);
			HideUIHint();
			if (m_spawnCheeseIntroductionLoops == 0)
			{
				yield return WaitForTime(350);
				yield return ShowUIText("Guide.M1.Dialog:IntroduceCheese", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 100), true);
				HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
			}
			m_spawnCheeseIntroductionLoops++;
			yield return WaitForTime(100);
		}

		#endregion CheeseSpawning

		#region CheesePicking

		/// <summary>
		/// Guides the player to the nearest cheese until the transporter holds one, or until no
		/// cheese is found. Each iteration waits 200 ms before its checks and 1000 ms after, so the
		/// tip changes at most about once every 1.2 seconds.
		/// </summary>
		private System.Collections.IEnumerator PickCheeseTutorial()
		{
			CreateNavPathCoroutine(() => GetNearestPickOrEscortCheese()?.Transform);
			// Null means no tip shown yet; true means the pick tip and false the escort tip.
			// CompareExchange on it decides whether the tip is sent on this pass as the cheese
			// switches between idle and moving.
			bool? showPickCheese = null;
			while (LocalCharacter.CheeseTransporter.Cheese == null)
			{
				var cheese = GetNearestPickOrEscortCheese();
				if (cheese == null)
				{
					break;
				}

				yield return WaitForTime(200);
				// Example: after the second spawning pass, m_spawnCheeseIntroductionLoops is 2.
				// The first BigCheese within 3.0 units then gets the one-time lesson, which raises
				// m_tryTransportBigCheese and stops it repeating.
				if (m_spawnCheeseIntroductionLoops == 2
					&& m_tryTransportBigCheese == 0 && cheese.TheTemplate.Id == "BigCheese"
					&& CalculateDistance(cheese.Entity, LocalCharacter) <= 3.0f)
				{
					yield return ShowBigCheeseTutorial(cheese);
				}

				if (cheese.IsIdle)
				{
					if (CompareExchange(ref showPickCheese, true))
					{
						yield return ShowUIText("Guide.M.Target:PickCheese", Protocol.Battle.Tutorials.UITextType.Tips, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -150), new Physics.Vector2D(300, 100), false);
					}
				}
				else if (CompareExchange(ref showPickCheese, false))
				{
					yield return ShowUIText("Guide.M.Target:EscortCheese", Protocol.Battle.Tutorials.UITextType.Tips, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -150), new Physics.Vector2D(300, 100), false);
				}
				yield return WaitForTime(1000);
			}
			StopNavPathCoroutine();
			HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);

			m_pickCheeseLoops++;
			yield return WaitForTime(1000);
		}

		/// <summary>
		/// Returns the nearest cheese from GetNearestCheese with true, falling back to the same
		/// query with false; null only when both find nothing.
		/// </summary>
		private Protocol.Battle.Cheese GetNearestPickOrEscortCheese()
		{
			var cheese = GetNearestCheese(null, true);
			if (cheese == null)
			{
				cheese = GetNearestCheese(null, false);
			}
			return cheese;
		}

		/// <summary>
		/// Highlights the given cheese during the big-cheese dialog and counts the lesson so pick
		/// and transport both skip it afterwards.
		/// </summary>
		private System.Collections.IEnumerator ShowBigCheeseTutorial(Protocol.Battle.Cheese cheese)
		{
			ShowTransformHighlight(cheese.Transform, Physics.Vector2D.Zero, new Physics.Vector2D(0.8f, 0.8f));
			yield return ShowUIText("Guide.M1.Dialog:TryTransportBigCheese", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -270), new Physics.Vector2D(300, 100), true);
			HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
			HideTransformHighlight();

			m_tryTransportBigCheese++;
			yield return WaitForTime(1000);
		}

		/// <summary>
		/// Runs while the local mouse carries a cheese. It guides the player to the nearest storage
		/// spot and waits until the cheese is no longer carried. It then applies one-time and
		/// score-based follow-ups.
		/// </summary>
		private System.Collections.IEnumerator TransportCheeseTutorial()
		{
			// Catches the big-cheese lesson when a BigCheese was picked before PickCheeseTutorial
			// came within 3.0 units of it.
			if (m_spawnCheeseIntroductionLoops == 2
				&& m_tryTransportBigCheese == 0
				&& LocalCharacter.CheeseTransporter.Cheese.TheTemplate.Id == "BigCheese")
			{
				yield return ShowBigCheeseTutorial(LocalCharacter.CheeseTransporter.Cheese);
			}

			yield return ShowUIText("Guide.M.Target:TransportCheese", Protocol.Battle.Tutorials.UITextType.Tips, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -150), new Physics.Vector2D(300, 100), false);
			CreateNavPathCoroutine(() => GetNearestCheeseStorageSpot()?.Transform);
			while (LocalCharacter.CheeseTransporter.IsTransportingCheese)
			{
				yield return null;
			}
			HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);
			StopNavPathCoroutine();
			// The first finished transport logs StepId130 and, after 1500 ms, highlights the team
			// progress bar during the scoreboard dialog.
			if (m_transportCheeseLoops == 0)
			{
				StepLog(Protocol.Analytics.StepId.StepId130);
				yield return WaitForTime(1500);
				yield return ShowUIHint("Normal/InBattleWindow/GameStatusHolder/GameStatusWidget/Bg/Progress"
					, 0, Protocol.Battle.Tutorials.UIHintType.Highlight, new Physics.Vector2D(-105, -7), false, false, null, null);
				yield return ShowUIText("Guide.M1.Dialog:ScoreBoard", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 100), true);
				HideUIHint();
				HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
			}
			// During the first ordinary spawn round, once the mouse team has a point, the mouse AI
			// switches to Guide_Mouse1_Mouse4.
			if (m_spawnCheeseIntroductionLoops == 1
				&& Scene.GameManager.TeamMouse.Score >= 1)
			{
				ChangeMouseAI("Guide_Mouse1_Mouse4");
			}
			// Either 4 personal cheese transports or a team score of 5 opens the branch lessons
			// and, once, shows the escape page before the cat becomes active.
			if (LocalPlayer.ScoreManager.CheeseTransportCount >= 4
				|| LocalPlayer.GameManager.TeamMouse.Score >= 5)
			{
				StartBranchLineTutorials();
				if (!m_changeAICat2)
				{
					yield return WaitForTime(1400);
					yield return ShowUIPage("Page-MouseIntro2", "Guide.M1.FlowChart:EscapeCat");
					yield return ShowUIText("Guide.M1.Dialog.StartCatAI", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 100), true);
					HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);

					// First throws InvalidOperationException if no spawner belongs to the enemy
					// team. The cat parked at (1000, 1000) is teleported to that spawner before
					// its AI is set.
					var catSpawner = Scene.CharacterSpawners.First(s => s.IsOwnerTeam(LocalPlayer.Team.EnemyTeam));
					Scene.Cats[0].Transform.ApplyTransformTeleportedEvent(catSpawner.Transform.Position, 0);

					ChangeCatAI("Guide_Mouse1_Cat3");
					m_changeAICat2 = true;
				}
			}
			m_transportCheeseLoops++;
			yield return WaitForTime(1000);
		}

		#endregion CheesePicking

		#region TouParent TutprialLine

		/// <summary>
		/// Roll lesson, allowed up to 3 completed rolls. It waits until it holds the turn
		/// (m_useRun), the runner can roll and GetNearestCat(2.0f, 4.0f, true) returns a cat. It
		/// then stops the other tutorials and prompts the player. Only an actual roll counts and
		/// passes the turn to Skill. It restarts "Main" after 1000 ms either way.
		/// </summary>
		private System.Collections.IEnumerator RollTutorialLoop()
		{
			if (m_useRollLoops < 3)
			{
				Protocol.Battle.Cat nearestCat = null;
				while (nearestCat == null || !m_useRun)
				{
					nearestCat = LocalCharacter.Runner.CanRoll(true, true) ? GetNearestCat(2.0f, 4.0f, true) : null;
					yield return null;
				}
				StopOtherTutorialCoroutines("Roll");
				if (m_useRollLoops == 0)
				{
					StepLog(Protocol.Analytics.StepId.StepId030);
					// The first time uses the blocking popup, reveals the Run button and
					// highlights the character bar before the click hint. Later passes use a hint
					// attached to the cat instead.
					yield return ShowUIText("Guide.M1.Dialog:UseRun", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), false);
					ShowUI("Normal/InBattleWindow/CustomLayout/Run");
					yield return ShowUIHint("Normal/InBattleWindow/CharacterBars/Characters/Character(Clone)", 2, Protocol.Battle.Tutorials.UIHintType.Highlight, new Physics.Vector2D(-46, -87), false, false, new Physics.Vector2D(0, 170), new Physics.Vector2D(0, -80));
					yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root", 0, Protocol.Battle.Tutorials.UIHintType.Click, Physics.Vector2D.Zero, true, false, null, null);
					HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
					HideUIHint();
				}
				else
				{
					ShowTransformHint(nearestCat.Transform, "Guide.M.Drip:UseRun", new Physics.Vector2D(0, 135));
					yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root", 0, Protocol.Battle.Tutorials.UIHintType.Click, Physics.Vector2D.Zero, false, false, null, null);
				}

				// Ends when the player dies, starts rolling, or the cat reaches 4 units away; only
				// the rolling case counts.
				while (LocalCharacter.Life.IsAlive && !LocalCharacter.Runner.IsRolling && CalculateDistance(nearestCat.Character, LocalCharacter) < 4)
				{
					yield return null;
				}

				if (m_useRollLoops > 0)
				{
					HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);
					HideUIHint();
					HideTransformHint();
				}
				if (LocalCharacter.Runner.IsRolling)
				{
					m_useRollLoops++;
					m_useRoll = true;
					m_useRun = false;
				}

				yield return WaitForTime(1000);
				CreateCoroutine(MainLineTutorial(), "Main");
			}
		}

		/// <summary>
		/// Skill lesson, allowed up to 3 uses. It waits for the turn from a completed roll, a
		/// usable skill and a cat from GetNearestCat(0f, 3.5f, true). It reveals the Skill button
		/// the first time. Using the skill passes the turn to Run; death or the cat moving 4 units
		/// away ends the pass uncounted.
		/// </summary>
		private System.Collections.IEnumerator SkillTutorial()
		{
			if (m_useSkillLoops < 3)
			{
				Protocol.Battle.Cat nearestCat = null;
				while (nearestCat == null || !m_useRoll)
				{
					nearestCat = !LocalCharacter.CharacterSkill.CanUseSkill() ? null : GetNearestCat(0f, 3.5f, true);
					yield return null;
				}

				StopOtherTutorialCoroutines("Skill");
				if (m_useSkillLoops == 0)
				{
					StepLog(Protocol.Analytics.StepId.StepId040);
					yield return ShowUIText("Guide.M1.Dialog:UseSmokeBombSkill", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), false);
					ShowUI("Normal/InBattleWindow/CustomLayout/Skill");
					yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root", 0, Protocol.Battle.Tutorials.UIHintType.Click, Physics.Vector2D.Zero, true, false, null, null);
					HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
					HideUIHint();
				}
				else
				{
					ShowTransformHint(nearestCat.Transform, "Guide.M.Drip:UseSmokeBombSkill", new Physics.Vector2D(0, 135));
					yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root", 0, Protocol.Battle.Tutorials.UIHintType.Click, Physics.Vector2D.Zero, false, false, null, null);
				}

				while (LocalCharacter.Life.IsAlive && (!LocalCharacter.CharacterSkill.IsBeingUsed && CalculateDistance(nearestCat.Character, LocalCharacter) < 4))
				{
					yield return null;
				}

				if (m_useSkillLoops > 0)
				{
					HideUIHint();
					HideTransformHint();
				}
				if (LocalCharacter.CharacterSkill.IsBeingUsed)
				{
					m_useSkillLoops++;
					m_useSkill = true;
					m_useRoll = false;
				}

				yield return WaitForTime(1000);
				CreateCoroutine(MainLineTutorial(), "Main");
			}
		}

		/// <summary>
		/// Run lesson, allowed up to 3 runs. It waits for the turn from a completed skill, using
		/// the same usable-skill and cat condition as the skill lesson. The press hint is shown
		/// only if the player is still alive. Running passes the turn back to Roll.
		/// </summary>
		private System.Collections.IEnumerator RunTutorialLoop()
		{
			if (m_useRunLoops < 3)
			{
				Protocol.Battle.Cat nearestCat = null;
				while (nearestCat == null || !m_useSkill)
				{
					nearestCat = !LocalCharacter.CharacterSkill.CanUseSkill() ? null : GetNearestCat(0f, 3.5f, true);
					yield return null;
				}

				StopOtherTutorialCoroutines("Run");
				if (LocalCharacter.Life.IsAlive)
				{
					if (m_useRunLoops == 0)
					{
						StepLog(Protocol.Analytics.StepId.StepId050);
						yield return ShowUIText("Guide.M1.Dialog:KeepRun", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), false);
						ShowUI("Normal/InBattleWindow/CustomLayout/Run");
						yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root", 0, Protocol.Battle.Tutorials.UIHintType.Press, Physics.Vector2D.Zero, true, false, null, null);
						HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
						HideUIHint();
					}
					else
					{
						ShowTransformHint(nearestCat.Transform, "Guide.M1.Drip:KeepRun", new Physics.Vector2D(0, 135));
						yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root", 0, Protocol.Battle.Tutorials.UIHintType.Press, Physics.Vector2D.Zero, false, false, null, null);
					}
				}
				// Ends on death, on running, or once the cat is 4 units away; the hints are hidden
				// in every case.
				while (LocalCharacter.Life.IsAlive && !LocalCharacter.Runner.IsRunning && CalculateDistance(nearestCat.Entity, LocalCharacter) < 4)
				{
					yield return null;
				}
				HideUIHint();
				HideTransformHint();
				if (LocalCharacter.Runner.IsRunning)
				{
					m_useRunLoops++;
					m_useRun = true;
					m_useSkill = false;
				}

				yield return WaitForTime(1000);
				CreateCoroutine(MainLineTutorial(), "Main");
			}
		}

		/// <summary>
		/// Ghost lesson, limited by m_useHammerLoops below 3. It waits for the local mouse to die
		/// and stops the other tutorials. It then sets the cat AI to Guide_Mouse1_Cat4 and waits
		/// for ghost form. It guides the ghost to the nearest cat for the hammer lesson and waits
		/// out the death. Afterwards it restores the cat AI to Guide_Mouse1_Cat2 and restarts
		/// "Main".
		/// </summary>
		private System.Collections.IEnumerator GhostTutorial()
		{
			if (m_useHammerLoops < 3)
			{
				while (LocalCharacter.Life.IsAlive)
				{
					yield return null;
				}

				StopOtherTutorialCoroutines("Ghost");
				ChangeCatAI("Guide_Mouse1_Cat4");
				if (m_useHammerLoops == 0)
				{
					StepLog(Protocol.Analytics.StepId.StepId140);
					yield return WaitForTime(1100);
					yield return ShowUIText("Guide.M1.Dialog:IntroduceArrest", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), true);
					HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
					// Hides the Skill button after the arrest dialog; the hammer lesson shows it
					// again when needed.
					HideUI("Normal/InBattleWindow/CustomLayout/Skill");
				}
				while (!LocalCharacter.Mouse.IsGhost)
				{
					yield return null;
				}
				HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);
				// The rebirth time dialog appears on the second ghost pass, when one hammer pass
				// has already been counted.
				if (m_useHammerLoops == 1)
				{
					StepLog(Protocol.Analytics.StepId.StepId150);
					yield return ShowUIText("Guide.M1.Dialog:IntroduceRebirthTime", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), true);
					HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
				}

				// Any cat at any distance is targeted, and the navigation keeps following that
				// same cat.
				var cat = GetNearestCat(0f, float.MaxValue, false);
				CreateNavPathCoroutine(() => cat.Transform);
				if (m_useHammerLoops == 0)
				{
					yield return FirstGhostTutorial(cat);
				}
				else
				{
					yield return NonFirstGhostTutorial(cat);
				}

				if (LocalCharacter.Life.IsDead)
				{
					yield return ShowUIText("Guide.M.Target:FollowCat", Protocol.Battle.Tutorials.UITextType.Tips, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -150), new Physics.Vector2D(300, 0), false);
				}

				ChangeCatAI("Guide_Mouse1_Cat2");
				// Polls every second while dead. The rebirth popup fires once when the tombstone's
				// RemainingTime is 3000 or less.
				while (LocalCharacter.Life.IsDead)
				{
					if (!m_rebornTips && LocalCharacter.Mouse.Tombstone.RemainingTime <= 3000)
					{
						HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);
						m_rebornTips = true;
						yield return ShowUIText("Guide.M1.Dialog:Reborn", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), true);
						HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
					}
					yield return WaitForTime(1000);
				}

				if (m_useHammerLoops > 0)
				{
					ChangeMouseAI("Guide_Mouse1_Mouse4");
				}
				StopNavPathCoroutine();
				HideUIText(Protocol.Battle.Tutorials.UITextType.Tips);
				yield return WaitForTime(1000);
				CreateCoroutine(MainLineTutorial(), "Main");
			}
		}

		/// <summary>
		/// First hammer lesson. It waits while the player is a ghost, the hammer is usable and the
		/// cat is more than 1.5 units away. Only if all still hold and the cat is under 1.5 units
		/// does it explain HP and click the hammer. If not, m_useHammerLoops stays 0 and the next
		/// ghost pass repeats this lesson.
		/// </summary>
		private System.Collections.IEnumerator FirstGhostTutorial(Protocol.Battle.Cat cat)
		{
			StepLog(Protocol.Analytics.StepId.StepId160);
			while (LocalCharacter.Mouse.IsGhost
				&& LocalCharacter.Mouse.CanUseGhostHammer()
				&& CalculateDistance(cat.Character, LocalCharacter) > 1.5f)
			{
				yield return null;
			}
			if (LocalCharacter.Mouse.IsGhost
				&& LocalCharacter.Mouse.CanUseGhostHammer()
				&& CalculateDistance(cat.Character, LocalCharacter) < 1.5f)
			{
				yield return ShowUIHint("Normal/InBattleWindow/CharacterBars/Characters/Character(Clone)", 2, Protocol.Battle.Tutorials.UIHintType.Highlight, new Physics.Vector2D(-46, -87), false, false, new Physics.Vector2D(-40, 20), new Physics.Vector2D(80, 2));
				yield return ShowUIText("Guide.M1.Dialog:IntroduceHP", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), true);
				HideUIHint();
				yield return ShowUIText("Guide.M1.Dialog:UseGhostHammer", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), false);
				ShowUI("Normal/InBattleWindow/CustomLayout/Skill");
				yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root", 0, Protocol.Battle.Tutorials.UIHintType.Click, Physics.Vector2D.Zero, true, false, null, null);
				// Keeps the Skill button hidden if the skill lesson has not been completed, since
				// it was revealed only for the hammer.
				if (m_useSkillLoops == 0)
				{
					HideUI("Normal/InBattleWindow/CustomLayout/Skill");
				}
				HideUIHint();
				HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
				yield return WaitForTime(1500);
				yield return ShowUIText("Guide.M1.Dialog:IntroduceGhostHammer", Protocol.Battle.Tutorials.UITextType.Popup, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), true);
				HideUIText(Protocol.Battle.Tutorials.UITextType.Popup);
				m_useHammerLoops++;
			}
		}

		/// <summary>
		/// Repeat hammer lesson. It shows the click hint only while the cat is under 2 units away,
		/// hides it between 2 and 6 units, and stops once the cat is over 6 units away or the
		/// hammer or ghost state ends. The pass always counts.
		/// </summary>
		private System.Collections.IEnumerator NonFirstGhostTutorial(Protocol.Battle.Cat cat)
		{
			ShowUI("Normal/InBattleWindow/CustomLayout/Skill");
			yield return ShowUIText("Guide.M.Target:HammerCat", Protocol.Battle.Tutorials.UITextType.Tips, Protocol.Battle.Tutorials.UIAnchor.BottomLeft, new Physics.Vector2D(-260, -140), new Physics.Vector2D(300, 0), false);
			bool showHint = false;
			while (LocalCharacter.Mouse.IsGhost && LocalCharacter.Mouse.CanUseGhostHammer())
			{
				float distance = CalculateDistance(cat.Character, LocalCharacter);
				if (distance > 6f)
				{
					break;
				}
				else if (distance < 2f)
				{
					if (CompareExchange(ref showHint, true))
					{
						yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root", 0, Protocol.Battle.Tutorials.UIHintType.Click, Physics.Vector2D.Zero, false, false, null, null);
					}
				}
				else if (CompareExchange(ref showHint, false))
				{
					HideUIHint();
				}

				yield return null;
			}
			// Clears the hint if the loop exited while it was shown.
			if (showHint)
			{
				HideUIHint();
			}
			m_useHammerLoops++;
			if (m_useSkillLoops == 0)
			{
				HideUI("Normal/InBattleWindow/CustomLayout/Skill");
			}
		}

		#endregion TouParent TutprialLine

		#endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// Creates the four branch coroutines once. A repeat call does nothing until
		/// StopOtherTutorialCoroutines clears the flag.
		/// </summary>
		private void StartBranchLineTutorials()
		{
			if (!m_branchLineTutorialsStarted)
			{
				CreateCoroutine(RollTutorialLoop(), "Roll");
				CreateCoroutine(SkillTutorial(), "Skill");
				CreateCoroutine(RunTutorialLoop(), "Run");
				CreateCoroutine(GhostTutorial(), "Ghost");
				m_branchLineTutorialsStarted = true;
			}
		}

		/// <summary>
		/// Called by the branch lesson that fires. It hides all tutorial UI, stops "Main" and, if
		/// the branches were running, stops every branch except the caller. Clearing the flag lets
		/// the restarted "Main" launch a fresh set of branches once the team score is 2 or more.
		/// </summary>
		private void StopOtherTutorialCoroutines(string name)
		{
			HideAll();
			StopCoroutine("Main");
			if (m_branchLineTutorialsStarted)
			{
				StopOtherCoroutine(name, "Roll");
				StopOtherCoroutine(name, "Skill");
				StopOtherCoroutine(name, "Run");
				StopOtherCoroutine(name, "Ghost");
				m_branchLineTutorialsStarted = false;
			}
		}

		/// <summary>
		/// Stops the named coroutine unless it is the caller itself.
		/// </summary>
		private void StopOtherCoroutine(string selfName, string otherName)
		{
			if (selfName != otherName)
			{
				StopCoroutine(otherName);
			}
		}

		#endregion Private Methods
	}
}
