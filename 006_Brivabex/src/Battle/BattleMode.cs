/*
 * Six battle modes with explicit values 0 through 5.
 */
using Brivabex.App;

namespace Brivabex.Battle
{
    enum BattleMode
    {
        Standalone = 0,
        Network = 1,
        LocalNetwork = 2,
        Replay = 3,
        Tutorial = 4,
        Training = 5,
    }
}
