/*
 * Extends IPlayer with profile detail: experience, signature, location, follow and like counts,
 * tutorial progress, and whether the player is logged in.
 */
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Messages; 

namespace Brivabex.Protocol.DataAdapters {
public interface IPlayerDetail : IPlayer
{
    uint Exp
    {
        get;
    }

    string Signature
    {
        get;
    }

    string Location
    {
        get;
    }

    uint FollowingCount
    {
        get;
    }

    uint FollowerCount
    {
        get;
    }

    uint LikedCount
    {
        get;
    }

    BattleTutorialProgress TutorialProgress
    {
        get;
    }

    bool IsLogin
    {
        get;
    }
}
}
