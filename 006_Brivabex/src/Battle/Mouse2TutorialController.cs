/*
 * Runs the second mouse tutorial as a set of cooperating coroutines on top of
 * BaseTutorialController. After a countdown and a short wait, a "Main" coroutine guides the player
 * through collecting energy potions and carrying them to a cheese lamp, then picking up cheese and
 * carrying it to a storage spot. A separate loop retunes the cat and mouse AI agents from the team
 * scores. The first pass of "Main" starts nine named branch tutorials that wait for a trigger; the
 * first to fire stops "Main" and the other branches, shows its hint, and then restarts "Main",
 * which launches the branches again. Treasure-opened events feed the item introduction through a
 * shared field.
 */
namespace Brivabex.Battle
{
    using System.Collections;

    using Brivabex.Physics;

    using Brivabex.Protocol.Battle;
    using Brivabex.Protocol.Battle.Tutorials;
    using Brivabex.Protocol.Analytics;

    /// <summary>
    /// Branch tutorials share state through the fields below and coordinate through coroutine
    /// names, so a branch name passed to StopOtherTutorialCoroutines must match the name it was
    /// created with.
    /// </summary>
    class Mouse2TutorialController : BaseTutorialController
    {
        /// <summary>
        /// Set when the branch coroutines are running; StartBranchLineTutorials checks it before
        /// starting them and StopOtherTutorialCoroutines clears it, so each restart of "Main"
        /// relaunches every branch.
        /// </summary>
        bool m_branchLineTutorialsStarted;

        /// <summary>
        /// Item from the last opened treasure that still awaits its introduction.
        /// IntroduceItemTutorial reads it and clears it, and CanStartBranchLineTutorial stays false
        /// while it is set.
        /// </summary>
        PickableItem m_lastOpenTreasureItem;
        /// <summary>
        /// Count of runner hints that ended with the player running or rolling. It is compared with
        /// m_useSkillLoops so the runner and skill hints take turns.
        /// </summary>
        int m_useRunnerLoops;
        int m_useSkillLoops;
        /// <summary>
        /// Last agent ids passed to ChangeCatAI and ChangeMouseAI. They start null, so the first
        /// evaluation always applies both agents.
        /// </summary>
        string m_lastCatAI;
        string m_lastMouseAI;
        /// <summary>
        /// These counters stay at zero until the matching introduction has been shown. The treasure
        /// handler only records an item whose counter is still zero.
        /// </summary>
        int m_skillPillIntroduce;
        int m_shieldintroduce;
        /// <summary>
        /// Set once the broom popup has been shown, so it appears at most once per controller.
        /// </summary>
        bool m_stopBroomIntroduce;

        public Mouse2TutorialController()
        {
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Selects the step group for this tutorial after the base initialization has run.
            StepGroupId = StepGroupId.MouseTutorial2;
        }

        /// <summary>
        /// The guide arrow coroutine, the main line and the AI loop are started here, and then the
        /// method waits until the game is over. This keeps the controller's own coroutine alive for
        /// the whole match.
        /// </summary>
        protected override IEnumerator MainCoroutine()
        {
            GameManager.ProcessController.ApplyCountdownStartedEvent();

            // Subscribes before any branch starts, so a treasure opened at any point can queue an
            // item introduction.
            LocalCharacter.TreasureOperator.OnTreasureOpened += TreasureOperator_OnTreasureOpened;

            // 引导箭头
            CreateGuideArrowCoroutine();

            // Delays the first guidance step by WaitForTime(4000) after the countdown event.
            yield return WaitForTime(4000);

            // Only "Main" and the branches get names because StopCoroutine targets them by name.
            // EstimateCatAI is unnamed, so no branch ever stops it.
            CreateCoroutine(MainLineTutorial(), "Main");
            CreateCoroutine(EstimateCatAI());

            yield return WaitForGameOver();
        }

        /// <summary>
        /// Keeps a newly opened item only if it is a SkillPill or a Tire whose introduction is
        /// still pending. Once IntroduceItemTutorial bumps the counter, later items of that kind
        /// are ignored.
        /// </summary>
        void TreasureOperator_OnTreasureOpened(TreasureOperator sender, Treasure treasure, PickableItem item)
        {
            if ((m_skillPillIntroduce == 0 && item as SkillPill != null) || (m_shieldintroduce == 0 && item as Tire != null))
            {
                m_lastOpenTreasureItem = item;
            }
        }

