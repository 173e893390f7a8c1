/*
 * World keeps actors in per-layer lists and in a broad phase, finds touching pairs on each Step,
 * and answers circle, AABB, ray and circle-sweep queries. Step runs in a fixed order: the contact
 * manager steps first, then the broad phase reports candidate pairs that a shape overlap test
 * confirms before they are added, then the event fires for each listed pair. Every query writes
 * its parameters into a shared context field and clears a shared result list, and the broad phase
 * then calls one of the cached delegates, which reads that state. Queries therefore must not nest
 * or overlap, and the internal lists hold results only until the next query. BroadPhaseFilter is
 * checked in every query callback but not when finding contact pairs.
 */
using System;
using System.Collections.Generic;

namespace Brivabex.Physics
{
    /// <summary>
    /// World 类
    /// </summary>
    public sealed class World
    {
        #region Private Structures

        /// <summary>
        /// Carries the query shape, its transform and the hit cap from InternalOverlapCircleAll to
        /// OnBroadPhaseOverlap, whose signature takes only an actor. A MaxCount of 0 means no cap.
        /// </summary>
        private struct BroadPhaseOverlapContext
        {
            public Shape Shape;

            public Transform2D Transform;

            public int MaxCount;

            public BroadPhaseOverlapContext(Shape shape, Transform2D transform, int maxCount)
            {
                Shape = shape;
                Transform = transform;
                MaxCount = maxCount;
            }
        }

        /// <summary>
        /// Carries the ray input and hit cap to OnBroadPhaseRaycast, where a MaxCount of 1 makes
        /// the callback return a smaller fraction as soon as a hit is found.
        /// </summary>
        private struct BroadPhaseRaycastContext
        {
            public RaycastInput Input;

            public int MaxCount;

            public BroadPhaseRaycastContext(RaycastInput input, int maxCount)
            {
                Input = input;
                MaxCount = maxCount;
            }
        }

        #endregion Private Structures

        #region Public Delegates

        /// <summary>
        /// 碰撞对状态变化委托
        /// </summary>
        /// <param name="actor0">Actor0</param>
        /// <param name="actor1">Actor1</param>
        /// <param name="state">状态</param>
        public delegate void ContactPairChangedEventHandler(Actor actor0, Actor actor1, ContactPair.ContactState state);

        /// <summary>
        /// BroadPhase阶段角色过滤器
        /// </summary>
        public delegate bool BroadPhaseActorFilter(Actor actor);

        #endregion Public Delegates

        #region Private Fields

        /// <summary>
        /// BroadPhase
        /// </summary>
        private BroadPhase m_broadPhase;

        /// <summary>
        /// 碰撞层标签
        /// </summary>
        private CollisionLayerMask m_layerMask = new CollisionLayerMask();

        /// <summary>
        /// 碰撞层
        /// </summary>
        private ActorLayer[] m_layers = new ActorLayer[31];

        /// <summary>
        /// 碰撞管理器
        /// </summary>
        private ContactManager m_contactManager = new ContactManager();

        /// <summary>
        /// Raycast碰撞列表
        /// </summary>
        private List<RaycastHit> m_raycastHits = new List<RaycastHit>();

        /// <summary>
        /// Raycast上下文
        /// </summary>
        private BroadPhaseRaycastContext m_raycastContext;

        /// <summary>
        /// OverlapCircle碰撞列表
        /// </summary>
        private List<OverlapHit> m_overlapHits = new List<OverlapHit>();

        /// <summary>
        /// Overlay上下文
        /// </summary>
        private BroadPhaseOverlapContext m_overlayContext;

        /// <summary>
        /// CircleCast专用的CircleShape
        /// </summary>
        private CircleShape m_circleCastShape = new CircleShape(Vector2D.Zero, 0.0f);

        /// <summary>
        /// Actor列表
        /// </summary>
        private List<Actor> m_actors = new List<Actor>();

        /// <summary>
        /// Each callback is turned into a delegate once, in the constructor, so a query hands over
        /// the same delegate every time instead of converting a method group to a new delegate on
        /// each call.
        /// </summary>
        private Action<Actor, Actor> m_onBroadPhaseContact;

        private Func<Actor, bool> m_onBroadPhaseOverlap;

        private Func<Actor, bool> m_onBroadPhaseCircleCast;

