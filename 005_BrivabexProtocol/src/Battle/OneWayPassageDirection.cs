using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Up is 0, the default. Each value equals the matching NavMeshArea one-way value minus 2.
/// </summary>
public enum OneWayPassageDirection {
    Up = (int) 0,
    Down = (int) 1,
    Left = (int) 2,
    Right = (int) 3,
}
}
