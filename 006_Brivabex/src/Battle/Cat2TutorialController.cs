/*
 * Runs a battle tutorial for the local cat player as a set of named coroutines. After the opening
 * wait, the "Main" line shows a catch-the-mouse popup with a navigation path and starts eight
 * branch coroutines. Each branch waits for its own local trigger: a nearby mouse for roll or
 * skill, cheese, a treasure, a door, a broom, grass, or an opened treasure item. The first branch
 * to fire calls StopOtherTutorialCoroutines, which hides everything and stops "Main" and every
 * other branch, then recreates "Main" when done, which starts all eight branches again. Roll and
 * skill take turns through their loop counters and start timestamps. m_lastOpenTreasureItem, set
 * by the treasure event, both triggers the item introduction and holds back other branches through
 * CanStartBranchLineTutorial.
 */
using System;
using System.Collections;
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Analytics;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Battle.Tutorials;

namespace Brivabex.Battle
{
    internal class Cat2TutorialController : BaseTutorialController
    {
        //每个分支发生第二次的时候，需要与上一次之间至少间隔4秒（如果上次是滚动，则下一次只可能是放技能）
        private uint m_rollStartTime;
        /// <summary>
        /// Simulator time the skill hint must pass before it can fire; RollTutorialLoop sets it
        /// after the player actually runs or rolls.
        /// </summary>
        private uint m_skillStartTime;
        /// <summary>
        /// True from StartBranchTutorial until the next StopOtherTutorialCoroutines; it keeps a
        /// recreated "Main" from starting a second copy of each branch.
        /// </summary>
        private bool m_branchLineTutorialsStarted;
        /// <summary>
        /// Item from the last opened treasure that still needs its introduction; while non-null,
        /// CanStartBranchLineTutorial is false, so every gated branch waits.
        /// </summary>
        private PickableItem m_lastOpenTreasureItem;
        /// <summary>
        /// Count of skill hints that ended with the skill being used; SkillTutorial stops firing at
        /// 3.
        /// </summary>
        private int m_useSkillLoops;
        /// <summary>
        /// Count of roll hints that ended with the player running or rolling; RollTutorialLoop
        /// stops firing at 3.
        /// </summary>
        private int m_useRollLoops;
        /// <summary>
        /// Becomes non-zero once the skill pill has been introduced, after which opened skill pills
        /// are no longer recorded.
        /// </summary>
        private int m_skillPillIntroduce;
        /// <summary>
        /// Becomes non-zero once the catcher has been introduced, after which opened catchers are
        /// no longer recorded.
        /// </summary>
        private int m_catcherIntroduce;
        /// <summary>
        /// Set after the broom dialog has been shown once, so later broom rides skip it.
        /// </summary>
        private bool m_stopBroomIntroduce;
        private uint m_rollOrSkillInterval = 4000; //x毫秒以内如果双击滚动或者释放技能，则不会出现相反动作的提示。

        public Cat2TutorialController()
        {
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Selects the step group for this tutorial after the base initialisation has run.
            StepGroupId = StepGroupId.CatTutorial2;
        }

        protected override IEnumerator MainCoroutine()
        {
            // The handler is attached before any branch starts, so an item opened during the
            // opening wait is still recorded.
            GameManager.ProcessController.ApplyCountdownStartedEvent();

            LocalCharacter.TreasureOperator.OnTreasureOpened += TreasureOperator_OnTreasureOpened;
            CreateGuideArrowCoroutine();

            // This coroutine itself only waits for game over; the tutorial logic lives in the
            // "Main" coroutine created here and its branches.
            yield return WaitForTime(4000);
            CreateCoroutine(MainLineTutorial(), "Main");
            yield return WaitForGameOver();
        }

        private void TreasureOperator_OnTreasureOpened(TreasureOperator sender, Treasure treasure, PickableItem item)
        {
            // && binds tighter than ||, so an item is recorded only if its own kind has not yet
            // been introduced; any other item leaves the field unchanged.
            if (m_skillPillIntroduce == 0 && item is SkillPill ||
                m_catcherIntroduce == 0 && item is Catcher)
                m_lastOpenTreasureItem = item;
        }
        /// <summary>
        /// Starts the branches, then keeps the main hint running; a branch that fires stops this
        /// coroutine by name and recreates it when it ends.
        /// </summary>
        private IEnumerator MainLineTutorial()
        {
            //启动分支任务
            StartBranchTutorial();

            //等待任务完成
            for(;;)
                yield return FindMouseTutorial();
        }

