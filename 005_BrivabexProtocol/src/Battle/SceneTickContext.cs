/*
 * Keeps an entity's nodes in the scene's update lists so RemoveEntity can unlink them without
 * searching.
 */
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    ///  Entity模拟和事件处理上下文。
    /// </summary>
    class SceneTickContext
    {
        public LinkedListNode<Entity> UpdateNode;

        public LinkedListNode<Entity> LateUpdateNode;
    }
}