        /// <summary>
        /// Takes the fraction passed in by the broad phase and an actor, and returns a fraction:
        /// the same one, or the hit fraction when it is smaller and only one hit is wanted.
        /// </summary>
        private Func<float, Actor, float> m_onBroadPhaseRaycast;

        private Func<Actor, bool> m_onBroadPhaseOverlapAABBAll;

        /// <summary>
        /// Returns false once one accepted actor is found, since OverlapAABB needs only a yes or no
        /// answer.
        /// </summary>
        private Func<Actor, bool> m_onBroadPhaseOverlapAABB;

        /// <summary>
        /// Number of steps in the circle-cast walk back along the ray; the loop runs for i = 0 to
        /// 10, which is 11 positions. The divisor in that loop is a literal 10, so the positions
        /// step down to 0 in tenths only while this value stays 10.
        /// </summary>
        private const int MaxIterCount = 10;
        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// 构造函数
        /// </summary>
        public World()
        {
            // The broad phase is built with the same layer mask that the LayerMask property
            // returns.
            m_broadPhase = new BroadPhase(m_layerMask);

            // These cached delegates are the values passed to the broad phase by Step and by every
            // query.
            m_onBroadPhaseContact = OnBroadPhaseContact;
            m_onBroadPhaseOverlap = OnBroadPhaseOverlap;
            m_onBroadPhaseRaycast = OnBroadPhaseRaycast;
            m_onBroadPhaseCircleCast = OnBroadPhaseCircleCast;
            m_onBroadPhaseOverlapAABBAll = OnBroadPhaseOverlapAABBAll;
            m_onBroadPhaseOverlapAABB = OnBroadPhaseOverlapAABB;
        }

        /// <summary>
        /// 物理更新
        /// </summary>
        public void Step()
        {
             // 碰撞管理器更新
            m_contactManager.Step();

            // 广相
            m_broadPhase.Step(m_onBroadPhaseContact);

            // 状态变化回调
            for (ContactPair current = m_contactManager.Pairs.Head; current != null; current = current.Next)
            {
                // Fires for every pair in the list on every Step, whatever its state, so handlers
                // must check the state to pick out changes.
                OnContactPairChanged?.Invoke(current.Actor0, current.Actor1, current.State);
            }
        }

        /// <summary>
        /// 监测碰撞对状态变化事件
        /// </summary>
        public event ContactPairChangedEventHandler OnContactPairChanged;

        /// <summary>
        /// Broad-phase pairs only have overlapping bounds. The exact shape overlap decides whether
        /// the pair is added. The manifold is thrown away, and BroadPhaseFilter does not apply
        /// here.
        /// </summary>
        private void OnBroadPhaseContact(Actor actor0, Actor actor1)
        {
            CollisionManifold manifold;
            if (!actor0.Shape.Overlap(actor0.Transform, actor1.Shape, actor1.Transform, out manifold))
            {
                return;
            }

            m_contactManager.AddContactPair(actor0, actor1);
        }

        /// <summary>
        /// 添加Actor
        /// </summary>
        /// <param name="actor">角色</param>
        public void AddActor(Actor actor)
        {
            // LayerId indexes the 31-slot array, so any id outside 0 to 30 throws. A layer is
            // created the first time an actor uses its id.
            ActorLayer layer = m_layers[actor.LayerId];
            if (layer == null)
            {
                layer = new ActorLayer(actor.LayerId);
                m_layers[actor.LayerId] = layer;
            }

            // 添加到ActorLayer
            layer.Add(actor);

            // 添加到BroadPhase
            m_broadPhase.AddProxy(actor);
        }

        /// <summary>
        /// 删除Actor
        /// </summary>
        /// <param name="actor">Actor</param>
        public void RemoveActor(Actor actor)
        {
            // If no actor has ever been added on this layer id, nothing is removed, and that
            // includes the broad phase.
            ActorLayer layer = m_layers[actor.LayerId];
            if (layer != null)
            {
                // 从ActorLayer删除
                layer.Remove(actor);

                // 从BroadPhase删除
                m_broadPhase.RemoveProxy(actor);
            }
        }

