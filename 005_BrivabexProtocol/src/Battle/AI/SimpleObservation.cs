/*
 * Answers the questions an AI character asks about the battle scene: which enemies, ghosts, doors,
 * lamps, storage spots and hiding places are nearest, whether friendly AIs already claim a target,
 * whether cooldowns for rolling, running, treasure pickup, chasing and the ghost hammer have run
 * out, and where to flee, tunnel or wander. Every query reads live state through the SimpleEnv
 * given at construction (its Character, EnemyView, Template and recorded timestamps), plus the
 * scene's entity lists and physics queries. Nearest-item searches share ItemValuePair as a running
 * minimum over squared distances, so no square roots are taken. The only state the class owns is
 * m_overlapFriendStartTime, which GetOverlappingFriend writes and GetOverlapFriendDuration reads,
 * so the duration is only current if GetOverlappingFriend is called on each update.
 */
using System;
using System.Linq;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle.AI
{
    internal class SimpleObservation : Observation
    {
        /// <summary>
        /// Source of the character, template, enemy view and all timestamps; every query and the
        /// pass-through properties at the end read through it.
        /// </summary>
        private readonly SimpleEnv m_env;
        /// <summary>
        /// Simulator time at which the current run of overlapping a friend began, or null when the
        /// last GetOverlappingFriend call found no overlap.
        /// </summary>
        private uint? m_overlapFriendStartTime;

        public override float Reward => 0f;

        public SimpleObservation(SimpleEnv env)
        {
            m_env = env;
        }

        /// <summary>
        /// Running best pick for the nearest-item searches. A default instance has a null Item, so
        /// the first candidate is always taken whatever its value; the class constraint is what
        /// allows that null check. Being a mutable struct, it only updates when its methods are
        /// called on the local variable itself.
        /// </summary>
        private struct ItemValuePair<T> where T : class
        {
            public T Item;
            public float Value;
            
            public ItemValuePair(T item, float value)
            {
                Item = item;
                Value = value;
            }

            /// <summary>
            /// Replaces the pick only on a strictly smaller value, so on a tie the item seen first
            /// is kept.
            /// </summary>
            public void MinCompare(T item, float value)
            {
                if (Item == null || value < Value)
                {
                    Item = item;
                    Value = value;
                }
            }

            public void MaxCompare(T item, float value)
            {
                if (Item == null || value > Value)
                {
                    Item = item;
                    Value = value;
                }
            }
        }

        /// <summary>
        /// Returns the closest enemy that is visible, alive, optionally a natural enemy, optionally
        /// in the given grass group, and within maxDistance, or null. Example: maxDistance 5 gives
        /// a limit of 25, so an enemy at squared distance 16 is a candidate and one at 30 is
        /// skipped.
        /// </summary>
        public EnemyView.Enemy GetNearestEnemy(float maxDistance, bool onlyNaturalEnemy = false, uint? grassGroupId = null)
        {
            var maxDistanceSquared = maxDistance * maxDistance; 
            var itemValue = new ItemValuePair<EnemyView.Enemy>();
            foreach (var enemy in m_env.EnemyView.Enemies)
            {
                if (!enemy.IsVisible())
                {
                    continue;
                }
                if (!enemy.Character.Life.IsAlive)
                {
                    continue;
                }
                if (onlyNaturalEnemy && !enemy.IsNaturalEnemy())
                {
                    continue;
                }
                // With a group id given, an enemy outside any grass has a null GrassHider, yields
                // null here, compares unequal and is skipped.
                if (grassGroupId != null && grassGroupId != enemy.Character.GrassHider?.GrassGroupId)
                {
                    continue;
                }
                var distance = enemy.DistanceSquared;
                if (distance > maxDistanceSquared)
                {
                    continue;
                }
                itemValue.MinCompare(enemy, distance);
            }

            return itemValue.Item;
        }

        /// <summary>
        /// True when another AI-enabled character on a friendly team reports picking up this same
        /// treasure; the character itself is skipped so its own claim never counts.
        /// </summary>
        public bool IsTargetedByOtherAI(Treasure treasure)
        {
            foreach (var character in Character.Scene.Characters)
            {
                if (character == Character || !character.AI.IsAIEnabled || !character.Team.IsFriend(Character.Team))
                {
                    continue;
                }
                if (character.AI.GetPickingTreasure() == treasure)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The elapsed time must strictly exceed the cooldown. Example: last open at 1000 with a
        /// 500 cooldown gives false at 1500 and true at 1501.
        /// </summary>
        public bool CanPickUpTreasure(bool isSupply)
        {
            var time = isSupply? m_env.LastOpenSupplyTreasureTime : m_env.LastOpenAttackTreasureTime;
            var duration = isSupply? m_env.Template.PickUpSupplyTreasure.CooldownDuration : m_env.Template.PickUpAttackTreasure.CooldownDuration;
            return Character.Simulator.Time - time > duration;
        }

        /// <summary>
        /// Tells whether moving toward position would head toward a threatening enemy. The check
        /// radius is the template's max safe distance while escaping and its min safe distance
        /// otherwise, and only visible, dangerous enemies inside it are considered.
        /// </summary>
        public bool IsEnemyDangerous(Vector2D position)
        {
            // 逃跑的时候敌人必须在这么多距离内才会受到限制
            var maxDistance = m_env.IsEscaping ? m_env.Template.EscapeFromEnemy.CalculateMaxSafeDistance(Character) : m_env.Template.EscapeFromEnemy.CalculateMinSafeDistance(Character);
            var maxDistanceSquared = maxDistance * maxDistance;
            // Despite its name, this holds the character's collider centre, the origin both offset
            // vectors are measured from.
            var radius = Character.Collider.Position + Character.Collider.Center;
            foreach (var enemy in m_env.EnemyView.Enemies)
            {
                // 看不见的敌人不威胁
                if (!enemy.IsVisible() || !enemy.IsDangerousEnemy() || enemy.DistanceSquared > maxDistanceSquared)
                {
                    continue;
                }
                // 如果逃跑压根靠近敌人的话，肯定是不安全的
                var enemyDiff = enemy.Position - radius;
                var pointDiff = position - radius;
                var dot = Vector2D.Dot(enemyDiff, pointDiff);
                // A non-negative dot product means the point lies within 90 degrees of the enemy's
                // direction. Example: self at (0,0), enemy at (3,0): point (1,1) gives 3 and is
                // dangerous, point (-1,1) gives -3 and is not; a point equal to self gives 0 and
                // counts as dangerous.
                if (dot >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the nearest enemy-team mouse that is dead and preparing the ghost hammer, within
        /// the configured distance (strictly less), or null.
        /// </summary>
        public Mouse GetThreatenedGhostHammer()
        {
            var maxDistance = DataConfig.Battle.MouseGhostHammerDistance;
            var maxDistanceSquared = maxDistance * maxDistance;
            var itemValue = new ItemValuePair<Mouse>();
            foreach (var mouse in Character.Scene.Mice)
            {
                if (!Character.Team.IsEnemy(mouse.Team) || !mouse.Life.IsDead || !mouse.IsGhostHammerPreparing)
                {
                    continue;
                }

                var distanceSquared = QueryDistanceSquared(mouse.Collider, Character.Collider);
                if (distanceSquared < maxDistanceSquared)
                {
                    itemValue.MinCompare(mouse, distanceSquared);
                }
            }

            return itemValue.Item;
        }

        /// <summary>
        /// Inclusive: a delta exactly equal to the cooldown still counts as cooling down.
        /// </summary>
        public bool IsChaseMouseCoolingDown()
        {
            var delta = Character.Simulator.Time - m_env.LastScoreTime;
            var cooldownDuration = m_env.Template.ChaseMouse.ScoreCooldownDuration;
            return delta <= cooldownDuration;
        }

        /// <summary>
        /// Cats are checked first and compare against the chase target, mice against the escape
        /// target; any other character has no main target.
        /// </summary>
        public bool IsMainTarget(Character target)
        {
            if (Character.Cat != null)
            {
                return target == ChaseMouseTarget;
            }
            else if (Character.Mouse != null)
            {
                return target == EscapeCatTarget;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Decides whether target may be chased now. It fails for a dead, underground, non-enemy or
        /// (when checkVisible) unseen target, and for one that is neither a mouse nor a mimic.
        /// </summary>
        public bool CanChaseMouse(Character target, bool checkVisible = true)
        {
            var template = m_env.Template;
            // Since && binds tighter than ||, checkVisible and the visibility test form a single
            // term, so visibility is ignored when checkVisible is false.
            if (target.Life.IsDead || target.Life.IsUnderGround || !Character.Team.IsEnemy(target.Team) || checkVisible && !m_env.EnemyView.IsVisible(target) || target.Mouse == null && target.Mimic == null)
            {
                return false;
            }
            // Only the current chase target has time limits. Example: start 1000, abort time 3000,
            // abort distance 4, force-abort 8000: at 4500 a squared distance of 20 (over 16)
            // aborts; after 9000 it aborts at any distance.
            if (target == ChaseMouseTarget)
            {
                var distanceSquared = QueryDistanceSquared(target.Transform, Character.Transform);
                if (ChaseMouseStartTime + template.ChaseMouse.AbortTimeThreshold < Character.Simulator.Time 
                    && distanceSquared > template.ChaseMouse.AbortDistanceThreshold * template.ChaseMouse.AbortDistanceThreshold)
                {
                    return false;
                }
                if (ChaseMouseStartTime + template.ChaseMouse.ForceAbortTimeThreshold < Character.Simulator.Time)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first friend in scene order, not the nearest, whose transform lies closer
        /// than two collider radii. The start time is set only when an overlap begins, so it
        /// survives while any friend keeps overlapping, and it is cleared as soon as none does.
        /// </summary>
        public Character GetOverlappingFriend()
        {
            // Squared diameter of the own collider: a radius of 0.5 gives a threshold of 1.
            var distanceSquared = Character.Collider.Radius * 2 * (Character.Collider.Radius * 2);
            foreach (var friend in Character.Scene.Characters)
            {
                if (!Character.Team.IsFriend(friend.Team) || friend == Character)
                {
                    continue;
                }
                var distance = QueryDistanceSquared(friend.Transform, Character.Transform);
                if (distance < distanceSquared)
                {
                    if (m_overlapFriendStartTime == null)
                    {
                        m_overlapFriendStartTime = Character.Simulator.Time;
                    }
                    return friend;
                }
            }
            m_overlapFriendStartTime = null;
            return null;
        }

        public uint GetOverlapFriendDuration()
        {
            // With no overlap the nullable subtraction yields null and the result is 0; otherwise
            // a start of 2000 at time 2600 gives 600.
            return (Character.Simulator.Time - m_overlapFriendStartTime) ?? 0;
        }

        /// <summary>
        /// True when an idle cheese lies within minDistance, inclusive, measured between
        /// transforms; the parameter acts as a search radius.
        /// </summary>
        public bool IsEatableCheeseNearby(float minDistance)
        {
            var distanceSquared = minDistance * minDistance;
            foreach (var cheese in Character.Scene.Cheeses)
            {
                if (!cheese.IsIdle)
                {
                    continue;
                }
                var distance = QueryDistanceSquared(cheese.Transform, Character.Transform);
                if (distance <= distanceSquared)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same claim check as for treasures, against the cheese each friendly AI is picking.
        /// </summary>
        public bool IsTargetedByOtherAI(Cheese cheese)
        {
            foreach (var character in Character.Scene.Characters)
            {
                if (character == Character || !character.AI.IsAIEnabled || !character.Team.IsFriend(Character.Team))
                {
                    continue;
                }
                if (character.AI.GetPickingCheese() == cheese)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same claim check, against the friend each friendly AI is aborting a time bomb for.
        /// </summary>
        public bool IsTargetedByOtherAI(Character mouse)
        {
            foreach (var character in Character.Scene.Characters)
            {
                if (character == Character || !character.AI.IsAIEnabled || !character.Team.IsFriend(Character.Team))
                {
                    continue;
                }
                if (character.AI.GetAbortingTimeBombFriend() == mouse)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same claim check, against the vehicle each friendly AI is approaching.
        /// </summary>
        public bool IsTargetedByOtherAI(Vehicle vehicle)
        {
            foreach (var character in Character.Scene.Characters)
            {
                if (character == Character || !character.AI.IsAIEnabled || !character.Team.IsFriend(Character.Team))
                {
                    continue;
                }
                if (character.AI.GetApproachVehicle() == vehicle)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same claim check, against the energy potion each friendly AI is picking.
        /// </summary>
        public bool IsTargetedByOtherAI(EnergyPotion potion)
        {
            foreach (var character in Character.Scene.Characters)
            {
                if (character == Character || !character.AI.IsAIEnabled || !character.Team.IsFriend(Character.Team))
                {
                    continue;
                }
                if (character.AI.GetPickingEnergyPotion() == potion)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Overlaps a circle of viewRadius on the NonBlocker layer, keeps hits whose context is a
        /// box collider on a scene element that has a HidableElement, and returns the one whose
        /// collider centre is nearest. Null when nothing overlaps or nothing is hidable.
        /// </summary>
        public HidableElement GetNearestHidable(float viewRadius)
        {
            var position = Character.Collider.Position + Character.Collider.Center;
            if (!Character.Scene.Physics.OverlapCircleAll(out ICollider[] hitResults, position, viewRadius, CollisionLayerUtils.GetMask(CollisionLayer.NonBlocker)))
            {
                return null;
            }

            var itemValue = new ItemValuePair<HidableElement>();
            foreach (var hitResult in hitResults)
            {
                if (!(hitResult.Context is BoxCollider boxCollider))
                {
                    continue;
                }
                if (!(boxCollider.Entity is SceneElement sceneElement))
                {
                    continue;
                }
                var hidableElement = sceneElement.HidableElement;
                if (hidableElement == null)
                {
                    continue;
                }
                var distance = QueryDistanceSquared(hidableElement.Collider, Character.Collider);
                itemValue.MinCompare(hidableElement, distance);
            }

            return itemValue.Item;
        }

        public Vector2D GetRandomPositionInHidable(HidableElement hidableElement)
        {
            // Shrinks the box by the character's diameter so the whole body fits inside; the 0.1
            // floor keeps the size positive. Example: width 2 and radius 0.5 give 1, while width
            // 0.8 would give -0.2 and becomes 0.1.
            var width = Math.Max(0.1f, hidableElement.BoxCollider.Size.X - Character.Collider.Radius * 2);
            var height = Math.Max(0.1f, hidableElement.BoxCollider.Size.Y - Character.Collider.Radius * 2);
            return hidableElement.BoxCollider.Position + Character.Random.InsideBox(hidableElement.BoxCollider.Center, new Vector2D(width, height));
        }
        
        /// <summary>
        /// Nearest door by collider centre. A maxDistance of zero or less removes the range limit;
        /// a safeDistance of zero or less skips the mouse check, since float.MaxValue always
        /// passes. Otherwise every other mouse must be strictly farther than safeDistance from the
        /// door.
        /// </summary>
        public Door GetNearestDoor(float maxDistance, float safeDistance)
        {
            var maxDistanceSquared = maxDistance * maxDistance;
            var safeDistanceSquared = safeDistance * safeDistance;
            var itemValue = new ItemValuePair<Door>();
            foreach (var door in Character.Scene.Doors)
            {
                var distance = QueryDistanceSquared(door.Collider, Character.Collider);
                if (maxDistance <= 0 || distance < maxDistanceSquared)
                {
                    var minMouseDistance2 = safeDistance > 0 ? QueryMinDistanceSquaredFromMice(door.Collider) : float.MaxValue;
                    if (minMouseDistance2 > safeDistanceSquared)
                    {
                        itemValue.MinCompare(door, distance);
                    }
                }
            }
            return itemValue.Item;
        }

        /// <summary>
        /// Same range and mouse-safety rules as GetNearestDoor, applied to cheese storage spots.
        /// </summary>
        public CheeseStorageSpot GetNearestCheeseStorageSpot(float maxDistance, float safeDistance)
        {
            var maxDistanceSquared = maxDistance * maxDistance;
            var safeDistanceSquared = safeDistance * safeDistance;
            var itemValue = new ItemValuePair<CheeseStorageSpot>();
            foreach (var spot in Character.Scene.CheeseStorageSpots)
            {
                var distance = QueryDistanceSquared(spot.Collider, Character.Collider);
                if (maxDistance <= 0 || distance < maxDistanceSquared)
                {
                    var minMouseDistance2 = safeDistance > 0 ? QueryMinDistanceSquaredFromMice(spot.Collider) : float.MaxValue;
                    if (minMouseDistance2 > safeDistanceSquared)
                    {
                        itemValue.MinCompare(spot, distance);
                    }
                }
            }
            return itemValue.Item;
        }

        /// <summary>
        /// Same range and mouse-safety rules as GetNearestDoor, applied to cheese lamps.
        /// </summary>
        public CheeseLamp GetNearestCheeseLamp(float maxDistance, float safeDistance)
        {
            var maxDistanceSquared = maxDistance * maxDistance;
            var safeDistanceSquared = safeDistance * safeDistance;
            var itemValue = new ItemValuePair<CheeseLamp>();
            foreach (var lamp in Character.Scene.CheeseLamps)
            {
                var distance = QueryDistanceSquared(lamp.Collider, Character.Collider);
                if (maxDistance <= 0 || distance < maxDistanceSquared)
                {
                    var minMouseDistance2 = safeDistance > 0 ? QueryMinDistanceSquaredFromMice(lamp.Collider) : float.MaxValue;
                    if (minMouseDistance2 > safeDistanceSquared)
                    {
                        itemValue.MinCompare(lamp, distance);
                    }
                }
            }

            return itemValue.Item;
        }

        /// <summary>
        /// Nearest lamp to an arbitrary point with no filter; null only when the scene has no
        /// lamps.
        /// </summary>
        public CheeseLamp GetNearestCheeseLamp(Vector2D center)
        {
            var itemValue = new ItemValuePair<CheeseLamp>();
            foreach (var lamp in Character.Scene.CheeseLamps)
            {
                var distance = Vector2D.DistanceSquared(center, lamp.Collider.Position + lamp.Collider.Center);
                itemValue.MinCompare(lamp, distance);
            }

            return itemValue.Item;
        }

        /// <summary>
        /// Nearest dead mouse whose player is not an AI, by transform distance, or null.
        /// </summary>
        public Mouse GetNearestGhost()
        {
            var itemValue = new ItemValuePair<Mouse>();
            foreach (var mouse in Character.Scene.Mice)
            {
                if (!mouse.Life.IsDead || mouse.Player.IsAI)
                {
                    continue;
                }
                var distance = QueryDistanceSquared(mouse.Transform, Character.Transform);
                itemValue.MinCompare(mouse, distance);
            }
            return itemValue.Item;
        }
        
        /// <summary>
        /// The door must be at least useAnywhereMinDistance from the character and farther from the
        /// enemy than the character is. Example: character 3 from the enemy, door 5 from it,
        /// qualifies; a door 2 from it does not.
        /// </summary>
        public bool CanUseAnywhere(AnywhereDoor anywhereDoor, Character enemy, float useAnywhereMinDistance)
        {
            var useAnywhereMinDistanceSquared = useAnywhereMinDistance * useAnywhereMinDistance;
            return QueryDistanceSquared(Character.Transform, anywhereDoor.Transform) >= useAnywhereMinDistanceSquared 
                   && QueryDistanceSquared(anywhereDoor.Transform, enemy.Transform) > QueryDistanceSquared(Character.Transform, enemy.Transform);
        }

        /// <summary>
        /// Casts from the own collider centre toward a visible enemy against blockable elements;
        /// true only when the first hit is a Wall or WallSide collider. No hit, or a hit on
        /// anything else, gives false.
        /// </summary>
        public bool CanClimbOverWall(Character enemy)
        {
            if (!m_env.EnemyView.IsVisible(enemy))
            {
                return false;
            }
            var selfPos = Character.Transform.Position + Character.Collider.Center;
            var diff = enemy.Transform.Position + enemy.Collider.Center - selfPos;
            if (Character.Scene.Physics.Raycast(out var hitResult, selfPos, Vector2D.Normalize(diff), diff.Length(), s_blockMask))
            {
                return hitResult.Collider.LayerId == (int)CollisionLayer.Wall || hitResult.Collider.LayerId == (int)CollisionLayer.WallSide;
            }

            return false;
        }

        /// <summary>
        /// isHit is true when the ray toward the enemy meets no Wall-layer collider.
        /// </summary>
        public bool CanTunnel(Character enemy)
        {
            var selfPos = Character.Transform.Position + Character.Collider.Center;
            var diff = enemy.Transform.Position + enemy.Collider.Center - selfPos;
            var isHit = !Character.Scene.Physics.Raycast(selfPos, Vector2D.Normalize(diff), diff.Length(), s_wallMask);
            return isHit;
        }

        /// <summary>
        /// Layer masks built once for the type and shared by the raycast and overlap queries below.
        /// </summary>
        private static readonly int s_blockMask = CollisionLayerUtils.GetBlockableElementMask();
        private static readonly int s_wallMask = CollisionLayerUtils.GetMask(CollisionLayer.Wall);

        /// <summary>
        /// Looks for a free spot just past a nearby wall. Walls within tunnelMinRadius are
        /// gathered, each hit point is pushed outward along the line from the character in growing
        /// steps, and the first free spot found for each wall is kept. The free spot nearest the
        /// character is returned, or null if no wall is in range or none yields a spot.
        /// </summary>
        public Vector2D? GetTunnelNearestWall(Character enemy, float tunnelMinRadius, uint stepCount, float step, float wallLength)
        {
            var selfPos = Character.Transform.Position + Character.Collider.Center;
            var enemyPos = enemy.Transform.Position + enemy.Collider.Center;
            if (Character.Scene.Physics.OverlapCircleAll(out OverlapHitResult[] hitResults, selfPos, tunnelMinRadius, s_wallMask))
            {
                // Keeps only hit points at least as far from the enemy as the character is.
                // Example: self (0,0), enemy (4,0) gives d2 = 16; a hit at (-1,0) has d3 = 25 and
                // is kept, one at (1,0) has d3 = 9 and is dropped.
                var itemValue = hitResults
                   .Select(h => new {h, d1 = Vector2D.DistanceSquared(h.LocalPoint + h.Collider.Position, selfPos) })
                   .Select(a => new { a, d2 = Vector2D.DistanceSquared(selfPos, enemyPos)
                   }).Select(a => new { a, d3 = Vector2D.DistanceSquared(a.a.h.LocalPoint + a.a.h.Collider.Position, enemyPos)})
                   .Where(a => a.d3 >= a.a.d2)
                   .Select(a => a.a.a.h);

                Vector2D? nearestPosition = null;
                // Only meaningful once nearestPosition is set, which is why the first accepted
                // spot takes the else branch.
                var nearestDistance = 0f;
                foreach (var hitResult in itemValue)
                {
                    var hitPoint = hitResult.LocalPoint + hitResult.Collider.Position;
                    var hitDiff = hitPoint - selfPos;
                    var normalizeDiff = Vector2D.Normalize(hitDiff);
                    var hitDistance = hitDiff.Length();
                    
                    // Tries stepCount + 1 offsets past the hit point. Example: radius 0.5,
                    // wallLength 1, step 0.5, stepCount 2 give offsets 2, 2.5 and 3.
                    for (int i = 0; i <= stepCount; i++)
                    {
                        // 先找到远墙的方向
                        var point = hitPoint + normalizeDiff * (Character.Collider.Radius * 2f + wallLength + step * i);
                        // 碰撞解决
                        var newPosition = CollisionSolver.SolvePosition(Character.Collider, point - Character.Collider.Center, Character.Collider.Radius + 0.1f, 
                            CharacterMotionController.NormalBlockLayerMask, out _, out _) + Character.Collider.Center;
                        // Leaving the scene area or losing floor ends the search along this wall,
                        // since later steps only go further the same way.
                        if (!Character.Scene.Template.Contains(newPosition) || !Character.Scene.Physics.OverlapCircle(newPosition, Character.Collider.Radius, CollisionLayerUtils.GetFloorMask()))
                        {
                            break;
                        }
                        // 检测是否完全被墙封死
                        if (Character.Scene.Physics.OverlapCircle(newPosition, Character.Collider.Radius, CharacterMotionController.NormalBlockLayerMask))
                        {
                            continue;
                        }
                        
                        // 如果当前距离比最近的还近，则将nearestPosition设置为当前位置，并更新nearestDistance
                        if (nearestPosition != null)
                        {
                            var distanceSquared = Vector2D.DistanceSquared(selfPos, newPosition);
                            if (distanceSquared < nearestDistance)
                            {
                                nearestPosition = newPosition;
                                nearestDistance = distanceSquared;
                            }
                        }
                        else
                        {
                            nearestPosition = newPosition;
                            nearestDistance = Vector2D.DistanceSquared(selfPos, newPosition);
                        }

                        // The first free spot along this wall is the closest one it can give, so
                        // stepping stops.
                        break;
                    }
                }

                return nearestPosition;
            }

            return null;
        }

        /// <summary>
        /// Measures between collider centres, unlike the Transform overload, which uses raw
        /// positions; the two can differ by the collider offsets.
        /// </summary>
        public float QueryDistanceSquared(Character character1, Character character2)
        {
            return QueryDistanceSquared(character1.Collider, character2.Collider);
        }

        public float QueryDistanceSquared(Transform transform1, Transform transform2)
        {
            return Vector2D.DistanceSquared(transform1.Position, transform2.Position);
        }

        public float QueryDistanceSquared(Collider collider1, Collider collider2)
        {
            return Vector2D.DistanceSquared(collider1.Position + collider1.Center, collider2.Position + collider2.Center);
        }
        
        /// <summary>
        /// Smallest squared distance from the collider's centre to any mouse other than this
        /// character; float.MaxValue when there is none.
        /// </summary>
        private float QueryMinDistanceSquaredFromMice(Collider collider)
        {
            var value = float.MaxValue;
            for (int i = 0; i < Character.Scene.Mice.Count; i++)
            {
                var mouse = Character.Scene.Mice[i];
                if (mouse.Character == Character)
                {
                    continue;
                }
                var distance2 = QueryDistanceSquared(collider, mouse.Collider);
                if (distance2 < value)
                {
                    value = distance2;
                }
            }

            return value;
        }

        /// <summary>
        /// Samples a uniform point in the navmesh bounding box and snaps it to the nearest navmesh
        /// point, so the result lies on the mesh even when the sample falls in a hole.
        /// </summary>
        public Vector2D GetRandomPosition()
        {
            var bound = Character.Scene.Template.NavMesh.Bounds;
            var x = Character.Random.Range(bound.Min.X, bound.Max.X);
            var y = Character.Random.Range(bound.Min.Y, bound.Max.Y);
            var position = Character.Scene.NavMesh.FindNearestPoint(new Vector2D(x, y));
            return position;
        }

        /// <summary>
        /// One candidate flight direction, its angle off the away-from-enemy vector, and how far
        /// the character can travel that way unblocked.
        /// </summary>
        private struct EscapeInfo
        {
            public float Angle;
            public Vector2D Direction;
            public float Distance;
            
            public EscapeInfo(float angle, Vector2D direction, float hitDistance)
            {
                Angle = angle;
                Direction = direction;
                Distance = hitDistance;
            }
        }

        /// <summary>
        /// Sweeps 19 directions from -90 to 90 degrees in 10-degree steps around the vector
        /// pointing away from the enemy and collider-casts each up to LookAheadDistance. The
        /// longest clear direction wins; the loop always runs, so result is set before it is read.
        /// </summary>
        public Vector2D GetEscapePosition(Character enemy)
        {
            var enemyPos = enemy.Collider.Position + enemy.Collider.Center;
            var selfPos = Character.Collider.Position + Character.Collider.Center;
            EscapeInfo? result = null;
            var normalized = Vector2D.Normalize(selfPos - enemyPos);
            for (var angle = -90f; angle <= 90; angle += 10)
            {
                var rotation = new Rotation2D(MathUtils.GetRadian(angle));
                var newDiff = rotation.Rotate(normalized);
                var rayResult = CollisionSolver.Raycast(Character.Collider, selfPos, newDiff, m_env.Template.EscapeFromEnemy.LookAheadDistance, CharacterMotionController.NormalBlockLayerMask);
                // An unblocked cast counts as the full look-ahead distance, so open directions tie
                // with each other.
                var hitDistance = rayResult.Collider != null ? rayResult.Distance : m_env.Template.EscapeFromEnemy.LookAheadDistance;
                var info = new EscapeInfo(angle, newDiff, hitDistance);
                if (result == null)
                {
                    result = info;
                }
                else
                {
                    if (result.Value.Distance < info.Distance)
                    {
                        result = info;
                    }
                    else if (result.Value.Distance == info.Distance && Character.Random.Range(1.0f) > 0.3f)
                    {
                        result = info;
                    }
                }
            }

            // Always aims the full look-ahead distance along the chosen direction, even if it was
            // blocked sooner, then relies on the navmesh snap to land on walkable ground.
            var pos = selfPos + result.Value.Direction * m_env.Template.EscapeFromEnemy.LookAheadDistance;
            return Character.Scene.NavMesh.FindNearestPoint(pos);
        }

        /// <summary>
        /// True Euclidean distance with a square root, unlike the squared Query helpers.
        /// </summary>
        public float CalculateDistance(Vector2D startPosition, Vector2D endPosition)
        {
            return Vector2D.Distance(startPosition, endPosition);
        }

        public float CalculateDistance(Transform transform1, Transform transform2)
        {
            return CalculateDistance(transform1.Position, transform2.Position);
        }

        /// <summary>
        /// Rolling is blocked while on cooldown: a roll has completed (0 means never), the cooldown
        /// has not passed (inclusive), and either reset-after-death is off or the roll finished
        /// after the last death. Example: roll at 5000, cooldown 2000, time 6500 blocks, unless
        /// reset is on and a death came at 6000.
        /// </summary>
        public bool CanRoll()
        {
            var runningCoolingDown = m_env.LastRollCompleteTime != 0 && m_env.LastRollCompleteTime + m_env.Template.Runner.RollingCooldownDuration >= Character.Simulator.Time
                && (!m_env.Template.Runner.ResetRollingCooldownAfterDeath || m_env.LastRollCompleteTime > m_env.LastDeathTime);
            if (runningCoolingDown)
            {
                return false;
            }

            // An energy cookie buff or holding buff waives the AP check; otherwise AP must
            // strictly exceed the minimum plus the template's extra margin.
            var hasBuff = Character.BuffManager.HasBuffSlot(DataConfig.Battle.EnergyCookieBuffTemplateId) 
                          || Character.BuffManager.HasBuffSlot(DataConfig.Battle.EnergyCookieHoldingBuffTemplateId)
                          || Character.AP.Value > Character.Template.RollingMinAP + m_env.Template.Runner.RollingExraAP;
            if (!hasBuff)
            {
                return false;
            }

            return Character.Runner.CanRoll(true, true);
        }

        /// <summary>
        /// Same cooldown, death-reset and AP rules as CanRoll, using the running fields, then
        /// defers to the runner's own start check.
        /// </summary>
        public bool CanRun()
        {
            var runningCoolingDown = m_env.LastRunCompleteTime != 0 && m_env.LastRunCompleteTime + m_env.Template.Runner.RunningCooldownDuration >= Character.Simulator.Time
                && (!m_env.Template.Runner.ResetRunningCooldownAfterDeath || m_env.LastRunCompleteTime > m_env.LastDeathTime);
            if (runningCoolingDown)
            {
                return false;
            }

            var hasBuff = Character.BuffManager.HasBuffSlot(DataConfig.Battle.EnergyCookieBuffTemplateId) 
                          || Character.BuffManager.HasBuffSlot(DataConfig.Battle.EnergyCookieHoldingBuffTemplateId)
                          || Character.AP.Value > Character.Template.RunningMinAP + m_env.Template.Runner.RunningExraAP;
            if (!hasBuff)
            {
                return false;
            }

            return Character.Runner.CanStartRunning(true);
        }

        /// <summary>
        /// Shared cooldown across every AI-enabled mouse in the scene, of any team. Example: last
        /// use 3000 with cooldown 1000 blocks at 3999 and allows at 4000.
        /// </summary>
        public bool CanUseGhostHammer()
        {
            foreach (var mouse in Character.Scene.Mice)
            {
                if (mouse.AI.IsAIEnabled 
                    && mouse.AI.GetLastUseGhostHammerTime() + m_env.Template.SharedGhostHammerCooldownDuration > Character.Simulator.Time)
                {
                    return false;
                }
            }

            return true;
        }
        
        public Vector2D GetAroundPosition(Collider collider, float maxDistance, float minDistance = float.MinValue)
        {
            return GetAroundPosition(collider.Position + collider.Center, maxDistance, minDistance);
        }
        
        /// <summary>
        /// Uses the enemy view's recorded position plus the enemy's collider offset as the centre.
        /// </summary>
        public Vector2D GetAroundPosition(EnemyView.Enemy enemy, float maxDistance, float minDistance = float.MinValue)
        {
            return GetAroundPosition(enemy.Position + enemy.Character.Collider.Center, maxDistance, minDistance);
        }
        
        /// <summary>
        /// Picks a random point up to maxDistance from center. Each of up to 10 tries circle-casts
        /// with a radius 0.1 larger than the character's: no hit accepts the full length, a hit
        /// shortens it and accepts once the hit distance exceeds minDistance. After 10 short tries
        /// the last shortened direction is used.
        /// </summary>
        public Vector2D GetAroundPosition(Vector2D center, float maxDistance, float minDistance = float.MinValue)
        {
            var direction = Vector2D.Zero;
            var mask = CollisionLayerUtils.GetBlockableElementMask();
            
            for (var i = 0; i < 10; i++)
            {
                direction = Character.Random.OnUnitCircle() * maxDistance;
                var normalized = Vector2D.Normalize(direction);
                var distance = direction.Length();
                var radius = Character.Collider.Radius + 0.1f;
                
                if (Character.Scene.Physics.CircleCast(out var hit, center, radius, normalized, distance, mask))
                {
                    direction = normalized * hit.Distance;
                    // With the default minDistance of float.MinValue any hit distance passes, so
                    // the first try always ends the loop.
                    if (hit.Distance > minDistance)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            
            return center + direction;
        }

        /// <summary>
        /// Plain range check against the template view radius, strict and between transforms, with
        /// no line-of-sight test.
        /// </summary>
        public bool IsVisible(ItemComponent item)
        {
            return QueryDistanceSquared(item.Transform, Character.Transform) < m_env.Template.ViewRadius * m_env.Template.ViewRadius;
        }
        
        public bool IsVisible(SceneElementComponent element)
        {
            return QueryDistanceSquared(element.Transform, Character.Transform) < m_env.Template.ViewRadius * m_env.Template.ViewRadius;
        }

        /// <summary>
        /// True if any catcher's collider centre is strictly within radius of the character's.
        /// </summary>
        public bool HasNearbyCatcher(float radius)
        {
            var radiusSquared = radius * radius;
            foreach (var catcher in Character.Scene.Catchers)
            {
                var distance = QueryDistanceSquared(catcher.Collider, Character.Collider);
                if (distance < radiusSquared)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Average transform position of living mice that are neither this character nor on a
        /// friendly team, or null if there are none. Example: mice at (0,0) and (4,2) give (2,1).
        /// </summary>
        public Vector2D? GetEnemyMouseCenter()
        {
            var position = Vector2D.Zero;
            var count = 0;
            foreach (var mouse in Character.Scene.Mice)
            {
                if (mouse.Life.IsDead || mouse.Character == Character || Character.Team.IsFriend(mouse.Team))
                {
                    continue;
                }
                position += mouse.Transform.Position;
                count++;
            }

            return count == 0 ? null : position / count;
        }
        
        /// <summary>
        /// Rejects a target at or inside minDistance or at or beyond maxDistance, both optional and
        /// compared squared. With checkRaycast, a blocker on the first raycastDistancePercent of
        /// the line also rejects: at distance 10 and 0.8 only the first 8 units are checked.
        /// </summary>
        public bool CanUseSkill(Character target, bool checkRaycast = false, float raycastDistancePercent = 1f, float? minDistance = null, float? maxDistance = null)
        {
            var targetPosition = target.Transform.Position + target.Collider.Center;
            var position = Character.Transform.Position + Character.Collider.Center;
            var diffSquared = Vector2D.DistanceSquared(position, targetPosition);
            if (minDistance != null && diffSquared <= minDistance.Value * minDistance.Value)
            {
                return false;
            }
            if (maxDistance != null && diffSquared >= maxDistance.Value * maxDistance.Value)
            {
                return false;
            }

            var diff = targetPosition - position;
            var normal = Vector2D.Normalize(diff);
            if (checkRaycast && Character.Scene.Physics.Raycast(position, normal, (float)Math.Sqrt(diffSquared) * raycastDistancePercent, ItemMotionController.BlockLayerMask))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Pass-through views of the environment, read fresh on each access rather than cached
        /// here.
        /// </summary>
        public Character Character => m_env.Character;
        public EscapePathFinder PathFinder => m_env.PathFinder;
        public EnemyView EnemyView => m_env.EnemyView;
        public IAction Action => m_env.Action;
        public uint ActionElapsedTime => m_env.ActionElapsedTime;
        public Character ChaseMouseTarget => m_env.ChaseMouseTarget;
        public Character EscapeCatTarget => m_env.EscapeCatTarget;
        public uint ChaseMouseStartTime => m_env.ChaseMouseStartTime;
        public uint ChaseMouseEndTime => m_env.ChaseMouseEndTime;
        public uint AnywhereTriggerStartTime => m_env.AnywhereTriggerStartTime;
        public uint LastSkillCompleteTime => m_env.LastSkillCompleteTime;
        public uint LastItemUseTime => m_env.LastItemUsedTime;
        public uint? LastScoreTime => m_env.LastScoreTime;
        public uint LastEatCheeseTime => m_env.LastEatCheeseTime;
        public bool IsEscaping => m_env.IsEscaping;
        public uint LastPickEnergyPotion => m_env.LastPickEnergyPotionTime;
        public uint LastEatEnergyPotion => m_env.LastEatEnergyPotionTime;
    }
}
