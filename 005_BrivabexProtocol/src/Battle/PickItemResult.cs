/*
 * Outcome codes for picking up an item: Ok (0) or one of five failure reasons.
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
public enum PickItemResult {
    Ok = 0,
    LostControl = 1,
    HoldingOtherItem = 2,
    ItemAlreadyPicked = 3,
    PickerRoleNotMatch = 4,
    PickerFullAP = 5,
}
}
