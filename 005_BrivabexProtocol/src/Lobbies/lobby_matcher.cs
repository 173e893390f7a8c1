/*
 * Matchmaking contracts. An application has an id and nullable estimated lack counts for cats and
 * mice. A match lists its human and AI players with its gameplay, room size, flags and scene. A
 * matchmaker finds, adds and removes applications by their lobby snapshot message, CreateMatches
 * returns a list of matches, and FetchNotifyApplications returns an enumerable of applications.
 */
namespace Brivabex.Protocol.Lobbies {
public interface IApplication
{
    ulong Id
    {
        get;
    }

    uint? EstimatedCatLackCount
    {
        get;
    }

    uint? EstimatedMouseLackCount
    {
        get;
    }
}
}
namespace Brivabex.Protocol.Lobbies {
public interface IMatch
{
    System.Collections.Generic.IList<Messages.BattleRoomSnapshot.HumanPlayer> HumanPlayers
    {
        get;
    }

    System.Collections.Generic.IList<Messages.BattleRoomSnapshot.AIPlayer> AIPlayers
    {
        get;
    }

    Battle.BattleGameplay BattleGameplay
    {
        get;
    }

    Battle.BattleRoomSize BattleRoomSize
    {
        get;
    }

    Battle.BattleFlags BattleFlags
    {
        get;
    }

    string Scene
    {
        get;
    }
}
}
namespace Brivabex.Protocol.Lobbies {
public interface IMatchMaker
{
    IApplication FindApplication(Messages.LobbySnapshot.Application application);

    void AddApplication(Messages.LobbySnapshot.Application application);

    void RemoveApplication(Messages.LobbySnapshot.Application application);

    global::System.Collections.Generic.IList<IMatch> CreateMatches();

    global::System.Collections.Generic.IEnumerable<IApplication> FetchNotifyApplications();
}
}
