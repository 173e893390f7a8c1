/*
 * Why a team scored: a kill (0) or a transport (1).
 */
namespace Brivabex.Protocol.Battle {
public enum TeamScoreReason
{
    Kill = 0,
    Transport = 1,
}
}
