/*
 * Three guide modes with explicit values 0, 1 and 2.
 */
using Brivabex.App;

namespace Brivabex.Guide
{
    enum GuideMode
    {
        CheeseNormal = 0,
        CheeseReview = 1,
        Sym3v3 = 2,
    }
}