        /// <summary>
        /// Re-evaluates the score gap once per WaitForTime(1000) for the rest of the match and
        /// swaps the AI agents to match.
        /// </summary>
        IEnumerator EstimateCatAI()
        {
            while (true)
            {
                // Both scores are cast to int before they are compared, so any fractional part is
                // dropped.
                int catScore = (int)LocalCharacter.GameManager.TeamCat.Score;
                int mouseScore = (int)LocalCharacter.GameManager.TeamMouse.Score;

                // A cat lead gives Cat3 and Mouse2. A mouse lead of 0 to 2 gives Cat2 and Mouse1,
                // so a tie falls here: for example mouse 7 and cat 5 gives 7 − 5 = 2, which is
                // less than 3. A mouse lead of 3 or more gives Cat1, for example mouse 9 and cat 5
                // gives 4.
                if (catScore > mouseScore)
                {
                    TryChangeCatAI("Guide_Mouse2_Cat3");
                    TryChangeMouseAI("Guide_Mouse2_Mouse2");
                }
                else if (mouseScore - catScore < 3)
                {
                    TryChangeCatAI("Guide_Mouse2_Cat2");
                    TryChangeMouseAI("Guide_Mouse2_Mouse1");
                }
                else
                {
                    TryChangeCatAI("Guide_Mouse2_Cat1");
                    TryChangeMouseAI("Guide_Mouse2_Mouse1");
                }

                yield return WaitForTime(1000);
            }
        }

        /// <summary>
        /// Calls ChangeCatAI only when the agent differs from the last one applied. Without this
        /// check, the once-per-tick loop would reapply the same agent every tick.
        /// </summary>
        void TryChangeCatAI(string agentId)
        {
            if (m_lastCatAI != agentId)
            {
                ChangeCatAI(agentId);
                m_lastCatAI = agentId;
            }
        }

        void TryChangeMouseAI(string agentId)
        {
            if (m_lastMouseAI != agentId)
            {
                ChangeMouseAI(agentId);
                m_lastMouseAI = agentId;
            }
        }

        /// <summary>
        /// Runs until a branch stops it by name. Each branch ends by creating a new "Main", which
        /// starts here again and relaunches the branches.
        /// </summary>
        IEnumerator MainLineTutorial()
        {
            // The flag makes this a no-op unless the branches were stopped since they were last
            // started.
            StartBranchLineTutorials();

            while (true)
            {
                // 等待本角色重生
                yield return WaitForRespawn();

                // Potion phase: the outer loop repeats while the cheese spawner is idle. For
                // example, with a maximum of 3 and Energy at 1, the pick step runs until Energy
                // reaches 3, then the transport step runs. The idle state is checked again between
                // steps because the spawner can release cheese at any time.
                while (Scene.CheeseSpawner2.IsIdle)
                {
                    // 如果奶酪还未放出, 并且没满能量药水, 则去收集能量药水
                    while (Scene.CheeseSpawner2.IsIdle && LocalCharacter.EnergyPotionPicker.Energy < LocalCharacter.RuneManager.MaxPickableEnergyPotionCount)
                    {
                        yield return PickEnergyPotionTutorial();
                    }

                    if (Scene.CheeseSpawner2.IsIdle)
                    {
                        yield return TransportEnergyPotionTutorial();
                    }
                }

                // Cheese phase: alternates picking and carrying until no cheese is left in the
                // scene. The second check skips the carry step when the last cheese vanished while
                // the player was picking.
                while (Scene.Cheeses.Count > 0)
                {
                    // 如果奶酪已放出, 则去收集奶酪
                    yield return PickCheeseTutorial();

                    if (Scene.Cheeses.Count > 0)
                    {
                        yield return TransportCheeseTutorial();
                    }
                }
                
                // After both phases the loop pauses, then waits for a respawn again. Depending on
                // the respawn wait, this also covers the case where the spawner never left idle.
                yield return WaitForTime(1000);
            }
        }

