using Brivabex.App;

namespace Brivabex.UI
{
    /// <summary>
    /// Numbering starts at 1, so a default zero value is not a defined member.
    /// </summary>
    enum BackgroundType
    {
        Transparent = 1,
        FullTransparent = 2,
        Opacue = 3,
    }
}
