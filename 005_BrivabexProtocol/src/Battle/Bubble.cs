/*
 * Tracks which bubble entity, if any, is attached to a character, and lets the server clear it
 * when the character dies. The snapshot holds a nullable bubble id that Added and Removed events
 * set and clear in place. The Bubble property resolves that id to a scene entity on demand.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 泡泡效果
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BubbleOperatorSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? BubbleEntityId;
    }

    [ProtoMessage]
    [FbMessage]
    public class BubbleAddedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint BubbleEntityId;
    }

    [ProtoMessage]
    [FbMessage]
    public class BubbleRemovedEvent : Event.IArgs
    { }

    public class BubbleOperator : CharacterComponent
    {
        public delegate void BubbleOperatorEventHandler(BubbleOperator sender);
        public event BubbleOperatorEventHandler OnAdded;
        public event BubbleOperatorEventHandler OnRemoved;

        private CachedProperty<Bubble> m_bubble;

        #region Initialize
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // With no id stored, the lifted comparison is false, so no held bubble counts as
            // current, and the second delegate returns null.
            m_bubble = new CachedProperty<Bubble>(v =>
            {
                return v != null && v.Id.Value == TheState.BubbleEntityId;
            }, () =>
            {
                return TheState.BubbleEntityId.HasValue ? Scene.FindEntity<Item, Bubble>(TheState.BubbleEntityId.Value) : null;
            });

            State = new BubbleOperatorSnapshot();
        }

        protected override void OnStart()
        {
            base.OnStart();

            if(IsServer)
            {
                Life.OnDied += Life_OnDied;
            }
        }

        protected override void OnDestroy()
        {
            if(IsServer)
            {
                Life.OnDied -= Life_OnDied;
            }

            base.OnDestroy();
        }
        #endregion

        #region Event Handle
        /// <summary>
        /// On death, a floating bubble is stopped and any other bubble has its shield broken; with
        /// no bubble, nothing happens.
        /// </summary>
        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            if(IsServer)
            {
                if(Bubble != null)
                {
                    if(Bubble.IsBubbleFloat)
                    {
                        Bubble.ApplyBubbleFloatStoppedEvent();
                    }
                    else
                    {
                        Bubble.ApplyBubbleShieldBrokenEvent(true);
                    }
                }
            }
        }
        #endregion

        #region Event Hanlde
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case BubbleAddedEvent e:
                    // The snapshot is mutated rather than replaced, so TheState keeps referring to
                    // the same object.
                    TheState.BubbleEntityId = e.BubbleEntityId;
                    OnAdded?.Invoke(this);
                    break;

                case BubbleRemovedEvent e:
                    TheState.BubbleEntityId = null;
                    OnRemoved?.Invoke(this);
                    break;
            }
        }
        #endregion

        #region Internal Function
        internal void ApplyBubbleAddedEvent(uint bubbleEntityId)
        {
            // A character holds one bubble: an existing one is broken before the new id is
            // recorded. Bubble still resolves the old entity at this point, because the id changes
            // only when BubbleAddedEvent is applied.
            if(Bubble != null)
            {
                Bubble.ApplyBubbleShieldBrokenEvent(true);
            }

            ApplyEvent(new BubbleAddedEvent { BubbleEntityId = bubbleEntityId });
        }

        /// <summary>
        /// Clears the stored id only; the bubble entity itself is not touched here.
        /// </summary>
        internal void ApplyBubbleRemovedEvent()
        {
            ApplyEvent(new BubbleRemovedEvent { });
        }

        #endregion

        #region Property
        private BubbleOperatorSnapshot TheState => (BubbleOperatorSnapshot)State;

        public Bubble Bubble => m_bubble.GetValue();
        #endregion
    }
}
