/*
 * A pickable item that gives its holder a timed buff, on the server only. With the template's
 * AutoUse set this happens on pickup, otherwise when use starts. The buff expires at
 * Simulator.Time plus BuffDuration (for example 12000 + 5000 = 17000) and takes this item's Id as
 * its source.
 */
namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 添加Buff的道具组件
    /// </summary>
    public class AddBuffItem : PickableItem
    {
        /// <summary>
        /// 道具模板对象
        /// </summary>
        public AddBuffItemTemplate Template => (AddBuffItemTemplate)ItemTemplate;


        protected internal override void OnPickedUp(ItemPicker picker)
        {
            base.OnPickedUp(picker);
            if (IsServer && Template.AutoUse)
            {
                picker.BuffManager.ApplyBuffAddedEvent(Template.BuffTemplateId, (uint)Id, Simulator.Time + Template.BuffDuration);
                ApplyUsedEvent();
            }
        }

        protected internal override void OnUseStarted(ItemPicker picker, UseItemCommand c)
        {
            base.OnUseStarted(picker, c);
            // Manual-use path: the released and used events are applied before the buff, which is
            // the reverse of the pickup path's order.
            if (IsServer && !Template.AutoUse)
            {
                ApplyReleasedEvent();
                ApplyUsedEvent();
                picker.BuffManager.ApplyBuffAddedEvent(Template.BuffTemplateId, (uint)Id, Simulator.Time + Template.BuffDuration);
            }
        }
    }
}
