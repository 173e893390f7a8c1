/*
 * Describes an area where treasures may be placed, and finds a free spot inside it by random
 * retries. Each candidate is sampled over the whole scene when Radius is 0, or inside a disc
 * around the area otherwise. It is clamped to the scene bounds and then tested against blockers,
 * characters, floor and nearby items. The first candidate that passes all tests is returned as an
 * entity position. If none passes within the retry count, the result is null.
 */
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Physics;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class TreasureSpawnableAreaTemplate : SceneElementTemplate
    {
        public override void Validate()
        {
            base.Validate();

            // A Radius of 0 is allowed and switches sampling to the whole scene.
            Radius.ValidateGreaterThanOrEqualToZero("生成半径");
            GetSpawnPositionRetryCount.ValidateNotZero("重试生成次数");
            BlockLayerOffset.ValidateNotZero("避免在墙边缘生成的偏移值");
        }

        [XmlAttribute, ProtoField(1), FbField(1)]
        public float Radius = 0f;

        [XmlAttribute, ProtoField(2), FbField(2)]
        public uint GetSpawnPositionRetryCount = 30;

        /// <summary>
        /// Read by TreasureSpawner as a per-area cap on idle treasures; 0 means uncapped.
        /// </summary>
        [XmlAttribute, ProtoField(3), FbField(3)]
        public uint MaxTreasureSpawnCount = 0;

        /// <summary>
        /// Extends the blocker test box downward past the treasure by this distance.
        /// </summary>
        [XmlAttribute, ProtoField(4), FbField(4)]
        public float BlockLayerOffset = 1f;

        /// <summary>
        /// Matched against TreasureSpawnerTemplate.Group to decide which spawner uses this area.
        /// </summary>
        [XmlAttribute, ProtoField(5), FbField(5)]
        public string Group = "Supply";

        /// <summary>
        /// Used for the bounds clamp and every overlap test, independent of the treasure template's
        /// own collider size.
        /// </summary>
        [XmlAttribute, ProtoField(6), FbField(6)]
        public float TreasureRadius = 0.35f;
    }

    public sealed class TreasureSpawnableArea : SceneElementComponent
    {
        public Vector2D? GetSpawnPosition(TreasureTemplate treasureTemplate)
        {
            // Passed by ref and reused across attempts by OverlapAABBAll.
            List<ICollider> colliders = null;
            int i;

            // Counting from 1 makes i the attempt number reported in the warning.
            for (i = 1; i <= Template.GetSpawnPositionRetryCount; i++)
            {
                var position = Template.Radius == 0
                    ? new Vector2D(
                        Random.Range(Scene.Template.Size.X - Template.TreasureRadius),
                        Random.Range(Scene.Template.Size.Y - Template.TreasureRadius))
                    : Random.InsideUnitCircle() * Template.Radius + Transform.Position + treasureTemplate.Collider.Offset;

                // Keeps the whole treasure circle inside the scene: with Size.X 20 and
                // TreasureRadius 0.35, X ends up in [0.35, 19.65].
                position.X = MathUtils.Clamp(position.X, Template.TreasureRadius, Scene.Template.Size.X - Template.TreasureRadius);
                position.Y = MathUtils.Clamp(position.Y, Template.TreasureRadius, Scene.Template.Size.Y - Template.TreasureRadius);

                // At position (5, 5) with radius 0.35 and offset 1, the box spans (4.65, 3.65) to
                // (5.35, 5.35).
                AABB blockAABB = new AABB(
                    new Vector2D(
                        position.X - Template.TreasureRadius,
                        position.Y - Template.TreasureRadius - Template.BlockLayerOffset
                    ),
                    new Vector2D(
                        position.X + Template.TreasureRadius,
                        position.Y + Template.TreasureRadius
                    ));
                // Accepts a candidate only if no blocker is in the box, no character, trampoline
                // or vehicle overlaps the circle, and the circle touches floor.
                if (!Scene.Physics.OverlapAABBAll(ref colliders, blockAABB, s_blockLayerMask)
                    && !Scene.Physics.OverlapCircle(position, Template.TreasureRadius, s_characterMask)
                    && Scene.Physics.OverlapCircle(position, Template.TreasureRadius, s_floorMask))
                {
                    bool withOtherTreasure = false;

                    if (Scene.Physics.OverlapCircleAll(out ICollider[] otherColliders, position, Template.TreasureRadius, s_itemMask))
                    {
                        // Rejects the spot if any overlapping item-mask collider is on a non-Item
                        // layer, or is an Item whose PickableItem role is idle.
                        withOtherTreasure = otherColliders.Any(CheckCollider);

                        bool CheckCollider(ICollider collider)
                        {
                            return collider.LayerId != (int)CollisionLayer.Item
                             || (collider.Context is CircleCollider circleCollider
                             && ((Item)circleCollider.Entity).Role is PickableItem pickableItem
                             && pickableItem.IsIdle);
                        }
                    }

                    if (withOtherTreasure)
                    {
                        // A rejected spot still uses up one attempt.
                        continue;
                    }

                    if (i >= DataConfig.Battle.SpawnPositionAttemptWarningThreshold)
                    {
                        LogWarning("Too many position attempts to spawn '{0}': {1}", treasureTemplate.Id, i);
                    }

                    return position - treasureTemplate.CircleCollider.Offset;
                }
            }

            // Null tells the caller that every attempt failed.
            return null;
        }

        static readonly int s_blockLayerMask = CollisionLayerUtils.GetBlockableElementMask();
        static readonly int s_itemMask = CollisionLayerUtils.GetMask(CollisionLayer.Item, CollisionLayer.Cheese, CollisionLayer.Treasure, CollisionLayer.EnergyPotion);
        /// <summary>
        /// Trampolines and vehicles are added to the character mask, so treasures do not appear on
        /// them either.
        /// </summary>
        static readonly int s_characterMask = CollisionLayerUtils.GetCharacterMask() | CollisionLayerUtils.GetMask(CollisionLayer.Trampoline, CollisionLayer.Vehicle);
        static readonly int s_floorMask = CollisionLayerUtils.GetFloorMask();

        public TreasureSpawnableAreaTemplate Template => (TreasureSpawnableAreaTemplate)ElementTemplate;
    }
}
