/*
 * The five character motion modes, numbered 0 to 4 without gaps.
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
public enum CharacterMotionMode {
    Humanoid = 0,
    Momentum = 1,
    Uniform = 2,
    Follow = 3,
    MomentumKnockback = 4,
}
}
