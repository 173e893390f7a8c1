using System;
namespace Brivabex.Physics
{
    /// <summary>
    /// A list that only ever holds actors whose LayerId equals this layer's id.
    /// </summary>
    internal class ActorLayer : DoublyLinkedList<Actor>
    {
        private int m_layerId;
        public ActorLayer(int layerId)
        {
            this.m_layerId = layerId;
        }
        public override void Add(Actor actor)
        {
            // Mismatched actors are rejected, so every member shares this layer's id.
            if (actor.LayerId != m_layerId) throw new InvalidOperationException(String.Format("Cannot add actor to layer '{0}'", m_layerId));
            base.Add(actor);
        }
        public override void Remove(Actor actor)
        {
            // A mismatched actor throws before the list is touched.
            if (actor.LayerId != m_layerId) throw new InvalidOperationException(String.Format("Cannot add actor to layer '{0}'", m_layerId));
            base.Remove(actor);
        }
        public int LayerId
        {
            get { return m_layerId; }
        }
    }
}
