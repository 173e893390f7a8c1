using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.AI {
/// <summary>
/// NavMeshRegion的默认Type, 每一个可行走区域(比如石头上的一定范围)用一个Region表示
/// 每一个Region下有若干个三角形, 设置Region的Type后, 在调用寻路时如果指定了Filter, 即可以划出某些区域不被行走(比如某些动物区域)
/// </summary>
public enum NavMeshArea
{
    /// <summary>
    /// Walkable is 0, the default. The four one-way values follow OneWayPassageDirection's order
    /// offset by 2, for example Up is 2 here and 0 there.
    /// </summary>
    Walkable = 0,
    Unwalkable = 1,
    OneWayPassageUp = 2,
    OneWayPassageDown = 3,
    OneWayPassageLeft = 4,
    OneWayPassageRight = 5,
}
}
