using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Humanoid is 0, so an unset motion mode reads as Humanoid.
/// </summary>
public enum CharacterMotionMode {
    Humanoid = (int) 0,
    Momentum = (int) 1,
    Uniform = (int) 2,
    Follow = (int) 3,
    MomentumKnockback = (int) 4,
}
}
