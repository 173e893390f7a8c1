/*
 * Finds a free spot for a cheese inside a circular area around this element. Each attempt samples
 * a point within Radius, shifts it to the cheese collider's centre and clamps it so the circle
 * stays in the scene. It is accepted if no blockable element, character or item overlaps, and the
 * collider offset is removed before returning. After GetSpawnPositionRetryCount failures it
 * returns null rather than a fallback position, so callers must handle that.
 */
using System;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle;

public sealed class CheeseSpawnableArea : SceneElementComponent
{
    private static readonly int s_layerMask = CollisionLayerUtils.GetBlockableElementMask()
        | CollisionLayerUtils.GetCharacterMask() | CollisionLayerUtils.GetItemMask();

    /// <summary>
    /// 根据传入的奶酪获取一个合理的生成位置，找不到时返回 null
    /// </summary>
    public Vector2D? GetSpawnPosition(CheeseTemplate cheese)
    {
        var template = (CheeseSpawnableAreaTemplate)ElementTemplate;

        for (uint i = 1; i <= template.GetSpawnPositionRetryCount; ++i)
        {
            var position = Random.InsideUnitCircle() * template.Radius + Transform.Position + cheese.CircleCollider.Offset;
            position.X = MathUtils.Clamp(position.X, cheese.CircleCollider.Radius, Scene.Template.Size.X - cheese.CircleCollider.Radius);
            position.Y = MathUtils.Clamp(position.Y, cheese.CircleCollider.Radius, Scene.Template.Size.Y - cheese.CircleCollider.Radius);
            if (!Scene.Physics.OverlapCircle(position, cheese.CircleCollider.Radius, s_layerMask))
            {
                if (i >= DataConfig.Battle.SpawnPositionAttemptWarningThreshold)
                {
                    LogWarning("Too many position attempts to spawn '{0}': {1}", cheese.Id, i);
                }
                return position - cheese.CircleCollider.Offset;
            }
        }

        return null;
    }
}
