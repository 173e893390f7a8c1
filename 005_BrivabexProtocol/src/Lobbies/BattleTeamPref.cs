/*
 * Team preference with five values, 0 to 4, and the rest aliases: Group and ProtossGroup resolve
 * to Random (0), and SinglePup to Red (3).
 */
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Lobbies {
public enum BattleTeamPref {
    Random = 0,
    Cat = 1,
    Mouse = 2,
    Red = 3,
    Blue = 4,
    Single = Random,
    Group = Single,
    None = Random,
    ProtossGroup = Group,
    SinglePup = Red,
}
}
