/*
 * Read-only player summary for data adapters: id, name, icon, level and gender, plus the ladder
 * season, tier and cups, which are nullable and so can be absent.
 */
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Messages; 

namespace Brivabex.Protocol.DataAdapters {
public interface IPlayer
{
    ulong UserId
    {
        get;
    }

    string DisplayName
    {
        get;
    }

    PlayerIcon PlayerIcon
    {
        get;
    }

    uint Level
    {
        get;
    }

    Gender Gender
    {
        get;
    }

    uint? LadderSeasonId
    {
        get;
    }

    LadderTier? LadderTier
    {
        get;
    }

    uint? LadderTierCups
    {
        get;
    }
}
}
