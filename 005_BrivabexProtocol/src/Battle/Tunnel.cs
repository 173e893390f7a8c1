/*
 * Runs a skill that carries a character through blocking terrain: an optional prepare phase, a
 * timed releasing phase, an exit phase, then cooldown. On start the server aborts any cheese
 * transport, removes the listed buffs, adds an invincibility buff and the tunnel buff, and either
 * locks movement for the prepare time or starts releasing at once. Server collision callbacks keep
 * counts of blocking and floor contacts, so OnUpdate can record the last position that was on
 * floor and clear of blockers. OnUpdate moves between phases once Simulator.Time passes each
 * StopTime, and OnEventApplied carries out the exit and cooldown transitions. At the end or on
 * interrupt, movement and layer-mask changes are cancelled and the buffs removed; a living
 * character left inside blocking geometry is teleported and dealt damage equal to max HP.
 */
using Brivabex.Physics;
using static Brivabex.Protocol.Battle.Event;
using Brivabex.Protocol.Battle.Physics;
using System;

namespace Brivabex.Protocol.Battle
{
    public sealed class Tunnel : Skill, ISkillAbortable, ICountDownProgress
    {
        public delegate void TunnelEventHandler(Tunnel sender);
        /// <summary>
        /// Raised in OnEventApplied after a TunnelOutStartedEvent has switched State to
        /// TunnelOutSnapshot.
        /// </summary>
        public event TunnelEventHandler OnTunnelOutStarted;

        private TunnelTemplate m_template;

        /// <summary>
        /// These layers count as blocking both in the collision counters and in
        /// IsOverlapBlockableElements.
        /// </summary>
        private static readonly int s_blockableLayerMask = CollisionLayerUtils.GetMask(
                                                                    CollisionLayer.BoundaryBlocker,
                                                                    CollisionLayer.StaticBlocker,
                                                                    CollisionLayer.Wall,
                                                                    CollisionLayer.Blocker,
                                                                    CollisionLayer.ClimbBlocker
                                                                );
        private static readonly int s_floorLayerMask = CollisionLayerUtils.GetFloorMask();

        //场景内是否碰撞到了可阻挡元素
        private int m_blockableColliders;
        //场景内是否碰撞到了地板
        private int m_floorColliders;

        //最后一个安全地点
        private Vector2D m_lastSafePosition;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The cast throws if the skill's template is not a TunnelTemplate; the rest of the
            // class reads its durations and buff ids from m_template.
            m_template = (TunnelTemplate)SkillTemplate;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Collision counters are fed only on the server, and OnDestroy unsubscribes under the
            // same condition so the handlers stay paired.
            if (IsServer)
            {
                //注册有可能打断隧道的监听
                Collider.OnCollisionEnter += Collider_OnCollisionEnter;
                Collider.OnCollisionExit += Collider_OnCollisionExit;
                Collider.OnStaticCollisionEnter += Collider_OnStaticCollisionEnter;
                Collider.OnStaticCollisionExit += Collider_OnStaticCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                //反注册有可能打断隧道的监听
                Collider.OnCollisionEnter -= Collider_OnCollisionEnter;
                Collider.OnCollisionExit -= Collider_OnCollisionExit;
                Collider.OnStaticCollisionEnter -= Collider_OnStaticCollisionEnter;
                Collider.OnStaticCollisionExit -= Collider_OnStaticCollisionExit;
            }
            base.OnDestroy();
        }

        #region Skill

        /// <summary>
        /// Dynamic colliders count only toward blocking and never toward floor. Enter and exit must
        /// stay symmetric, or the counter drifts and safe positions stop being recorded.
        /// </summary>
        private void Collider_OnCollisionEnter(Collider collider)
        {
            int layerMask = CollisionLayerUtils.GetMask(collider.LayerId);
            if ((layerMask & s_blockableLayerMask) != 0)
                m_blockableColliders++;
        }
        private void Collider_OnCollisionExit(Collider collider)
        {
            int layerMask = CollisionLayerUtils.GetMask(collider.LayerId);
            if ((layerMask & s_blockableLayerMask) != 0)
                m_blockableColliders--;
        }

        /// <summary>
        /// Blocking is tested first, so a layer in both masks counts only as blocking. The exit
        /// handler uses the same order, so each enter and exit pair cancels out.
        /// </summary>
        private void Collider_OnStaticCollisionEnter(ICollider collider)
        {
            int layerMask = CollisionLayerMask.ToMasks(collider.LayerId);
            if ((layerMask & s_blockableLayerMask) != 0)
                m_blockableColliders++;
            else if ((layerMask & s_floorLayerMask) != 0)
                m_floorColliders++;
        }
        private void Collider_OnStaticCollisionExit(ICollider collider)
        {
            int layerMask = CollisionLayerMask.ToMasks(collider.LayerId);
            if ((layerMask & s_blockableLayerMask) != 0)
                m_blockableColliders--;
            else if ((layerMask & s_floorLayerMask) != 0)
                m_floorColliders--;
        }

