/*
 * Server-side skill that, after an optional prepare phase, spawns a copy character owned by the
 * caster. The copy shares the caster's template, skin, position and rotation, runs a stated AI,
 * and ends after MimicExistenceDuration. Both the caster and the copy receive the same
 * invincibility buff, and cooldown starts at once, with no release phase.
 */
namespace Brivabex.Protocol.Battle
{
    public sealed class Mimicry : Skill
    {
        #region Overrided ILifecycle
        protected override void OnSkillStarted(UseSkillCommand command)
        {
            // 服务端处理开始
            if (IsServer)
            {
                // A zero PrepareDuration spawns the copy immediately.
                if (TheTemplate.PrepareDuration != 0)
                    ApplySkillPreparingStartedEvent(TheTemplate.PrepareDuration);
                else
                    ApplySkillStartedEvents();
            }
            // 服务端处理结束
        }

        /// <summary>
        /// Only the preparing state is handled, since ApplySkillStartedEvents goes straight to
        /// cooldown.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // 服务端处理开始
            if (IsServer)
            {
                // 服务端处理准备状态和释放状态
                switch (State)
                {
                    // 服务端处理准备中状态开始
                    case SkillPreparingSnapshot preparing:
                        // 服务端处理预备结束前状态开始
                        /*
                         * 可能的情况有：
                         * 执行预备状态后执行效果通常是启动释放倒计时，或者直接执行效果，视配置文件而定
                         */
                        if (Simulator.Time > preparing.StopTime)
                            ApplySkillStartedEvents();
                        // 服务端处理预备结束前状态结束
                        break;
                        // 服务端处理准备中状态结束
                }
            }
            // 服务端处理结束
        }
        #endregion

        #region Session Apply Methods

        private void ApplySkillStartedEvents()
        {
            // The copy is described entirely by these settings; MimicEndTime is the only field
            // carrying an expiry.
            CharacterSettings settings = new CharacterSettings
            {
                OwnerEntityId = Character.Id,
                TemplateId = CharacterTemplate.Id,
                CurrentSkin = Character.CurrentSkin,
                Position = Transform.Position,
                RotationAngle = Transform.RotationAngle,
                AISettings = new AI.StatedCharacterAISettings(),
                MimicEndTime = (Simulator.Time + TheTemplate.MimicExistenceDuration) as uint?
            };
            // The creation event must be applied before FindEntity can return the copy.
            var e1 = Scene.CreateEntityCreatedEvent(settings);
            Scene.ApplyEvent(e1);
            // The caster's buff uses the skill Id and an end time of now plus
            // InvincibleBuffDuration.
            BuffManager.ApplyBuffAddedEvent(TheTemplate.InvincileBuffTemplateId, Id, Simulator.Time + TheTemplate.InvincibleBuffDuration, 1);
            var mimic = Scene.FindEntity<Character>(e1.EntityId);
            // The copy gets the same buff template, source Id and end time as the caster.
            mimic.BuffManager.ApplyBuffAddedEvent(TheTemplate.InvincileBuffTemplateId, Id, Simulator.Time + TheTemplate.InvincibleBuffDuration, 1);
            ApplyCooldownStartedEvent();
        }

        #endregion

        #region Property

        /// <summary>
        /// Casts SkillTemplate on each access; nothing is cached.
        /// </summary>
        private MimicryTemplate TheTemplate => (MimicryTemplate)SkillTemplate;

        #endregion
    }
}
