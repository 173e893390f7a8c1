/*
 * Character preference with three distinct values; every other member is an alias, for example
 * ProtossSingleChaos equals Cat (1).
 */
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Lobbies {
public enum BattleCharacterPref {
    Random = 0,
    Cat = 1,
    Mouse = 2,
    None = Random,
    Role0Character = Cat,
    Freestyle = Mouse,
    ProtossGroupChaos = None,
    ProtossSingleChaos = Cat,
}
}
