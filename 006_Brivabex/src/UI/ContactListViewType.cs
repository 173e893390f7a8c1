using Brivabex.App;
using static Brivabex.UI.Window;

namespace Brivabex.UI
{
    /// <summary>
    /// Values are implicit, so inserting a member shifts the ones after it.
    /// </summary>
    public enum ContactListViewType
    {
        Following,
        Followed,
        WithoutExtraButton,
        FollowedWithoutExtraButton,
    }
}
