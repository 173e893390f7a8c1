/*
 * Bit flags for character kind; All is Cat | Mouse (1 | 2 = 3).
 */
using System;
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Battle {
[global::System.Flags]
public enum CharacterFlags {
    Cat = 1,
    Mouse = 2,
    All = 3,
}
}