        private IEnumerator FindMouseTutorial()
        {
            yield return ShowUIText("Guide.C.Target:TryToCatchMouse", UITextType.Popup, UIAnchor.BottomRight, new Vector2D(-260, -150), new Vector2D(300, 0), false);
            // The delegate is evaluated by the nav path coroutine, so the target follows whichever
            // mouse is nearest at the time, and it yields null when there is none.
            CreateNavPathCoroutine(delegate()
                {
                    var mouse = GetNearestMouse(0, int.MaxValue, false);
                    return mouse?.Transform;
                });
            yield return WaitForGameOver();
            // Reached only after game over; when a branch stops "Main", these two lines do not run
            // and the branch's own HideAll call handles the hiding.
            StopNavPathCoroutine();
            HideUIText(UITextType.Popup);
        }
        private void StartBranchTutorial()
        {
            // Without this check, each recreation of "Main" would add a duplicate of every branch.
            if (!m_branchLineTutorialsStarted)
            {
                CreateCoroutine(IntroduceItemTutorial(), "Item");
                CreateCoroutine(RollTutorialLoop(), "Roll");
                CreateCoroutine(SkillTutorial(), "Skill");
                CreateCoroutine(EatCheeseTutorial(), "EatCheese");
                CreateCoroutine(OpenTreasureTutorial(), "Treasure");
                CreateCoroutine(OpenDoorTutorial(), "OpenDoor");
                CreateCoroutine(StartDrivingBroomTutorial(), "StartBroom");
                CreateCoroutine(GrassTutorial(), "Grass");
                m_branchLineTutorialsStarted = true;
            }
        }

        /// <summary>
        /// The caller passes its own name so that it keeps running while "Main" and all other
        /// branches are stopped. Clearing the flag lets the next "Main" start all eight branches
        /// again, including a fresh copy of the caller, which is how a branch is re-armed.
        /// </summary>
        private void StopOtherTutorialCoroutines(String name)
        {
            HideAll();
            StopCoroutine("Main");
            if (m_branchLineTutorialsStarted)
            {

                StopOtherCoroutine(name, "Roll");
                StopOtherCoroutine(name, "Item");
                StopOtherCoroutine(name, "Skill");
                StopOtherCoroutine(name, "EatCheese");
                StopOtherCoroutine(name, "Treasure");
                StopOtherCoroutine(name, "OpenDoor");
                StopOtherCoroutine(name, "StartBroom");
                StopOtherCoroutine(name, "Grass");
                m_branchLineTutorialsStarted = false;
            }
        }

        private void StopOtherCoroutine(String selfName, String otherName)
        {
            if (selfName != otherName)
                StopCoroutine(otherName);
        }