        /// <summary>
        /// Guides the player to one potion. The step ends when that potion is gone, when energy is
        /// full, or when the spawner releases cheese, and the caller decides what comes next.
        /// </summary>
        IEnumerator PickEnergyPotionTutorial()
        {
            var energyPotion = GetNearestEnergyPotion();
            // The path target is looked up again on every evaluation, so it follows whichever
            // potion is nearest now, while the loop below watches only the potion captured at the
            // start.
            CreateNavPathCoroutine(() => { var energyPotion2 = GetNearestEnergyPotion(); return energyPotion2 != null ? energyPotion2.Transform : null; });

            yield return ShowUIText("Guide.M.Target:PickEnergyPotion", UITextType.Tips, UIAnchor.Bottom, new Vector2D(-260.0f, -150.0f), new Vector2D(300.0f, 100.0f), false);

            // If the first potion is destroyed, the tutorial ends and the caller picks a new
            // nearest potion. A null energyPotion ends the tutorial at once.
            while (energyPotion != null && !energyPotion.IsDestroyed)
            {
                // 如果奶酪还未放出, 并且没满能量药水, 则去收集能量药水
                if (Scene.CheeseSpawner2.IsIdle && LocalCharacter.EnergyPotionPicker.Energy < LocalCharacter.RuneManager.MaxPickableEnergyPotionCount)
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }

            // The tip is hidden and navigation stopped on every exit path, including the break, so
            // the next step starts with a clean screen.
            HideUIText(UITextType.Tips);
            StopNavPathCoroutine();

            yield return WaitForTime(1000);
        }

        IEnumerator TransportEnergyPotionTutorial()
        {
            // Unlike the other targets, the nearest cheese lamp is used without a null check.
            CreateNavPathCoroutine(() => GetNearestCheeseLamp().Transform);

            yield return ShowUIText("Guide.M.Target:TransportEnergyPotion", UITextType.Tips, UIAnchor.Bottom, new Vector2D(-260.0f, -150.0f), new Vector2D(300.0f, 100.0f), false);

            // Waits until the carried energy has been spent down to zero, or until the spawner
            // stops being idle.
            while (LocalCharacter.EnergyPotionPicker.Energy > 0 && Scene.CheeseSpawner2.IsIdle)
            {
                yield return null;
            }

            StopNavPathCoroutine();
            HideUIText(UITextType.Tips);

            yield return WaitForTime(1000);
        }

        IEnumerator PickCheeseTutorial()
        {
            CreateNavPathCoroutine(() => { var cheese2 = GetNearestCheese(); return cheese2 != null ? cheese2.Transform : null; });

            yield return ShowUIText("Guide.M.Target:PickCheese", UITextType.Tips, UIAnchor.Bottom, new Vector2D(-260.0f, -150.0f), new Vector2D(300.0f, 100.0f), false);

            // Ends when the player is holding a cheese or when no cheese is left in the scene.
            while (Scene.Cheeses.Count > 0 && LocalCharacter.CheeseTransporter.Cheese == null)
            {
                yield return null;
            }

            StopNavPathCoroutine();

            HideUIText(UITextType.Tips);
            
            yield return WaitForTime(1000);
        }

        IEnumerator TransportCheeseTutorial()
        {
            // The tip is shown before the path starts, the reverse of the other steps. The loop
            // then waits only on IsTransportingCheese.
            yield return ShowUIText("Guide.M.Target:TransportCheese", UITextType.Tips, UIAnchor.Bottom, new Vector2D(-260.0f, -150.0f), new Vector2D(300.0f, 100.0f), false);

            CreateNavPathCoroutine(() => { var cheeseStorageSpot = GetNearestCheeseStorageSpot(); return cheeseStorageSpot != null ? cheeseStorageSpot.Transform : null; });

            while (LocalCharacter.CheeseTransporter.IsTransportingCheese)
            {
                yield return null;
            }

            HideUIText(UITextType.Tips);
            StopNavPathCoroutine();

            yield return WaitForTime(1000);
        }

        /// <summary>
        /// Starts every branch under a fixed name, each with its own trigger. The names must match
        /// those in StopOtherTutorialCoroutines.
        /// </summary>
        void StartBranchLineTutorials()
        {
            if (!m_branchLineTutorialsStarted)
            {
                CreateCoroutine(GhostTutorial(), "Ghost");
                CreateCoroutine(IntroduceItemTutorial(), "Item");
                CreateCoroutine(ShieldTutorial(), "Shield");
                CreateCoroutine(RunnerTutorialLoop(), "Runner");
                CreateCoroutine(SkillTutorial(), "Skill");
                CreateCoroutine(OpenTreasureTutorial(), "Treasure");
                CreateCoroutine(OperateDoorTutorial(true, true), "OperateDoor");
                CreateCoroutine(StartDrivingBroomTutorial(), "StartBroom");
                CreateCoroutine(GrassTutorial(), "Grass");

                m_branchLineTutorialsStarted = true;
            }
        }