        protected override void OnSkillStarted(UseSkillCommand command)
        {
            if (IsServer)
            {
                // Any cheese transport is aborted before tunnelling begins.
                if (CheeseTransporter.CanAbortTransportCheese())
                    CheeseTransporter.ApplyTransportAbortedEvent(Character);

                if (m_template.CanInterruptBuffs != null)
                { 
                    foreach (string bufftag in m_template.CanInterruptBuffs)
                    {
                        BuffManager.ApplyBuffSlotRemovedEvent(bufftag);
                    }
                }

                //给角色添加无敌buff
                BuffManager.ApplyBuffAddedEvent(DataConfig.Battle.InvincibleBuffTemplateId, (uint)Id, uint.MaxValue, 1);
                // The tunnel buff ends after the prepare time plus the tunnel time: at time 1000
                // with prepare 500 and duration 3000, it ends at 4500.
                BuffManager.ApplyBuffAddedEvent(m_template.TunnelBuffTemplateId, (uint)Id, Simulator.Time + m_template.TunnelBuffDuration + m_template.PrepareDuration, 1);

                //判断是否需要准备
                if(m_template.PrepareDuration != 0)
                {
                    //准备状态无法移动
                    Motion.ApplyCanMoveChangedEvent(Id, false);

                    // The move lock set here is lifted by ApplyTunnelStartedEvent when OnUpdate
                    // sees the preparing StopTime pass.
                    ApplySkillPreparingStartedEvent(m_template.PrepareDuration);
                }
                else
                {
                    ApplyTunnelStartedEvent();
                }
            }
        }

