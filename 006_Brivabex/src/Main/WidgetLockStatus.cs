/*
 * Widget states Owned, NotUnlockable and Unlockable, valued 0–2.
 */
namespace Brivabex.Main
{
    enum WidgetLockStatus
    {
        Owned = 0,
        NotUnlockable = 1,
        Unlockable = 2,
    }
}
