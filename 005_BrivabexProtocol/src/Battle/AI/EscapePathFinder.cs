/*
 * Plans a navmesh route from the controlling character to a target (a character, an enemy, a scene
 * element, an item or a fixed point) while keeping clear of dangerous, visible enemies. The
 * FindPath overloads fill in default distances, build a Path, and return it only when its Find
 * call succeeds, otherwise null. Path passes itself to the navmesh search as the edge filter, so
 * FilterEdge decides which edges may be used and records each enemy it meets. IsValid later
 * compares the target and those recorded enemies with where they are now, to tell when a new
 * search is needed.
 */
using Brivabex.PathFinding;
using Brivabex.Physics;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle.AI
{
    using Enemy = EnemyView.Enemy;
    using Collider = Brivabex.Protocol.Battle.Physics.Collider;

    internal partial class EscapePathFinder
    {
        /// <summary>
        /// Shared environment that every Path reads through its Env property: the own character,
        /// its scene and navmesh, and the enemy view.
        /// </summary>
        private readonly SimpleEnv m_env;
        /// <summary>
        /// Supplies the default distances, the enemy avoidance radius, and the switches for escape
        /// filtering and enemy status checks.
        /// </summary>
        private readonly EscapePathFinderConfig m_config;

        public EscapePathFinder(SimpleEnv env, EscapePathFinderConfig config)
        {
            m_env = env;
            m_config = config;
        }

        /// <summary>
        /// An Enemy is looked up only when the character's team is hostile to our own. For any
        /// other character the target point falls back to its collider centre.
        /// </summary>
        public Path FindPath(Character character, Vector2D? characterPos = null, bool enableEscape = true, float deviationDistance = -1, float stopDistance = -1, bool enableFallback = false)
        {
            ValidateParams(ref deviationDistance, ref stopDistance);
            Enemy enemy = character.Team.IsEnemy(m_env.Character.Team) ? m_env.EnemyView.FindEnemy(character) : null;
            Path path = new Path(this, (Collider)character.Collider, enemy, characterPos, enableEscape, deviationDistance, stopDistance, enableFallback);
            return path.Find() ? path : null;
        }

        /// <summary>
        /// Already holds an Enemy, so the team check is skipped and the enemy's own collider is the
        /// target collider.
        /// </summary>
        public Path FindPath(Enemy enemy, Vector2D? characterPos = null, bool enableEscape = true, float deviationDistance = -1, float stopDistance = -1, bool enableFallback = false)
        {
            ValidateParams(ref deviationDistance, ref stopDistance);
            Path path = new Path(this, (Collider)enemy.Character.Collider, enemy, characterPos, enableEscape, deviationDistance, stopDistance, enableFallback);
            return path.Find() ? path : null;
        }

        /// <summary>
        /// Scene elements never have an Enemy, so the target point is the collider centre unless a
        /// position is passed in.
        /// </summary>
        public Path FindPath(SceneElement sceneElement, Vector2D? sceneElementPos = null, bool enableEscape = true, float deviationDistance = -1, float stopDistance = -1, bool enableFallback = false)
        {
            ValidateParams(ref deviationDistance, ref stopDistance);
            Path path = new Path(this, sceneElement.Collider, (Enemy)null, sceneElementPos, enableEscape, deviationDistance, stopDistance, enableFallback);
            return path.Find() ? path : null;
        }

        /// <summary>
        /// Items take no position override; the target is always the item collider's centre.
        /// </summary>
        public Path FindPath(Item item, bool enableEscape = true, float deviationDistance = -1, float stopDistance = -1, bool enableFallback = false)
        {
            ValidateParams(ref deviationDistance, ref stopDistance);
            Path path = new Path(this, item.Collider, enableEscape, deviationDistance, stopDistance, enableFallback);
            return path.Find() ? path : null;
        }

        /// <summary>
        /// There is no target collider here, so IsValid skips its target drift check for this path.
        /// </summary>
        public Path FindPath(Vector2D position, bool enableEscape = true, float deviationDistance = -1, float stopDistance = -1, bool enableFallback = false)
        {
            ValidateParams(ref deviationDistance, ref stopDistance);
            Path path = new Path(this, position, enableEscape, deviationDistance, stopDistance, enableFallback);
            return path.Find() ? path : null;
        }

        // 負の値が指定された場合は設定の既定値を用いる
        private void ValidateParams(ref float deviationDistance, ref float stopDistance)
        {
            // Only negative values count as unspecified, so an explicit 0 is kept. With 0, the
            // inclusive distance checks pass only at exactly the same point.
            if (deviationDistance < 0) deviationDistance = m_config.DefaultDeviationDistance;
            if (stopDistance < 0) stopDistance = m_config.DefaultStopDistance;
        }

        public partial class Path : NavMeshQuery.IPathFilter
        {
            private readonly EscapePathFinder m_finder;
            private readonly Vector2D m_startPos;
            private readonly Collider m_targetCollider;
            private readonly Enemy m_targetEnemy;
            private readonly Vector2D m_targetPos;
            private bool m_enableEscape;
            private readonly float m_deviationDistanceSquared;  // 初期探索時の対象位置からのずれの閾値の距離
            private readonly float m_stopDistanceSquared;  // 停止位置に到達したとみなす距離
            private bool m_enableFallback;
            private bool m_isValid;
            private bool m_escapeMode;

            /// <summary>
            /// Filled through the navmesh out parameter in Find; stays null until a search has run.
            /// </summary>
            private IList<Vector2D> m_points;

            /// <summary>
            /// Keyed by character Id, so each enemy is stored once, together with its position at
            /// the moment the search first touched it.
            /// </summary>
            private SortedList<uint, EnemyObstacle> m_enemies = new SortedList<uint, EnemyObstacle>();

            // 目的地の座標を指定
            public Path(EscapePathFinder finder, Vector2D targetPos, bool enableEscape, float deviationDistance, float stopDistance, bool enableFallback)
                : this(finder, null, null, targetPos, enableEscape, deviationDistance, stopDistance, enableFallback)
            {
            }

            // 目的地の Collider を指定 (中心を目的地とする)
            public Path(EscapePathFinder finder, Collider targetCollider, bool enableEscape, float deviationDistance, float stopDistance, bool enableFallback)
                : this(finder, targetCollider, null, GetColliderCenter(targetCollider), enableEscape, deviationDistance, stopDistance, enableFallback)
            {
            }

            // 目的地の Collider を指定 (目的地の座標が省略された場合は Collider の中心、敵の場合は予測位置)
            public Path(EscapePathFinder finder, Collider targetCollider, Enemy targetEnemy, Vector2D? targetPos, bool enableEscape, float deviationDistance, float stopDistance, bool enableFallback)
                : this(finder, targetCollider, targetEnemy, targetPos ?? GetColliderCenter(targetCollider, targetEnemy), enableEscape, deviationDistance, stopDistance, enableFallback)
            {
            }

            /// <summary>
            /// Every public constructor ends here with an already resolved target point.
            /// </summary>
            private Path(EscapePathFinder finder, Collider targetCollider, Enemy targetEnemy, Vector2D targetPos,
                        bool enableEscape, float deviationDistance, float stopDistance, bool enableFallback)
            {
                m_finder = finder;
                // The start point is fixed when the Path is built. Later moves change IsCompleted
                // but never the search start.
                m_startPos = SelfCollierCenter;
                m_targetCollider = targetCollider;
                m_targetEnemy = targetEnemy;
                m_targetPos = targetPos;
                m_enableEscape = enableEscape;
                // Thresholds are kept squared so comparisons need no square root; for example, a
                // distance of 3 is stored as 9.
                m_deviationDistanceSquared = deviationDistance * deviationDistance;
                m_stopDistanceSquared = stopDistance * stopDistance;
                m_enableFallback = enableFallback;

                // 敵に囲まれた位置であるかどうか (脱出モードとなるかどうか)
                m_escapeMode = InsideEnemy(m_startPos) != null;
                m_isValid = true;
            }

            public bool Find()
            {
                try
                {
                    // Passing this as the filter makes the search call FilterEdge on candidate
                    // edges, which also fills m_enemies and can clear m_escapeMode.
                    FindPathResult result = Env.Character.Scene.NavMesh.FindPath(m_startPos, m_targetPos, out m_points, this);
                    if (result == FindPathResult.Success) return true; // path found

                    // フォールバック
                    if (m_enableFallback && m_enableEscape && m_finder.m_config.EnableEscape)
                    {
                        // After this flag is cleared the fallback condition is false, so Find
                        // retries at most once. Enemies recorded on the first try stay in
                        // m_enemies.
                        m_enableEscape = false; // 脱出経路を考慮しない
                        return Find();
                    }

                    // Reached when the search fails and no fallback applies; the warning is
                    // written only while AI debugging is on.
                    if (DataConfig.AI.EnableDebug) Env.Character.LogWarning("{0}ms: {1}: Failed to find path: {2} -> {3}", Env.Character.Simulator.Time, Env.Character, m_startPos, m_targetPos);
                }
                catch (NavMeshException ex)
                {
                    // A navmesh exception is logged and not rethrown. Find then returns false, and
                    // the caller gets null.
                    Env.Character.LogError("Path Find Error. SceneName: {0}, Error: {1}", Env.Character.Scene.Settings.SceneName, ex);
                }
                return false;
            }

            bool NavMeshQuery.IPathFilter.FilterEdge(Edge edge)
            {
                if (!m_enableEscape || !m_finder.m_config.EnableEscape) return true; // 脱出経路を考慮しない場合は全ての Edge を許可

                // Edge の端点が敵の範囲内にあるか
                Enemy insideEnemy = InsideEnemy(edge.Point1) ?? InsideEnemy(edge.Point2);
                if (insideEnemy != null)
                {
                    // 障害物リストに追加 (有効性の判断に利用)
                    if (!m_enemies.ContainsKey((uint)insideEnemy.Character.Id))
                    {
                        // Recorded even when the edge is later kept in escape mode, so IsValid
                        // also watches enemies that the path passes through.
                        m_enemies[(uint)insideEnemy.Character.Id] = new EnemyObstacle(insideEnemy);
                    }

                    // 脱出モード
                    if (m_escapeMode)
                    {
                        // この Edge の２点がどちらも現在位置より障害物に近い場合は敵に近づく経路となるので除外
                        Vector2D startOffset = m_startPos - insideEnemy.Position;
                        Vector2D posOffset1 = edge.Point1 - insideEnemy.Position;
                        Vector2D posOffset2 = edge.Point2 - insideEnemy.Position;
                        // Example: the start is at squared distance 1 from the enemy. Endpoints at
                        // 0.25 and 2.25 keep the edge because one endpoint moves away; endpoints
                        // at 0.25 and 0.64 drop it.
                        if (posOffset1.LengthSquared() < startOffset.LengthSquared() && posOffset2.LengthSquared() < startOffset.LengthSquared()) return false;
                    }

                    // 通常モード
                    else return false; // 障害物内にあるため除外
                }
                else
                {
                    // 脱出モードの解除
                    if (m_escapeMode) m_escapeMode = false;
                }

                return true;
            }

            /// <summary>
            /// Returns the first matching enemy in the view's order. The test is strict, so a point
            /// exactly on the radius counts as outside.
            /// </summary>
            private Enemy InsideEnemy(Vector2D point)
            {
                foreach (Enemy enemy in Env.EnemyView.Enemies)
                {
                    if (!IsEnemyVisible(enemy)) continue; // 見つかっていない障害物は障害物でないものとして扱う

                    float distanceSquared = Vector2D.DistanceSquared(point, enemy.Position);
                    float avoidanceRadiusSquared = m_finder.m_config.EnemyAvoidanceRadius * m_finder.m_config.EnemyAvoidanceRadius;
                    if (distanceSquared < avoidanceRadiusSquared) return enemy;
                }
                return null;
            }

            // Edge の端点が障害物の範囲内にあるかを確認
            private Enemy InsideEnemy(Edge edge)
            {
                foreach (Enemy enemy in Env.EnemyView.Enemies)
                {
                    if (!enemy.IsVisible()) continue; // 見つかっていない障害物は障害物でないものとして扱う

                    float distanceSquared1 = Vector2D.DistanceSquared(edge.Point1, enemy.Character.Transform.Position);
                    float distanceSquared2 = Vector2D.DistanceSquared(edge.Point2, enemy.Character.Transform.Position);
                    float avoidanceRadiusSquared = m_finder.m_config.EnemyAvoidanceRadius * m_finder.m_config.EnemyAvoidanceRadius;
                    if (distanceSquared1 < avoidanceRadiusSquared || distanceSquared2 < avoidanceRadiusSquared) return enemy;
                }
                return null;
            }

            private bool IsEnemyVisible(Enemy enemy)
            {
                // Beyond visible and dangerous, the own role decides. Only the first role that is
                // present (Cat, then Mouse, then Mimic) is applied.
                if (!enemy.IsVisible() || !enemy.IsDangerousEnemy()) return false;

                // 自身が Cat の場合、Ghost-Hammer が有効な敵以外は除外
                if (Env.Character.Cat != null)
                {
                    Mouse mouse = enemy.Character.Mouse;
                    // The null-conditional compared with true turns a missing Mouse into false, so
                    // for a Cat, enemies without a Mouse are always ignored.
                    bool ghostHammerEnabled = mouse?.IsGhostHammerPreparing == true || mouse?.IsGhostHammerReleasing == true;
                    if (!ghostHammerEnabled) return false; // Ghost-Hammer が無効な場合は見えていないのと同等に扱う
                }

                // 自身が Mouse の場合 Ghost なら除外
                else if (Env.Character.Mouse != null)
                {
                    // While we are a ghost ourselves, no enemy counts as an obstacle.
                    if (Env.Character.Mouse.IsGhost) return false;
                }

                // 自身が Mimic の場合除外
                else if (Env.Character.Mimic != null)
                {
                    return false;
                }

                return true;
            }

            private static Vector2D GetColliderCenter(Collider collider)
            {
                return collider.Position + collider.Center;
            }

            private static Vector2D GetColliderCenter(Collider collider, Enemy enemy)
            {
                // The enemy's position replaces the collider position, but the collider's Center
                // offset is still added.
                return (enemy?.Position ?? collider.Position) + collider.Center;
            }

            private static bool CheckDistance(Vector2D pos1, Vector2D pos2, float distanceSquared)
            {
                // Inclusive, so a distance equal to the threshold passes.
                return Vector2D.DistanceSquared(pos1, pos2) <= distanceSquared;
            }

            private SimpleEnv Env => m_finder.m_env;
            private Vector2D SelfCollierCenter => GetColliderCenter((Collider)Env.Character.Collider);
            private Vector2D TargetColliderCenter => GetColliderCenter(m_targetCollider, m_targetEnemy);

            public IList<Vector2D> Points => m_points;

            public bool IsValid
            {
                get
                {
                    if (!m_isValid) return false; // 強制的に無効化されている場合

                    // 初期探索時の目標位置から許容可能な距離までずれてしまった場合は再探索
                    if (m_targetCollider != null && !CheckDistance(m_targetPos, TargetColliderCenter, m_deviationDistanceSquared)) return false;

                    // 以下, Path の有効性判断モジュール
                    if (m_finder.m_config.CheckEnemyStatus)
                    {
                        // Only enemies recorded by FilterEdge are checked. The Path stays valid
                        // with respect to enemies it never touched.
                        foreach (KeyValuePair<uint, EnemyObstacle> pair in m_enemies)
                        {
                            // 障害物が見えなくなった場合
                            if (!pair.Value.Enemy.IsVisible()) return false;

                            // 初期探索時の障害物位置から許容可能な距離までずれてしまった場合
                            if (!CheckDistance(pair.Value.Position, pair.Value.Enemy.Position, m_deviationDistanceSquared)) return false;
                        }
                    }

                    // 有効判定
                    return true;
                }
                set
                {
                    // Writes only the override flag. Setting true does not skip the drift and
                    // enemy checks in the getter.
                    m_isValid = value;
                }
            }

            /// <summary>
            /// Measures against the target point fixed at construction, not the target's current
            /// position; that drift is left to IsValid.
            /// </summary>
            public bool IsCompleted => CheckDistance(SelfCollierCenter, m_targetPos, m_stopDistanceSquared);

            /// <summary>
            /// Snapshot of an enemy taken when an edge first touched it, used later to detect that
            /// the enemy has moved.
            /// </summary>
            private struct EnemyObstacle
            {
                public readonly Enemy Enemy;
                public readonly Vector2D Position;

                public EnemyObstacle(Enemy enemy)
                {
                    Enemy = enemy;
                    // Stores the enemy position plus its collider's Center offset.
                    Position = Enemy.Position + Enemy.Character.Collider.Center;
                }
            }
        }
    }
}
