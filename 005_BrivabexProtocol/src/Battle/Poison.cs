/*
 * Makes an item poison enemies who touch it until an end time taken from the item settings. On the
 * server, one handler serves both collision enter and stay. It gives a character on a team hostile
 * to the owner's the template's poison buff, sourced from the owner's skill, unless that character
 * already has the buff from that source or cannot take another buff. The owner's skill manager
 * then records the effect as taken. Server updates remove the entity once simulator time passes
 * the stop time, and handlers are attached in OnStart and detached in OnDestroy, both only on the
 * server.
 */
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 毒物。
    /// </summary>
    public sealed class Poison : ItemComponent
    {
        /// <summary>
        /// 初始化。
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new PoisonSnapshot
            {
                StopTime = ((ItemSettings)Item.Settings).EndTime.Value,
            };
            IsUpdateEnabled = true;
        }

        /// <summary>
        /// 开始。
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            if (IsServer)
            {
                // Stay uses the same handler, so a character standing in the poison is given the
                // buff again once the earlier one is no longer found.
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
            }
        }

        /// <summary>
        /// 销毁。
        /// </summary>
        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// 碰撞进入或停留事件。
        /// </summary>
        private void OnCollisionEnterOrStay(Collider collider)
        {
            if (IsServer && collider.IsCharacterCollider(out var character) && OwnerCharacter.Team.IsEnemy(character.Team))
            {
                var buff = character.BuffManager.FindBuffBySource(TheTemplate.PoisonBuffTemplateId, OwnerCharacter.CharacterSkill.Id);
                // The lookup is by buff template and source skill, so a character already holding
                // this poison from this owner's skill is not given a second one.
                if (buff == null && character.BuffManager.CanAddBuff())
                {
                    character.BuffManager.ApplyBuffAddedEvent(
                        TheTemplate.PoisonBuffTemplateId,
                        (uint)OwnerCharacter.CharacterSkill.Id,
                        Simulator.Time + TheTemplate.PoisonBuffDuration
                    );
                    OwnerCharacter.SkillManager.ApplySkillEffectsTakenEvent((uint)character.Id, ItemTemplate.Id);
                }
            }
        }

        /// <summary>
        /// 更新。
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The test is strict, so the entity survives the update where Time equals StopTime.
            if (IsServer && Simulator.Time > TheState.StopTime)
            {
                Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Item.Id));
            }
        }

        private PoisonSnapshot TheState => (PoisonSnapshot)State;

        private PoisonTemplate TheTemplate => (PoisonTemplate)ItemTemplate;

        /// <summary>
        /// 剩余时间。
        /// </summary>
        public uint RemainingTime
        {
            get
            {
                return MathUtils.SafeSub(TheState.StopTime, Simulator.Time);
            }
        }
    }
}