        /// <summary>
        /// Called by the winning branch with its own name. It hides all UI, stops "Main" and every
        /// other branch, but never the caller, because a coroutine stopping itself here would end
        /// before it shows its hint.
        /// </summary>
        void StopOtherTutorialCoroutines(string name)
        {
            HideAll();
            // "Main" is stopped even when the flag is false, so a branch always gets the screen to
            // itself.
            StopCoroutine("Main");

            if (m_branchLineTutorialsStarted)
            {
                StopOtherCoroutine(name, "Ghost");
                StopOtherCoroutine(name, "Item");
                StopOtherCoroutine(name, "Shield");
                StopOtherCoroutine(name, "Runner");
                StopOtherCoroutine(name, "Skill");
                StopOtherCoroutine(name, "Treasure");
                StopOtherCoroutine(name, "OperateDoor");
                StopOtherCoroutine(name, "StartBroom");
                StopOtherCoroutine(name, "Grass");

                // Clearing the flag lets the next "Main" start the branches again.
                m_branchLineTutorialsStarted = false;
            }
        }

        void StopOtherCoroutine(string selfName, string otherName)
        {
            if (selfName != otherName)
            {
                StopCoroutine(otherName);
            }
        }

        /// <summary>
        /// Waits for death, then teaches the ghost hammer. When the player is near a cat, it points
        /// at the skill button while the ghost can still use the hammer.
        /// </summary>
        IEnumerator GhostTutorial()
        {
            while (LocalCharacter.Life.IsAlive)
            {
                yield return null;
            }

            // Stopping "Main" here matters because the main line waits for a respawn and would
            // otherwise run alongside the ghost guidance.
            StopOtherTutorialCoroutines("Ghost");

            while (!LocalCharacter.Mouse.IsGhost)
            {
                yield return null;
            }

            HideUIText(UITextType.Tips);

            yield return ShowUIText("Guide.M.Target:HammerCat", UITextType.Tips, UIAnchor.Bottom, new Vector2D(-260.0f, -150.0f), new Vector2D(300, 0), false);
            CreateNavPathCoroutine(() => GetNearestCat(0f, float.MaxValue).Transform);

            bool showHint = false;
            // showHint tracks whether the click hint is up. It is changed through CompareExchange
            // when the cat distance crosses 1.5 in either direction, for example from 1.6 down to
            // 1.4 and back.
            while (LocalCharacter.Mouse.IsGhost && LocalCharacter.Mouse.CanUseGhostHammer())
            {
                var cat = GetNearestCat(0f, float.MaxValue);
                float distance = CalculateDistance(cat.Character, LocalCharacter);

                if (distance < 1.5f)
                {
                    if (CompareExchange(ref showHint, true))
                    {
                        yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root", 0, UIHintType.Click, Vector2D.Zero, false);
                    }
                }
                else if (CompareExchange(ref showHint, false))
                {
                    HideUIHint();
                }

                yield return null;
            }

            // The hammer loop can end while the hint is showing, so it is removed here.
            if (showHint)
            {
                HideUIHint();
            }

            HideUIText(UITextType.Tips);

            // Keeps the ghost path until revival, checking once per WaitForTime(1000), and only
            // then hands control back to "Main".
            while (LocalCharacter.Life.IsDead)
            {
                yield return WaitForTime(1000);
            }

            StopNavPathCoroutine();

            CreateCoroutine(MainLineTutorial(), "Main");
        }

        /// <summary>
        /// Hints at the run button when a roll is possible and a cat is found with
        /// GetNearestCat(1.0f, 3.0f, true).
        /// </summary>
        IEnumerator RunnerTutorialLoop()
        {
            Cat nearestCat = null;
            // The loop also holds while runner uses exceed skill uses. After a successful run from
            // 0 and 0, the count becomes 1 against 0, so this branch waits until the skill hint
            // has been acted on once.
            while (nearestCat == null || m_useRunnerLoops > m_useSkillLoops)
            {
                nearestCat = !LocalCharacter.Runner.CanRoll(true, true) ? null : GetNearestCat(1.0f, 3.0f, true);
                yield return null;
            }

            StopOtherTutorialCoroutines("Runner");

            ShowTransformHint(nearestCat.Transform, "Guide.M.Drip:UseRun", new Vector2D(0, 135));
            ShowUI("Normal/InBattleWindow/CustomLayout/Run");
            yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Run/Root", 0, UIHintType.Click, Vector2D.Zero, false);

            // Ends on death, on a run or roll, or once the cat is 4.0 or more away.
            while (LocalCharacter.Life.IsAlive && !LocalCharacter.Runner.IsRunning && !LocalCharacter.Runner.IsRolling && CalculateDistance(nearestCat.Character, LocalCharacter) < 4.0f)
            {
                yield return null;
            }

            HideUIText(UITextType.Tips);
            HideUIHint();
            HideTransformHint();

            // The count rises only when the player acted on the hint, not when they died or the
            // cat moved away.
            if (LocalCharacter.Runner.IsRolling || LocalCharacter.Runner.IsRunning)
            {
                ++m_useRunnerLoops;
            }

            yield return WaitForTime(300);
            CreateCoroutine(MainLineTutorial(), "Main");
        }

