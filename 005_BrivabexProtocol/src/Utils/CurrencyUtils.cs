/*
 * Models one currency balance driven by events. Increase and Decrease only build an event through
 * the owning entity and return null when the change is refused; they leave the balance alone.
 * OnIncreasedEvent and OnDecreasedEvent apply an event to the props object and then raise the C#
 * notifications. CurrencyType is stamped from the config Id when an event is created and checked
 * when it is applied, so only the property with that Id reacts to the event.
 */
using System;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Users;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Utils
{
    #region Event
    
    [ProtoMessage]
    [FbMessage]
    public class CurrencyDecreasedEvent : CurrencyEvent, DataAdapters.ICurrency
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ValueDecreased;

        protected override Dvm.Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        CurrencyType DataAdapters.ICurrency.Type => CurrencyType;
        uint DataAdapters.ICurrency.Amount => ValueDecreased;

        /// <summary>
        /// Starts null; Meta returns whatever is stored here.
        /// </summary>
        public static Dvm.Message.MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class CurrencyPropertyProps
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint Value;
    }
    
    public class CurrencyProperty
    {
        private UserEntity m_entity;
        private CurrencyConfig m_config;
        private CurrencyPropertyProps m_props;
    
        public delegate void CurrencyChangedEventHandler(CurrencyProperty sender, uint valueChanged, uint valueBeforeChanged);
        public event CurrencyChangedEventHandler OnCurrencyIncreased;
        public event CurrencyChangedEventHandler OnCurrencyDecreased;

        internal CurrencyProperty(UserEntity entity, CurrencyConfig config, CurrencyPropertyProps props)
        {
            m_entity = entity;
            m_config = config;
            m_props = props;
        }

        internal TEvent Increase<TEvent>(uint change) where TEvent : CurrencyIncreasedEvent, new()
        {
            // Refuses only when the balance is already at or above the cap; an increase that would
            // overshoot is still created and gets clamped when applied.
            if (m_props.Value >= m_config.MaxValue) return null;
            var e = m_entity.CreateEvent<TEvent>();
            e.CurrencyType = m_config.Id;
            e.ValueIncreased = change;
            return e;
        }

        internal CurrencyIncreasedEvent Increase(uint change)
        {
            return Increase<CurrencyIncreasedEvent>(change);
        }

        internal TEvent Decrease<TEvent>(uint change) where TEvent : CurrencyDecreasedEvent, new()
        {
            // Refuses when the balance cannot cover the change; spending the exact balance is
            // allowed.
            if (m_props.Value < change) return null;
            var e = m_entity.CreateEvent<TEvent>();
            e.CurrencyType = m_config.Id;
            e.ValueDecreased = change;
            return e;
        }

        internal CurrencyDecreasedEvent Decrease(uint change)
        {
            return Decrease<CurrencyDecreasedEvent>(change);
        }

        internal void OnIncreasedEvent<TEvent>(TEvent e) where TEvent : CurrencyIncreasedEvent
        {
            if (e.CurrencyType != m_config.Id) return;
            var value = m_props.Value;
            // Clamps at MaxValue: with Value 90, MaxValue 100 and ValueIncreased 20, the balance
            // becomes 100, but the handler still receives 20 as the change and 90 as the value
            // before.
            m_props.Value = Math.Min(value + e.ValueIncreased, m_config.MaxValue);
            e.ValueBeforeChanged = value;
            e.ValueAfterChanged = m_props.Value;
            OnCurrencyIncreased?.Invoke(this, e.ValueIncreased, value);
        }

        internal void OnDecreasedEvent<TEvent>(TEvent e) where TEvent : CurrencyDecreasedEvent
        {
            if (e.CurrencyType != m_config.Id) return;
            uint value = m_props.Value;
            // Floors at zero instead of letting the unsigned subtraction wrap.
            m_props.Value = value > e.ValueDecreased ? (value - e.ValueDecreased) : 0;
            e.ValueBeforeChanged = value;
            e.ValueAfterChanged = m_props.Value;
            OnCurrencyDecreased?.Invoke(this, e.ValueDecreased, value);
        }
    
        public uint Value => m_props.Value;
    
        public static implicit operator uint(CurrencyProperty p)
        {
            return p.Value;
        }
    }
    
    #endregion
}