        /// <summary>
        /// Overlap角色
        /// </summary>
        /// <param name="radius">半径</param>
        /// <param name="position">位置</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool OverlapCircle(float radius, Vector2D position, int layerMask)
        {
            // With a cap of 1, OnBroadPhaseOverlap returns false after the first confirmed
            // overlap, so this answers yes or no.
            InternalOverlapCircleAll(radius, position, layerMask, 1);
            return m_overlapHits.Count > 0;
        }

        /// <summary>
        /// Overlap角色
        /// </summary>
        /// <param name="actor">角色</param>
        /// <param name="radius">半径</param>
        /// <param name="position">位置</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool OverlapCircle(out Actor actor, float radius, Vector2D position, int layerMask)
        {
            InternalOverlapCircleAll(radius, position, layerMask, 1);
            // Uses the first confirmed overlap, which is not always the closest or the deepest
            // one.
            actor = m_overlapHits.Count > 0 ? m_overlapHits[0].Actor : null;
            return actor != null;
        }

        /// <summary>
        /// Overlap角色
        /// </summary>
        /// <param name="hit">碰撞结果</param>
        /// <param name="radius">半径</param>
        /// <param name="position">位置</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool OverlapCircle(out OverlapHit hit, float radius, Vector2D position, int layerMask)
        {
            InternalOverlapCircleAll(radius, position, layerMask, 1);
            // A default OverlapHit has a null Actor, so an empty result returns false.
            hit = m_overlapHits.Count > 0 ? m_overlapHits[0] : new OverlapHit();
            return hit.Actor != null;
        }

        /// <summary>
        /// Overlap角色
        /// </summary>
        /// <param name="actors">角色数组</param>
        /// <param name="radius">半径</param>
        /// <param name="position">位置</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool OverlapCircleAll(out Actor[] actors, float radius, Vector2D position, int layerMask)
        {
            // Passing no cap (0) collects every overlapping actor that passes the filter.
            InternalOverlapCircleAll(radius, position, layerMask);
            actors = new Actor[m_overlapHits.Count];
            for (var i = 0; i < m_overlapHits.Count; i++)
            {
                actors[i] = m_overlapHits[i].Actor;
            }
            return actors.Length > 0;
        }

        /// <summary>
        /// Overlap角色
        /// </summary>
        /// <param name="hits">碰撞结果数组</param>
        /// <param name="radius">半径</param>
        /// <param name="position">位置</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool OverlapCircleAll(out OverlapHit[] hits, float radius, Vector2D position, int layerMask)
        {
            InternalOverlapCircleAll(radius, position, layerMask);
            // ToArray copies the list, so the caller keeps the hits after the next query clears
            // m_overlapHits.
            hits = m_overlapHits.ToArray();
            return hits.Length > 0;
        }

        /// <summary>
        /// Builds a circle at position with no rotation and takes its AABB for the broad-phase
        /// test. The context and a cleared m_overlapHits must be in place before the query, because
        /// OnBroadPhaseOverlap reads and fills them.
        /// </summary>
        private void InternalOverlapCircleAll(float radius, Vector2D position, int layerMask, int maxCount = 0)
        {
            /////////////////////////// 构造OverlapShape与它的Transform
            CircleShape shape = new CircleShape(Vector2D.Zero, radius);
            Transform2D transform = new Transform2D(position, new Rotation2D(0.0f));

            // 使用Shape与Transform构造AABB
            AABB aabb = shape.ComputeAABB(transform);

            // 使用原始数据构造延续上下文数据
            m_overlayContext = new BroadPhaseOverlapContext(shape, transform, maxCount);

            // 清除碰撞列表
            m_overlapHits.Clear();

            // BroadPhase查询
            m_broadPhase.Overlap(aabb, layerMask, m_onBroadPhaseOverlap);
        }

        /// <summary>
        /// Filtered actors are skipped, but the callback returns true so the query keeps going.
        /// Only an exact shape overlap adds a hit.
        /// </summary>
        private bool OnBroadPhaseOverlap(Actor actor)
        {
            // BroadPhase过滤
            if (BroadPhaseFilter != null && !BroadPhaseFilter(actor))
            {
                return true;
            }

            CollisionManifold manifold;
            if (m_overlayContext.Shape.Overlap(m_overlayContext.Transform, actor.Shape, actor.Transform, out manifold))
            {
                m_overlapHits.Add(new OverlapHit(actor, manifold));
            }

            // Returns true while there is no cap or the cap is not reached. With MaxCount 1, the
            // first hit makes Count 1, and 1 < 1 is false.
            return m_overlayContext.MaxCount == 0 || m_overlapHits.Count < m_overlayContext.MaxCount;
        }

