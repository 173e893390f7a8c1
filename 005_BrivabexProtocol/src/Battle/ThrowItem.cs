/*
 * Drives a throw skill on the server: an optional preparing phase, then spawning an item entity,
 * optionally launching it along a computed direction, then a timed throwing state that may repeat
 * throws, and finally cooldown. OnSkillStarted and OnUpdate act only when IsServer and decide when
 * to apply events. OnEventApplied is where the state actually moves to ThrowingItemSnapshot or has
 * its next throw time advanced, and where OnItemThrown fires. The command direction stored in
 * m_direction at start decides aiming; without it the skill aims at the closest matching character
 * or falls back to a random spread around the caster's facing. ICountDownProgress reports the
 * throwing countdown only for continuous throws.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 扔道具技能
    /// </summary>
    public sealed class ThrowItem : Skill, ICountDownProgress
    {
        #region 事件

        /// <summary>
        /// Receives the skill and the item entity looked up from the event's ItemEntityId.
        /// </summary>
        public delegate void ThrowItemEventHandler(ThrowItem sender, Item item);

        /// <summary>
        /// Fires for the first throw when the releasing state starts and again for each continuous
        /// throw. It does not fire when the skill goes straight to cooldown.
        /// </summary>
        public event ThrowItemEventHandler OnItemThrown;

        #endregion 事件

        #region 临时变量

        /// <summary>
        /// 方向
        /// </summary>
        private Vector2D? m_direction;

        #endregion 临时变量

        #region 模版 | 状态

        /// <summary>
        /// The hard cast throws InvalidCastException if this skill was built from a template that
        /// is not a ThrowItemTemplate.
        /// </summary>
        public ThrowItemTemplate Template => (ThrowItemTemplate)SkillTemplate;

        #endregion 模版 | 状态

        #region IsContinuousThrow

        /// <summary>
        /// A ContinuousThrowInterval of 0 means a single throw per release.
        /// </summary>
        public bool IsContinuousThrow => Template.ContinuousThrowInterval != 0u;

        #endregion IsContinuousThrow

        #region ICountDownProgress 实现

        /// <summary>
        /// Reports time left only while continuously throwing, and null otherwise. For example,
        /// StopTime 5000 at Simulator.Time 4200 gives 800.
        /// </summary>
        uint? ICountDownProgress.RemainingDuration
        {
            get
            {
                if (IsContinuousThrow)
                {
                    var state = State as ThrowingItemSnapshot;
                    if (state != null)
                        return MathUtils.SafeSub(state.StopTime.Value, Simulator.Time);
                }
                return null;
            }
        }

        /// <summary>
        /// Pairs with RemainingDuration: StopTime was set to release start plus ReleaseDuration, so
        /// this is the full span the countdown runs over.
        /// </summary>
        uint? ICountDownProgress.TotalDuration
        {
            get
            {
                if (IsContinuousThrow)
                {
                    var state = State as ThrowingItemSnapshot;
                    if (state != null)
                        return Template.ReleaseDuration;
                }
                return null;
            }
        }

        #endregion ICountDownProgress 实现

        #region IsThrowing

        /// <summary>
        /// 当前是否正在投掷
        /// </summary>
        public bool IsThrowing => State is ThrowingItemSnapshot;

        #endregion IsThrowing

        #region OnSkillStarted

        /// <summary>
        /// Stores the command direction on every start, so a direction from an earlier use does not
        /// carry into CalculateThrowDirection.
        /// </summary>
        protected override void OnSkillStarted(UseSkillCommand command)
        {
            if (IsServer)
            {
                // 如果命令有指定方向，则取命令指定的方向做投掷方向，不做自动瞄准
                m_direction = command.Direction;

                // With a prepare time, the first throw is deferred to OnUpdate once the preparing
                // snapshot's StopTime has passed.
                if (Template.PrepareDuration != 0u)
                {
                    // 如果有准备时间，则先应用准备时间
                    ApplySkillPreparingStartedEvent(Template.PrepareDuration);
                    return;
                }

                ApplyItemThrowedEvent();
            }
        }

        #endregion OnSkillStarted

        #region OnUpdate

        /// <summary>
        /// Timing example with ReleaseDuration 1000 and interval 300, first throw at t = 0:
        /// StopTime is 1000, and later throws happen on the first update at or after 300, 600 and
        /// 900. Each next time is counted from the actual throw, so update granularity adds drift.
        /// Cooldown starts on the first update with time strictly above 1000.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                switch (State)
                {
                    case SkillPreparingSnapshot state:
                        if (Simulator.Time > state.StopTime)
                        {
                            ApplyItemThrowedEvent();
                        }
                        break;

                    // The stop check comes before the next-throw check, so an update past StopTime
                    // never throws again.
                    case ThrowingItemSnapshot state:
                        //  投掷持续时间的流逝情况
                        if (Simulator.Time > state.StopTime)
                            ApplyCooldownStartedEvent();
                        else if (state.NextThrowTime.HasValue && Simulator.Time >= state.NextThrowTime.Value)
                            ApplyItemThrowedEvent();
                        break;
                }
            }
        }

        #endregion OnUpdate

        #region ApplyItemThrowedEvent

        /// <summary>
        /// 应用投掷道具事件
        /// </summary>
        private void ApplyItemThrowedEvent()
        {
            // The item spawns at the caster's position and rotation, is owned by the caster and
            // expires ItemExistenceDuration after this throw.
            var itemCreateEvent = Scene.CreateEntityCreatedEvent(new ItemSettings
            {
                TemplateId = Template.ItemTemplateId,
                Position = Transform.Position,
                RotationAngle = Transform.RotationAngle,
                OwnerEntityId = (uint)Character.Id,
                EndTime = Simulator.Time + Template.ItemExistenceDuration
            });

            // The creation event is applied first so that FindEntity below can resolve the new
            // item by its id.
            Scene.ApplyEvent(itemCreateEvent);
            // A ThrowDistance of 0, which Validate allows, leaves the item where it spawned with
            // no motion.
            if (Template.ThrowDistance > 0f)
            {
                var item = Scene.FindEntity<Item>((InstanceId)itemCreateEvent.EntityId);
                // If the spawn point overlaps blocking geometry, the item is teleported to the
                // solved position before it starts moving.
                var solvePosition = CollisionSolver.SolvePosition(
                    item.CircleCollider,
                    ItemMotionController.BlockLayerMask,
                    out bool isOverlapping,
                    out _);
                if (isOverlapping)
                {
                    item.Transform.ApplyTransformTeleportedEvent(solvePosition, item.Transform.RotationAngle);
                }

                // Velocity is direction times ThrowSpeed, and motion ends after distance over
                // speed in seconds, converted to milliseconds. For example, distance 5 at speed 10
                // gives 0.5 s, which is 500 ms.
                item.Motion.ApplyItemLinearMotionStartedEvent(
                    CalculateThrowDirection() * Template.ThrowSpeed,
                    Simulator.Time + (uint)System.Math.Round(Template.ThrowDistance / Template.ThrowSpeed * 1000f));
            }

            // With ReleaseDuration 0 the skill enters cooldown straight after the single throw.
            if (Template.ReleaseDuration != 0u)
            {
                // Only a later continuous throw takes this branch and just advances NextThrowTime.
                // The first throw takes the else branch and opens the throwing state.
                if (IsReleasing && IsContinuousThrow)
                {
                    //  更新下次投掷时间
                    ApplyEvent(new ItemThrewEvent
                    {
                        NextThrowTime = Simulator.Time + Template.ContinuousThrowInterval,
                        ItemEntityId = itemCreateEvent.EntityId
                    });
                }
                else
                {
                    // The releasing buff is timed to end with the throwing state, and
                    // ApplyCooldownStartedEvent also removes it in case the skill ends another
                    // way.
                    if (!string.IsNullOrEmpty(Template.ReleasingBuffTemplateId))
                        BuffManager.ApplyBuffAddedEvent(Template.ReleasingBuffTemplateId, (uint)Id, Simulator.Time + Template.ReleaseDuration);

                    //  进入Throwing状态，并设置退出时间
                    ApplyEvent(new ThrowItemReleasingStartedEvent
                    {
                        StopTime = Simulator.Time + Template.ReleaseDuration,
                        NextThrowTime = IsContinuousThrow ? Simulator.Time + Template.ContinuousThrowInterval : (uint?)null,
                        ItemEntityId = itemCreateEvent.EntityId
                    });
                }
            }
            else
            {
                // No throwing state is entered, so OnItemThrown is not raised for this throw.
                ApplyCooldownStartedEvent();
            }
        }

        #endregion ApplyItemThrowedEvent

        #region ApplyCooldownStartedEvent

        /// <summary>
        /// Removes the releasing buff slot before the base cooldown runs, covering both the normal
        /// end of throwing and any other path into cooldown.
        /// </summary>
        protected override void ApplyCooldownStartedEvent()
        {
            if (!string.IsNullOrEmpty(Template.ReleasingBuffTemplateId))
                BuffManager.ApplyBuffSlotRemovedEvent(Template.ReleasingBuffTemplateId);
            base.ApplyCooldownStartedEvent();
        }

        #endregion ApplyCooldownStartedEvent

        #region CalculateThrowDirection

        /// <summary>
        /// 根据配置计算投掷道具的方向向量
        /// </summary>
        /// <returns></returns>
        private Vector2D CalculateThrowDirection()
        {
            // 如果配置了直接有方向则直接用方向信息
            if (m_direction.HasValue)
                return m_direction.Value;

            // Auto-aim needs both filters to be set; if either is None, the direction falls
            // through to the random angle.
            if (Template.QueryTargetTeam != TargetTeamFilter.None &&
                Template.QueryTargetRole != TargetRoleFilter.None)
            {
                // Searches from the collider centre within QueryRadius and leaves out characters
                // matched by the ExceptBlocking filter.
                Character enemy = Scene.QueryClosestCharacterByPriority(
                    Character,
                    Transform.Position + Collider.Center,
                    Template.QueryRadius,
                    Template.QueryTargetTeam,
                    Template.QueryTargetRole,
                    TargetStatusFilter.ExceptBlocking);
                // Aims from the caster's position, not the collider centre, toward the found
                // character's position.
                if (enemy != null)
                    return Vector2D.Normalize(enemy.Transform.Position - Transform.Position);
            }

            // Adds a uniform random offset between ThrowMinAngle and ThrowMaxAngle to the caster's
            // facing. The defaults give a spread of ±15 around the facing.
            float angle = Transform.RotationAngle + Random.Range(Template.ThrowMinAngle, Template.ThrowMaxAngle);
            return MathUtils.GetRotationDirection(angle);
        }

        #endregion CalculateThrowDirection

        #region OnEventApplied

        /// <summary>
        /// Handles this skill's two events itself and returns without calling the base.
        /// ReleasingStarted moves an idle or preparing skill into ThrowingItemSnapshot, and
        /// ItemThrew only updates the next throw time of an existing snapshot. Any other event or
        /// state combination goes to the base handler.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            switch (State)
            {
                case SkillIdleSnapshot _:
                case SkillPreparingSnapshot _:
                    switch (args)
                    {
                        case ThrowItemReleasingStartedEvent startedArgs:
                            State = new ThrowingItemSnapshot
                            {
                                StopTime = startedArgs.StopTime.Value,
                                NextThrowTime = startedArgs.NextThrowTime,
                            };
                            OnReleasingStarted?.Invoke(this);
                            // The item is looked up by the id carried in the event, so the
                            // entity's creation event must have been applied before this one.
                            OnItemThrown?.Invoke(this, Scene.FindEntity<Item>((InstanceId)startedArgs.ItemEntityId));
                            return;
                    }
                    break;

                case ThrowingItemSnapshot state:
                    switch (args)
                    {
                        case ItemThrewEvent itemThrewArgs:
                            state.NextThrowTime = itemThrewArgs.NextThrowTime;
                            OnItemThrown?.Invoke(this, Scene.FindEntity<Item>((InstanceId)itemThrewArgs.ItemEntityId));
                            return;
                    }
                    break;
            }

            // Reached for every event not handled above, including those that lead to cooldown.
            base.OnEventApplied(args);
        }

        #endregion OnEventApplied
    }
}
