/*
 * Empty page behaviour that adds no members to CmBehaviour.
 */
namespace Brivabex.Main
{
    using UnityEngine;
    using UnityEngine.UI;
    using Brivabex.App;
    using Brivabex.UI;

    class MatchPage : CmBehaviour
    {
    }
}