        /// <summary>
        /// 获得AABB范围内的Actor
        /// </summary>
        /// <param name="actors">相交Actor列表</param>
        /// <param name="aabb">AABB</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool OverlapAABBAll(ref List<Actor> actors, AABB aabb, int layerMask)
        {
            // 调用者传进来的列表可能为空
            m_actors.Clear();

            // Collects every actor whose bounds meet the AABB and that passes the filter; there is
            // no exact shape test.
            m_broadPhase.Overlap(aabb, layerMask, m_onBroadPhaseOverlapAABBAll);

            // If actors is null, the caller gets the World's own m_actors list, which any later
            // query clears. Otherwise the found actors are added after the list's existing items,
            // so the result is true whenever the list is not empty, even with no new hits.
            if (actors == null)
            {
                actors = m_actors;
            }
            else
            {
                actors.AddRange(m_actors);
            }
            return actors.Count > 0;
        }

        /// <summary>
        /// Always returns true, so every candidate is collected.
        /// </summary>
        private bool OnBroadPhaseOverlapAABBAll(Actor actor)
        {
            if (BroadPhaseFilter != null && !BroadPhaseFilter(actor))
            {
                return true;
            }

            m_actors.Add(actor);
            return true;
        }

        /// <summary>
        /// 判断AABB范围内是否有Actor
        /// </summary>
        /// <param name="aabb">AABB</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool OverlapAABB(AABB aabb, int layerMask)
        {
            // 清空Actor列表
            m_actors.Clear();

            // BroadPhase查询
            m_broadPhase.Overlap(aabb, layerMask, m_onBroadPhaseOverlapAABB);

            // 返回查询到的Actor数量
            return m_actors.Count > 0;
        }

        /// <summary>
        /// Adds one actor and returns false, as one is enough for OverlapAABB.
        /// </summary>
        private bool OnBroadPhaseOverlapAABB(Actor actor)
        {
            if (BroadPhaseFilter != null && !BroadPhaseFilter(actor))
            {
                return true;
            }

            m_actors.Add(actor);
            return false;
        }

        /// <summary>
        /// Raycast
        /// </summary>
        /// <param name="origin">原点</param>
        /// <param name="direction">方向</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool Raycast(Vector2D origin, Vector2D direction, int layerMask)
        {
            // A cap of 1 makes OnBroadPhaseRaycast return the hit fraction after a hit.
            InternalRaycastAll(origin, direction, layerMask, 1);
            return m_raycastHits.Count > 0;
        }

        /// <summary>
        /// Raycast
        /// </summary>
        /// <param name="result">碰撞点</param>
        /// <param name="origin">原点</param>
        /// <param name="direction">方向</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool Raycast(out RaycastHit result, Vector2D origin, Vector2D direction, int layerMask)
        {
            // No cap is passed here, so all hits are collected. A linear scan then keeps the
            // smallest Fraction, and on a tie the hit found first wins.
            InternalRaycastAll(origin, direction, layerMask);

            // 寻找离Raycast射线源（origin）最近的那个碰撞点
            if (m_raycastHits.Count == 0)
            {
                result = new RaycastHit();
                return false;
            }

            RaycastHit hit = m_raycastHits[0];
            for (var i = 1; i < m_raycastHits.Count; ++i)
            {
                var current = m_raycastHits[i];
                if (current.Fraction < hit.Fraction)
                {
                    hit = current;
                }
            }
            result = hit;
            return true;
        }

        /// <summary>
        /// Raycast
        /// </summary>
        /// <param name="results">碰撞点数组</param>
        /// <param name="origin">原点</param>
        /// <param name="direction">方向</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool RaycastAll(out RaycastHit[] results, Vector2D origin, Vector2D direction, int layerMask)
        {
            InternalRaycastAll(origin, direction, layerMask);
            // Sorts the hits by ascending Fraction, so results[0] is the hit nearest to origin.
            m_raycastHits.Sort((a, b) => a.Fraction.CompareTo(b.Fraction));
            results = m_raycastHits.ToArray();
            return results.Length > 0;
        }

