/*
 * Defines the timestamped event record shared by scene, entity and component events. Each event
 * carries a time, an args payload, an optional sender and its position in an EventStream. Entity
 * and component events also store a numeric ID, so events built from an ID alone, with a null
 * sender, still name their target. ComponentEvent derives its entity ID from the component ID.
 */
namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 事件。
    /// </summary>
    public abstract partial class Event
    {
        /// <summary>
        /// 事件参数。
        /// </summary>
        public interface IArgs
        {
        }

        /// <summary>
        /// 事件起源。
        /// </summary>
        public interface ISender
        {
        }

        /// <summary>
        /// 事件发生的时间。
        /// </summary>
        public uint Time { get; private set; }

        /// <summary>
        /// 事件参数。
        /// </summary>
        public IArgs Args { get; private set; }

        /// <summary>
        /// 事件起源。
        /// </summary>
        public ISender Sender { get; internal set; }

        /// <summary>
        /// 事件在 <see cref="EventStream"/> 中的下标。
        /// </summary>
        internal int StreamIndex { get; set; } = -1;

        protected Event(ISender sender, uint time, IArgs args)
        {
            Sender = sender;
            Time = time;
            Args = args;
        }

        public override string ToString()
        {
            // Args may be null, and then the text falls back to the event's own type name and
            // time.
            return Args != null ? string.Format("{0}-{1}", Args.GetType().Name, Time) : string.Format("{0}-{1}", GetType().Name, Time);
        }
    }

    /// <summary>
    /// 场景事件。
    /// </summary>
    public class SceneEvent : Event
    {
        /// <summary>
        /// 场景事件。
        /// </summary>
        public SceneEvent(Scene sender, uint time, IArgs args) : base(sender, time, args)
        {
        }

        /// <summary>
        /// 事件起源。
        /// </summary>
        public Scene Scene
        {
            // Null when the sender is not a Scene.
            get { return Sender as Scene; }
        }
    }

    /// <summary>
    /// 实体事件。
    /// </summary>
    public class EntityEvent : Event
    {
        /// <summary>
        /// 实体ID。
        /// </summary>
        public uint EntityId { get; private set; }

        public EntityEvent(Entity sender, uint time, IArgs args) : base(sender, time, args)
        {
            // The ID is read from the sender, so this overload needs a non-null entity.
            EntityId = sender.Id.Value;
        }

        /// <summary>
        /// Sender stays null, so the Entity property returns null for events built this way.
        /// </summary>
        public EntityEvent(uint entityId, uint time, IArgs args) : base(null, time, args)
        {
            EntityId = entityId;
        }

        /// <summary>
        /// 事件起源。
        /// </summary>
        public Entity Entity
        {
            get { return Sender as Entity; }
        }
    }

    /// <summary>
    /// 组件事件。
    /// </summary>
    public class ComponentEvent : Event
    {
        /// <summary>
        /// 组件ID。
        /// </summary>
        public uint ComponentId { get; private set; }

        public ComponentEvent(Component sender, uint time, IArgs args) : base(sender, time, args)
        {
            // The ID is read from the sender, so this overload needs a non-null component.
            ComponentId = sender.Id.Value;
        }

        public ComponentEvent(uint componentId, uint time, IArgs args) : base(null, time, args)
        {
            // Sender stays null, so the Component property returns null for events built this way.
            ComponentId = componentId;
        }

        /// <summary>
        /// 事件起源。
        /// </summary>
        public Component Component
        {
            get { return Sender as Component; }
        }

        /// <summary>
        /// 实体ID。
        /// </summary>
        public uint EntityId
        {
            // Clears the low five component bits: component ID 98 gives entity ID 96.
            get { return InstanceId.GetParentInstanceId(ComponentId); }
        }
    }
}
