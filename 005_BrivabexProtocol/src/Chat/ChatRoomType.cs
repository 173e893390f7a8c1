/*
 * Chat room kinds; the numbering skips 5 and 6, jumping from World (4) to Faction (7).
 */
using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Chat {
public enum ChatRoomType {
    Battle = 0,
    Contact = 1,
    LobbyTeam = 2,
    System = 3,
    World = 4,
    Faction = 7,
    Notification = 8,
    Public = 9,
    Union = 10,
}
}
