/*
 * Runs a battle tutorial on top of the shared tutorial controller: it names the players, reports
 * tutorial steps on game events, and gives subclasses queries that find the nearest matching scene
 * component to the local character. OnStart hooks game start and game over. Game start reads the
 * first-run flag and, in Tag gameplay, hooks team score changes. All these events end in StepLog,
 * which sends a message for the logged-in user or writes a debug line. GetNearestInteractiveEntity
 * chains several nearest queries with a shrinking radius and caches the winner for one simulator
 * tick. The arrow helpers track treasures and hidable groups in dictionaries so each gets at most
 * one arrow.
 */
using Brivabex.App;
using Brivabex.Protocol.Analytics;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Tutorials;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Brivabex.Battle
{
    abstract class BaseTutorialController : TutorialController
    {
        /// <summary>
        /// Simulator time at which m_interactiveEntity was last computed. It starts null, so the
        /// first query compares false against any tick and always computes.
        /// </summary>
        private uint? m_interactiveEntityUpdateTime = null;
        /// <summary>
        /// Cached winner of GetNearestInteractiveEntity for the tick in
        /// m_interactiveEntityUpdateTime; it stays null when nothing was in range that tick.
        /// </summary>
        private Component m_interactiveEntity = null;
        /// <summary>
        /// Copied from the guide director when the game starts and sent with every step message.
        /// </summary>
        private bool m_isFirst = false;

        /// <summary>
        /// Treasures that currently carry an arrow, keyed by id; GuideArrowCoroutine re-shows the
        /// arrow of every entry on each pass.
        /// </summary>
        private Dictionary<InstanceId, Treasure> m_treasures = new Dictionary<InstanceId, Treasure>();
        /// <summary>
        /// Keyed by template group id, not by element, so each group holds at most one stored
        /// element and one arrow.
        /// </summary>
        private Dictionary<uint, HidableElement> m_hidables = new Dictionary<uint, HidableElement>();

        protected BaseTutorialController()
        {

        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The counter is pre-incremented, so AI players are numbered from 1 in the order of
            // Scene.Settings.Players; for example [human, AI, AI] gives Me, NPC1, NPC2.
            int npcIndex = 0;
            foreach (var playerSettings in Scene.Settings.Players)
            {
                if (playerSettings.IsAI)
                {
                    playerSettings.UserDisplayName = AppRuntime.StringTable[$"Guide.PlayerName:NPC{++npcIndex}"];
                }
                else
                {
                    playerSettings.UserDisplayName = AppRuntime.StringTable[$"Guide.PlayerName:Me"];
                }
            }
        }        

        protected override void OnStart()
        {
            base.OnStart();
            // Both handlers are added here and are not removed anywhere in this class.
            Scene.GameManager.ProcessController.OnGameStarted += OnGameStarted;
            Scene.GameManager.ProcessController.OnGameOver += OnGameOver;
        }

        private void OnGameStarted(ProcessController sender)
        {
            // Context is cast directly, so a context that is not a GuideDirector throws
            // InvalidCastException here.
            m_isFirst = ((Guide.GuideDirector)Context).IsFirst;
            if (Scene.Settings.BattleGameplay == BattleGameplay.Tag)
            {
                // Every character's player score manager gets the handler, so each change raised
                // by any of them produces one step log.
                foreach (var cmpt in Scene.Characters)
                {
                    cmpt.Player.ScoreManager.OnTeamScoreChanged += ScoreManager_OnTeamScoreChanged;
                }
            }
        }

        void ScoreManager_OnTeamScoreChanged(ScoreManager sender)
        {
            // Reports which side scored by passing whether the changed team is the cat team.
            StepLog(StepId.BattleResult, sender.Team.IsCat);
        }

        private void OnGameOver(ProcessController sender)
        {
            // ScoreBattle games log no win, draw or lose step at all.
            if(Scene.Settings.BattleGameplay == BattleGameplay.ScoreBattle)
            {
                return;
            }

            // Any result other than Win, Tie or Lose leaves None, and a None step is still logged.
            var stepId = StepId.None;
            switch (LocalCharacter.Team.GameResult.Value)
            {
                case GameResultType.Win:
                    stepId = StepId.BattleWin;
                    break;
                case GameResultType.Tie:
                    stepId = StepId.BattleDraw;
                    break;
                case GameResultType.Lose:
                    stepId = StepId.BattleLose;
                    break;
            }            
            StepLog(stepId);
        }

        protected CheeseLamp GetNearestCheeseLamp()
        {
            // Every nearest query below follows this scan. The null check ignores the initial
            // distance of 0, and the strict less-than keeps the first component in enumeration
            // order on ties. The result is null when nothing qualifies.
            CheeseLamp nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.CheeseLamps)
            {
                float d = CalculateDistance(cmpt.Entity, LocalCharacter);
                if (nearestCmpt == null || d < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = d;
                }
            }
            return nearestCmpt;
        }

        protected EnergyPotion GetNearestEnergyPotion(float? maxDistance = null)
        {
            EnergyPotion nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.EnergyPotions)
            {
                float d = CalculateDistance(cmpt.Entity, LocalCharacter);
                // A null maxDistance means no limit. The bound is inclusive, so a potion at
                // exactly maxDistance is still kept.
                if (maxDistance != null && maxDistance < d)
                {
                    continue;
                }
                if (nearestCmpt == null || d < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = d;
                }
            }
            return nearestCmpt;
        }

        protected Cheese GetNearestCheese(float? maxDistance = null, bool checkIdle = true)
        {
            Cheese ret = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.Cheeses)
            {
                // By default only idle cheeses count; passing checkIdle false considers every
                // cheese in the scene.
                if (checkIdle && false == cmpt.IsIdle)
                {
                    continue;
                }
                float d = CalculateDistance(cmpt.Entity, LocalCharacter);
                if (maxDistance != null && maxDistance < d)
                {
                    continue;
                }
                if (ret == null || d < nearestDistance)
                {
                    ret = cmpt;
                    nearestDistance = d;
                }
            }
            return ret;
        }

        protected CheeseStorageSpot GetNearestCheeseStorageSpot()
        {
            CheeseStorageSpot nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.CheeseStorageSpots)
            {
                // Only the player's own team's spots take its cheese.
                if (!cmpt.IsOwnerTeam(LocalCharacter.Team))
                {
                    continue;
                }
                float d = CalculateDistance(cmpt.Entity, LocalCharacter);
                if (nearestCmpt == null || d < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = d;
                }
            }
            return nearestCmpt;
        }

        protected Cat GetNearestCat(float minDistance, float maxDistance, bool checkChasingSelf = false)
        {
            Cat nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.Cats)
            {
                // With checkChasingSelf set, only cats whose AI is chasing the local character's
                // mouse are considered.
                if (checkChasingSelf && cmpt.AI.GetChasingMouse() != LocalCharacter.Mouse)
                {
                    continue;
                }
                float d = CalculateDistance(cmpt.Character, LocalCharacter);
                // The range is inclusive at both ends here, unlike the mouse and enemy-cat
                // queries, which exclude both bounds.
                if (d > maxDistance || d < minDistance) 
                {
                    continue;
                }
                if (nearestCmpt == null || d < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = d;
                }
            }
            return nearestCmpt;
        }

        protected Mouse GetNearestMouse(float minDistance, float maxDistance, bool isGhost = false)
        {
            Mouse nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.Mice)
            {
                // isGhost true keeps only dead mice and false keeps only living ones.
                if (isGhost != cmpt.Life.IsDead)
                {
                    continue;
                }
                float d = CalculateDistance(cmpt.Entity, LocalCharacter);
                // Both bounds are exclusive: with minDistance 0, a mouse at distance exactly 0 is
                // skipped, and one at exactly maxDistance is skipped too.
                if (d >= maxDistance || d <= minDistance)
                {
                    continue;
                }
                if (nearestCmpt == null || d < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = d;
                }
            }
            return nearestCmpt;
        }

        protected Mouse GetNearestFriendlyMouse(float minDistance, float maxDistance, bool isGhost = false)
        {
            Mouse nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.Mice)
            {
                if (isGhost != cmpt.Life.IsDead)
                {
                    continue;
                }
                // Same filters as GetNearestMouse, plus the mouse must be on the local character's
                // team.
                if (cmpt.Team != LocalCharacter.Team)
                {
                    continue;
                }

                float distance = CalculateDistance(cmpt.Entity, LocalCharacter);
                if (distance >= maxDistance || distance <= minDistance)
                {
                    continue;
                }

                if (nearestCmpt == null || distance < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = distance;
                }
            }
            return nearestCmpt;
        }

        protected Mouse GetFarthestMouse(bool isGhost = false)
        {
            Mouse farthestCmpt = null;
            float farthestDistance = 0;
            foreach (var cmpt in Scene.Mice)
            {
                if (isGhost != cmpt.Life.IsDead)
                {
                    continue;
                }
                float distance = CalculateDistance(cmpt.Entity, LocalCharacter);
                // Strict greater-than keeps the first mouse on ties; there is no distance range,
                // only the life-state filter.
                if (farthestCmpt == null || distance > farthestDistance)
                {
                    farthestCmpt = cmpt;
                    farthestDistance = distance;
                }
            }
            return farthestCmpt;
        }

        protected Cat GetNearestEnemyCat(float minDistance, float maxDistance)
        {
            Cat nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.Cats)
            {
                // Cats on the local character's team are skipped; the range bounds are exclusive.
                if (cmpt.Team == LocalCharacter.Team)
                {
                    continue;
                }

                float distance = CalculateDistance(cmpt.Entity, LocalCharacter);
                if (distance >= maxDistance || distance <= minDistance)
                {
                    continue;
                }

                if (nearestCmpt == null || distance < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = distance;
                }
            }
            return nearestCmpt;
        }

        protected Treasure GetNearestTreasure(float maxDistance)
        {
            Treasure nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.Treasures)
            {
                float d = CalculateDistance(cmpt.Entity, LocalCharacter);
                if (d > maxDistance)
                {
                    continue;
                }
                if (nearestCmpt == null || d < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = d;
                }
            }
            return nearestCmpt;
        }

        protected Door GetNearestDoor(float maxDistance, bool? isOpening = null)
        {
            Door nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.Doors)
            {
                // A null isOpening accepts every door, true skips closed doors, and false skips
                // open ones.
                if (isOpening == true && cmpt.IsClosed)
                {
                    continue;
                }
                if (isOpening == false && cmpt.IsOpen)
                {
                    continue;
                }
                float d = CalculateDistance(cmpt.Entity, LocalCharacter);
                if (d > maxDistance)
                {
                    continue;
                }
                if (nearestCmpt == null || d < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = d;
                }
            }
            return nearestCmpt;
        }

        protected Broom GetNearestBroom(float maxDistance)
        {
            Broom nearestCmpt = null;
            float nearestDistance = 0;
            foreach (var cmpt in Scene.Brooms)
            {
                // Only idle brooms are measured; the maxDistance bound is inclusive.
                if (cmpt.IsIdle)
                {
                    float d = CalculateDistance(cmpt.Entity, LocalCharacter);
                    if (d > maxDistance)
                    {
                        continue;
                    }
                    if (nearestCmpt == null || d < nearestDistance)
                    {
                        nearestCmpt = cmpt;
                        nearestDistance = d;
                    }
                }
            }
            return nearestCmpt;
        }

        protected HidableElement GetNearestGrass(float maxDistance)
        {
            HidableElement nearestCmpt = null;
            float nearestDistance = 0;
            // Every entry in Scene.HidableElements is a candidate, with no filter other than the
            // inclusive distance bound.
            foreach (var cmpt in Scene.HidableElements)
            {
                float d = CalculateDistance(cmpt.Entity, LocalCharacter);
                if (d > maxDistance)
                {
                    continue;
                }
                if (nearestCmpt == null || d < nearestDistance)
                {
                    nearestCmpt = cmpt;
                    nearestDistance = d;
                }
            }
            return nearestCmpt;
        }

        protected IEnumerator WaitForRespawn()
        {
            // Yields once per resume while the local character is dead, and ends at once if the
            // character is already alive.
            while (LocalCharacter.Life.IsDead)
            {
                yield return null;
            }
        }

        protected static bool CompareExchange(ref bool? value, bool targetValue)
        {
            // Returns true only when the value was changed. For the nullable overload, null equals
            // neither target, so the first call on a null value always sets it and returns true.
            if (value == targetValue)
            {
                return false;
            }
            value = targetValue;
            return true;
        }

        protected static bool CompareExchange(ref bool value, bool targetValue)
        {
            if (value == targetValue)
            {
                return false;
            }
            value = targetValue;
            return true;
        }

        protected void CreateNavPathCoroutine(Func<Transform> findTarget)
        {
            // The coroutine is registered under the name "NavPath" so that StopNavPathCoroutine
            // can stop it by that name.
            CreateCoroutine(NavPathCoroutine(findTarget), "NavPath");
        }

        IEnumerator NavPathCoroutine(Func<Transform> findTarget)
        {
            while (true)
            {
                // The target is looked up again on every pass, so the path follows a target that
                // moves or changes. After showing a path it waits 2000; with no target it retries
                // after only 1000.
                var target = findTarget();
                if (target != null)
                {
                    ShowNavPath(LocalCharacter.Transform, target);
                    yield return WaitForTime(2000);
                }
                else
                {
                    yield return WaitForTime(1000);
                }
            }
        }

        protected void StopNavPathCoroutine()
        {
            // The coroutine is stopped before the path is hidden, so a pending pass cannot show it
            // again after the hide.
            StopCoroutine("NavPath");
            HideNavPath();
        }

        /// <summary>
        /// Clears tips, popups, the UI hint, the nav path and the transform hint; transform arrows
        /// and the dictionaries are left untouched.
        /// </summary>
        protected void HideAll()
        {
            HideUIText(UITextType.Tips);
            HideUIText(UITextType.Popup);
            HideUIHint();
            StopNavPathCoroutine();
            HideTransformHint();
        }

        public void ShowHidableTransformArrow(HidableElement hidableElement)
        {
            // A second element of a group that is already tracked is ignored, so only the first
            // element of each group shows an arrow.
            if (true == m_hidables.ContainsKey(hidableElement.TheTemplate.GroupId))
            {
                return;
            }

            ShowTransformArrow(hidableElement.Transform);
            m_hidables.Add(hidableElement.TheTemplate.GroupId, hidableElement);
        }

        public void HideHidableTransformArrow(HidableElement hidableElement)
        {
            // The arrow removed is the one on the stored element, which may be a different member
            // of the same group than the one passed in.
            if (m_hidables.TryGetValue(hidableElement.TheTemplate.GroupId, out HidableElement cmpt))
            {
                HideTransformArrow(cmpt.Transform);
                m_hidables.Remove(hidableElement.TheTemplate.GroupId);
            }
        }

        public void ShowTreasureTransformArrow(Treasure treasure)
        {
            // Treasure ids deduplicate arrows, so showing the same treasure twice adds no second
            // entry.
            if (m_treasures.ContainsKey(treasure.Id))
            {
                return;
            }

            m_treasures.Add(treasure.Id, treasure);
            ShowTransformArrow(treasure.Transform);
        }

        public void HideTreasureTransformArrow(Treasure treasure)
        {
            // Remove returns false for an untracked treasure, so no arrow is hidden for it.
            if (m_treasures.Remove(treasure.Id))
            {
                HideTransformArrow(treasure.Transform);
            }
        }

        protected void CreateGuideArrowCoroutine()
        {
            // Arrows go at once on every door and broom and on one element per hidable group.
            // Treasures already in the scene get none here; treasures get arrows only through the
            // creation handler. Each call adds the entity handlers again.
            foreach (var cmpt in Scene.Doors)
            {
                ShowTransformArrow(cmpt.Transform);
            }
            foreach (var cmpt in Scene.Brooms)
            {
                ShowTransformArrow(cmpt.Transform);
            }
            foreach (var cmpt in Scene.HidableElements)
            {
                ShowHidableTransformArrow(cmpt);
            }

            Scene.OnEntityCreated += Scene_OnEntityCreated;
            Scene.OnEntityRemoved += Scene_OnEntityRemoved;
            CreateCoroutine(GuideArrowCoroutine());
        }

        private void Scene_OnEntityCreated(Entity entity)
        {
            // Only items that carry a Treasure are tracked; other entities are ignored.
            if (entity is Item item)
            {
                if (item.Treasure != null)
                {
                    ShowTreasureTransformArrow(item.Treasure);
                }
            }
        }

        private void Scene_OnEntityRemoved(Entity entity)
        {
            if (entity is Item item)
            {
                if (item.Treasure != null)
                {
                    // Removing the treasure from tracking also stops GuideArrowCoroutine from
                    // showing its arrow again.
                    HideTreasureTransformArrow(item.Treasure);
                }
            }
        }

        IEnumerator GuideArrowCoroutine()
        {
            while (true)
            {
                // The wait comes first, so the first refresh happens one interval of 500 after
                // start. After that, every tracked treasure arrow is shown again on each pass.
                yield return WaitForTime(500);
                foreach (var item in m_treasures)
                {
                    ShowTransformArrow(item.Value.Transform);
                }
            }
        }

        protected bool HasOtherInteractiveEntity<T>(T component) where T : Brivabex.Protocol.Battle.Component
        {
            // The 0.001 margin puts the component itself inside the inclusive radius despite float
            // rounding. For example, a door at 3.0 gives a radius of 3.001; if a broom at 2.5 wins
            // instead, this returns true. A null result also returns true.
            var distance = CalculateDistance(component.Entity, LocalCharacter) + 0.001f;
            return GetNearestInteractiveEntity<T>(distance) != component;
        }

        /// <summary>
        /// The cast with as returns null when the cached winner is a different type than T.
        /// </summary>
        protected T GetNearestInteractiveEntity<T>(float distance) where T : Brivabex.Protocol.Battle.Component
        {
            return GetNearestInteractiveEntity(distance) as T;
        }

        private Component GetNearestInteractiveEntity(float distance)
        {
            // Within one simulator tick, later calls return the cached winner whatever distance
            // they pass, so the radius argument only matters for the first call of each tick.
            if (m_interactiveEntityUpdateTime == LocalCharacter.Simulator.Time)
            {
                return m_interactiveEntity;
            }

            m_interactiveEntity = null;

            m_interactiveEntityUpdateTime = LocalCharacter.Simulator.Time;

            // Categories are tried in the order broom, treasure, door, grass. Each hit shrinks the
            // radius to its own distance, and because the later bounds are inclusive, a later
            // category wins ties. For example, a broom at 2 and a treasure at 2 make the treasure
            // the winner.
            var broom = GetNearestBroom(distance);
            if (broom != null)
            {
                m_interactiveEntity = broom;
                // Measured with the transform-based helper below, that is, the 2D distance between
                // the entity position and the local character position.
                distance = CalculateDistance(broom.Transform);
            }

            var treasure = GetNearestTreasure(distance);
            if (treasure != null)
            {
                m_interactiveEntity = treasure;
                distance = CalculateDistance(treasure.Transform);
            }

            var door = GetNearestDoor(distance);
            if (door != null)
            {
                m_interactiveEntity = door;
                distance = CalculateDistance(door.Transform);
            }

            var grass = GetNearestGrass(distance);
            if (grass != null)
            {
                m_interactiveEntity = grass;
                distance = CalculateDistance(grass.Transform);
            }

            return m_interactiveEntity;
        }

        private float CalculateDistance(Transform transform)
        {
            // Plain 2D Euclidean distance between the two transform positions.
            return Brivabex.Physics.Vector2D.Distance(transform.Position, LocalCharacter.Transform.Position);
        }

        protected void StepLog(StepId stepId, bool? isCatScore = null, bool sendImmediately = false)
        {
            if (AppRuntime.User != null)
            {
                // Once the tutorial for this role and gameplay is recorded as completed, no more
                // steps are sent.
                if(true == AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(LocalCharacter.Template.Role, Scene.Settings.BattleGameplay))
                {
                    return;
                }
                // The scores, elapsed game time and first-run flag are snapshotted when the step
                // is logged, not when the event happened.
                var message = new StepLog()
                {
                    StepGroupId = StepGroupId,
                    StepId = stepId,
                    Timestamp = ServerTimeHelper.TimestampNow,
                    CatScore = Scene.GameManager.Team1.Score,
                    MouseScore = Scene.GameManager.Team2.Score,
                    IsFirst = m_isFirst,
                    GameTime = Scene.GameManager.ProcessController.ElapsedTime,
                    IsCatScore = isCatScore,
                };                
                AppRuntime.User.StepLog(message);
            }
            else
            {
                // With no logged-in user, the same fields go to the debug log instead of being
                // sent.
                LogDebug("StepGroupId:{0} StepId:{1} Timestamp:{2} CatScore:{3} MouseScore:{4} IsFirst:{5} GameTime:{6} IsCatScore:{7}",
                    StepGroupId, stepId, ServerTimeHelper.TimestampNow, Scene.GameManager.TeamCat.Score, Scene.GameManager.TeamMouse.Score, m_isFirst, Scene.GameManager.ProcessController.ElapsedTime, isCatScore);
            }
        }

        /// <summary>
        /// Stamped on every step message; the setter is protected, so a subclass chooses the group.
        /// </summary>
        protected StepGroupId StepGroupId { get; set; }
    }
}
