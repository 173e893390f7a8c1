/*
 * Empty page behaviour with no members beyond its CmBehaviour base.
 */
using UnityEngine;

namespace Brivabex.Main
{
    class BuildPage : CmBehaviour
    {
    }
}
