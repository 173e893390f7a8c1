/*
 * On the server, a character that touches an item carrying a live energy potion turns the contact
 * into an eating-completed event and then removes the potion entity from the scene. OnEventApplied
 * handles that event by looking the potion up by entity id and raising both the eater's OnEated
 * and the potion's own OnEated callback. Whether eating is allowed depends on game progress, life,
 * an idle cheese spawner, movement, not eating cheese, and a changeable boolean held in the
 * component state.
 */
using static Brivabex.Protocol.Battle.Event;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    ///  能量药水 - 食用者
    /// </summary>
    public sealed class EnergyPotionEater : CharacterComponent
    {
        // 食用事件
        public delegate void EatingEventHandler(EnergyPotionEater sender, EnergyPotion potion);
        public event EatingEventHandler OnEated;

        #region 重写

        // 初始化
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The flag starts with a base value of true, and CanEatEnergyPotion reads its
            // calculated value rather than the base value.
            State = new EnergyPotionEaterSnapshot { CanEatEnergyPotion = new ChangableBooleanProperty { BaseValue = true } };
        }

        // 开始时
        protected override void OnStart()
        {
            base.OnStart();
            // Handlers are bound only on the server, so only the server decides eating, and
            // OnDestroy unbinds under the same IsServer test.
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
        private void Server_OnCollisionEnterOrStay(Collider other)
        {
            // The IsDestroyed check keeps repeated Stay callbacks from eating a potion that is
            // already gone. The eating event is applied before the removal event so the potion
            // entity is still in the scene when OnEventApplied looks it up by id.
            if (IsServer && CanEatEnergyPotion() && other.IsItemCollider(out Item item) && item.EnergyPotion != null && !item.EnergyPotion.IsDestroyed)
            {
                // 食用药水
                ApplyEvent(new EnergyPotionEatingCompletedEvent { PotionEntityId = (uint)item.Id });

                // 移除药水
                Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(item.Id));
            }
        }

        // 事件已应用
        protected override void OnEventApplied(IArgs args)
        {
            base.OnEventApplied(args);
            switch (args)
            {
                case EnergyPotionEatingCompletedEvent arg:
                    EnergyPotion potion = Scene.FindEntity<Item, EnergyPotion>(arg.PotionEntityId);
                    OnEated?.Invoke(this, potion);
                    potion.OnEated?.Invoke(potion, this);
                    break;
                default:
                    // Any other event type throws, so this component accepts only eating-completed
                    // events.
                    throw new System.NotSupportedException();
            }
        }
        #endregion

        #region 方法

        // 能否食用能量药水
        public bool CanEatEnergyPotion()
        {
            // Every condition must hold, and a character without a CheeseEater passes the cheese
            // check.
            return GameManager.ProcessController.IsGameStarted && !GameManager.ProcessController.IsGameOver && Life.IsAlive && Scene.CheeseSpawner2.IsIdle && Motion.CanMove()
                && (CheeseEater == null || !CheeseEater.IsEating) && TheState.CanEatEnergyPotion.CalculateValue();
        }
        #endregion

        #region 属性
        // 状态
        private EnergyPotionEaterSnapshot TheState => (EnergyPotionEaterSnapshot)State;
        #endregion
    }
}
