/*
 * Runs the scripted first cat tutorial as a set of named coroutines managed by the base tutorial
 * controller. MainCoroutine prepares the scene, shows the intro pages and starts the "Main" line,
 * which teaches moving, perception, finding and catching a mouse, and then starts six branch
 * coroutines. Each branch polls until its trigger holds, stops "Main" and the other branches,
 * teaches its lesson, raises its counter and recreates "Main", which restarts the branches again.
 * Counters make finished lessons return at once, and three flags rotate the roll, skill and run
 * lessons with a delay between them.
 */
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Battle.Tutorials;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Analytics = Brivabex.Protocol.Analytics;
using Characters = Brivabex.Protocol.Characters;

namespace Brivabex.Battle
{
    internal class Cat1TutorialController : BaseTutorialController
    {
        /// <summary>
        /// Delay after a successful roll, skill or run lesson before the next one in the rotation
        /// may trigger. It is added to Simulator.Time, so it uses the same units.
        /// </summary>
        private readonly uint m_interval = 4000;
        /// <summary>
        /// Kill count the player must reach, on top of finishing the hammer lesson, before the
        /// cheese lesson starts.
        /// </summary>
        private readonly uint m_startEatCheeseKillCount = 5;
        /// <summary>
        /// Earliest times at which the run, roll and skill lessons may trigger. Each is set by the
        /// lesson before it in the rotation; m_rollStartTime starts at zero, so the first roll is
        /// not delayed.
        /// </summary>
        private uint m_runStartTime;
        private uint m_rollStartTime;
        private uint m_skillStartTime;
        /// <summary>
        /// Counters of completed lessons. The branches check them on entry, so a lesson that has
        /// reached its cap returns without doing anything whenever its coroutine is recreated.
        /// </summary>
        private int m_joysticks;
        private int m_perceives;
        private int m_introduceFindMouseScores;
        private int m_eatCheeseLoops;
        private int m_howToEatCheese;
        /// <summary>
        /// True while the six branch coroutines run. It is cleared when one branch stops the
        /// others, so the next "Main" pass starts them again.
        /// </summary>
        private bool m_branchLineTutorialsStarted;

        /// <summary>
        /// Rotation flags: roll needs m_useRun, skill needs m_useRoll and run needs m_useSkill, and
        /// each success hands the turn on. This gives the order roll, skill, run, and m_useRun
        /// starts true so roll goes first.
        /// </summary>
        private bool m_useRun = true;
        private int m_useRunLoops;
        private int m_useRollLoops;
        private int m_useSkillLoops;
        private int m_killLoops;
        private bool m_useRoll;
        private bool m_useSkill;
        private int m_useHammerLoops;
        private int m_useHammerIntroduce;
        private int m_eatEnergyPotionLoops;
        /// <summary>
        /// Simulator time at which the local character ate an energy potion. It is recorded only
        /// after the cheese lesson, and while the potion lesson is unfinished a non-null value
        /// holds back the other branches.
        /// </summary>
        private uint? m_eatEnergyPotionTime;
        /// <summary>
        /// Set once the main-process step is logged, so that log is written at most once.
        /// </summary>
        private bool m_isMainProcess;

        /// <summary> 初始化 </summary>
        protected override void OnInitialize()
        {
            // Analytics steps logged by this tutorial fall under the first cat tutorial group.
            base.OnInitialize();
            StepGroupId = Analytics.StepGroupId.CatTutorial1;
        }

