using ProtoSharp;
using ProtoSharp.Runtime;

namespace Brivabex.Protocol.Chat {
/// <summary>
/// Battle is 0, so an unset room type reads as Battle.
/// </summary>
public enum ChatRoomType {
    Battle = (int) 0,
    Contact = (int) 1,
    LobbyTeam = (int) 2,
    System = (int) 3,
    World = (int) 4,
    Faction = 7,
    Notification = 8,
    Public = 9,
    Union = 10,
}
}
