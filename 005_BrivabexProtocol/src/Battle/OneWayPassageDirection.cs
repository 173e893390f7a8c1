/*
 * The four directions of a one-way passage, numbered 0 to 3.
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
public enum OneWayPassageDirection {
    Up = 0,
    Down = 1,
    Left = 2,
    Right = 3,
}
}
