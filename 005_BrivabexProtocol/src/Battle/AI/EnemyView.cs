/*
 * Tracks, for one observing character, every enemy-team character in its scene and an estimate of
 * where each one is. The constructor seeds the table from characters already present, and scene
 * create and remove events keep it current until dispose unhooks them. Step advances each Enemy's
 * state machine (See, Predict, Perceive, Unsee). That state decides whether Position reports the
 * true position, a randomized estimate that moves with the real one, or a frozen last estimate.
 * Queries such as GetNearestEnemy and IsVisible read the state left by the latest Step.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Brivabex.Physics;
    using Dvm;
    using Physics;
    using CEnemies = System.Collections.Generic.SortedList<uint, EnemyView.Enemy>;

    internal class EnemyView : DisposableObject
    {
        private Character m_character;
        private EnemyViewConfig m_config;
        /// <summary>
        /// Keyed by character id cast to uint, so iteration runs in id order; adding an id that is
        /// already present makes SortedList.Add throw.
        /// </summary>
        private CEnemies m_enemies = new CEnemies();
        /// <summary>
        /// Set to the simulator time whenever any enemy is seen, predicted or perceived; nothing
        /// here resets it.
        /// </summary>
        private uint m_lastSeeTime;

        public EnemyView(Character character, EnemyViewConfig config)
        {
            m_character = character;
            m_config = config;

            // Picks up characters that existed before the event subscriptions below.
            foreach (var c in m_character.Scene.Characters)
                TryAddEnemy(c);

            m_character.Scene.OnEntityCreated += Scene_OnEntityCreated;
            m_character.Scene.OnEntityRemoved += Scene_OnEntityRemoved;
        }

        protected override void DisposeManaged()
        {
            m_character.Scene.OnEntityCreated -= Scene_OnEntityCreated;
            m_character.Scene.OnEntityRemoved -= Scene_OnEntityRemoved;
            base.DisposeManaged();
        }

        public IEnumerable<Enemy> Enemies { get { return m_enemies.Values; } }
        public uint LastSeeTime { get { return m_lastSeeTime; } }

        private void Scene_OnEntityCreated(Entity entity)
        {
            Character character;
            if ((character = entity as Character) != null)
                TryAddEnemy(character);
        }

        private void Scene_OnEntityRemoved(Entity entity)
        {
            Character character;
            if ((character = entity as Character) != null)
            {
                Enemy enemy;
                // Only tracked enemies are disposed, which also unhooks their respawn handler.
                if (m_enemies.TryGetValue((uint)character.Id, out enemy))
                {
                    enemy.Dispose();
                    m_enemies.Remove((uint)character.Id);
                }
            }
        }

        private void TryAddEnemy(Character c)
        {
            // Characters on non-enemy teams are ignored.
            if (m_character.Team.IsEnemy(c.Team))
                m_enemies.Add((uint)c.Id, new Enemy(this, c));
        }

        public void Step()
        {
            foreach (var ee in m_enemies)
                ee.Value.Step();
        }

        /// <summary>
        /// The out distance is squared despite its name. With no visible match it stays
        /// float.MaxValue and the result is null.
        /// </summary>
        public Enemy GetNearestEnemy(Predicate<Character> predicate, out float distance)
        {
            distance = float.MaxValue;
            Enemy answer = null;
            foreach (var ee in m_enemies)
            {
                // Enemies in Predict or Perceive state count as visible here, because the default
                // arguments include both.
                if (ee.Value.IsVisible() == false)
                    continue;

                if (predicate != null && predicate(ee.Value.Character) == false)
                    continue;

                // Measured to the enemy's true position, not to the estimated Position.
                float d = Vector2D.DistanceSquared(m_character.Transform.Position, ee.Value.Character.Transform.Position);
                if (answer == null || d < distance)
                {
                    distance = d;
                    answer = ee.Value;
                }
            }

            return answer;
        }

        public Enemy FindEnemy(Character character)
        {
            m_enemies.TryGetValue((uint)character.Id, out Enemy answer);
            return answer;
        }

        /// <summary>
        /// Characters that are not tracked are reported as not visible.
        /// </summary>
        public bool IsVisible(Character target, bool includePredict = true, bool includePerceive = true)
        {
            if (m_enemies.TryGetValue((uint)target.Id, out Enemy enemy) == false)
                return false;

            return enemy.IsVisible(includePredict, includePerceive);
        }

        /// <summary>
        /// Per-enemy tracking state for one observer, driven by Step and reset to Unsee on respawn.
        /// </summary>
        public sealed class Enemy : DisposableObject
        {
            private EnemyView m_enemyView;
            private Character m_character;
            private State m_state;
            private Vector2D m_lastSeePosition;
            private uint m_lastSeeTime;
            private Vector2D m_lastPredictPosition;
            private uint m_lastPredictTime;
            private Fake m_predictFake;
            private SmokeScreen m_predictSmokeScreen;
            private HidableElement m_predictGrassGroup;

            public Enemy(EnemyView enemyView, Character character)
            {
                m_enemyView = enemyView;
                m_character = character;
                m_character.Life.OnRespawned += Life_OnRespawned;

                // The estimate starts at the enemy's current position before any Step.
                m_lastPredictPosition = m_lastSeePosition = m_character.Transform.Position;
                GotoUnsee();
            }

            protected override void DisposeManaged()
            {
                m_character.Life.OnRespawned -= Life_OnRespawned;
                base.DisposeManaged();
            }

            private void Life_OnRespawned(LifeManager sender)
            {
                GotoUnsee();
            }

            public override string ToString()
            {
                return $"{m_character}({m_state})";
            }

            public void Step()
            {
                // The branches run in priority order: See, then Predict, then Perceive, then
                // Unsee.
                bool canBeSeen = m_character.Role.CanBeSeen(m_enemyView.m_character);
                float distanceSquared = Vector2D.DistanceSquared(m_character.Transform.Position, m_enemyView.m_character.Transform.Position);
                // See needs CanBeSeen together with the enemy being inside the view radius or
                // spotted by a teammate.
                if (canBeSeen && (distanceSquared < ViewRadiusSquared || IsVisibleByFriends()))
                {
                    GotoSee();
                }
                else if (canBeSeen == false && m_lastSeeTime > 0 && MathUtils.SafeSub(Time, m_lastSeeTime) <= m_enemyView.m_config.PredictMaxDuration)
                {
                    GotoPredict();
                }
                else if (canBeSeen && distanceSquared < PerceiveRadiusSquared)
                {
                    GotoPerceive();
                }
                else if (m_state != State.Unsee)
                {
                    GotoUnsee();
                }
            }

            /// <summary>
            /// Skips enemy-team characters and the observer itself. AI-driven teammates are asked
            /// through IsEnemyVisible with both flags false. Other teammates count when they are
            /// within this view's radius of the enemy.
            /// </summary>
            private bool IsVisibleByFriends()
            {
                Character me = m_enemyView.m_character;
                foreach (var c in m_character.Scene.Characters)
                {
                    if (me.Team.IsEnemy(c.Team) || c == me)
                        continue;

                    if (c.AI.IsAIEnabled)
                    {
                        if (c.AI.IsEnemyVisible(m_character, false, false))
                            return true;
                    }
                    else
                    {
                        var myPosition = m_character.Transform.Position;
                        var ePosition = c.Transform.Position;
                        var distanceSquared = Vector2D.DistanceSquared(myPosition, ePosition);
                        if (distanceSquared < ViewRadiusSquared)
                            return true;
                    }
                }

                return false;
            }

            private void GotoSee()
            {
                // Updates the timestamp shared by the whole view, not the per-enemy one.
                m_enemyView.m_lastSeeTime = Time;

                if (DataConfig.AI.EnableDebug && m_state != State.See)
                    m_character.LogDebug("{0}ms: {1} see {2}", Time, m_enemyView.m_character, m_character);

                m_lastPredictPosition = m_lastSeePosition = m_character.Transform.Position;
                m_lastPredictTime = m_lastSeeTime = Time;

                // Hiding clues are cleared only on entering See; staying in See keeps them null.
                if (m_state != State.See)
                {
                    m_predictFake = null;
                    m_predictSmokeScreen = null;
                    m_predictGrassGroup = null;
                    m_state = State.See;
                }
            }

            private void GotoPredict()
            {
                m_enemyView.m_lastSeeTime = Time;

                // Clues are captured only on the See-to-Predict transition; later Predict steps
                // reuse them.
                if (m_state == State.See)
                {
                    var fake = m_character.ItemPicker?.HoldingItem as Fake;
                    if (fake != null && fake.IsReleasing)
                        m_predictFake = fake;

                    if (m_character.SmokeHider?.IsHiding ?? false)
                        m_predictSmokeScreen = m_character.SmokeHider.HidingSmokeScreen;

                    if (m_character.GrassHider?.IsHiding ?? false)
                        m_predictGrassGroup = m_character.Scene.HidableElements.First(h => h.TheTemplate.GroupId == m_character.GrassHider.GrassGroupId);
                }

                // While a releasing Fake is held, the estimate is the true position on every step.
                if (m_predictFake != null)
                {
                    m_lastPredictPosition = m_lastSeePosition = m_character.Transform.Position;
                    m_lastPredictTime = Time;
                }
                else
                {
                    var duration = MathUtils.SafeSub(Time, m_lastSeeTime);
                    // The spread grows linearly with time since the sighting. Example:
                    // PredictMaxDistance 13, PredictMaxDuration 5000 and 2000 ms elapsed give 13 ×
                    // 2000 / 5000 = 5.2. At zero elapsed time the estimate is the true position.
                    var maxDistance = m_enemyView.m_config.PredictMaxDistance * duration / m_enemyView.m_config.PredictMaxDuration;
                    // Picks a random point on a circle of that radius around the enemy's real
                    // current position.
                    var next = m_character.Transform.Position + m_character.Simulator.Random.OnUnitCircle() * maxDistance;

                    // The smoke circle is applied first, then the grass box, so a point inside
                    // both ends in the box.
                    if (m_predictSmokeScreen != null)
                    {
                        next = ClampInsideCircle(next, m_predictSmokeScreen.CircleCollider.Position + m_predictSmokeScreen.CircleCollider.Center, m_predictSmokeScreen.CircleCollider.Radius);
                    }

                    if (m_predictGrassGroup != null)
                    {
                        next = ClampInsideBox(next, m_predictGrassGroup.BoxCollider.Position + m_predictGrassGroup.BoxCollider.Center, m_predictGrassGroup.BoxCollider.Size);
                    }

                    // Example: max speed 5 and an evaluation duration of 500 ms give 1.1 × 5 × 500
                    // / 1000 = 2.75.
                    var bufferRadius = 1.1f * m_enemyView.m_character.Motion.MaxSpeed * DataConfig.AI.AgentEvaluationDuration / 1000;
                    // This clamp runs last, so it can move the estimate back out of the smoke or
                    // grass area.
                    next = ClampOutsideCircle(next, m_enemyView.m_character.Collider.Position, bufferRadius);

                    m_lastPredictPosition = next;
                    // Recording the true position here lets Position add only the movement made
                    // after this step.
                    m_lastSeePosition = m_character.Transform.Position;
                    m_lastPredictTime = Time;
                }

                if (DataConfig.AI.EnableDebug && m_state != State.Predict)
                {
                    var error = Vector2D.Distance(m_character.Transform.Position, m_lastPredictPosition);
                    var duration = MathUtils.SafeSub(Time, m_lastSeeTime);
                    m_character.LogDebug("{0}ms: {1} predict {2}, error: {3}, duration: {4}",
                        Time, m_enemyView.m_character, m_character, error, duration);
                }

                m_state = State.Predict;
            }

            private void GotoPerceive()
            {
                m_enemyView.m_lastSeeTime = Time;

                // The perceive spread is the distance beyond the view radius, never below
                // MinPerceiveRadius. Example: distance 10 with ViewRadius 6 gives 4; distance 7
                // gives 1, which becomes 2.
                var distance = Vector2D.Distance(m_character.Transform.Position, m_enemyView.m_character.Transform.Position);
                var pr = Math.Max(m_enemyView.m_config.MinPerceiveRadius, distance - ViewRadius);
                Vector2D next = m_character.Transform.Position + m_character.Simulator.Random.OnUnitCircle() * pr;

                m_lastPredictPosition = next;
                m_lastSeePosition = m_character.Transform.Position;
                m_lastPredictTime = Time;

                if (DataConfig.AI.EnableDebug && m_state != State.Perceive)
                    m_character.LogDebug("{0}ms: {1} perceive {2}, radius: {3}", Time, m_enemyView.m_character, m_character, pr);

                m_state = State.Perceive;
            }

            private void GotoUnsee()
            {
                if (DataConfig.AI.EnableDebug && m_state != State.Unsee)
                    m_character.LogDebug("{0}ms: {1} unsee {2}", Time, m_enemyView.m_character, m_character);

                // Zero marks no sighting since this reset, which blocks Predict until the enemy is
                // seen again.
                m_lastPredictTime = m_lastSeeTime = 0;
                m_state = State.Unsee;
            }

            /// <summary>
            /// A point outside the circle is projected onto its edge along the line from the
            /// center; a point inside is returned unchanged.
            /// </summary>
            private Vector2D ClampInsideCircle(Vector2D position, Vector2D center, float radius)
            {
                Vector2D diff = position - center;
                var distanceSquared = diff.LengthSquared();
                if (distanceSquared <= radius * radius)
                    return position;

                diff.Normalize();
                return center + diff * radius;
            }

            /// <summary>
            /// Clamps each axis independently to the box bounds.
            /// </summary>
            private Vector2D ClampInsideBox(Vector2D position, Vector2D center, Vector2D size)
            {
                var min = center - size / 2;
                var max = center + size / 2;
                return Vector2D.Max(min, Vector2D.Min(max, position));
            }

            /// <summary>
            /// A point inside or on the circle is pushed out to its edge; a point already outside
            /// is returned unchanged.
            /// </summary>
            private Vector2D ClampOutsideCircle(Vector2D position, Vector2D center, float radius)
            {
                Vector2D diff = position - center;
                var distanceSquared = diff.LengthSquared();
                if (distanceSquared > radius * radius)
                    return position;

                diff.Normalize();
                return center + diff * radius;
            }

            public Character Character { get { return m_character; } }

            public bool IsVisible(bool includePredict = true, bool includePerceive = true)
            {
                return m_state == State.See ||
                    (includePredict && m_state == State.Predict) ||
                    (includePerceive && m_state == State.Perceive);
            }

            /// <summary>
            /// Dangerous only when the observer has neither Cat nor Mimic and the tracked enemy has
            /// a Cat.
            /// </summary>
            public bool IsDangerousEnemy()
            {
                if (m_enemyView.m_character.Cat != null || m_enemyView.m_character.Mimic != null)
                    return false;

                return m_character.Cat != null;
            }

            public bool IsNaturalEnemy()
            {
                return m_enemyView.m_character.Role.IsNatualEnemy(m_character);
            }

            public Vector2D Position
            {
                get
                {
                    switch (m_state)
                    {
                        case State.See:
                            return m_character.Transform.Position;
                        case State.Predict:
                        case State.Perceive:
                            // The estimate is the offset point plus the enemy's movement since the
                            // last step. Example: estimate (10,0), recorded at (8,0), enemy now at
                            // (9,1) gives (11,1).
                            return m_lastPredictPosition + (m_character.Transform.Position - m_lastSeePosition);
                        case State.Unsee:
                            // In Unsee the last estimate stays frozen and no longer follows the
                            // enemy.
                            return m_lastPredictPosition;
                        default:
                            throw new NotSupportedException(m_state.ToString());
                    }
                }
            }

            /// <summary>
            /// Unlike GetNearestEnemy, these use the estimated Position.
            /// </summary>
            public float Distance { get { return Vector2D.Distance(Position, m_enemyView.m_character.Transform.Position); } }
            public float DistanceSquared { get { return Vector2D.DistanceSquared(Position, m_enemyView.m_character.Transform.Position); } }

            private uint Time { get { return m_character.Simulator.Time; } }
            private float ViewRadius { get { return m_enemyView.m_config.ViewRadius; } }
            private float ViewRadiusSquared { get { return ViewRadius * ViewRadius; } }
            /// <summary>
            /// The observer's rune perceive radius scaled by PerceiveRadiusPercent.
            /// </summary>
            private float PerceiveRadius { get { return m_enemyView.m_character.RuneManager.CharacterPerceiveRadius * m_enemyView.m_config.PerceiveRadiusPercent; } }
            private float PerceiveRadiusSquared { get { return PerceiveRadius * PerceiveRadius; } }

            private enum State
            {
                See,
                Predict,
                Unsee,
                Perceive,
            }
        }
    }
}