        /// <summary>
        /// Saves the ray and the cap in m_raycastContext and clears m_raycastHits before the broad
        /// phase calls OnBroadPhaseRaycast for each candidate.
        /// </summary>
        private void InternalRaycastAll(Vector2D origin, Vector2D direction, int layerMask, int maxCount = 0)
        {
            /////////////////////////// 构造RaycastInput
            RaycastInput input = new RaycastInput()
            {
                Origin = origin,
                Direction = direction
            };

            // 使用射线起止点构造AABB
            AABB aabb = new AABB(Vector2D.Min(origin, origin + direction), Vector2D.Max(origin, origin + direction));

            // 使用原始数据构造延续上下文数据
            m_raycastContext = new BroadPhaseRaycastContext(input, maxCount);

            // 清除碰撞列表
            m_raycastHits.Clear();

            // BroadPhase查询
            m_broadPhase.Raycast(origin, direction, layerMask, m_onBroadPhaseRaycast);
        }

        /// <summary>
        /// Runs the exact ray test against the candidate's shape. With MaxCount 1, a broad-phase
        /// fraction of 1.0 and a hit at 0.4 return 0.4. With any other cap, the fraction is
        /// returned as it came, and every hit is kept.
        /// </summary>
        private float OnBroadPhaseRaycast(float fraction, Actor actor)
        {
            // BroadPhase过滤
            if (BroadPhaseFilter != null && !BroadPhaseFilter(actor))
            {
                return fraction;
            }
            RaycastInput input = m_raycastContext.Input;

            RaycastOutput output;
            if (actor.Shape.Raycast(actor.Transform, input, out output))
            {
                m_raycastHits.Add(new RaycastHit(input, output, actor));
                if (m_raycastContext.MaxCount == 1)
                {
                    return Math.Min(fraction, output.Fraction);
                }
            }
            return fraction;
        }

        /// <summary>
        /// CircleCast
        /// </summary>
        /// <param name="hit">碰撞结果</param>
        /// <param name="radius">半径</param>
        /// <param name="origin">原点</param>
        /// <param name="direction">方向</param>
        /// <param name="layerMask">碰撞层标签</param>
        /// <returns>是否相交</returns>
        public bool CircleCast(out RaycastHit hit, float radius, Vector2D origin, Vector2D direction, int layerMask)
        {
            // InternalCircleCast returns a RaycastHit with a null Actor when nothing is hit.
            hit = InternalCircleCast(radius, origin, direction, layerMask);
            return hit.Actor != null;
        }