        /// <summary>
        /// The skill counterpart of RunnerTutorialLoop: it needs CanUseSkill and a cat from
        /// GetNearestCat(0.0f, 3.5f, true). Its turn check is the mirror image, so the two hints
        /// alternate.
        /// </summary>
        IEnumerator SkillTutorial()
        {
            Cat nearestCat = null;
            while (nearestCat == null || m_useSkillLoops > m_useRunnerLoops)
            {
                nearestCat = !LocalCharacter.CharacterSkill.CanUseSkill() ? null : GetNearestCat(0.0f, 3.5f, true);
                yield return null;
            }

            StopOtherTutorialCoroutines("Skill");

            ShowTransformHint(nearestCat.Transform, "Guide.M.Drip:UseSmokeBombSkill", new Vector2D(0, 135));
            ShowUI("Normal/InBattleWindow/CustomLayout/Skill");
            yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Skill/Root", 0, UIHintType.Click, Vector2D.Zero, false);

            while (LocalCharacter.Life.IsAlive && !LocalCharacter.CharacterSkill.IsBeingUsed && CalculateDistance(nearestCat.Character, LocalCharacter) < 4.0f)
            {
                yield return null;
            }

            HideUIText(UITextType.Tips);
            HideUIHint();
            HideTransformHint();

            // Counted only when the skill is actually in use at exit, which keeps the alternation
            // with the runner hint tied to real use.
            if (LocalCharacter.CharacterSkill.IsBeingUsed)
            {
                ++m_useSkillLoops;
            }

            yield return WaitForTime(300);
            CreateCoroutine(MainLineTutorial(), "Main");
        }