        protected override void OnSkillInterrupted()
        {
            base.OnSkillInterrupted();

            // An interrupt runs the same cleanup as a normal finish, including the overlap check
            // and any teleport and damage.
            ApplyAbortSkillEvents();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                // A position counts as safe only with floor contact and no blocking contact; this
                // check runs on every server tick, in every state.
                if (m_blockableColliders == 0 && m_floorColliders > 0)
                    m_lastSafePosition = this.Transform.Position;

                switch (State)
                {
                    case SkillPreparingSnapshot prepareState:
                        // The comparison is strict, so each transition happens on the first tick
                        // after StopTime, not on StopTime itself.
                        if (Simulator.Time > prepareState.StopTime)
                            ApplyTunnelStartedEvent();
                        break;
                    // 发布状态下，检查当前释放时间到达条件就结束自动隧道，进入自动归位状态
                    case SkillReleasingSnapshot releaseState:
                        if (Simulator.Time > releaseState.StopTime)
                            ApplyTunnelOutStartedEvent();
                        break;
                    // 归位状态下，归位时间到达条件就将隧道的技能状态引擎转到技能冷却状态。
                    case TunnelOutSnapshot outState:
                        if (Simulator.Time > outState.StopTime)
                        {
                            // Cooldown is applied while the skill is still in TunnelOutSnapshot,
                            // where OnEventApplied routes SkillCooldownStartedEvent; cleanup
                            // follows.
                            ApplyCooldownStartedEvent();
                            ApplyAbortSkillEvents();
                        }
                        break;
                }
            }
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);
            if (IsServer)
            {
                // 在释放状态下，技能的终止指令就可以响应
                switch (State)
                {
                    // Abort commands in any other state are ignored, as are aborts that fail
                    // CanAbort, such as while overlapping blocking terrain.
                    case SkillReleasingSnapshot releaseState:
                        switch (args)
                        {
                            case AbortSkillCommand abortCommand:
                                // 若满足归位条件则进入归位状态
                                if(CanAbort())
                                    ApplyTunnelOutStartedEvent();
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Skill-specific transitions return early so the base class does not process the same
        /// event again; every other event falls through to base.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            switch (State)
            {
                case SkillReleasingSnapshot releaseState:
                    switch (args)
                    {
                        // 释放状态下接受到自动归位开始时间，就把技能状态引擎状态转为归位状态。
                        case TunnelOutStartedEvent outEvent:
                            State = new TunnelOutSnapshot()
                            {
                                StopTime = outEvent.StopTime
                            };

                            OnTunnelOutStarted?.Invoke(this);
                            return;
                    }
                    break;
                // 在归位状态下，收到技能冷却开始事件，就将技能状态引擎转为冷却状态
                case TunnelOutSnapshot outState:
                    switch (args)
                    {
                        case SkillCooldownStartedEvent cooldownStartedEvent:
                            OnSkillCooldownStartedEvent(cooldownStartedEvent);
                            return;
                    }
                    break;
            }

            base.OnEventApplied(args);
        }

        /// <summary>
        /// Cancels the prepare move lock, starts releasing for TunnelDuration, then applies the
        /// layer-mask change that ApplyAbortSkillEvents later cancels.
        /// </summary>
        private void ApplyTunnelStartedEvent()
        {
            Motion.ApplyCanMoveCancelChangedEvent(Id);
            ApplySkillReleasingStartedEvent(m_template.TunnelDuration);
            Motion.ApplyEvent(new ChangedToBoundaryBlockerLayerMaskEvent());
        }

        /// <summary>
        /// 终止技能时需要执行相应的事件
        /// </summary>
        private void ApplyAbortSkillEvents()
        {
            Motion.ApplyCanMoveCancelChangedEvent(Id);
            Motion.ApplyEvent(new CancelChangedToBoundaryBlockerLayerMaskEvent());

            //猫扑了，移除随身带了两个BUFF，移除位移障碍掩码修改BUFF，移除无敌BUFF
            BuffManager.ApplyBuffRemovedEventBySource(DataConfig.Battle.InvincibleBuffTemplateId, (uint)Id);
            BuffManager.ApplyBuffRemovedEventBySource(m_template.TunnelBuffTemplateId, (uint)Id);

            //如果走出安全区域，需要选择正确的点，否则用最后安全点
            //角色还是活着
            if (Life.IsAlive)
            {
                //如果重合到可挡路网络，需要计算传送地点
                if (IsOverlapBlockableElements())
                {
                    //角色圆心点
                    Vector2D tempCenter = Transform.Position + Collider.Center;

                    //找到最近的点
                    Vector2D nearestPos = Scene.NavMesh.FindNearestPoint(tempCenter);

                    //判断两个点的距离是否在正确的阈值内
                    if ((nearestPos - tempCenter).LengthSquared() <= m_template.NearestDistanceTolerantThresholdSquared)
                    {
                        // The nearest navmesh point is close enough, so the character is moved
                        // there and keeps its rotation.
                        Transform.ApplyTransformTeleportedEvent(nearestPos, Transform.RotationAngle);
                    }
                    else
                    {
                        //没有找到，用最后安全地点
                        Transform.ApplyTransformTeleportedEvent(m_lastSafePosition, Transform.RotationAngle);
                    }
                    // Damage equal to max HP, with the Tunnel reason, is dealt whichever point was
                    // chosen for the teleport.
                    Life.ApplyHPDamagedEvent(null, DiedEvent.DeathReason.Tunnel, RuneManager.MaxHP);
                }
            }
        }

        /// <summary>
        /// Locks movement and sets the exit to end at the current time plus TunnelOutDuration; the
        /// state change itself happens when OnEventApplied handles the event.
        /// </summary>
        private void ApplyTunnelOutStartedEvent()
        {
            Motion.ApplyCanMoveChangedEvent(Id, false);
            ApplyEvent(new TunnelOutStartedEvent()
            {
                StopTime = Simulator.Time + m_template.TunnelOutDuration
            });
        }

        //判断自己的位置是否重合到不可行走路网
        private bool IsOverlapBlockableElements()
        {
            // This queries physics directly instead of using the counters. Being outside the scene
            // template, having no floor under the collider circle, or overlapping a blocking layer
            // all count as overlapping.
            Vector2D tempCenter = Transform.Position + Collider.Center;

            //不再场景内
            if (!Scene.Template.Contains(Transform.Position) ||
                !Scene.Physics.OverlapCircle(tempCenter, Collider.Radius, CollisionLayerUtils.GetFloorMask()))
                return true;

            //是否跟不可行走物体重合
            return Scene.Physics.OverlapCircle(tempCenter, Collider.Radius, s_blockableLayerMask);
        }

        /// <summary>
        /// An abort is allowed only while releasing, while the game is running, while the character
        /// is alive, and only when the character is clear of blocking terrain.
        /// </summary>
        public bool CanAbort()
        {
            return GameManager.ProcessController.IsGameStarted && !GameManager.ProcessController.IsGameOver
                && Life.IsAlive
                && State is SkillReleasingSnapshot
                && !IsOverlapBlockableElements();
        }

        Command.IArgs ISkillAbortable.CreateAbortCommand()
        {
            return new AbortSkillCommand();
        }
        uint? ICountDownProgress.RemainingDuration
        {
            get
            {
                // Progress is reported only during releasing; the prepare and exit phases return
                // null.
                if (State is SkillReleasingSnapshot releasingState)
                    return MathUtils.SafeSub(releasingState.StopTime.Value, Simulator.Time);
                return null;
            }
        }
        uint? ICountDownProgress.TotalDuration
        {
            get
            {
                if (State is SkillReleasingSnapshot releasingState)
                    return m_template.TunnelDuration;
                return null;
            }
        }

        /// <summary>
        /// True only in the releasing phase, not during prepare or exit.
        /// </summary>
        public bool IsTunneling
        {
            get => State is SkillReleasingSnapshot;
        }
        #endregion
    }
}
