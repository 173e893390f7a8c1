/*
 * Implements a wall-climbing skill as a time-driven state machine shared by client and server.
 * While the skill is releasing, each update probes along the movement input for a wall and for a
 * free landing spot behind it. The server turns a success into a ClimbingOverWallStartedEvent,
 * while the client only raises OnNoAvailable when a probe fails. On the server, OnUpdate moves
 * through the rise, move, drop and landed phases by comparing simulator time with the absolute
 * times stored in the snapshots. OnEventApplied replaces or mutates the snapshot as each event
 * arrives, which keeps each phase transition from firing twice.
 */
using System;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public sealed class ClimbOverWall : Skill, ICountDownProgress
    {
        /// <summary>
        /// Layers the forward cast treats as something to climb; open doors among the hits are
        /// filtered out afterwards.
        /// </summary>
        private static readonly int s_wallMask = CollisionLayerUtils.GetMask(CollisionLayer.Wall, CollisionLayer.Door, CollisionLayer.ClimbBlocker);
        /// <summary>
        /// XOR flips the Door and OneWayPassage bits of the normal block mask; this mask decides
        /// whether a landing spot is blocked.
        /// </summary>
        private static readonly int s_blockableElementMask = CharacterMotionController.NormalBlockLayerMask ^
                                                             CollisionLayerUtils.GetMask(CollisionLayer.Door, CollisionLayer.OneWayPassage);

        /// <summary>
        /// OnClimbingOverWallStarted passes the landing point and the input direction;
        /// OnClimbedOverWallStarted reuses this delegate with both arguments null.
        /// </summary>
        public delegate void ClimbOverWallEventHandler(ClimbOverWall sender, Vector2D? targetPosition, Vector2D? direction);
        public event ClimbOverWallEventHandler OnClimbingOverWallStarted;
        public event ClimbOverWallEventHandler OnClimbedOverWallStarted;
        
        /// <summary>
        /// Raised only on the client when a probe fails, with a point for feedback: the wall hit
        /// point or a midpoint between it and the spot that was tried.
        /// </summary>
        public delegate void ClimbOverWallNoAvailableEventHandler(ClimbOverWall sender, Character character, Vector2D destination);
        public event ClimbOverWallNoAvailableEventHandler OnNoAvailable;
               
        /// <summary>
        /// 技能开始
        /// </summary>
        protected override void OnSkillStarted(UseSkillCommand command)
        {
            // Only the server opens the releasing window; its length, ClimbOverWallDuration, is
            // the time during which input can trigger a climb.
            if (this.IsServer)
                ApplySkillReleasingStartedEvent( TheTemplate.ClimbOverWallDuration );
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The client runs the same probe while releasing only to raise OnNoAvailable; its
            // success path does nothing until the server's start event arrives.
            if (this.IsClient)
            {
                if (this.State is SkillReleasingSnapshot skillReleasingSnapshot &&
                    this.Simulator.Time <= skillReleasingSnapshot.StopTime)
                    ApplyClimbingOverWallEvent();
            }
            
            if (this.IsServer)
            {
                switch (this.State)
                {
                    // A preparing phase hands over to the releasing window once its end has
                    // passed.
                    case SkillPreparingSnapshot skillPreparing:
                        if (this.Simulator.Time > skillPreparing.StopTime)
                            ApplySkillReleasingStartedEvent( TheTemplate.ClimbOverWallDuration );
                        break;
                    
                    // If no climb was found by the stop time, releasing ends in cooldown; until
                    // then each update retries the probe.
                    case SkillReleasingSnapshot skillReleasing:
                        if (this.Simulator.Time > skillReleasing.StopTime)
                        {
                            ApplyCooldownStartedEvent();
                        }
                        else
                        {
                            ApplyClimbingOverWallEvent();
                        }
                        break;
                    
                    // Checks run from the latest deadline to the earliest, so each update applies
                    // at most one phase change. With default timings and a climb starting at
                    // t=10000, the rise ends at 10300, the move at 10600 and the drop at 10900.
                    case ClimbingOverWallSnapshot climbingOverWall:
                        if (this.Simulator.Time > climbingOverWall.StopTime)
                        {
                            ApplyClimbedOverWallEvent(climbingOverWall);
                        }
                        else if (climbingOverWall.MoveStopTime is { } && 
                                 this.Simulator.Time >= climbingOverWall.MoveStopTime)
                        {
                            // Ends the uniform motion mode that the branch below switched on,
                            // under the same modifier id.
                            this.Motion.ApplyEvent(new CancelChangedToUniformMotionModeEvent
                            {
                                ModifierId = this.Id.Value,
                            });
                            // Once applied, this event clears MoveStopTime in OnEventApplied, so
                            // this branch runs only once.
                            this.ApplyEvent(new ClimbingOverWallDropStartedEvent());
                        }
                        else if (climbingOverWall.HighestStopTime is { } && 
                                 this.Simulator.Time >= climbingOverWall.HighestStopTime)
                        {
                            // Keeps motion on the boundary blocker layer mask until
                            // ApplyClimbedOverWallEvent cancels it on landing.
                            this.Motion.ApplyEvent(new ChangedToBoundaryBlockerLayerMaskEvent());
                            this.Motion.ApplyEvent(new ChangedToUniformMotionModeEvent
                            {
                                ModifierId = this.Id.Value,
                            });
                            // The velocity is the offset from the collider centre to the target
                            // divided by the move duration in seconds. For example, an offset of
                            // (3,0) over 300 ms gives (10,0), which covers the offset in exactly
                            // the move phase if velocity is applied per second.
                            this.Transform.ApplyTransformVelocityChangedEvent(
                                (climbingOverWall.TagetPosition - this.Transform.Position - this.Collider.Center)
                                    / (float)TheTemplate.ClimbingOverWallMoveDuration * 1000);
                            // Once applied, this event clears HighestStopTime, so the move starts
                            // only once.
                            this.ApplyEvent(new ClimbingOverWallMoveStartedEvent());
                        }
                        break;
                    
                    case ClimbedOverWallSnapshot climbedOverWall:
                        if (this.Simulator.Time > climbedOverWall.StopTime)
                        {
                            // When the landed state ends, grants the acceleration buff for
                            // AccelerationBuffDuration from now and then starts cooldown.
                            this.BuffManager.ApplyBuffAddedEvent(TheTemplate.AccelerationBuffTemplateId, 
                                (uint)this.Id, this.Simulator.Time + TheTemplate.AccelerationBuffDuration);
                            this.ApplyCooldownStartedEvent();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Handles an event only in the matching snapshot state and returns; any other event falls
        /// through to base.OnEventApplied.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            switch (this.State)
            {
                case SkillReleasingSnapshot _:
                    switch (args)
                    {
                        case ClimbingOverWallStartedEvent climbingOverWallStartedEvent:
                            // The event's plain times become the snapshot's nullable ones, which
                            // are cleared phase by phase as OnUpdate advances.
                            this.State = new ClimbingOverWallSnapshot
                            {
                                StopTime = climbingOverWallStartedEvent.StopTime,
                                HighestStopTime = climbingOverWallStartedEvent.HighestStopTime,
                                MoveStopTime = climbingOverWallStartedEvent.MoveStopTime,
                                TagetPosition = climbingOverWallStartedEvent.TagetPosition,
                            };
                            OnClimbingOverWallStarted?.Invoke(this, 
                                climbingOverWallStartedEvent.TagetPosition, 
                                climbingOverWallStartedEvent.Direction);
                            return;
                        case SkillCooldownStartedEvent skillCooldownStartedEvent:
                            OnSkillCooldownStartedEvent(skillCooldownStartedEvent);
                            return;
                    }
                    break;
                
                case ClimbingOverWallSnapshot climbingOverWallSnapshot:
                    switch (args)
                    {
                        case ClimbedOverWallEvent climbedOverWallEvent:
                            this.State = new ClimbedOverWallSnapshot {StopTime = climbedOverWallEvent.StopTime};
                            OnClimbedOverWallStarted?.Invoke(this, null, null);
                            return;
                        case ClimbingOverWallMoveStartedEvent climbingOverWallMoveStartedEvent:
                            // Mutates the current snapshot in place instead of replacing it.
                            climbingOverWallSnapshot.HighestStopTime = null;
                            return;
                        case ClimbingOverWallDropStartedEvent climbingOverWallDropStartedEvent:
                            climbingOverWallSnapshot.MoveStopTime = null;
                            return;
                    }

                    break;
                
                case ClimbedOverWallSnapshot climbedOverWallSnapshot:
                    switch (args)
                    {
                        case SkillCooldownStartedEvent skillCooldownStartedEvent:
                            OnSkillCooldownStartedEvent(skillCooldownStartedEvent);
                            return;
                    }
                    break;
            }

            base.OnEventApplied(args);
        }
        
        /// <summary>
        /// 增加翻墙事件
        /// </summary>
        private void ApplyClimbingOverWallEvent()
        {
            // Without movement input there is no direction to probe, so nothing happens this
            // update.
            if (this.Motion.InputMagnitude > 0.0001f)
            {
                var input = this.Motion.InputDirection;
                var rayDirection = this.Motion.InputDirection;
                var rayOrigin = this.Transform.Position + this.Collider.Center;

                // Sweeps the character's circle from its collider centre only QueryWallRadius
                // along the input, so only a wall already touching or very close counts.
                if (this.Scene.Physics.CircleCast(out var hitResult, rayOrigin, this.Collider.Radius, 
                    rayDirection, TheTemplate.QueryWallRadius, s_wallMask))
                {
                    // An open door is left to be walked through, not climbed.
                    if (hitResult.Collider.Context is BoxCollider collider &&
                        collider.Entity is SceneElement element && element.Door?.IsOpen == true)
                        return;
                    
                    // 判定角度
                    if (MathUtils.GetAngleBetween(input, -hitResult.Normal) > 45)
                        return;
                    
                    // The absolute cosine between the input and the X axis picks which wall
                    // thickness to cross. With ClimbQueryAngle 30, ClimbCosX is about 0.866 and
                    // ClimbCosY is 0.5: a dot of 0.95 uses HorizontalWallWidth, 0.3 uses
                    // VerticalWallWidth and 0.7 is refused. At 45 both bounds are about 0.707, so
                    // no direction is refused.
                    var sceneAxisExtraDistance = 0f;
                    var dot = Math.Abs(Vector2D.Dot(input, new Vector2D(1, 0)));
                    if (dot >= TheTemplate.ClimbCosX && dot <= 1) // X Axis
                    {
                        sceneAxisExtraDistance = TheTemplate.HorizontalWallWidth;
                    }
                    else if (dot >= 0 && dot <= TheTemplate.ClimbCosY)
                    {
                        sceneAxisExtraDistance = TheTemplate.VerticalWallWidth;
                    }
                    else
                    {
                        if (this.IsClient)
                            this.OnNoAvailable?.Invoke(this, this.OwnerCharacter, hitResult.Point);
                        return;
                    }
                    
                    // The bound is inclusive, so a ClimbSolveStepCount of 3 tries four origins,
                    // each one ClimbSolveStep further past the wall.
                    for (var i = 0; i <= TheTemplate.ClimbSolveStepCount; i++)
                    {
                        // Each origin lies past the wall thickness plus one full diameter. For an
                        // X wall with radius 0.3 and i=2, that is 0.55+0.6+0.4 = 1.55 beyond the
                        // hit point.
                        var solveOriginPoint = hitResult.Point + input * (sceneAxisExtraDistance + this.Collider.Radius * 2 + TheTemplate.ClimbSolveStep * i);

                        // Pushes the enlarged circle (radius plus ClimbExtraRadius) out of
                        // blocking elements; the centre offset is removed before solving and added
                        // back after, so the result is a centre position.
                        var solvedTargetPosition = CollisionSolver.SolvePosition(this.Collider, 
                                    solveOriginPoint - this.Collider.Center, this.Collider.Radius + TheTemplate.ClimbExtraRadius,
                                    s_blockableElementMask, out _, out _) + this.Collider.Center;
                        
                        // A spot outside the scene or not over floor ends the whole probe at once,
                        // without trying a further step.
                        if (!this.Scene.Template.Contains(solvedTargetPosition) ||
                            !this.Scene.Physics.OverlapCircle(solvedTargetPosition, this.Collider.Radius,
                                CollisionLayerUtils.GetFloorMask()))
                        {
                            if (this.IsClient)
                                OnNoAvailable?.Invoke(this, OwnerCharacter, 
                                    (solvedTargetPosition + hitResult.Point) / 2);
                            return;
                        }
                        
                        // Rejects the step when solving pushed the spot back toward the
                        // character's side, more than 90 degrees from the direction into the wall.
                        // The server always moves on to the next step; the client notifies only on
                        // the last step.
                        if (MathUtils.GetAngleBetween(Vector2D.Normalize(solvedTargetPosition - solveOriginPoint),
                            -hitResult.Normal) > 90)
                        {
                            if (this.IsClient && i == TheTemplate.ClimbSolveStepCount)
                                OnNoAvailable?.Invoke(this, OwnerCharacter, 
                                    (solveOriginPoint + hitResult.Point) / 2);
                            else
                                continue;
                        }

                        // If the spot still overlaps at normal radius, there is no room and the
                        // loop goes on to the next step; the client notifies only on the last
                        // step.
                        if (this.Scene.Physics.OverlapCircle(solvedTargetPosition, Collider.Radius, s_blockableElementMask))
                        {
                            if (this.IsClient && i == TheTemplate.ClimbSolveStepCount)
                                OnNoAvailable?.Invoke(this, OwnerCharacter, 
                                    (solvedTargetPosition + hitResult.Point) / 2);
                        }
                        else
                        {
                            // Only the server commits the climb; a client that finds a free spot
                            // just continues the loop and raises nothing.
                            if (this.IsServer)
                            {
                                this.Motion.ApplyResetMoveInputEvent();
                                // End times are absolute. With defaults and now=10000, stop is
                                // 10900 and the climb buff lasts until 11200, so it also covers
                                // the landed state.
                                var stopTime = this.Simulator.Time + 
                                               TheTemplate.ClimbingOverWallHighestDuration +
                                               TheTemplate.ClimbingOverWallMoveDuration +
                                               TheTemplate.ClimbingOverWallDropDuration;
                                this.BuffManager.ApplyBuffAddedEvent(TheTemplate.ClimbOverWallBuffTemplateId, 
                                    (uint)Id, stopTime + TheTemplate.ClimbedOverWallDuration);
                            
                                // OnEventApplied turns this event into the
                                // ClimbingOverWallSnapshot that drives the phases in OnUpdate.
                                this.ApplyEvent(new ClimbingOverWallStartedEvent
                                {
                                    StopTime = stopTime,
                                    HighestStopTime = this.Simulator.Time + TheTemplate.ClimbingOverWallHighestDuration,
                                    MoveStopTime = this.Simulator.Time + TheTemplate.ClimbingOverWallHighestDuration +
                                                   TheTemplate.ClimbingOverWallMoveDuration,
                                    TagetPosition = solvedTargetPosition,
                                    Direction = input
                                });

                                return;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 增加翻墙后离开的事件
        /// </summary>
        private void ApplyClimbedOverWallEvent(ClimbingOverWallSnapshot s)
        {
            // Snaps to the exact target only when more than 0.001 units off (a squared distance of
            // 1e-6), correcting drift from the timed move.
            if (Vector2D.DistanceSquared(s.TagetPosition, this.Collider.Position + this.Collider.Center) > 0.000001f)
                this.Transform.ApplyTransformMovedEvent(s.TagetPosition - this.Collider.Center, this.Transform.RotationAngle);
            
            // Restores the layer mask that was switched when the move phase started.
            this.Motion.ApplyEvent(new CancelChangedToBoundaryBlockerLayerMaskEvent());
            
            this.ApplyEvent(new ClimbedOverWallEvent
            {
                StopTime = this.Simulator.Time + TheTemplate.ClimbedOverWallDuration
            });
        }

        #region

        /// <summary>
        /// The direct cast assumes a ClimbOverWallTemplate; any other template type throws
        /// InvalidCastException.
        /// </summary>
        private ClimbOverWallTemplate TheTemplate => (ClimbOverWallTemplate) this.SkillTemplate;

        public bool IsClimbing => this.State is ClimbingOverWallSnapshot;

        /// <summary>
        /// Counts down only during the releasing window, while a climb can still be triggered; in
        /// every other state it is null.
        /// </summary>
        uint? ICountDownProgress.RemainingDuration
        {
            get
            {
                if (this.State is SkillReleasingSnapshot skillReleasing)
                    return MathUtils.SafeSub(skillReleasing.StopTime!.Value, this.Simulator.Time);
                return null;
            }
        }

        /// <summary>
        /// Matches the duration passed when the releasing window opens.
        /// </summary>
        uint? ICountDownProgress.TotalDuration
        {
            get
            {
                if (this.State is SkillReleasingSnapshot skillReleasing)
                    return TheTemplate.ClimbOverWallDuration;
                return null;
            }
        }

        #endregion
    }

}