        /// <summary>
        /// Shows an open-treasure hint while the player stands within 2.5 of a treasure and no
        /// branch-blocking state holds.
        /// </summary>
        IEnumerator OpenTreasureTutorial()
        {
            Treasure treasure = null;
            while (!CanStartBranchLineTutorial || treasure == null)
            {
                treasure = GetNearestInteractiveEntity<Treasure>(2.5f);

                yield return null;
            }

            // The wait loop only exits with a non-null treasure, so this branch always runs.
            if (treasure != null)
            {
                StopOtherTutorialCoroutines("Treasure");

                // Cleared so that opening this treasure is the only thing that sets the field.
                // Once the handler records an item, CanStartBranchLineTutorial turns false and the
                // loop below ends. The restarted branches then let IntroduceItemTutorial present
                // it.
                m_lastOpenTreasureItem = null;

                HideTreasureTransformArrow(treasure);

                bool? showHint = null;
                // showHint starts null, so the first CompareExchange to false shows the transform
                // hint once for this visit.
                while (CanStartBranchLineTutorial && !treasure.IsDestroyed && CalculateDistance(treasure.Item, LocalCharacter) < 2.5f && !HasOtherInteractiveEntity(treasure))
                {
                    if (CompareExchange(ref showHint, false))
                    {
                        ShowTransformHint(treasure.Transform, "Guide.G.Drip:OpenTreasure", new Vector2D(0.0f, 45.0f));
                    }

                    yield return null;
                }

                // The treasure arrow hidden above is restored on every exit, whether the treasure
                // was opened, the player left, or another interactive entity came into range.
                ShowTreasureTransformArrow(treasure);

                HideUIText(UITextType.Tips);
                HideUIHint();
                HideTransformHint();

                yield return WaitForTime(300);
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        /// <summary>
        /// Triggers when a shield item is usable and a cat is found with GetNearestCat(0.0f, 2.5f,
        /// false). It points at the item button until the shield is used, the cat is 4.0 or more
        /// away, or a branch-blocking state begins.
        /// </summary>
        IEnumerator ShieldTutorial()
        {
            Cat cat = null;
            while (!CanStartBranchLineTutorial || !CanUseShield(out cat))
            {
                yield return null;
            }

            if (cat != null)
            {
                StopOtherTutorialCoroutines("Shield");

                yield return ShowUIText("Guide.M2.Target:UseShield", UITextType.Tips, UIAnchor.Bottom, new Vector2D(-260.0f, -150.0f), new Vector2D(300.0f, 0.0f), false);
                yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Item/Root", 0, UIHintType.Click, Vector2D.Zero, false);
                while (CanStartBranchLineTutorial && CanUseShield() && CalculateDistance(cat.Character, LocalCharacter) < 4.0f)
                {
                    yield return null;
                }

                HideUIHint();
                HideUIText(UITextType.Tips);

                yield return WaitForTime(300);
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        /// <summary>
        /// True only while the player holds an item whose template id is "Shield" and the item
        /// picker allows using it.
        /// </summary>
        bool CanUseShield()
        {
            if (!LocalCharacter.ItemPicker.IsHoldingItem || LocalCharacter.ItemPicker.HoldingItem.ItemTemplate.Id != "Shield" || !LocalCharacter.ItemPicker.CanUseItem())
            {
                return false;
            }

            return true;
        }

        bool CanUseShield(out Cat cat)
        {
            cat = null;

            if (!CanUseShield())
            {
                return false;
            }

            // The cat is looked up only after the item checks pass; otherwise the out value stays
            // null.
            cat = GetNearestCat(0.0f, 2.5f, false);
            return cat != null;
        }

        /// <summary>
        /// Both flags default to true and the only caller passes true for both. A false flag makes
        /// that door state fall through to the break, which ends the tutorial.
        /// </summary>
        IEnumerator OperateDoorTutorial(bool enableOpenDoor = true, bool enableCloseDoor = true)
        {
            Door door = null;
            while (!CanStartBranchLineTutorial || door == null)
            {
                door = GetNearestInteractiveEntity<Door>(2.5f);

                yield return null;
            }

            if (door != null)
            {
                StopOtherTutorialCoroutines("OperateDoor");

                // The door arrow is hidden while the hint is active and shown again after the
                // loop.
                HideTransformArrow(door.Transform);

                bool firstShowHint = true;
                bool? showOpenHint = null;
                bool? showCloseHint = null;
                // One state machine per frame while the player stays within 2.5. A locked door
                // clears any hints and resets both tri-state flags to null, so unlocking shows
                // them again from scratch.
                while (CanStartBranchLineTutorial && CalculateDistance(door.Element, LocalCharacter) < 2.5f && !HasOtherInteractiveEntity(door))
                {
                    if (door.IsLocked)
                    {
                        if (showOpenHint.HasValue || showCloseHint.HasValue)
                        {
                            HideTransformHint();
                            HideUIText(UITextType.Popup);
                            HideUIText(UITextType.Tips);
                            HideUIHint();
                            showOpenHint = null;
                            showCloseHint = null;
                        }
                    }
                    else if (door.IsClosed && enableOpenDoor)
                    {
                        // The click hint on the Qte button appears only when the door operator
                        // reports this exact door as openable. Otherwise the player is near but
                        // not yet in position.
                        if (LocalCharacter.DoorOperator.CanOpenDoor() == door)
                        {
                            if (CompareExchange(ref showOpenHint, true))
                            {
                                // Vertical doors use a larger screen offset (55, 250) so the
                                // hint is not covered by the door model.
                                if (door.Template.Direction == Door.Direction.Vertical)
                                {
                                    ShowTransformHint(door.Transform, "Guide.G.Drip:ClickButtonOpenDoor", new Vector2D(55.0f, 250.0f));
                                }
                                else
                                {
                                    ShowTransformHint(door.Transform, "Guide.G.Drip:ClickButtonOpenDoor", new Vector2D(0.0f, 90.0f));
                                }

                                yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Qte/Root", 0, UIHintType.Click, Vector2D.Zero, false);
                                firstShowHint = false;
                            }
                        }
                        else if (CompareExchange(ref showOpenHint, false))
                        {
                            // Before any click hint has been shown, the out-of-position case shows
                            // the approach hint. After one has been shown it only hides the hint,
                            // so the approach text is not repeated.
                            if (firstShowHint)
                            {
                                if (door.Template.Direction == Door.Direction.Vertical)
                                {
                                    ShowTransformHint(door.Transform, "Guide.G.Drip.OpenDoor", new Vector2D(55.0f, 250.0f));
                                }
                                else
                                {
                                    ShowTransformHint(door.Transform, "Guide.G.Drip.OpenDoor", new Vector2D(0.0f, 90.0f));
                                }
                            }
                            else
                            {
                                HideTransformHint();
                            }

                            HideUIText(UITextType.Tips);
                            HideUIHint();
                        }
                    }
                    else if (door.IsOpen && enableCloseDoor)
                    {
                        // Close-door handling mirrors the open case, but uses a larger horizontal
                        // offset of (0, 115).
                        if (LocalCharacter.DoorOperator.CanCloseDoor() == door)
                        {
                            if (CompareExchange(ref showCloseHint, true))
                            {
                                if (door.Template.Direction == Door.Direction.Vertical)
                                {
                                    ShowTransformHint(door.Transform, "Guide.M2.Target:CloseDoor", new Vector2D(55.0f, 250.0f));
                                }
                                else
                                {
                                    ShowTransformHint(door.Transform, "Guide.M2.Target:CloseDoor", new Vector2D(0.0f, 115.0f));
                                }

                                yield return ShowUIHint("Normal/InBattleWindow/CustomLayout/Qte/Root", 0, UIHintType.Click, Vector2D.Zero, false);
                                firstShowHint = false;
                            }
                        }
                        else if (CompareExchange(ref showCloseHint, false))
                        {
                            if (firstShowHint)
                            {
                                if (door.Template.Direction == Door.Direction.Vertical)
                                {
                                    ShowTransformHint(door.Transform, "Guide.G.Drip.CloseDoor", new Vector2D(55.0f, 250.0f));
                                }
                                else
                                {
                                    ShowTransformHint(door.Transform, "Guide.G.Drip.CloseDoor", new Vector2D(0.0f, 115.0f));
                                }
                            }
                            else
                            {
                                HideTransformHint();
                            }

                            HideUIText(UITextType.Popup);
                            HideUIHint();
                        }
                    }
                    else
                    {
                        // A door that is neither locked, closed with opening enabled, nor open
                        // with closing enabled ends the loop.
                        break;
                    }

                    yield return null;
                }

                HideTransformHint();
                HideUIText(UITextType.Tips);
                HideUIText(UITextType.Popup);
                HideUIHint();

                // Everything the loop might have shown is hidden before the arrow returns, because
                // the exit can happen from any state.
                ShowTransformArrow(door.Transform);

                yield return WaitForTime(300);
                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        IEnumerator StartDrivingBroomTutorial()
        {
            Broom broom = null;
            while (!CanStartBranchLineTutorial || broom == null)
            {
                // No broom is selected while the player is already driving, so this hint only
                // fires for someone on foot.
                broom = LocalCharacter.VehicleDriver.IsDriving ? null : GetNearestInteractiveEntity<Broom>(2.5f);

                yield return null;
            }

            if (broom != null)
            {
                StopOtherTutorialCoroutines("StartBroom");

                HideTransformArrow(broom.Transform);

                ShowTransformHint(broom.Transform, "Guide.G.Drip:StartDrivingBroom", new Vector2D(-30.0f, 50.0f));
                while (CanStartBranchLineTutorial && broom.IsIdle && CalculateDistance(broom.Element, LocalCharacter) < 2.5f && !HasOtherInteractiveEntity(broom))
                {
                    yield return null;
                }

                HideTransformHint();

                // The arrow returns only if the broom was left idle. A broom that is in use keeps
                // it hidden.
                if (broom.IsIdle)
                {
                    ShowTransformArrow(broom.Transform);
                }

                // Mounting the broom is what ends the loop above. In that case the intro popup
                // runs once, and the popup call is awaited before it is hidden.
                if (LocalCharacter.VehicleDriver.IsDriving && !m_stopBroomIntroduce)
                {
                    yield return ShowUIText("Guide.M2.Dialog:IntroduceBroom", UITextType.Popup, UIAnchor.Bottom, new Vector2D(-260.0f, -140.0f), new Vector2D(300.0f, 100.0f), true);
                    HideUIText(UITextType.Popup);
                    m_stopBroomIntroduce = true;
                }

                yield return WaitForTime(300);

                CreateCoroutine(MainLineTutorial(), "Main");
            }
        }

        /// <summary>
        /// Hints at hiding in nearby grass within 2.5 until the player leaves, another interactive
        /// entity appears, or a branch-blocking state begins.
        /// </summary>
        IEnumerator GrassTutorial()
        {
            HidableElement grass = null;
            while (!CanStartBranchLineTutorial || grass == null)
            {
                grass = GetNearestGrass(2.5f);

                yield return null;
            }
            // Unlike the other branches, it stops the others before the null check. The wait loop
            // guarantees a non-null grass here anyway.
            StopOtherTutorialCoroutines("Grass");

            if (grass != null)
            {
                HideHidableTransformArrow(grass);

                bool firstShowHint = true;
                bool showHint = false;
                while (CanStartBranchLineTutorial && CalculateDistance(grass.Element, LocalCharacter) < 2.5f && !HasOtherInteractiveEntity(grass))
                {
                    if (!LocalCharacter.GrassHider.IsInGrass)
                    {
                        // firstShowHint stops the hint from reappearing after the player has once
                        // entered the grass during this run.
                        if (firstShowHint && CompareExchange(ref showHint, true))
                        {
                            ShowTransformHint(grass.Transform, "Guide.G.Drip.GrassHide", new Vector2D(0.0f, 70.0f));
                        }
                    }
                    else if (CompareExchange(ref showHint, false))
                    {
                        // Entering the grass hides the hint and ends the first-show window.
                        HideTransformHint();
                        firstShowHint = false;
                    }

                    yield return null;
                }

                HideTransformHint();
                HideUIText(UITextType.Tips);

                ShowHidableTransformArrow(grass);
            }

            yield return WaitForTime(300);
            CreateCoroutine(MainLineTutorial(), "Main");
        }

        /// <summary>
        /// Presents the item queued by the treasure handler, then clears it so that branch
        /// tutorials can start again.
        /// </summary>
        IEnumerator IntroduceItemTutorial()
        {
            while (m_lastOpenTreasureItem == null)
            {
                yield return null;
            }

            StopOtherTutorialCoroutines("Item");

            // The SkillPill path highlights the buff icon and shows a popup; the Tire path shows
            // the shield popup after a pause. Each path bumps its counter, so that kind is never
            // introduced again.
            if (m_lastOpenTreasureItem as SkillPill != null && m_skillPillIntroduce == 0)
            {
                yield return ShowUIHint("Normal/InBattleWindow/CharacterBars/LocalCharacter/Buffs/SkillPill/Icon", 0, UIHintType.Highlight, new Vector2D(10, 0), false, false, new Vector2D(10, 10), new Vector2D(0, 0));
                yield return ShowUIText("Guide.G.Dialog:IntroduceSkillPill", UITextType.Popup, UIAnchor.Bottom, new Vector2D(-260, -140), new Vector2D(300, 0), true);
                HideUIText(UITextType.Popup);
                HideUIHint();
                m_skillPillIntroduce++;
            }
            else if (m_lastOpenTreasureItem as Tire != null && m_shieldintroduce == 0)
            {
                HideUIText(UITextType.Tips);
                yield return WaitForTime(1000);
                yield return ShowUIText("Guide.M2.Dialog:IntroduceShield", UITextType.Popup, UIAnchor.Bottom, new Vector2D(-260.0f, -150.0f), new Vector2D(300.0f, 0.0f), true);
                HideUIText(UITextType.Popup);
                m_shieldintroduce++;
            }

            // Cleared even if neither branch matched, so CanStartBranchLineTutorial cannot stay
            // blocked.
            m_lastOpenTreasureItem = null;
            yield return WaitForTime(300);
            CreateCoroutine(MainLineTutorial(), "Main");
        }

        /// <summary>
        /// Shared gate for the treasure, shield, door, broom and grass branches. The ghost, runner,
        /// skill and item branches do not check it.
        /// </summary>
        bool CanStartBranchLineTutorial
        {
            get
            {
                if (LocalCharacter.Life.IsDead)
                {
                    return false;
                }

                // Blocks other branches while an item introduction is pending, so
                // IntroduceItemTutorial gets to run first.
                if (m_lastOpenTreasureItem != null)
                {
                    return false;
                }

                // The transporter is null-checked here, unlike in the main line. A player carrying
                // cheese gets no branch hints.
                if (LocalCharacter.CheeseTransporter != null && LocalCharacter.CheeseTransporter.IsTransportingCheese)
                {
                    return false;
                }

                return true;
            }
        }
    }
}
