/*
 * Gives a character a view radius. The radius can be changed by stacked modifiers and is rebuilt
 * from replayed events. Settings supply the base radius. The snapshot wraps it in a
 * ChangableFloatProperty bounded by the configured minimum and maximum. Change and cancel events
 * add or remove modifiers by id. OnViewRadiusChanged then fires, so listeners can read the new
 * Radius.
 */
using Brivabex.Physics;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class FieldOfViewSettings : SimulatorObject.ISettings
    {
        [ProtoField(1)]
        [FbField(1)]
        public float Radius;
    }

    [ProtoMessage]
    [FbMessage]
    public class FieldOfViewSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 视野的半径，单位：米
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public ChangableFloatProperty Radius;
    }

    [ProtoMessage]
    [FbMessage]
    public class ViewRadiusChangedEvent : ChangableFloatPropertyChangedEvent
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class ViewRadiusCancelChangedEvent : ChangableFloatPropertyCancelChangedEvent
    {
    }

    public sealed class FieldOfView : BattleComponent
    {
        public delegate void ViewRadiusChangedEventHandler(FieldOfView sender);

        public event ViewRadiusChangedEventHandler OnViewRadiusChanged;

        #region 初始化逻辑

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The cast throws if the component was configured with any settings type other than
            // FieldOfViewSettings.
            var settings = (FieldOfViewSettings)Settings;
            State = new FieldOfViewSnapshot
            {
                Radius = new ChangableFloatProperty
                {
                    BaseValue = settings.Radius,
                    MinValue = DataConfig.Battle.MinCharacterViewRadius,
                    MaxValue = DataConfig.Battle.MaxCharacterViewRadius
                }
            };
        }

        #endregion

        #region 重写虚方法&HandleEvent部分

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            switch (args)
            {
                case ViewRadiusChangedEvent e:
                    // Modifiers are keyed by ModifierId. The handler fires only after the modifier
                    // is stored, so subscribers reading Radius see the updated value.
                    TheState.Radius.AddModifier(e.ModifierId, e.ModifierType, e.ModifierValue); OnViewRadiusChanged?.Invoke(this); break;
                case ViewRadiusCancelChangedEvent e:
                    // Cancelling needs only the id. The handler fires here too, so listeners react
                    // to both growth and removal.
                    TheState.Radius.RemoveModifier(e.ModifierId); OnViewRadiusChanged?.Invoke(this); break;
            }
        }

        #endregion

        #region 成员属性

        /// <summary>
        /// State is replaced only in OnInitialize, so this cast holds after initialization.
        /// </summary>
        FieldOfViewSnapshot TheState => (FieldOfViewSnapshot)State;

        /// <summary>
        /// This is the unmodified settings radius. Radius, by contrast, recalculates with all
        /// active modifiers on every read.
        /// </summary>
        public float BaseRadius => TheState.Radius.BaseValue;

        /// <summary>
        /// 视野半径，单位：米
        /// </summary>
        public float Radius => TheState.Radius.CalculateValue();

        #endregion
    }
}
