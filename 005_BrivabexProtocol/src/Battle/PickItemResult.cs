using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
/// <summary>
/// Ok is 0, the default. Every other member is a distinct non-Ok outcome.
/// </summary>
public enum PickItemResult {
    Ok = (int) 0,
    LostControl = (int) 1,
    HoldingOtherItem = (int) 2,
    ItemAlreadyPicked = (int) 3,
    PickerRoleNotMatch = (int) 4,
    PickerFullAP = (int) 5,
}
}
