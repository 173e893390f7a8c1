/*
 * Outcome codes for aborting cheese: Ok (0) or one of three failure reasons.
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
public enum AbortCheeseResult {
    Ok = 0,
    LostControl = 1,
    NotHoldingCheese = 2,
    NotOnGround = 3,
}
}
