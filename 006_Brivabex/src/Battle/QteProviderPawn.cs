/*
 * Base for item pawns that expose a QtePlaceholder transform set in the inspector.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    internal abstract class QteProviderPawn : ItemSceneElementPawn
    {
        public Transform QtePlaceholder;
    }
}
