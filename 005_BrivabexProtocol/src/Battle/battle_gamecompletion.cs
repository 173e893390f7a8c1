/*
 * Enums for a finished game: its result, the win reason, and whether it completed or ended by
 * exception.
 */
namespace Brivabex.Protocol.Battle {
public enum GameResultType
{
    Win = 0,
    Lose = 1,
    Tie = 2,
}

public enum GameWinReason
{
    MaxScore = 0,
    EnemyDeath = 1,
    Timeout = 2,
}

public enum GameCompletionType
{
    Exception = 0,
    Complete = 1,
}
}
