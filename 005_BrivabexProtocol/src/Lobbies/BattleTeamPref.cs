using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Lobbies {
/// <summary>
/// Shares its first three values with BattleCharacterPref. Values 1 to 4 match BattleTeamId, but 0
/// is Random here and Neutral there.
/// </summary>
public enum BattleTeamPref {
    Random = (int) 0,
    Cat = (int) 1,
    Mouse = (int) 2,
    Red = (int) 3,
    Blue = (int) 4,
    Single = Random,
    Group = Single,
    None = Random,
    ProtossGroup = Group,
    SinglePup = Red,
}
}
