using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Ok is 0, so a default-initialized result reads as Ok.
/// </summary>
public enum AbortCheeseResult {
    Ok = (int) 0,
    LostControl = (int) 1,
    NotHoldingCheese = (int) 2,
    NotOnGround = (int) 3,
}
}