        private IEnumerator RollTutorialLoop()
        {
            // After three successful rolls this branch ends at once without recreating "Main", so
            // the roll hint never appears again.
            if (m_useRollLoops < 3)
            {
                Mouse nearestMouse = null;
                // Keeps polling until a mouse is within distance 4 while a roll is possible, rolls
                // are not ahead of skills, and the roll delay has passed. Example: with one roll
                // and no skill used, it waits until a skill success makes the counts equal.
                while (nearestMouse == null || m_useRollLoops > m_useSkillLoops || m_rollStartTime >= Simulator.Time)
                {
                    nearestMouse = LocalCharacter.Runner.CanRoll(true, true) ? GetNearestMouse(0, 4, false) : null;
                    yield return null;
                }

                StopOtherTutorialCoroutines("Roll");
                ShowTransformHint(nearestMouse.Transform, "Guide.C.Drip:UseRun", new Vector2D(0, 135));
                ShowUI("Normal/InBattleWindow/CustomLayout/Run");
                yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root", 0, UIHintType.Click, Vector2D.Zero, false);
                // The hint stays until the player runs or rolls, the mouse moves 4 or more away,
                // or the mouse dies.
                while (!LocalCharacter.Runner.IsRunning && !LocalCharacter.Runner.IsRolling && CalculateDistance(nearestMouse.Entity, LocalCharacter) < 4 &&
                       nearestMouse.Life.IsAlive)
                    yield return null;
                HideTransformHint();
                HideUIText(UITextType.Popup);
                HideUIHint();
                // Only a real run or roll counts; if the hint ends for another reason, neither the
                // counter nor the skill delay changes.
                if (LocalCharacter.Runner.IsRolling || LocalCharacter.Runner.IsRunning)
                {
                    m_useRollLoops++;
                    // With an interval of 4000, a roll at time 10000 sets 14000, so the skill hint
                    // stays blocked while Simulator.Time is 14000 or less.
                    m_skillStartTime = Simulator.Time + m_rollOrSkillInterval;
                }

                yield return WaitForTime(300);
                // Restarting "Main" also restarts every branch, because
                // StopOtherTutorialCoroutines cleared the started flag.
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        private IEnumerator SkillTutorial()
        {
            if (m_useSkillLoops < 3)
            {
                // The template is read only for its collider radius, which sizes the line-of-fire
                // test below.
                QigongBombTemplate template = DataConfig.Items.FindElement<QigongBombTemplate>("AirRing");

                Int32 layers = CollisionLayerUtils.GetBlockableElementMask();
                Mouse nearestMouse = null;
                // Mirrors the roll condition: a usable skill, a mouse within 2.5 with a clear
                // path, skills not ahead of rolls, and the skill delay passed.
                while (nearestMouse == null || m_useSkillLoops > m_useRollLoops || m_skillStartTime >= Simulator.Time)
                {
                    // Reset on every poll, so a mouse found earlier does not survive a poll where
                    // the skill is unavailable or the path is blocked.
                    nearestMouse = null;
                    if (LocalCharacter.CharacterSkill.CanUseSkill())
                    {
                        nearestMouse = GetNearestMouse(0, 2.5f, false);
                        if (nearestMouse != null)
                        {
                            Vector2D directionVec = nearestMouse.Transform.Position - LocalCharacter.Transform.Position;
                            Single distance = directionVec.Length();
                            Vector2D directionNormalized = Vector2D.Normalize(directionVec);
                            RaycastHitResult result;
                            // Sweeps a circle 0.1 wider than the skill's collider from the
                            // character toward the mouse, up to the mouse's distance; any hit on a
                            // blockable layer drops the mouse as a target.
                            if (Scene.Physics.CircleCast(out result, LocalCharacter.Transform.Position, template.CircleCollider.Radius + 0.1f, directionNormalized, distance, layers))
                                nearestMouse = null;
                        }
                    }

                    yield return null;
                }
                
                StopOtherTutorialCoroutines("Skill");
                ShowTransformHint(nearestMouse.Transform, "Guide.C.Drip:UseQigongSkill", new Vector2D(0, 135));
                ShowUI("Normal/InBattleWindow/CustomLayout/Skill");
                yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root", 0, UIHintType.Click, Vector2D.Zero, false);
                while (!LocalCharacter.CharacterSkill.IsBeingUsed && CalculateDistance(nearestMouse.Entity, LocalCharacter) < 4 &&
                       nearestMouse.Life.IsAlive)
                    yield return null;
                HideTransformHint();
                HideUIText(UITextType.Popup);
                HideUIHint();
                // Only an actual skill use advances the counter and delays the next roll hint by
                // m_rollOrSkillInterval.
                if (LocalCharacter.CharacterSkill.IsBeingUsed)
                {
                    m_useSkillLoops++;
                    m_rollStartTime = Simulator.Time + m_rollOrSkillInterval;
                }

                yield return WaitForTime(300);
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        private IEnumerator EatCheeseTutorial()
        {
            Cheese nearestCheese = null;
            // This branch has no limit, so it fires again each time the branches are restarted and
            // edible cheese is within 2.5.
            while (nearestCheese == null)
            {
                nearestCheese = LocalCharacter.CheeseEater.CanEatCheese() ? GetNearestCheese(2.5f, true) : null;
                yield return null;
            }

            StopOtherTutorialCoroutines("EatCheese");
            ShowTransformHint(nearestCheese.Transform, "Guide.C.Drip:EatCheese", new Vector2D(0, 35));
            // Ends when eating starts, or when the cheese is gone, picked up by a transporter, or
            // farther than 2.5.
            while (!LocalCharacter.CheeseEater.IsEating && nearestCheese != null && !nearestCheese.IsDestroyed && nearestCheese.Transporter == null &&
                   CalculateDistance(nearestCheese.Entity, LocalCharacter) <= 2.5f)
                yield return null;
            HideTransformHint();
            yield return WaitForTime(300);
            CreateCoroutine(MainLineTutorial(), "Main");
        }

        private IEnumerator OpenTreasureTutorial()
        {
            Treasure treasure = null;
            // Polls until the branch gate is open and a treasure is within 2.5, so a gated-out
            // treasure is never acted on.
            while (!CanStartBranchLineTutorial || treasure == null)
            {
                treasure = GetNearestInteractiveEntity<Treasure>(2.5f);
                yield return null;
            }

            if (treasure != null)
            {
                StopOtherTutorialCoroutines("Treasure");
                m_lastOpenTreasureItem = null;
                
                HideTreasureTransformArrow(treasure);
                Nullable<Boolean> showHint = null;
                // Ends when the gate closes, the treasure is destroyed, the player moves 2.5 or
                // more away, or another interactive entity is also nearby. The gate also closes
                // when opening the treasure records an unintroduced item, which hands control to
                // IntroduceItemTutorial.
                while (CanStartBranchLineTutorial && !treasure.IsDestroyed && CalculateDistance(treasure.Item, LocalCharacter) < 2.5f && !HasOtherInteractiveEntity(treasure))
                {
                    // showHint starts as null, so the first comparison with false counts as a
                    // change and shows the hint a single time.
                    if (CompareExchange(ref showHint, false))
                        ShowTransformHint(treasure.Transform, "Guide.G.Drip:OpenTreasure", new Vector2D(0, 45));
                    yield return null;
                }
                // Restores the arrow hidden before the hint loop.
                ShowTreasureTransformArrow(treasure);
                HideUIText(UITextType.Popup);
                HideUIHint();
                HideTransformHint();
                yield return WaitForTime(100);
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        private IEnumerator OpenDoorTutorial()
        {
            Door door = null;
            while (!CanStartBranchLineTutorial || door == null)
            {
                door = GetNearestInteractiveEntity<Door>(2.5f);
                yield return null;
            }

            if (door != null)
            {
                StopOtherTutorialCoroutines("OpenDoor");

                // Once the click hint has been shown, leaving the openable state only hides the
                // hint instead of showing the approach text again.
                Boolean firstShowHint = true;
                Nullable<Boolean> showHint = null;
                while (CanStartBranchLineTutorial && door.IsClosed && CalculateDistance(door.Element, LocalCharacter) < 2.5f && !HasOtherInteractiveEntity(door))
                {
                    HideTransformArrow(door.Transform);
                    // The hint switches to the button click only when the door the character can
                    // open is this door.
                    if (LocalCharacter.DoorOperator.CanOpenDoor() == door)
                    {
                        if (CompareExchange(ref showHint, true))
                        {
                            // The hint offset depends on door orientation: (55, 250) for vertical
                            // doors, (0, 90) otherwise.
                            if (door.Template.Direction == Door.Direction.Vertical)
                                ShowTransformHint(door.Transform, "Guide.G.Drip:ClickButtonOpenDoor", new Vector2D(55, 250));
                            else
                                ShowTransformHint(door.Transform, "Guide.G.Drip:ClickButtonOpenDoor", new Vector2D(0, 90));

                            // The coroutine waits on the button hint; the loop conditions are not
                            // rechecked until it returns.
                            yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Qte/Root", 0, UIHintType.Click,
                                          Vector2D.Zero, false);
                            firstShowHint = false;
                        }
                    }
                    else
                    {
                        if (CompareExchange(ref showHint, false))
                        {
                            if (firstShowHint)
                            {
                                if (door.Template.Direction == Door.Direction.Vertical)
                                    ShowTransformHint(door.Transform, "Guide.G.Drip.OpenDoor", new Vector2D(55, 250));
                                else
                                    ShowTransformHint(door.Transform, "Guide.G.Drip.OpenDoor", new Vector2D(0, 90));
                            }
                            else
                                HideTransformHint();
                            HideUIText(UITextType.Popup);
                            HideUIHint();
                        }
                    }
                    yield return null;
                }
                HideTransformHint();
                HideUIText(UITextType.Popup);
                HideUIHint();
                // The door arrow is restored whether or not the door was opened.
                ShowTransformArrow(door.Transform);
                yield return WaitForTime(100);
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        private IEnumerator StartDrivingBroomTutorial()
        {
            Broom broom = null;
            while (!CanStartBranchLineTutorial || broom == null)
            {
                // A broom is never chosen while the character is already driving.
                broom = LocalCharacter.VehicleDriver.IsDriving ? null : GetNearestInteractiveEntity<Broom>(2.5f);
                yield return null;
            }

            if (broom != null)
            {
                StopOtherTutorialCoroutines("StartBroom");

                HideTransformArrow(broom.Transform);
                ShowTransformHint(broom.Transform, "Guide.G.Drip:StartDrivingBroom", new Vector2D(-30, 50));
                
                while (CanStartBranchLineTutorial && broom.IsIdle && CalculateDistance(broom.Element, LocalCharacter) < 2.5f && !HasOtherInteractiveEntity(broom))
                    yield return null;
                HideTransformHint();
                HideUIText(UITextType.Popup);
                // The arrow comes back only if the broom was left unused.
                if (broom.IsIdle)
                    ShowTransformArrow(broom.Transform);
                // The dialog appears only if the player actually started driving, and at most once
                // per controller.
                if (LocalCharacter.VehicleDriver.IsDriving && !m_stopBroomIntroduce)
                {
                    yield return ShowUIText("Guide.C2.Dialog:IntroduceBroom", UITextType.Popup, UIAnchor.BottomRight,
                                            new Vector2D(-260, -140), new Vector2D(300, 100), true);
                    HideUIText(UITextType.Popup);
                    m_stopBroomIntroduce = true;
                }
                yield return WaitForTime(100);
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        private IEnumerator GrassTutorial()
        {
            HidableElement grass = null;
            while (!CanStartBranchLineTutorial || grass == null)
            {
                grass = GetNearestInteractiveEntity<HidableElement>(2.5f);
                yield return null;
            }
            // Unlike the other branches, this call sits outside the null check; the loop exit
            // already guarantees grass is non-null.
            StopOtherTutorialCoroutines("Grass");

            if (grass != null)
            {
                HideHidableTransformArrow(grass);
                
                Boolean firstShowHint = true;
                Boolean showHint = false;
                while (CanStartBranchLineTutorial && CalculateDistance(grass.Element, LocalCharacter) < 2.5f && !HasOtherInteractiveEntity(grass))
                {
                    if (!LocalCharacter.GrassHider.IsInGrass)
                    {
                        // The hide hint is shown only until the player first enters the grass;
                        // after that, leaving the grass does not bring it back.
                        if (firstShowHint && CompareExchange(ref showHint, true))
                            ShowTransformHint(grass.Transform, "Guide.G.Drip.GrassHide", new Vector2D(0, 70));
                    }
                    else if (CompareExchange(ref showHint, false))
                    {
                        HideTransformHint();
                        firstShowHint = false;
                    }
                    yield return null;
                }
                HideTransformHint();
                HideUIText(UITextType.Popup);
                ShowHidableTransformArrow(grass);
            }
            yield return WaitForTime(100);
            CreateCoroutine(MainLineTutorial(), "Main");
        }

        private IEnumerator IntroduceItemTutorial()
        {
            // Waits for TreasureOperator_OnTreasureOpened to record an item; this branch needs no
            // gate, because it is the case the gate exists for.
            while(m_lastOpenTreasureItem == null)
                yield return null;

            StopOtherTutorialCoroutines("Item");
            if (m_lastOpenTreasureItem is SkillPill && m_skillPillIntroduce == 0)
            {
                yield return ShowUIHint("Normal/InBattleWindow/CharacterBars/LocalCharacter/Buffs/SkillPill/Icon", 0,
                                        UIHintType.Highlight, new Vector2D(10, 0), false, false, new Vector2D(15, 15), new Vector2D(0, 0));

                yield return ShowUIText("Guide.G.Dialog:IntroduceSkillPill", UITextType.Popup, UIAnchor.BottomRight,
                                        new Vector2D(-260, -140), new Vector2D(300, 0), true);
                HideUIText(UITextType.Popup);
                HideUIHint();
                m_skillPillIntroduce++;
            }
            else if (m_lastOpenTreasureItem is Catcher && m_catcherIntroduce == 0)
            {
                HideUIText(UITextType.Popup);
                yield return WaitForTime(1800);
                yield return ShowUIText("Guide.C2.Dialog:IntroduceCatcher", UITextType.Popup, UIAnchor.BottomRight,
                                        new Vector2D(-260, -150), new Vector2D(300, 0), false);

                yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Item/Root", 0, UIHintType.Click, Vector2D.Zero, true);
                HideUIText(UITextType.Popup);
                HideUIHint();
                m_catcherIntroduce++;
            }
            // Clearing the item reopens CanStartBranchLineTutorial for the other branches.
            m_lastOpenTreasureItem = null;

            yield return WaitForTime(300);
            CreateCoroutine(MainLineTutorial(), "Main");
        }
        /// <summary>
        /// Gate checked by the treasure, door, broom and grass branches: closed while the character
        /// is dead, while an opened item awaits its introduction, or while carrying cheese. A null
        /// CheeseTransporter counts as not carrying.
        /// </summary>
        private Boolean CanStartBranchLineTutorial
        {
            get
            {
                if (LocalCharacter.Life.IsDead)
                    return false;
                if (m_lastOpenTreasureItem != null)
                    return false;
                return LocalCharacter.CheeseTransporter == null || !LocalCharacter.CheeseTransporter.IsTransportingCheese;
            }
        }
    }
}