        /// <summary>
        /// Grows the swept segment's bounds by the radius on each axis. For example, origin (0,0),
        /// direction (10,0) and radius 1 give min (-1,-1) and max (11,1). Candidates gathered in
        /// m_actors are then ray-tested and checked with the circle's shape overlap.
        /// </summary>
        private RaycastHit InternalCircleCast(float radius, Vector2D origin, Vector2D direction, int layerMask)
        {
            Vector2D offset = new Vector2D(radius, radius);
            AABB aabb = new AABB(Vector2D.Min(origin - offset, origin + direction - offset),
                                 Vector2D.Max(origin + offset, origin + direction + offset));

            // 清空碰撞列表
            m_actors.Clear();

            // BroadPhase 查询
            m_broadPhase.Overlap(aabb, layerMask, m_onBroadPhaseCircleCast);

            // 没有在BroadPhase中检测到碰撞对, 直接返回
            if (m_actors.Count == 0)
            {
                // A default RaycastHit has a null Actor, which CircleCast reports as no hit.
                return new RaycastHit();
            }

            // AABB在碰撞层被碰撞到, 先按Raycast优化游标二分查找
            RaycastInput input = new RaycastInput()
            {
                Origin = origin,
                Direction = direction
            };

            // The fraction starts at 1.0, the full length of direction. Each ray test below can
            // only lower it, so it ends at the nearest hit among the centre, left and right rays,
            // or stays 1.0.
            float fraction = 1.0f;
            var raycast_result = BroadPhaseRaycast(origin, direction, ref fraction);

            // 尝试再左中右三点进行RayCast确保检测完全
            if (radius > 0.0f)
            {
                // Left
                Vector2D left = origin + Vector2D.Normalize(new Vector2D(direction.Y, -direction.X)) * radius;
                // The offset is direction turned a quarter turn, scaled to radius. For direction
                // (10,0) that is (0,-1) times radius, so this ray runs along one edge of the swept
                // circle.
                raycast_result |= BroadPhaseRaycast(left, direction, ref fraction);
            }

            if (radius > 0.0f)
            {
                // Right
                Vector2D right = origin + Vector2D.Normalize(new Vector2D(-direction.Y, direction.X)) * radius;
                // The opposite side: for direction (10,0), the offset is (0,1) times radius.
                raycast_result |= BroadPhaseRaycast(right, direction, ref fraction);
            }
            ///////////////////////// 二分查找
            m_circleCastShape.Radius = radius;
            // A single transform is reused, and only its position changes on each step.
            // m_circleCastShape is shared state whose radius is set per call.
            var transform = new Transform2D(Vector2D.Zero, new Rotation2D(0.0f));
            float last = fraction;
            Vector2D normal = Vector2D.Zero;
            Actor actor = null;
            for (var i = 0; i <= MaxIterCount; ++i)
            {
                // Walks back from the ray hit toward the origin. For example, with fraction 0.8
                // the tried fractions are 0.8, 0.72, 0.64 ... down to 0; the first spot free of
                // overlap after an overlapping spot ends the loop, and so does a free spot next to
                // the start when no spot overlapped, as an overlap at the start alone is no hit.
                last = fraction * (MaxIterCount - i) / 10.0f;
                // The circle's centre is placed at the current fraction along direction.
                transform.P = origin + direction * last;

                // NPhase
                bool overlap_target = false;
                // The first candidate that overlaps at this spot supplies the actor and the
                // normal, so with several overlapping actors the list order decides.
                for (var n = 0; n < m_actors.Count; ++n)
                {
                    var current = m_actors[n];
                    CollisionManifold manifold;
                    if (!m_circleCastShape.Overlap(transform, current.Shape, current.Transform, out manifold))
                        continue;

                    actor = current;
                    normal = manifold.LocalNormal;
                    overlap_target = true;
                    break;
                }

                // For example, if the spots at fraction 0.8 and 0.72 overlap and the spot at 0.64
                // is free, the walk stops and returns Fraction 0.64 with the actor and normal from
                // 0.72. If nothing overlaps, the walk stops at i = 9 with a null actor.
                if (!overlap_target && (actor != null || i == MaxIterCount - 1))
                {
                    break;
                }
            }

            // 结果
            RaycastOutput output = new RaycastOutput()
            {
                Fraction = last,
                Normal = normal,
            };

            // Input keeps the original origin and direction, so Fraction gives the circle centre's
            // position as origin + direction × Fraction.
            return new RaycastHit(input, output, actor);
        }

        /// <summary>
        /// Ray-tests every candidate in m_actors and lowers fraction to the nearest hit below its
        /// current value. It returns true only if it lowered the fraction, because hits at or
        /// beyond the passed-in fraction are ignored.
        /// </summary>
        private bool BroadPhaseRaycast(Vector2D origin, Vector2D direction, ref float fraction)
        {
            RaycastInput input = new RaycastInput()
            {
                Origin = origin,
                Direction = direction
            };

            bool result = false;
            for (var n = 0; n < m_actors.Count; ++n)
            {
                var current = m_actors[n];
                RaycastOutput output;
                if (current.Shape.Raycast(current.Transform, input, out output))
                {
                    if (output.Fraction < fraction)
                    {
                        result = true;
                        fraction = output.Fraction;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects every candidate that passes the filter and always returns true, since the
        /// circle cast needs all of them for its exact tests.
        /// </summary>
        private bool OnBroadPhaseCircleCast(Actor actor)
        {
            // BroadPhase过滤
            if (BroadPhaseFilter != null && !BroadPhaseFilter(actor))
            {
                return true;
            }

            m_actors.Add(actor);
            return true;
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// CollisionLayerMask
        /// </summary>
        public CollisionLayerMask LayerMask
        {
            get { return m_layerMask; }
        }

        internal ContactManager ContactManager
        {
            get { return m_contactManager; }
        }

        /// <summary>
        /// BroadPhase阶段角色过滤器
        /// </summary>
        public BroadPhaseActorFilter BroadPhaseFilter { get; set; }

        #endregion Public Properties
    }
}
