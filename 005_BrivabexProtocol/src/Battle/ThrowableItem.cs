/*
 * Defines the template and base behaviour for an item the picker throws. ThrowItem moves the item
 * to the picker. If ThrowDistance is positive, it pushes the item out of any blocking geometry and
 * starts a straight-line motion at ThrowSpeed. The motion ends after the time needed to cover
 * ThrowDistance. CalculateThrowDirection supplies the direction: an explicit one, else the nearest
 * matching character, else the picker's facing plus a random spread.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;
using Random = Brivabex.Protocol.Battle.Random;
using Collider = Brivabex.Protocol.Battle.Physics.Collider;

namespace Brivabex.Protocol.Battle
{
    /// <summary> 可搬运模式 - 普通投石状态 </summary>
    [ProtoMessage, FbMessage]
    public class ThrowableItemTemplate : PickableItemTemplate
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public float ThrowDistance = 5f;

        [ProtoField(2), FbField(2), XmlAttribute]
        public float ThrowSpeed = 10f;

        /// <summary> 投掷的随机角度下限（角度制） </summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public float ThrowMinAngle = -15f;

        /// <summary> 投掷的随机角度上限（角度制） </summary>
        [ProtoField(4), FbField(4), XmlAttribute]
        public float ThrowMaxAngle = 15f;

        /// <summary> 投掷道具的目标阵营过滤器 </summary>
        [ProtoField(5), FbField(5), XmlAttribute]
        public TargetTeamFilter QueryTargetTeam = TargetTeamFilter.Enemies;

        /// <summary> 投掷道具的目标角色过滤器 </summary>
        [ProtoField(6), FbField(6), XmlAttribute]
        public TargetRoleFilter QueryTargetRole = TargetRoleFilter.All;

        /// <summary> 投掷道具的查询范围 </summary>
        [ProtoField(7), FbField(7), XmlAttribute]
        public float QueryRadius = 4f;

        public override void Validate()
        {
            base.Validate();
            // A distance of zero is allowed and means the item is not launched. The speed must be
            // positive because it is the divisor for the travel time.
            ThrowDistance.ValidateGreaterThanOrEqualToZero("投掷道具的距离");
            ThrowSpeed.ValidateGreaterThanZero("投掷道具的初始速度");
        }
    }

    /// <summary> 可搬运模式 - 普通投石的角色道具 </summary>
    public abstract class ThrowableItem : PickableItem
    {
        public ThrowableItemTemplate Template => (ThrowableItemTemplate) ItemTemplate;

        protected internal void ThrowItem(UseItemCommand c)
        {
            // The item starts at the picker's position and rotation.
            Transform.ApplyTransformTeleportedEvent(Picker.Transform.Position, Picker.Transform.RotationAngle);

            if (Template.ThrowDistance > 0f)
            {
                // If the start position overlaps blocking layers, the item is moved to the solved
                // position before it moves.
                Vector2D repositionedPosition = CollisionSolver.SolvePosition(
                    CircleCollider, ItemMotionController.BlockLayerMask, out bool hit, out bool overlap);
                if (hit)
                {
                    Transform.ApplyTransformTeleportedEvent(repositionedPosition, Transform.RotationAngle);
                }

                // The end time is the distance divided by the speed, in milliseconds. For example,
                // 5 / 10 is 0.5 s, so the motion ends 500 ms from now.
                Motion.ApplyItemLinearMotionStartedEvent(
                    CalculateThrowDirection(c.Direction) * Template.ThrowSpeed,
                    Simulator.Time + (uint) Math.Round(Template.ThrowDistance / Template.ThrowSpeed * 1000f));
            }
        }
        
        protected internal Vector2D CalculateThrowDirection(Vector2D? direction = null)
        {
            if (direction.HasValue)
            {
                return direction.Value;
            }

            // Auto-aim is skipped when either filter is None.
            if (Template.QueryTargetTeam != TargetTeamFilter.None && Template.QueryTargetRole != TargetRoleFilter.None)
            {
                Character closestEnemy = Scene.QueryClosestCharacterByPriority(
                    Picker.Character, Picker.Transform.Position + Picker.Collider.Center, Template.QueryRadius,
                    Template.QueryTargetTeam, Template.QueryTargetRole, TargetStatusFilter.All);
                if (closestEnemy != null)
                {
                    // The direction is measured from the picker's position, not from the collider
                    // centre used for the search.
                    return Vector2D.Normalize(closestEnemy.Transform.Position - Picker.Transform.Position);
                }
            }

            // The spread is drawn from ThrowMinAngle to ThrowMaxAngle, in degrees, around the
            // picker's current facing. With the defaults, that is ±15°.
            float angle = Picker.Transform.RotationAngle + Random.Range(Template.ThrowMinAngle, Template.ThrowMaxAngle);
            return MathUtils.GetRotationDirection(angle);
        }
    }
}
