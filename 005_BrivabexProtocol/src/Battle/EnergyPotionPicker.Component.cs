/*
 * Tracks the energy potions a character carries, grouped by template, and spends them to charge a
 * cheese lamp. On the server, touching a potion item that passes CanPickEnergyPotion applies a
 * picked event and removes the item. Touching a trigger-layer scene element that has a cheese lamp
 * pours carried potions into the cheese spawner's energy. On the client, the same collisions only
 * report failed pickups, once per potion until the collider exits. OnEventApplied sends picked,
 * dropped and transported events to handlers that update the snapshot counts and raise callbacks,
 * and the carried count and energy are summed from the snapshot list.
 */
using static Brivabex.Protocol.Battle.Event;
using Brivabex.Protocol.Battle.Physics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 能量药水拾取者
    /// </summary>
    public sealed class EnergyPotionPicker : CharacterComponent
    {
        // 能量药水事件处理器
        public delegate void EnergyPotionPickerEventHandler(EnergyPotionPicker sender);

        // 运输事件处理器
        public delegate void EnergyPotionPickerTransportEventHandler(EnergyPotionPicker sender, CheeseLamp lamp, uint transportCount);

        // 已拾取
        public EnergyPotionPickerEventHandler OnPicked;

        // 拾取失败
        public EnergyPotionPickerEventHandler OnPickFailed;

        // 已丢弃
        public EnergyPotionPickerEventHandler OnDropped;

        // 已运输
        public EnergyPotionPickerTransportEventHandler OnTransported;

        private static readonly int BlockableLayerMask = CollisionLayerUtils.GetBlockableElementMask();
        private static readonly int NonBlockableLayerMask = CollisionLayerUtils.GetItemMask() | CollisionLayerUtils.GetMask(CollisionLayer.Trampoline);

        /// <summary>
        /// These are potions that already raised a pick-failed callback while still touching the
        /// character. Each entry is removed on collision exit, so a failure is reported again on
        /// the next contact.
        /// </summary>
        private List<EnergyPotion> m_unpickablePotions = new List<EnergyPotion>();

        #region 重写

        // 初始化
        protected override void OnInitialize()
        {
            base.OnInitialize();
            State = new EnergyPotionPickerSnapshot();
        }

        // 开始时
        protected override void OnStart()
        {
            base.OnStart();
            if (IsClient)
            {
                // 绑定碰撞器事件
                Collider.OnCollisionEnter += Client_OnCollisionEnterOrStay;
                Collider.OnCollisionStay += Client_OnCollisionEnterOrStay;
                Collider.OnCollisionExit += Client_OnCollisionExit;
            }
            if (IsServer)
            {
                // 绑定碰撞器事件
                Collider.OnCollisionEnter += Server_OnCollisionEnterOrStay;
                Collider.OnCollisionStay += Server_OnCollisionEnterOrStay;
            }
        }

        // 销毁时
        protected override void OnDestroy()
        {
            if (IsClient)
            {
                // 解绑碰撞器事件
                Collider.OnCollisionEnter -= Client_OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= Client_OnCollisionEnterOrStay;
                Collider.OnCollisionExit -= Client_OnCollisionExit;
            }
            if (IsServer)
            {
                // 解绑碰撞器事件
                Collider.OnCollisionEnter -= Server_OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= Server_OnCollisionEnterOrStay;
            }
            base.OnDestroy();
        }
        #endregion

        #region 消息处理

        // 碰撞进入或停留
        private void Server_OnCollisionEnterOrStay(Collider collider)
        {
            // 拾取药水
            if (collider.IsItemCollider(out Item item) && item.EnergyPotion != null && CanPickEnergyPotion(item.EnergyPotion))
            {
                // 拾取药水
                ApplyEvent(new EnergyPotionPickedEvent { PotionEntityId = (uint)item.Id });

                // 移除药水
                Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(item.Id));
                // Returning here stops a single collision from both picking a potion and charging
                // a lamp.
                return;
            }

            // 开启机关/补充能量
            if (collider.LayerId == CollisionLayer.Trigger && collider.Entity is SceneElement element && element.CheeseLamp != null && CanChargeCheeseLamp())
            {
                // This is the energy the spawner still needs. For example, a SpawnEnergy of 100
                // with a current value of 70 gives 30.
                uint chargingEnergy = Scene.CheeseSpawner2.Template.SpawnEnergy - Scene.CheeseSpawner2.Energy.Value;
                uint chargedEnergy = 0;
                foreach (EnergyPotionPickerSnapshot.EnergyPotion potion in TheState.EnergyPotions)
                {
                    // 跳过0药水
                    if (potion.Count == 0)
                    {
                        continue;
                    }

                    // If the carried energy of this template is more than needed, only enough
                    // potions are used, rounded up. With a need of 30, Energy 20 and Count 3, 60 >
                    // 30, so ceil(30/20) = 2 potions charge 40. Otherwise every carried potion of
                    // the template is used. Once the need reaches 0, later templates get a count
                    // of 0, and a transported event is still applied for them.
                    uint transportCount = chargingEnergy < potion.Energy * potion.Count ? (uint)Math.Ceiling(1f * chargingEnergy / potion.Energy) : potion.Count;
                    uint chargedEnergy2 = potion.Energy * transportCount;
                    Scene.CheeseSpawner2.ApplyEnergyChargedEvent(chargedEnergy2, element.CheeseLamp);
                    chargedEnergy += chargedEnergy2;
                    ApplyEvent(new EnergyPotionTransportedEvent { PotionTemplateId = potion.TemplateId, TransportCount = transportCount, CheeseLampEntityId = (uint)element.Id });
                    // Rounding up can push the charged amount past the remaining need (40 against
                    // 30 above), so the subtraction goes through MathUtils.SafeSub.
                    chargingEnergy = MathUtils.SafeSub(chargingEnergy, potion.Energy * transportCount);
                }
                // The total covers all templates and is applied even when it is 0. OnEventApplied
                // takes it without changing any local state.
                ApplyEvent(new EnergyPotionTotalEnergyEvent { TotalEnergy = chargedEnergy });
            }
        }

        // 碰撞进入或停留
        private void Client_OnCollisionEnterOrStay(Collider collider)
        {
            // The client checks eligibility against its own state and reports a failure only once
            // for each potion it is touching.
            if (collider.IsItemCollider(out Item item) && item.EnergyPotion != null && !m_unpickablePotions.Contains(item.EnergyPotion) && !CanPickEnergyPotion(item.EnergyPotion))
            {
                OnPickFailed?.Invoke(this);
                item.EnergyPotion.OnPickFailed?.Invoke(item.EnergyPotion, this);
                m_unpickablePotions.Add(item.EnergyPotion);
            }
        }

        // 碰撞退出
        private void Client_OnCollisionExit(Collider collider)
        {
            if (collider.IsItemCollider(out Item item) && item.EnergyPotion != null && m_unpickablePotions.Contains(item.EnergyPotion))
            {
                m_unpickablePotions.Remove(item.EnergyPotion);
            }
        }

        // 事件已应用
        protected override void OnEventApplied(IArgs args)
        {
            base.OnEventApplied(args);
            switch (args)
            {
                case EnergyPotionPickedEvent arg:
                    OnEnergyPotionPickedEvent(arg);
                    break;
                case EnergyPotionDroppedEvent arg:
                    OnEnergyPotionDroppedEvent(arg);
                    break;
                case EnergyPotionTransportedEvent arg:
                    OnEnergyPotionTransportedEvent(arg);
                    break;
                // This event is accepted with no action. Unlike the eater component, unknown event
                // types fall through without throwing.
                case EnergyPotionTotalEnergyEvent arg:
                    break;
            }
        }
        #endregion

        #region 方法

        // 能量药水已拾取事件
        private void OnEnergyPotionPickedEvent(EnergyPotionPickedEvent e)
        {
            // The list stays null until the first pick, which is why the drop and transport
            // handlers return early when it is missing.
            if (TheState.EnergyPotions == null)
            {
                TheState.EnergyPotions = new List<EnergyPotionPickerSnapshot.EnergyPotion>();
            }

            EnergyPotion potion = Scene.FindEntity<Item, EnergyPotion>(e.PotionEntityId);
            // Potions merge by template id, and the energy per potion is copied from the template
            // when the entry is first created.
            EnergyPotionPickerSnapshot.EnergyPotion targetPotion = TheState.EnergyPotions.Find(p => p.TemplateId == potion.Template.Id);
            if (targetPotion == null)
            {
                targetPotion = new EnergyPotionPickerSnapshot.EnergyPotion { TemplateId = potion.Template.Id, Energy = potion.Template.Energy };
                TheState.EnergyPotions.Add(targetPotion);
            }
            targetPotion.Count++;
            // PickCount only grows and is not reduced by drops or transports.
            TheState.PickCount++;

            // 触发事件回调
            OnPicked?.Invoke(this);
            potion.OnPicked?.Invoke(potion, this);
        }

        // 能量药水已丢弃事件
        private void OnEnergyPotionDroppedEvent(EnergyPotionDroppedEvent e)
        {
            if (TheState.EnergyPotions == null)
            {
                return;
            }

            EnergyPotionPickerSnapshot.EnergyPotion targetPotion = TheState.EnergyPotions.Find(p => p.TemplateId == e.PotionTemplateId);
            targetPotion.Count = MathUtils.SafeSub(targetPotion.Count, e.DropCount);

            // 触发事件回调
            OnDropped?.Invoke(this);
        }

        // 能量药水已运输事件
        private void OnEnergyPotionTransportedEvent(EnergyPotionTransportedEvent e)
        {
            if (TheState.EnergyPotions == null)
            {
                return;
            }

            EnergyPotionPickerSnapshot.EnergyPotion targetPotion = TheState.EnergyPotions.Find(p => p.TemplateId == e.PotionTemplateId);
            targetPotion.Count = MathUtils.SafeSub(targetPotion.Count, e.TransportCount);
            // TransportCount adds up every transport and is never reduced.
            TheState.TransportCount += e.TransportCount;

            // 触发事件回调
            OnTransported?.Invoke(this, Scene.FindEntity<SceneElement, CheeseLamp>(e.CheeseLampEntityId), e.TransportCount);
        }

        // 能否拾取能量药水
        private bool CanPickEnergyPotion(EnergyPotion potion)
        {
            InstanceId? rollingBuffSourceId = null;
            // While rolling, the rolling buff's slot id is passed to CanMove so that buff alone
            // does not block pickup. Otherwise the id stays null.
            if (Runner?.IsRolling ?? false) rollingBuffSourceId = BuffManager.FindBuffSlot(DataConfig.Battle.RollingBuffTemplateId).InstanceId;
            // The cap counts potions across all templates. With a maximum of 3, holding 2 of one
            // template and 1 of another blocks any further pickup.
            return GameManager.ProcessController.IsGameStarted && !GameManager.ProcessController.IsGameOver && Life.IsAlive && Life.IsGround && Scene.CheeseSpawner2.IsIdle
                && Motion.CanMove(m => m.Id != rollingBuffSourceId) && EnergyPotionCount < RuneManager.MaxPickableEnergyPotionCount;
        }

        // 能否开启奶酪灯
        private bool CanChargeCheeseLamp()
        {
            InstanceId? rollingBuffSourceId = null;
            if (Runner?.IsRolling ?? false) rollingBuffSourceId = BuffManager.FindBuffSlot(DataConfig.Battle.RollingBuffTemplateId).InstanceId;
            // Energy > 0 requires at least one carried potion with nonzero energy. The same
            // rolling exclusion as in CanPickEnergyPotion applies.
            return GameManager.ProcessController.IsGameStarted && !GameManager.ProcessController.IsGameOver && Life.IsAlive && Life.IsGround && Energy > 0 && Motion.CanMove(m => m.Id != rollingBuffSourceId)
                && Scene.CheeseSpawner2.IsIdle;
        }
        #endregion

        #region 属性

        // 状态
        private EnergyPotionPickerSnapshot TheState => (EnergyPotionPickerSnapshot)State;

        // 能量药水数量
        public uint EnergyPotionCount => (uint)(TheState.EnergyPotions != null ? TheState.EnergyPotions.Sum(p => p.Count) : 0);

        // 能量
        public uint Energy => (uint)(TheState.EnergyPotions != null ? TheState.EnergyPotions.Sum(p => p.Energy * p.Count) : 0);

        // 是否已满能量药水
        public bool IsFullEnergyPotion => EnergyPotionCount >= RuneManager.MaxPickableEnergyPotionCount;

        // 拾取数量
        public uint PickCount => TheState.PickCount;

        // 运输数量
        public uint TransportCount => TheState.TransportCount;
        #endregion
    }
}