        /// <summary> 运行 </summary>
        protected override IEnumerator MainCoroutine()
        {
            // Cheese and energy potion spawners are switched off, so pickups appear only when the
            // tutorial spawns or enables them.
            Scene.Settings.PerceiveRadius = 200;
            Scene.CheeseSpawner2.ApplyCheeseSpawnerDisabledEvent(false);
            foreach (var spawner in Scene.EnergyPotionSpawners)
            {
                spawner.ApplyDisabledEvent();
            }

            // These handlers stay attached for the controller's lifetime. Each one checks the
            // lesson counters itself before acting.
            Scene.CheeseSpawner2.OnEnabled += CheeseSpawner2_OnEnabled;
            LocalCharacter.Cat.OnAttacked += Cat_OnAttacked;
            LocalCharacter.EnergyPotionEater.OnEated += EnergyPotionEater_OnEated;
            LocalCharacter.Life.OnHPChanged += Life_OnHPChanged;

            // The action buttons and the joystick start hidden, and each lesson reveals its own
            // control when it is taught.
            HideUI(
                "Normal/InBattleWindow/CustomLayout/Skill",
                "Normal/InBattleWindow/CustomLayout/Run",
                "Normal/InBattleWindow/CustomLayout/Qte",
                "Normal/InBattleWindow/CustomLayout/Item",
                "Normal/InBattleWindow/CustomLayout/Joystick");

            // The general intro page is shown only if a user is loaded and neither the cat nor the
            // mouse tutorial for this gameplay has been started.
            if (App.AppRuntime.User != null && !App.AppRuntime.User.Entity.Battle.TutorialProgress.IsStarted(Protocol.Characters.CharacterRole.Cat, Scene.Settings.BattleGameplay)
                && !App.AppRuntime.User.Entity.Battle.TutorialProgress.IsStarted(Protocol.Characters.CharacterRole.Mouse, Scene.Settings.BattleGameplay))
            {
                yield return ShowUIPage("Page-TutorialIntro", "Guide.TutorialIntro");
            }
            yield return ShowUIPage("Page-CatIntro", "Guide.C1.FlowChart:CatIntro");

            // The countdown starts only after the intro pages close, and the 3300 wait lets it
            // play out before the main line begins.
            this.GameManager.ProcessController.ApplyCountdownStartedEvent();

            yield return WaitForTime(3300);

            CreateCoroutine(MainLineTutorial(), "Main");

            // From here on the tutorial runs in the named coroutines, while this coroutine only
            // waits for the end of the game.
            yield return WaitForGameOver();
        }

        private void CheeseSpawner2_OnEnabled(CheeseSpawner2 sender)
        {
            // After the cheese lesson, enabling the cheese spawner also enables every energy
            // potion spawner, so potions appear only once cheese has been taught.
            if (m_eatCheeseLoops > 0)
            {
                foreach (var spawner in Scene.EnergyPotionSpawners)
                {
                    spawner.ApplyEnabledEvent();
                }
            }
        }

        private void Cat_OnAttacked(Cat sender, Character victim)
        {
            // After any attack, if every mouse is dead, the mouse returned by
            // GetFarthestMouse(true) gets its ghost-disappeared and ghost-stopped events applied.
            if (Scene.Mice.All(m => m.Life.IsDead))
            {
                var mouse = GetFarthestMouse(true);
                mouse.ApplyGhostDisappearedEvent();
                mouse.ApplyGhostStoppedEvents();
            }
        }

        private void EnergyPotionEater_OnEated(EnergyPotionEater sender, EnergyPotion potion)
        {
            // The time is recorded only after the cheese lesson. That value arms
            // EatEnergyPotionTutorial and pauses the other branches through
            // CanStartBranchLineTutorial.
            if (m_eatCheeseLoops > 0)
            {
                m_eatEnergyPotionTime = Simulator.Time;
            }
        }

        private void Life_OnHPChanged(LifeManager sender, Character attacker)
        {
            // Until the hammer lesson finishes, the lessons set the mouse AI themselves. After it,
            // the AI follows the local character's HP: Mouse5 at exactly 1 HP and Mouse2
            // otherwise.
            if (m_useHammerLoops < 1)
            {
                return;
            }
            if (sender.HP == 1)
            {
                ChangeMouseAI("Guide_Cat1_Mouse5");
            }
            else
            {
                ChangeMouseAI("Guide_Cat1_Mouse2");
            }
        }

        /// <summary> 教程主线 </summary>
        private IEnumerator MainLineTutorial()
        {
            // Logs the main-process step the first time "Main" starts with all eleven lesson
            // counters above zero, that is after every lesson, including the how-to-eat-cheese
            // hint, has run at least once.
            if (!m_isMainProcess && m_eatEnergyPotionLoops > 0 && m_eatCheeseLoops > 0 && m_useHammerLoops > 0 && m_useRunLoops > 0 && m_useSkillLoops > 0 && m_useRollLoops > 0 && m_killLoops > 0 && m_introduceFindMouseScores > 0 && m_perceives > 0 && m_joysticks > 0 && m_howToEatCheese > 0)
            {
                // 教程进入主流程
                StepLog(Analytics.StepId.Cat1TutorialMainProcess);
                m_isMainProcess = true;
            }
            // Finished steps are skipped. FindMouseTutorial ends by waiting for game over, so
            // "Main" normally stays there until a branch stops it and later recreates it.
            while (true)
            {
                if (m_joysticks == 0)
                {
                    yield return JoystickTutorial();
                }
                if (m_perceives == 0)
                {
                    yield return PerceiveTutorial();
                }
                yield return FindMouseTutorial();
            }
        }


