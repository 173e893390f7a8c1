/*
 * Sync operations Keep, Modify, Add and Remove, with fixed values 0–3.
 */
using Brivabex.App;

namespace Brivabex.App
{
    public enum SyncType
    {
        Keep = 0,
        Modify = 1,
        Add = 2,
        Remove = 3,
    }
}
