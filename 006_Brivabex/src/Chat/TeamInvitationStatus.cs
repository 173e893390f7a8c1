/*
 * Invitation outcomes Refused, Accepted and Invalid, fixed at values 0–2.
 */
using Brivabex.App;
using Brivabex.UI;

namespace Brivabex.Chat
{
    public enum TeamInvitationStatus
    {
        Refused = 0,
        Accepted = 1,
        Invalid = 2,
    }
}