        /// <summary> 摇杆教程 </summary>
        private IEnumerator JoystickTutorial()
        {
            StepLog(Analytics.StepId.ShowMoveTutorial);
            ShowUI("Normal/InBattleWindow/CustomLayout/Joystick");
            yield return ShowUIText("Guide.G.Dialog:MoveJoystick", UITextType.Popup,
                UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 100), false);
            yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Joystick/Root",
                0, UIHintType.Slide, Vector2D.Zero, true);
            HideUIText(UITextType.Popup);
            HideUIHint();
            // The counter rises only after both prompts have returned, so if "Main" is stopped
            // before that, the joystick lesson runs again on the next pass.
            m_joysticks++;
            yield return WaitForTime(300);
        }

        /// <summary> 查找提示教程 </summary>
        private IEnumerator PerceiveTutorial()
        {
            StepLog(Analytics.StepId.ShowPerceiveTutorial);
            // Highlights the character arrow among the perception arrows while the perceive dialog
            // shows. As with the joystick, the counter rises only after both prompts finish.
            yield return ShowUIHint("Normal/InBattleWindow/PerceptionArrows/Character", 2, UIHintType.Highlight,
                new Vector2D(42, -49), false, false, new Vector2D(), new Vector2D(34, -47));
            yield return ShowUIText("Guide.C1.Dialog:PerceiveMouse", UITextType.Popup,
                UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 100), true);
            HideUIText(UITextType.Popup);
            HideUIHint();
            m_perceives++;
            yield return WaitForTime(100);
        }

        /// <summary> 找老鼠教程 </summary>
        private IEnumerator FindMouseTutorial()
        {
            yield return ShowUIText("Guide.C.Target:TryToCatchMouse", UITextType.Tips,
                UIAnchor.BottomLeft, new Vector2D(-260, -150), new Vector2D(300, 100), false);
            // The navigation path follows whichever mouse GetNearestMouse(0, int.MaxValue) returns
            // each time the lambda runs, or no target when it returns null.
            CreateNavPathCoroutine(() => GetNearestMouse(0, int.MaxValue)?.Transform);
            // 第一次才触发积分教程
            if (m_introduceFindMouseScores == 0)
            {
                yield return IntroduceFindMouseScoreTutorial();
            }
            if (m_killLoops == 0)
            {
                yield return KillTutorialLoop();
            }
            // Branches start only after the score and kill lessons. StartBranchTutorial does
            // nothing if they are already running.
            StartBranchTutorial();
            // "Main" parks here. Branches stop it when they trigger, so the cleanup below runs
            // only if the game ends first.
            yield return WaitForGameOver();
            StopNavPathCoroutine();
            HideUIText(UITextType.Tips);
        }
        /// <summary> 介绍找老鼠玩法教程 介绍find mouse得分 </summary>
        private IEnumerator IntroduceFindMouseScoreTutorial()
        {
            StepLog(Analytics.StepId.Cat1TutorialPerceiveMouse);
            // 寻找最近老鼠 不为空则继续执行
            Mouse nearestMouse = null;
            // Polls once per frame until GetNearestMouse(0, 4) returns a mouse.
            while (nearestMouse == null)
            {
                nearestMouse = GetNearestMouse(0, 4);
                yield return null;
            }
            // Grants the Chase score template to the local player for that mouse's character, then
            // points the hint at the score element of the local character's bar.
            PlayerScoreTemplate score = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.Chase);
            // 找到老鼠就加分
            LocalPlayer.ScoreManager.ApplyPlayerScoreChangedEvent(score, nearestMouse.Character.Id.Value);
            yield return WaitForTime(100);
            HideUIText(UITextType.Tips);
            yield return ShowUIHint("Normal/InBattleWindow/CharacterBars/LocalCharacter/Event/Score",
                   0, UIHintType.Highlight,
                   new Vector2D(134, 64), false, false,
                   new Vector2D(20, 20), new Vector2D(85, 50));
            yield return ShowUIText("Guide.G.Dialog:IntroducePersonalScore", UITextType.Popup,
                UIAnchor.BottomLeft, new Vector2D(-220, -140), new Vector2D(300, 100),true);
            HideUIText(UITextType.Popup);
            HideUIHint();
            m_introduceFindMouseScores++;
            yield return WaitForTime(1000);
        }

        /// <summary> 循环抓老鼠教程（教程点的循环直到触发抓到过1只）</summary>
        private IEnumerator KillTutorialLoop()
        {
            // 寻找最近老鼠 不为空则继续执行
            Mouse nearestMouse = null;
            // Polls once per frame until GetNearestMouse(0, 3) returns a mouse.
            while (nearestMouse == null)
            {
                nearestMouse = GetNearestMouse(0, 3);
                yield return null;
            }
            // Mouse4 AI is used while the player is asked for the first kill, and Mouse1 is
            // restored once a kill happens.
            ChangeMouseAI("Guide_Cat1_Mouse4");
            HideUIText(UITextType.Tips);
            yield return ShowUIText("Guide.C1.Dialog:KillMouse", UITextType.Popup,
                UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 100),true);
            HideUIText(UITextType.Popup);
            yield return ShowUIText("Guide.C.Target:TryToCatchMouse", UITextType.Tips,
                UIAnchor.BottomLeft, new Vector2D(-260, -150), new Vector2D(300, 100), false);
            // Waits for the first kill of the match, whichever mouse it is.
            while (LocalPlayer.ScoreManager.KillCount == 0)
            {
                yield return null;
            }
            ChangeMouseAI("Guide_Cat1_Mouse1");
            m_killLoops++;
            yield return WaitForTime(1000);
        }

        private void StartBranchTutorial()
        {
            // Starts the six branches under fixed names, which StopOtherTutorialCoroutines relies
            // on. The flag keeps repeated "Main" passes from starting them twice.
            if (!m_branchLineTutorialsStarted)
            {
                CreateCoroutine(RollTutorialLoop(), "Roll");
                CreateCoroutine(SkillTutorial(), "Skill");
                CreateCoroutine(RunTutorialLoop(), "Run");
                CreateCoroutine(EatCheeseTutorial(), "EatCheese");
                CreateCoroutine(GhostTutorial(), "Ghost");
                CreateCoroutine(EatEnergyPotionTutorial(), "EatEnergyPotion");
                m_branchLineTutorialsStarted = true;
            }
        }

        /// <summary>
        /// A branch calls this when it triggers. It clears all tutorial UI, stops "Main" and every
        /// branch except the caller, and clears the started flag so the branches start afresh when
        /// the caller recreates "Main". Branches stopped this way lose their progress and begin
        /// polling again from scratch.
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
                StopOtherCoroutine(name, "EatCheese");
                StopOtherCoroutine(name, "Ghost");
                StopOtherCoroutine(name, "EatEnergyPotion");
                m_branchLineTutorialsStarted = false;
            }
        }

        private void StopOtherCoroutine(string selfName, string otherName)
        {
            // Skips the caller, so a branch never stops itself.
            if (selfName != otherName)
            {
                StopCoroutine(otherName);
            }
        }

        /// <summary> 闪避教程循环 </summary>
        private IEnumerator RollTutorialLoop()
        {

            // Allows up to three roll lessons. The trigger needs branches to be allowed, a mouse
            // from GetNearestMouse(0, 3) while Runner.CanRoll(true, true) holds, m_useRun to be
            // set, and Simulator.Time to be past m_rollStartTime.
            if (m_useRollLoops < 3)
            {
                Mouse nearestMouse = null;
                while (!CanStartBranchLineTutorial || nearestMouse == null || !m_useRun || m_rollStartTime >= Simulator.Time)
                {
                    nearestMouse = LocalCharacter.Runner.CanRoll(true, true) ? GetNearestMouse(0, 3) : null;
                    yield return null;
                }
                StopOtherTutorialCoroutines("Roll");

                // On the first pass the dialog runs, the Run button is revealed, ShowUIHint gets
                // true and the hint is hidden straight after. Later passes show a hint over the
                // mouse and pass false, keeping the hint up through the wait below.
                if (m_useRollLoops == 0)
                {
                    StepLog(Analytics.StepId.ShowCatDodgeGuide);
                    yield return ShowUIText("Guide.C1.Dialog:CatUseRun", UITextType.Popup,
                    UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 0), false);
                    ShowUI("Normal/InBattleWindow/CustomLayout/Run");
                    yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root",
                        0, UIHintType.Click, Vector2D.Zero, true);
                    HideUIText(UITextType.Popup);
                    HideUIHint();
                }
                else
                {
                    ShowTransformHint(nearestMouse.Transform, "Guide.C.Drip:UseRun", new Vector2D(0, 135));
                    yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root",
                      0, UIHintType.Click, Vector2D.Zero, false);
                }
                // Waits while the player has not rolled, branches are allowed, and the mouse is
                // alive and closer than 4. Failing any of these ends the attempt.
                while (CanStartBranchLineTutorial && !LocalCharacter.Runner.IsRolling &&
                    CalculateDistance(nearestMouse.Entity, LocalCharacter) < 4 &&

                nearestMouse.Life.IsAlive)
                {
                    yield return null;
                }
                HideTransformHint();
                HideUIHint();
                // Only an actual roll counts: it raises the counter, passes the turn to skill and
                // allows skill from now plus m_interval. A failed attempt changes nothing, so roll
                // is tried again once "Main" restarts the branches.
                if (LocalCharacter.Runner.IsRolling)
                {
                    m_useRollLoops++;
                    m_useRoll = true;
                    m_useRun = false;
                    m_skillStartTime = Simulator.Time + m_interval;
                }

                yield return WaitForTime(1000);

                // Recreating "Main" reruns the main line, which skips finished steps and restarts
                // every branch.
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }
        /// <summary> 气功教程循环 </summary>
        private IEnumerator SkillTutorial()
        {
            // Allows up to three skill lessons. The trigger also needs CanUseSkill, m_useRoll to
            // be set, and the time to be past m_skillStartTime.
            if (m_useSkillLoops < 3)
            {
                var template = DataConfig.Items.FindElement<QigongBombTemplate>("AirRing");
                var blockMask = CollisionLayerUtils.GetBlockableElementMask();
                Mouse nearestMouse = null;
                while (!CanStartBranchLineTutorial || nearestMouse == null || !m_useRoll || m_skillStartTime >= Simulator.Time)
                {
                    nearestMouse = null;
                    if (LocalCharacter.CharacterSkill.CanUseSkill())
                    {
                        nearestMouse = GetNearestMouse(0, 2.5f);
                        if (nearestMouse != null)
                        {
                            var delta = nearestMouse.Transform.Position - LocalCharacter.Transform.Position;
                            var distance = delta.Length();
                            var direction = Vector2D.Normalize(delta);
                            // Casts a circle of the AirRing collider radius plus 0.1 from the cat
                            // toward the mouse, over their full distance, against blockable
                            // elements. Any hit discards the mouse, so the lesson triggers only
                            // with a clear line to it.
                            if (Scene.Physics.CircleCast(out var hit, LocalCharacter.Transform.Position, template.CircleCollider.Radius + 0.1f, direction, distance, blockMask))
                            {
                                nearestMouse = null;
                            }
                        }
                    }
                    yield return null;
                }
                StopOtherTutorialCoroutines("Skill");

                // The first pass reveals the Skill button with a dialog, and later passes hint
                // over the mouse.
                if (m_useSkillLoops == 0)
                {
                    StepLog(Analytics.StepId.ShowCatSkillGuide);
                    yield return ShowUIText("Guide.C1.Dialog:UseQigongSkill", UITextType.Popup,
                        UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 0), false);
                    {
                        ShowUI("Normal/InBattleWindow/CustomLayout/Skill");
                        yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root",
                            0, UIHintType.Click, Vector2D.Zero, true);
                    }
                    HideUIText(UITextType.Popup);
                    HideUIHint();
                }
                else
                {
                    ShowTransformHint(nearestMouse.Transform, "Guide.C.Drip:UseQigongSkill", new Vector2D(0, 135));
                    yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root",
                       0, UIHintType.Click, Vector2D.Zero, false);
                }
                // Waits while the skill is unused, branches are allowed, and the mouse is alive
                // and closer than 4.
                while (CanStartBranchLineTutorial && !LocalCharacter.CharacterSkill.IsBeingUsed && CalculateDistance(nearestMouse.Entity, LocalCharacter) < 4 &&
                    nearestMouse.Life.IsAlive)
                {
                    yield return null;
                }
                HideTransformHint();
                HideUIHint();
                // A skill in use counts: the turn passes to run, which is allowed from now plus
                // m_interval.
                if (LocalCharacter.CharacterSkill.IsBeingUsed)
                {
                    m_useSkillLoops++;
                    m_useSkill = true;
                    m_useRoll = false;
                    m_runStartTime = Simulator.Time + m_interval;
                }

                yield return WaitForTime(1000);

                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        /// <summary> 加速教程循环 </summary>
        private IEnumerator RunTutorialLoop()
        {
            // Allows up to three run lessons. The trigger needs Runner.CanStartRunning(true), a
            // mouse from GetNearestMouse(0, 3), m_useSkill to be set, and the time to be past
            // m_runStartTime.
            if (m_useRunLoops < 3)
            {
                Mouse nearestMouse = null;
                while (!CanStartBranchLineTutorial || nearestMouse == null || !m_useSkill || m_runStartTime >= Simulator.Time)
                {
                    nearestMouse = LocalCharacter.Runner.CanStartRunning(true) ? GetNearestMouse(0, 3) : null;
                    yield return null;
                }
                StopOtherTutorialCoroutines("Run");

                if (m_useRunLoops == 0)
                {
                    StepLog(Analytics.StepId.ShowCatRunGuide);
                    yield return ShowUIText("Guide.C1.Dialog:CatKeepRun", UITextType.Popup,
                    UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 0), false);
                    ShowUI("Normal/InBattleWindow/CustomLayout/Run");
                    // The last argument, m_useRunLoops == 0, is always true inside this branch.
                    yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root",
                        0, UIHintType.Click, Vector2D.Zero, m_useRunLoops == 0);
                    HideUIText(UITextType.Popup);
                    HideUIHint();
                }
                else
                {
                    ShowTransformHint(nearestMouse.Transform, "Guide.C1.Drip:KeepRun", new Vector2D(0, 135));
                    yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root",
                       0, UIHintType.Click, Vector2D.Zero, false);
                }
                while (CanStartBranchLineTutorial && !LocalCharacter.Runner.IsRunning && CalculateDistance(nearestMouse.Entity, LocalCharacter) < 4 &&
                    nearestMouse.Life.IsAlive)
                {
                    yield return null;
                }
                HideTransformHint();
                HideUIHint();
                // Running counts: the turn returns to roll after m_interval, closing the roll,
                // skill, run cycle. After three of each, these lessons return immediately.
                if (LocalCharacter.Runner.IsRunning)
                {
                    m_useRunLoops++;
                    m_useRun = true;
                    m_useSkill = false;
                    m_rollStartTime = Simulator.Time + m_interval;
                }

                yield return WaitForTime(1000);

                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        /// <summary> 鬼魂教程 </summary>
        private IEnumerator GhostTutorial()
        {
            // Runs once. It triggers after at least three kills, once some mouse is a ghost.
            if (m_useHammerLoops < 1)
            {
                StepLog(Analytics.StepId.ShowCatUseHammer);

                while (LocalPlayer.ScoreManager.KillCount < 3 || !Scene.Mice.Any(m => m.IsGhost))
                {
                    yield return null;
                }

                // The tombstone with the lowest Energy has its MaxEnergy tripled for the lesson
                // and divided by 3 afterwards. Until then, its owner's hammer completions go to
                // OnHammerReleasingCompleted.
                var tombestone = Scene.Tombstones.OrderBy(t => t.Energy).First();
                tombestone.MaxEnergy *= 3;
                tombestone.OwnerCharacter.Mouse.OnHammerReleasingCompleted += OnHammerReleasingCompleted;
                StopOtherTutorialCoroutines("Ghost");
                ChangeMouseAI("Guide_Cat1_Mouse3");

                // 开始教程
                if (m_useHammerIntroduce == 0)
                {
                    // Introduces ghosts once GetNearestMouse(0, 3, true) returns one. If no ghost
                    // remains, it gives up without the dialog and without raising the counter.
                    Mouse nearestGhost = null;
                    while (nearestGhost == null)
                    {
                        if (!Scene.Mice.Any(m => m.IsGhost))
                        {
                            break;
                        }
                        yield return null;
                        nearestGhost = GetNearestMouse(0, 3, true);
                    }
                    if (nearestGhost != null)
                    {
                        yield return ShowUIText("Guide.C1.Dialog:IntroduceGhost", UITextType.Popup,
                     UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 0), true);
                        HideUIText(UITextType.Popup);
                        m_useHammerIntroduce++;
                    }
                }


                yield return WaitForTime(1000);

                // Waits until LocalCharacter.Motion.CanMove() turns false or every ghost is gone,
                // then undoes the tombstone changes and restores Mouse1 AI.
                while (LocalCharacter.Motion.CanMove())
                {
                    if (!Scene.Mice.Any(m => m.IsGhost))
                    {
                        break;
                    }
                    yield return null;
                }
                tombestone.OwnerCharacter.Mouse.OnHammerReleasingCompleted -= OnHammerReleasingCompleted;
                tombestone.MaxEnergy /= 3;
                ChangeMouseAI("Guide_Cat1_Mouse1");

                yield return ShowUIHint("Normal/InBattleWindow/CharacterBars/LocalCharacter/HP",
                 0, UIHintType.Highlight,
                 new Vector2D(134, 64), false, false,
           new Vector2D(20, 20), new Vector2D(2, 2));
                yield return ShowUIText("Guide.C1.Dialog:IntroduceGhostHammer", UITextType.Popup,
                    UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 0), true);
                HideUIHint();
                HideUIText(UITextType.Popup);
                // Raising this counter also turns on the HP-driven mouse AI in Life_OnHPChanged
                // and unblocks the cheese lesson.
                m_useHammerLoops++;
                yield return WaitForTime(1000);

                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }
        private void OnHammerReleasingCompleted(Mouse sender)
        {
            // Applies the ghost hammer hit to the local character: 1 HP of GhostHammer damage,
            // plus the stun buff until now plus MouseGhostHammerBuffDuration. The buff-slot check
            // skips the hit while that buff is present, so repeated completions don't stack.
            if (!LocalCharacter.BuffManager.HasBuffSlot(DataConfig.Battle.MouseGhostHammerStunBuffTemplateId))
            {
                LocalCharacter.Life.ApplyHPDamagedEvent(sender.Entity.Id, DiedEvent.DeathReason.GhostHammer, 1);
                LocalCharacter.BuffManager.ApplyBuffAddedEvent(DataConfig.Battle.MouseGhostHammerStunBuffTemplateId, sender.Id, Simulator.Time + DataConfig.Battle.MouseGhostHammerBuffDuration);
            }
        }

        /// <summary> 吃奶酪教程 </summary>
        private IEnumerator EatCheeseTutorial()
        {
            // Runs once. It waits for the hammer lesson and for m_startEatCheeseKillCount kills,
            // which is 5.
            if (m_eatCheeseLoops == 0)
            {
                StepLog(Analytics.StepId.ShowCatEatCheeseGuide);
                yield return WaitForTime(1000);

                while (m_useHammerLoops == 0 || LocalPlayer.ScoreManager.KillCount < m_startEatCheeseKillCount)
                {
                    yield return null;
                }
                StopOtherTutorialCoroutines("EatCheese");
                yield return WaitForTime(3000);
                var lamp = GetNearestCheeseLamp();
                // Sets a manual list of two medium and two big cheeses, then spawns at the nearest
                // cheese lamp.
                Scene.CheeseSpawner2.SetManualCheeseList(new List<string> { "MediumCheese", "BigCheese", "MediumCheese", "BigCheese" });
                Scene.CheeseSpawner2.SpawnCheese(lamp, false);
                yield return WaitForTime(1000);

                yield return ShowUIText("Guide.C1.Dialog:TryEatCheese", UITextType.Popup,
                UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 100), true);
                HideUIText(UITextType.Popup);

                Cheese cheese = null;
                // Path target: none while eating, otherwise the first BigCheese in the scene,
                // falling back to GetNearestCheese(null, true). The choice is also stored in
                // cheese for the proximity check below, and it keeps its last value while eating.
                CreateNavPathCoroutine(() =>
                {
                    if (LocalCharacter.CheeseEater.IsEating)
                    {
                        return null;
                    }
                    cheese = Scene.Cheeses.FirstOrDefault(c => c.TheTemplate.Id == "BigCheese");
                    if (cheese == null)
                    {
                        cheese = GetNearestCheese(null, true);
                    }
                    return cheese?.Transform;
                });
                yield return ShowUIText("Guide.C1.Target:EatCheese", UITextType.Tips,
                     UIAnchor.BottomLeft, new Vector2D(-260, -150), new Vector2D(300, 100), false);
                // Loops until the first cheese is eaten. Once only, when the player is within 3 of
                // the chosen cheese or already eating, it highlights that cheese (or the one being
                // eaten if none is chosen) and explains how to eat.
                while (LocalPlayer.ScoreManager.EatCheeseCount == 0)
                {
                    yield return null;
                    if (m_howToEatCheese == 0)
                    {
                        if ((cheese != null && CalculateDistance(cheese.Entity, LocalCharacter) <= 3) ||
                            LocalCharacter.CheeseEater.IsEating)
                        {
                            ShowTransformHighlight(cheese?.Transform ?? LocalCharacter.CheeseEater.Cheese.Transform, Vector2D.Zero, new Vector2D(0.8f, 0.8f));
                            HideUIText(UITextType.Tips);
                            yield return ShowUIText("Guide.C1.Dialog:HowToEatCheese", UITextType.Popup,
                                UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 100), true);
                            HideUIText(UITextType.Popup);
                            HideTransformHighlight();
                            yield return ShowUIText("Guide.C1.Target:EatCheese", UITextType.Tips,
                                 UIAnchor.BottomLeft, new Vector2D(-260, -150), new Vector2D(300, 100), false);
                            m_howToEatCheese++;
                        }
                    }
                }
                StopNavPathCoroutine();
                HideUIText(UITextType.Popup);
                HideUIText(UITextType.Tips);
                m_eatCheeseLoops++;
                if (LocalPlayer.ScoreManager.EatCheeseCount > 0)
                {
                    // 老鼠ai基于hp 所以需要强制刷新一次
                    if (LocalCharacter.Life.HP == 1)
                    {
                        ChangeMouseAI("Guide_Cat1_Mouse5");
                    }
                    else
                    {
                        ChangeMouseAI("Guide_Cat1_Mouse2");
                    }
                }
                yield return WaitForTime(1000);

                CreateCoroutine(MainLineTutorial(), "Main");
            }

        }

        /// <summary> 吃小蓝瓶教程 </summary>
        private IEnumerator EatEnergyPotionTutorial()
        {
            if (m_eatEnergyPotionLoops == 0)
            {
                // Waits for the cheese lesson, a recorded potion, and at least 100 time units
                // since that potion was eaten. Until then, CanStartBranchLineTutorial keeps the
                // other branches from triggering.
                while (m_eatCheeseLoops == 0 || m_eatEnergyPotionTime == null || Simulator.Time - m_eatEnergyPotionTime < 100)
                {
                    yield return null;
                }
                StopOtherTutorialCoroutines("EatEnergyPotion");
                yield return ShowUIText("Guide.C1.Dialog:HowToEatEnergyPotion", UITextType.Popup,
                     UIAnchor.BottomLeft, new Vector2D(-260, -140), new Vector2D(300, 0), true);
                HideUIText(UITextType.Popup);
                m_eatEnergyPotionLoops++;

                yield return WaitForTime(1000);
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        /// <summary>
        /// False only when a potion has been eaten but the potion lesson has not run. This holds
        /// the other branches at their trigger checks, or ends their waits, so the potion lesson
        /// goes first.
        /// </summary>
        private bool CanStartBranchLineTutorial
        {
            get
            {
                if (m_eatEnergyPotionLoops == 0)
                {
                    if (m_eatEnergyPotionTime != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
