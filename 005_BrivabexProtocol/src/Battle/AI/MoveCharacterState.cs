/*
 * Abstract base for states that walk a character along a precomputed escape path with a
 * PathFollower. Each update checks the path's IsValid and IsCompleted flags and asks the follower
 * for a look-ahead target. It then steers toward that target, tries to open a door, and for
 * non-cat characters tries to close a door behind to block a cat. A follower failure writes
 * IsValid = false into the path object, so any later check of that path also ends the state.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using System.Collections.Generic;
using System.Linq;
using Brivabex.PathFinding;

namespace Brivabex.Protocol.Battle.AI
{
    internal abstract class MoveCharacterState : CharacterState
    {
        private EscapePathFinder.Path m_path;
        private PathFollower m_pathFollower;
        private bool m_stopCharacterWhenPathCompleted;

        /// <summary>
        /// The default stops the character at path completion; ApproachCharacterState passes false.
        /// </summary>
        public MoveCharacterState(EscapePathFinder.Path path, bool stopCharacterWhenPathCompleted = true)
        {
            m_path = path;
            m_pathFollower = new PathFollower(path.Points);
            m_stopCharacterWhenPathCompleted = stopCharacterWhenPathCompleted;
        }

        protected internal override StateMachine.State OnUpdate()
        {
            // The flags are checked before any movement, so a path marked invalid or completed
            // ends the state without sending a move command that update.
            if (!m_path.IsValid)
            {
                return null;
            }
            else if (m_path.IsCompleted)
            {
                if (m_stopCharacterWhenPathCompleted)
                    StopCharacter();

                return null;
            }

            // The look-ahead distance is one twentieth of max speed. Example: a max speed of 6
            // puts the target 0.3 units ahead along the path.
            var isCalc = m_pathFollower.FindNextPoint(
                SelfColliderCenter,
                Character.Motion.MaxSpeed * 0.05f,
                out var newPathTarget);

            if (!isCalc)
            {
                // FindNextPoint returns false when the character is farther than the error
                // threshold from the path.
                m_path.IsValid = false;
                return null;
            }

            var direction = Vector2D.Normalize(newPathTarget - SelfColliderCenter);
            MoveCharacter(direction);

            TryOpenDoor();
            TryCloseDoorToBlockCat();

            return base.OnUpdate();
        }

        // Only used by rat for blocking cat on doors.

        private void TryCloseDoorToBlockCat()
        {
            // Characters with a Cat role never try to block doors.
            if (Character.Cat != null)
                return;

            var doorOperator = Character.DoorOperator;
            // Only a door the operator is currently colliding with is considered.
            if (doorOperator == null || !doorOperator.CollideWithDoor)
                return;

            var door = doorOperator.CanCloseDoor();
            if (door == null)
                return;

            // The dot product tells which side of the door the character stands on. The sign then
            // puts the probe on the opposite side, where a chasing cat would be.
            var doorPos = door.Transform.Position + door.Collider.Center;
            var direction = Vector2D.Normalize(SelfColliderCenter - doorPos);
            var dot = Vector2D.Dot(door.DoorDirection, direction);
            var sign = dot > 0 ? -1 : 1;

            var detectPoint = doorPos;
            // The probe is offset half the door size plus half the detect extent along the door
            // axis. Example: a horizontal door 2 wide with DetectDoorExtentX 1 gives an offset of
            // 1.5.
            if (door.Template.Direction == Door.Direction.Horizontal)
                detectPoint.X += sign * ((door.BoxCollider.Size.X + AgentTemplate.DetectDoorExtentX) / 2f);
            else
                detectPoint.Y += sign * ((door.BoxCollider.Size.Y + AgentTemplate.DetectDoorExtentY) / 2f);

            // Halving the extent makes the query box DetectDoorExtentX by DetectDoorExtentY,
            // centred on the probe point.
            var extent = new Vector2D(AgentTemplate.DetectDoorExtentX, AgentTemplate.DetectDoorExtentY) / 2;
            var circle = new AABB(detectPoint - extent, detectPoint + extent);
            List<ICollider> results = null;
            // The door is closed only when the probe finds a cat (TerrainObstacle) and no other
            // living mouse (Character). An empty overlap closes nothing.
            if (Character.Scene.Physics.OverlapAABBAll(ref results, circle, s_characterMask))
            {
                var isBlocked = results.Where(c => c.LayerId == (int)CollisionLayer.TerrainObstacle).Any();
                if (!isBlocked)
                    return;

                // The cast assumes each Character-layer collider's context is a CircleCollider
                // whose entity is a Character; otherwise the cast throws.
                var others = results
                    .Where(c => c.LayerId == (int)CollisionLayer.Character)
                    .Select(c => new { c, entity = (Character)((CircleCollider)c.Context).Entity })
                    .Where(a => a.entity != Character && a.entity.Life.IsAlive)
                    .Select(a => a.entity);
                if (others.Any())
                    return;

                TryCloseDoor();
            }
        }

        #region Properties
        protected Collider SelfCollider => Character.Collider;
        protected Vector2D SelfColliderCenter => SelfCollider.Position + SelfCollider.Center;
        #endregion

        static int s_doorLayerMask = CollisionLayerUtils.GetMask(CollisionLayer.Door);
        /// <summary>
        /// Mask passed to the probe's overlap query; results are then filtered by layer id.
        /// </summary>
        static int s_characterMask = CollisionLayerUtils.GetCharacterMask();
    }
}
