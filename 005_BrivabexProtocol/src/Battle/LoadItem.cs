/*
 * Server-side skill that, after an optional prepare phase, creates an item for every character
 * found in a circle around the caster, for each configured entry. Each item is made to follow its
 * character and, if it has a bubble, is linked to that character as a shield. Each entry with any
 * targets applies a LoadItemAddedEvent listing them. After loading, either cooldown starts at once
 * or a release phase runs until cooldown. OnEventApplied turns that event into an OnLoadItemAdded
 * call with the characters resolved from the ids.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    public sealed class LoadItem : Skill
    {
        #region Event

        /// <summary>
        /// Raised once for each LoadItemAddedEvent applied while the skill is idle or preparing.
        /// </summary>
        public event LoadItemHandlerEvent OnLoadItemAdded;

        #endregion

        #region Field

        /// <summary>
        /// Cast of SkillTemplate, set in OnInitialize and read by the other members.
        /// </summary>
        private LoadItemTemplate m_template;

        #endregion

        #region ISimulated
        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_template = (LoadItemTemplate)SkillTemplate;
        }
        #endregion

        #region ILifecycle
        protected override void OnSkillStarted(UseSkillCommand command)
        {

            // 服务端处理开始
            if (IsServer)
            {
                // A zero PrepareDuration loads immediately, so the skill never enters the
                // preparing state.
                if (m_template.PrepareDuration != 0)
                    ApplySkillPreparingStartedEvent(m_template.PrepareDuration);
                else
                    ApplyLoadItem();
            }
            // 服务端处理结束
        }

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
                            ApplyLoadItem();
                        // 服务端处理预备结束前状态结束
                        break;
                    // 服务端处理准备中状态结束
                    // 服务端处理释放中状态开始
                    case SkillReleasingSnapshot releasing:
                        // 服务端处理释放结束前状态开始
                        // 各个分支应用不同的效果将在客户端或远端处理时触发
                        if (Simulator.Time > releasing.StopTime)
                            ApplyCooldownStartedEvent();
                        // 服务端处理释放结束前状态结束
                        break;
                    // 服务端处理释放中状态结束
                }
            }
            // 服务端处理结束
        }
        #endregion

        #region Session Apply Methods

        /// <summary>
        /// Handles each entry in turn, querying characters by team, role and status within
        /// QueryRadius of the collider centre. A ReleaseDuration of zero starts cooldown directly;
        /// otherwise a release phase begins, which OnUpdate ends with cooldown.
        /// </summary>
        private void ApplyLoadItem()
        {
            // 向持续效果中的目标加载道具
            foreach (var item in m_template.Items)
            {
                // Carries the entry's team filter; Targets is filled in the loop below, and the
                // event is applied only when it is non-empty.
                LoadItemAddedEvent eAdded = new LoadItemAddedEvent { QueryTargetTeam = item.QueryTargetTeam };
                var queried = Scene.QueryCharactersInCircle(Character,
                    Transform.Position + Collider.Center, item.QueryRadius,
                    item.QueryTargetTeam, item.QueryTargetRole, item.QueryTargetStatus);
                foreach (var character in queried)
                {
                    // The item is owned by the caster, takes the target's position and rotation,
                    // and expires ItemExistenceDuration after now.
                    var e = Scene.CreateEntityCreatedEvent(new ItemSettings
                    {
                        TemplateId = item.ItemTemplateId,
                        Position = character.Transform.Position,
                        RotationAngle = character.Transform.RotationAngle,
                        OwnerEntityId = Character.Id.Value,
                        EndTime = Simulator.Time + item.ItemExistenceDuration,
                    });
                    // The creation event must be applied before FindEntity can return the new
                    // item.
                    Scene.ApplyEvent(e);
                    var loaded = Scene.FindEntity<Item>(e.EntityId);
                    loaded.Motion.ApplyItemFollowMotionStartedEvent(character);
                    // Bubble is optional. When present, the shield start and the target's bubble
                    // registration are applied together.
                    if (loaded.Bubble != null)
                    {
                        loaded.Bubble.ApplyBubbleShieldStartedEvent(character);
                        character.BubbleOperator.ApplyBubbleAddedEvent(loaded.Id);
                    }
                    eAdded.Targets.Add(character.Id);
                }
                if (eAdded.Targets.Count > 0)
                    ApplyEvent(eAdded);
            }
            // 判断是否有释放状态
            if (m_template.ReleaseDuration == 0)
                ApplyCooldownStartedEvent();
            else
                ApplySkillReleasingStartedEvent(m_template.ReleaseDuration);
        }

        #endregion

        #region Interface ISimulated Apply Methods

        protected override void OnEventApplied(Event.IArgs args)
        {
            switch (State)
            {
                case SkillIdleSnapshot _:
                case SkillPreparingSnapshot _:
                    switch (args)
                    {
                        case LoadItemAddedEvent e:
                            // Null Targets falls back to an empty sequence. Select is lazy, so ids
                            // are looked up only as the handler enumerates them.
                            OnLoadItemAdded?.Invoke(this, e.Targets?.Select(id => Scene.FindEntity<Character>(id)) ?? Enumerable.Empty<Character>());
                            return;
                    }
                    break;
            }
            base.OnEventApplied(args);
        }

        #endregion

        #region Field

        /// <summary>
        /// Returns the cached template, which is null before OnInitialize.
        /// </summary>
        public LoadItemTemplate Template => m_template;

        #endregion

        #region Delegate

        public delegate void LoadItemHandlerEvent(LoadItem sender, IEnumerable<Character> targets);

        #endregion
    }
}
