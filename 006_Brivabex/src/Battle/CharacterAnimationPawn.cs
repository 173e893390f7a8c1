/*
 * Drives a battle character's avatar animator from game events and per-frame motion. Initialize
 * takes the pawn and character from the entity, seeds the last position and angle, subscribes to
 * motion, life, vehicle, trampoline, cheese, skating, runner and potion events, and replays states
 * already active (jump, death, glide, cheese sprite); OnRelease unsubscribes the same set and
 * clears the cached fields. Each frame, Update scales playback speed, eases the facing angle,
 * mirrors the avatar or vehicle horizontally and, unless the current trigger's configured weight
 * outranks walking, picks a locomotion trigger. Event handlers set one-shot triggers, and
 * OnAnimationEnd clears them or chains to a follow-up state.
 */
using UnityEngine;
using Brivabex.Protocol.Battle;
using System.Collections;
using System.Collections.Generic;
using Brivabex.Physics;

namespace Brivabex.Battle
{
    class CharacterAnimationPawn : AnimationPawn, ScenePawn.IPreloadEffects
    {
        /// <summary>
        /// Unmirrored scale, used when the character faces a non-positive angle.
        /// </summary>
        private static readonly Vector3 LeftScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Negative X flips the sprite horizontally, used when the facing angle is positive.
        /// </summary>
        private static readonly Vector3 RightScale = new Vector3(-1, 1, 1);

        /// <summary>
        /// Multiplied in Update by the ratio of current to template max speed, so a character at
        /// 1.5× template speed plays at 1.5.
        /// </summary>
        [SerializeField]
        private float m_normalAnimationSpeed = 1f;
        /// <summary>
        /// Replaces the normal speed when the character is flagged as moving but its position
        /// changed by at most m_slowWalkThreshold since the last frame.
        /// </summary>
        [SerializeField]
        private float m_slowAnimationSpeed = 0.5f;
        /// <summary>
        /// Distance in world units covered between two Updates, not scaled by frame time.
        /// </summary>
        [SerializeField]
        private float m_slowWalkThreshold = 0.05f;
        /// <summary>
        /// Degrees per second for MoveTowardsAngle; at 360 a 180° turn takes 0.5 s.
        /// </summary>
        [SerializeField]
        private float m_angularSpeed = 360;
        /// <summary>
        /// Upper bound of the random delay before the Win/Lose animation, which spreads the
        /// characters' reactions out.
        /// </summary>
        [SerializeField]
        private float m_maxGameOverAnimationDelay = 1f;
        /// <summary>
        /// Jump clip length in seconds; the jump playback speed is this divided by the time left in
        /// the jump.
        /// </summary>
        [SerializeField]
        private float m_jumpAnimationDuration = 0.517f;
        /// <summary>
        /// Degrees from 0 or 180 within which an AI character's mirroring is held back for
        /// m_keepDirectionDuration.
        /// </summary>
        [SerializeField]
        private float m_keepDirectionAngle = 30;
        [SerializeField]
        private float m_keepDirectionDuration = 0.1f;

        /// <summary>
        /// Priority per trigger name; a higher weight blocks locomotion triggers and the Hurt
        /// trigger. Names not listed count as 0.
        /// </summary>
        [SerializeField]
        private AnimationWeight[] m_animationWeights;

        /// <summary>
        /// Seconds between successive potion tweens spawned for one transport.
        /// </summary>
        [SerializeField]
        private float m_energyPotionInterval = 0.3f;
        /// <summary>
        /// Prefab spawned per transported potion; also reported through IPreloadEffects.
        /// </summary>
        [SerializeField]
        private GameObject m_energyPotionTween;

        /// <summary>
        /// Cached in Awake from m_animationWeights, so later edits to the table do not change these
        /// three values.
        /// </summary>
        private int m_walkWeight;
        private int m_bigWalkWeight;
        private int m_skillWalkWeight;

        private Character m_character;
        private CharacterPawn m_characterPawn;
        private Brivabex.Protocol.Battle.Transform m_transform;

        /// <summary>
        /// Position seen by the previous Update; MovingSlowly measures displacement against it.
        /// </summary>
        private Vector3 m_lastPosition;
        /// <summary>
        /// Signed facing angle in degrees, eased or snapped toward the model's rotation; its sign
        /// decides mirroring.
        /// </summary>
        private float m_lastAngle;
        private UnityEngine.Transform m_lastMirrorTransform;
        /// <summary>
        /// Null until the first mirror is applied; GetMirrorScale falls back to it when the angle
        /// is nearly 0 or 180.
        /// </summary>
        private bool? m_lastMirrorScale;

        /// <summary>
        /// Recomputed on motion events, not every frame, so it can lag input briefly.
        /// </summary>
        private bool m_isMoving;
        /// <summary>
        /// Seconds an AI character has spent near the horizontal axis since mirroring was last
        /// applied.
        /// </summary>
        private float m_keepDirectionTimer;

        /// <summary>
        /// Handle of the running jump-reset coroutine, so a new one can stop the old one and only
        /// one polls at a time.
        /// </summary>
        private Coroutine m_coResetJumpTrigger;


        /// @cond FULL
        [System.Serializable]
        private class AnimationWeight
        {
            /// <summary>
            /// Trigger name matched by exact string comparison.
            /// </summary>
            public string Trigger;
            public int Weight;
        }
        /// @endcond

        private void Awake()
        {
            // Reads the serialized table, so m_animationWeights must be assigned before the object
            // wakes.
            m_walkWeight = GetAnimationWeight("Walk");
            m_bigWalkWeight = GetAnimationWeight("BigWalk");
            m_skillWalkWeight = GetAnimationWeight("SkillWalk");
        }

        public override void Initialize(ScenePawn scenePawn, Entity entity)
        {
            base.Initialize(scenePawn, entity);

            // The entity's context must be a CharacterPawn; any other type throws on this cast.
            m_characterPawn = (CharacterPawn)entity.Context;
            InitializeAnimator(m_characterPawn.AvatarPawn.GetComponent<Animator>());

            m_character = (Character)entity;
            m_transform = m_character.Transform;

            // Seeding these keeps the first MovingSlowly check and the first angle easing from
            // starting at the origin.
            m_lastPosition = m_transform.GetDynamicStuffPosition();
            m_lastAngle = m_transform.GetPredictiveRotationAngle();

            // Sets m_isMoving now, because later it changes only on motion events.
            UpdateIsMoving();

            this.ScenePawn.Scene.GameManager.ProcessController.OnGameOver += ProcessController_OnGameOver;
            m_character.Motion.OnMoveStarted += OnMoveStarted;
            m_character.Motion.OnMoveStopped += OnMoveStopped;
            m_character.Motion.OnCanMoveChanged += OnCanMoveChanged;
            m_character.Transform.OnTeleported += Transform_OnTeleported;

            if (m_character.VehicleDriver != null)
            {
                m_character.VehicleDriver.OnDrivingStarted += OnDrivingStarted;
                m_character.VehicleDriver.OnDrivingCompleted += OnDrivingCompleted;
            }

            if (m_character.Trampolinist != null)
            {
                m_character.Trampolinist.OnJumpStarted += Trampolinist_OnJumpStarted;

                // A character that is already mid-jump replays the start handler; the trampoline
                // argument is unused there, so null is passed.
                if (m_character.Trampolinist.IsJumping)
                {
                    Trampolinist_OnJumpStarted(m_character.Trampolinist, null);
                }
            }

            m_character.Life.OnDied += OnDied;
            m_character.Life.OnRespawned += OnRespawned;

            // Cat takes precedence over Mouse; the Cat branch expects CheeseEater and the Mouse
            // branch expects CheeseTransporter to be present.
            if (m_character.Cat != null)
            {
                m_character.Cat.OnAttacked += OnAttacked;
                m_character.CheeseEater.OnEatingStarted += CheeseEater_OnEatingStarted;
                m_character.CheeseEater.OnEatingCompleted += CheeseEater_OnEatingCompleted;
                m_character.CheeseEater.OnEatingAborted += CheeseEater_OnEatingAborted;

                // Restores the cheese sprite to match current eating state, since the start event
                // may have fired before this subscription.
                if (m_character.CheeseEater.IsEating)
                {
                    m_characterPawn.AvatarPawn.SetCheeseSprite(m_character.CheeseEater.Cheese.ItemTemplate.Id);
                }
                else
                {
                    m_characterPawn.AvatarPawn.ResetAllCheeseSprite();
                }
            }
            else if (m_character.Mouse != null)
            {
                m_character.CheeseTransporter.OnTransportStarted += CheeseTransporter_OnTransportStarted;
                m_character.CheeseTransporter.OnTransportCompleted += CheeseTransporter_OnTransportCompleted;
                m_character.CheeseTransporter.OnTransportAborted += CheeseTransporter_OnTransportAborted;

                if (m_character.CheeseTransporter.IsTransportingCheese)
                {
                    m_characterPawn.AvatarPawn.SetCheeseSprite(m_character.CheeseTransporter.Cheese.ItemTemplate.Id);
                }
                else
                {
                    m_characterPawn.AvatarPawn.ResetAllCheeseSprite();
                }
            }


            if (m_character.BananaPeelSkater != null)
            {
                m_character.BananaPeelSkater.OnSkatingStarted += BananaPeelSkater_OnSkatingStarted;
                m_character.BananaPeelSkater.OnSkatingCompleted += BananaPeelSkater_OnSkatingCompleted;
            }

            // Restores the glide pose for a character already riding a broom.
            if (m_character.VehicleDriver != null && m_character.VehicleDriver.IsDriving && m_character.VehicleDriver.Vehicle is Broom)
            {
                SetTrigger("Glide");
            }

            if (m_character.Runner != null)
            {
                m_character.Runner.OnRunningStarted += Runner_OnRunningStarted;
                m_character.Runner.OnRollingStarted += Runner_OnRollingStarted;
                m_character.Runner.OnRollingCompleted += Runner_OnRollingCompleted;
            }

            // Replays death for a character that is already dead; OnDied ignores the killer and
            // reason, so defaults suffice.
            if (m_character.Life.IsDead)
            {
                OnDied(m_character.Life, null, default(DiedEvent.DeathReason));
            }

            if (m_character.EnergyPotionPicker != null)
            {
                m_character.EnergyPotionPicker.OnTransported += EnergyPotionPicker_OnTransported;
            }
        }

        /// <summary>
        /// Unsubscribes exactly what Initialize subscribed, with the same Cat-before-Mouse choice,
        /// so handlers do not fire on a released pawn.
        /// </summary>
        protected override void OnRelease()
        {
            this.ScenePawn.Scene.GameManager.ProcessController.OnGameOver -= ProcessController_OnGameOver;
            m_character.Motion.OnMoveStarted -= OnMoveStarted;
            m_character.Motion.OnMoveStopped -= OnMoveStopped;
            m_character.Motion.OnCanMoveChanged -= OnCanMoveChanged;
            m_character.Transform.OnTeleported -= Transform_OnTeleported;

            if (m_character.VehicleDriver != null)
            {
                m_character.VehicleDriver.OnDrivingStarted -= OnDrivingStarted;
                m_character.VehicleDriver.OnDrivingCompleted -= OnDrivingCompleted;
            }

            if (m_character.Trampolinist != null)
            {
                m_character.Trampolinist.OnJumpStarted -= Trampolinist_OnJumpStarted;
            }

            m_character.Life.OnDied -= OnDied;
            m_character.Life.OnRespawned -= OnRespawned;

            if (m_character.Cat != null)
            {
                m_character.Cat.OnAttacked -= OnAttacked;
                m_character.CheeseEater.OnEatingStarted -= CheeseEater_OnEatingStarted;
                m_character.CheeseEater.OnEatingCompleted -= CheeseEater_OnEatingCompleted;
                m_character.CheeseEater.OnEatingAborted -= CheeseEater_OnEatingAborted;
            }
            else if (m_character.Mouse != null)
            {
                m_character.CheeseTransporter.OnTransportStarted -= CheeseTransporter_OnTransportStarted;
                m_character.CheeseTransporter.OnTransportCompleted -= CheeseTransporter_OnTransportCompleted;
                m_character.CheeseTransporter.OnTransportAborted -= CheeseTransporter_OnTransportAborted;
            }

            if (m_character.BananaPeelSkater != null)
            {
                m_character.BananaPeelSkater.OnSkatingStarted -= BananaPeelSkater_OnSkatingStarted;
                m_character.BananaPeelSkater.OnSkatingCompleted -= BananaPeelSkater_OnSkatingCompleted;
            }

            if (m_character.Runner != null)
            {
                m_character.Runner.OnRunningStarted -= Runner_OnRunningStarted;
                m_character.Runner.OnRollingStarted -= Runner_OnRollingStarted;
                m_character.Runner.OnRollingCompleted -= Runner_OnRollingCompleted;
            }

            if (m_character.EnergyPotionPicker != null)
            {
                m_character.EnergyPotionPicker.OnTransported -= EnergyPotionPicker_OnTransported;
            }

            // Cancels delayed calls by method name so they cannot run after release.
            CancelInvoke("UpdateIsMoving");
            CancelInvoke("PlayGameOverAnimation");

            // Cleared so a reused pawn starts with no remembered position, angle or mirror state.
            m_lastPosition = Vector3.zero;
            m_lastAngle = 0f;
            m_lastMirrorTransform = null;
            m_lastMirrorScale = null;

            // Restores the avatar to unmirrored scale and clears any cheese sprite before the pawn
            // is reused.
            m_characterPawn.AvatarRoot.localScale = LeftScale;
            m_characterPawn.AvatarPawn.ResetAllCheeseSprite();

            base.OnRelease();
        }

        private void Update()
        { 
            // After game over the Win/Lose/CloneDie triggers must not be overwritten by
            // locomotion, so the whole update stops.
            if (this.ScenePawn.Scene.GameManager.ProcessController.IsGameOver)
            {
                return;
            }

            // Skipped while jumping, because the jump handler set a speed that fits the clip to
            // the jump time.
            if (m_character.Trampolinist == null || !m_character.Trampolinist.IsJumping)
            {
                // MovingSlowly reads m_lastPosition before it is overwritten below, so it measures
                // this frame's displacement.
                bool isMovingSlowly = MovingSlowly() && m_isMoving;
                // Example: Motion.MaxSpeed 6 over a template max of 4 gives 1.5; moving slowly at
                // 0.5 gives an animator speed of 0.75.
                float speed = m_character.Motion.MaxSpeed / m_character.Template.MaxSpeed;

                float animationSpeed = isMovingSlowly ? m_slowAnimationSpeed : m_normalAnimationSpeed; 
                SetSpeed(animationSpeed * speed);
            }

            {
                m_lastPosition = m_transform.GetDynamicStuffPosition();

                // AI characters, or scenes with smoothing enabled, turn gradually: at 360°/s and a
                // 0.02 s frame the angle moves at most 7.2°; others snap.
                if (m_character.AI.IsAIEnabled || this.ScenePawn.EnableCharacterRotationAngleSmooth)
                {
                    m_lastAngle = Mathf.MoveTowardsAngle(m_lastAngle, m_transform.RotationAngle, m_angularSpeed * Time.deltaTime);
                }
                else
                {
                    m_lastAngle = m_transform.RotationAngle;
                }

                SetDirection(m_lastAngle);
            }

            UpdateScale();

            // If the current trigger weighs more than walking (or BigWalk while enlarged), it
            // keeps playing and no locomotion trigger is chosen.
            if (GetAnimationWeight(LastTrigger) > (IsUsingBiggerSkill() ? m_bigWalkWeight : m_walkWeight))
            {
                return;
            }

            // Same gate against SkillWalk while the poison skill is active; both checks must pass
            // before locomotion is set.
            if (GetAnimationWeight(LastTrigger) > (IsUsingPoisonSkill() ? m_skillWalkWeight : m_walkWeight))
            {
                return;
            }

            SetMoveTriggers();
        }

        /// <summary>
        /// Mirrors whichever root is visible, the vehicle if present, otherwise the avatar.
        /// </summary>
        private void UpdateScale()
        {
            UnityEngine.Transform mirrorTransform = GetMirrorTransform();
            bool mirrorScale = GetMirrorScale(mirrorTransform);

            float angle = Mathf.Abs(m_lastAngle);
            // For AI, near 0 or 180 the update is skipped until the timer reaches the duration;
            // with 0.1 s at 60 fps about six frames pass between applied mirror updates.
            if (m_character.AI.IsAIEnabled == true)
            {
                if (angle < m_keepDirectionAngle || angle > (180 - m_keepDirectionAngle))
                {
                    if (m_keepDirectionTimer < m_keepDirectionDuration)
                    {
                        m_keepDirectionTimer = m_keepDirectionTimer + Time.deltaTime;
                        return;
                    }
                }
            }

            // Cleared whenever mirroring is applied, so the next near-axis stretch waits again.
            if (m_keepDirectionTimer > 0)
            {
                m_keepDirectionTimer = 0f;
            }


            m_lastMirrorScale = mirrorScale;
            m_lastMirrorTransform = mirrorTransform;

            // Applied every call that gets here, even when the value is unchanged.
            m_lastMirrorTransform.localScale = m_lastMirrorScale.Value ? RightScale : LeftScale;
        }

        private UnityEngine.Transform GetMirrorTransform()
        {
            if (m_characterPawn.VehiclePawn != null)
            {
                return m_characterPawn.VehiclePawn.Root.transform;
            }
            else
            {
                return m_characterPawn.AvatarRoot.transform;
            }
        }


        private bool GetMirrorScale(UnityEngine.Transform transform)
        {
            // Angles within 0.0001 of 0 or 180 have no left/right component, so the previous
            // choice is kept, or unmirrored if none yet.
            float angle = Mathf.Abs(m_lastAngle);
            if (angle < 0.0001f || angle > 179.9999f)
            {
                return m_lastMirrorScale ?? false;
            }


            // Example: 45° gives true (flipped), −45° gives false.
            return m_lastAngle > 0;
        }

        /// <summary>
        /// Priority order: enlarged skill, poison skill, eating, carrying, then plain walk or idle.
        /// Poison and eating have no idle variant.
        /// </summary>
        private void SetMoveTriggers()
        {
            if (IsUsingBiggerSkill())
            {
                SetTrigger(m_isMoving ? "BigWalk" : "BigIdle");
            }
            else if (IsUsingPoisonSkill())
            {
                SetTrigger("SkillWalk");
            }
            else if (m_character.CheeseEater != null && m_character.CheeseEater.Cheese != null)
            {
                SetTrigger("Eat");
            }
            else if (m_character.CheeseTransporter != null && m_character.CheeseTransporter.Cheese != null)
            {
                SetTrigger(m_isMoving ? "Carry" : "CarryIdle");
            }
            else
            {
                SetTrigger(m_isMoving ? "Walk" : "Idle");
            }
        }

        //动画通过自带event调用
        public void OnAnimationEnd(string state)
        {
            // Ignores end events from a clip that has already been replaced by another trigger.
            if (LastTrigger == state)
            {
                // A jump clip ending while still airborne does not reset; a coroutine waits for
                // the jump to end instead, replacing any earlier one.
                if (state == "Jump" && m_character.Trampolinist.IsJumping)
                {
                    if (m_coResetJumpTrigger != null)
                    {
                        StopCoroutine(m_coResetJumpTrigger);
                    }

                    m_coResetJumpTrigger = StartCoroutine(CoResetJumpTrigger());
                }
                else if (state == "Throw" && m_character.VehicleDriver.IsDriving)
                {
                    // A throw made while driving returns to the glide pose rather than to
                    // locomotion.
                    SetTrigger("Glide");
                }
                else
                {
                    ResetTrigger();
                }
            }
        }
        /// <summary>
        /// Scans buff slots in order and forces the animation of the first slot that has active
        /// buffs and a non-empty configured animation.
        /// </summary>
        public void RevertBuffAnimation()
        {
            foreach (var buffSlot in m_character.BuffManager.BuffSlots)
            {
                if (buffSlot.Buffs.Count > 0)
                {
                    var buffConfig = this.ScenePawn.GetBuffConfig(buffSlot.BuffTemplateId);
                    if (buffConfig != null)
                    {
                        if (!string.IsNullOrEmpty(buffConfig.Animation))
                        {
                            SetTrigger(buffConfig.Animation, true);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Polls once per frame until the trigger changes or the jump ends, then resets only if
        /// Jump is still current, so a newer trigger is kept.
        /// </summary>
        private IEnumerator CoResetJumpTrigger()
        {
            while (LastTrigger == "Jump" && m_character.Trampolinist.IsJumping)
            {
                yield return null;
            }

            if (LastTrigger == "Jump")
            {
                ResetTrigger();
            }

            // Cleared so OnAnimationEnd knows no coroutine is running.
            m_coResetJumpTrigger = null;
        }

        private void ProcessController_OnGameOver(ProcessController sender)
        {
            if (this.ScenePawn.Scene.GameManager.ProcessController == null)
            {
                return;
            }

            // A mimic switches to CloneDie at once; other characters wait a random 0 to
            // m_maxGameOverAnimationDelay seconds.
            if (m_character.Mimic != null)
            {
                SetTrigger("CloneDie");
            }
            else
            {
                Invoke("PlayGameOverAnimation", UnityEngine.Random.Range(0f, m_maxGameOverAnimationDelay));
            }
        }

        /// <summary>
        /// Dead characters keep their arrested pose; IsWin and IsLose are compared with true, so
        /// null counts as neither.
        /// </summary>
        private void PlayGameOverAnimation()
        {
            if (!m_character.Life.IsDead)
            {
                if (m_character.Player.Team.IsWin == true)
                {
                    SetTrigger("Win");
                }
                else if (m_character.Player.Team.IsLose == true)
                {
                    SetTrigger("Lose");
                }
                else
                {
                    // With no result for the team, movement is re-read and the normal locomotion
                    // trigger is set.
                    UpdateIsMoving();
                    SetMoveTriggers();
                }
            }
        }

        private void OnCanMoveChanged(CharacterMotionController sender)
        {
            UpdateIsMoving();
        }

        private void OnMoveStarted(CharacterMotionController sender, bool isPredictive)
        {
            // Score animations are interrupted as soon as the character starts moving.
            if (LastTrigger == "Score" || LastTrigger == "BigScore")
            {
                ResetTrigger();
            }

            // Drops a pending delayed refresh from an earlier predictive stop so it cannot mark
            // the character idle after this start.
            CancelInvoke("UpdateIsMoving");
            UpdateIsMoving();
        }

        private void OnMoveStopped(CharacterMotionController sender, bool isPredictive)
        {
            // Predictive stops wait 0.1 s so short gaps between predicted inputs do not flicker to
            // idle; confirmed stops apply at once.
            if (isPredictive)
            {
                CancelInvoke("UpdateIsMoving");
                Invoke("UpdateIsMoving", 0.1f);
            }
            else
            {
                UpdateIsMoving();
            }
        }

        /// <summary>
        /// After a teleport the facing snaps to the new rotation with no easing.
        /// </summary>
        private void Transform_OnTeleported(Brivabex.Protocol.Battle.Transform sender, Vector2D lastPosition, float lastRotationAngle)
        {
            m_lastAngle = m_transform.GetPredictiveRotationAngle();
            SetDirection(m_lastAngle);
        }

        private void OnAttacked(Cat sender, Character mouse)
        {
            // Set on the cat when it catches a mouse; OnMoveStarted clears it.
            SetTrigger(IsUsingBiggerSkill() ? "BigScore" : "Score");
        }

        /// <summary>
        /// Mimics use their own death animation; other characters show the arrested pose.
        /// </summary>
        private void OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            if (m_character.Mimic != null)
            {
                SetTrigger("CloneDie");
            }
            else
            {
                SetTrigger("Arrested");
            }
        }

        /// <summary>
        /// Clears the death trigger so Update can pick locomotion again.
        /// </summary>
        private void OnRespawned(LifeManager sender)
        {
            ResetTrigger();
        }

        private void OnDrivingStarted(VehicleDriver sender, Vehicle vehicle)
        {
            // Reads the vehicle from the driver component rather than the event argument; only
            // brooms glide.
            if (m_character.VehicleDriver.Vehicle is Broom)
            {
                SetTrigger("Glide");
            }
        }

        private void OnDrivingCompleted(VehicleDriver sender, Vehicle vehicle)
        {
            // Only clears the trigger if glide is still current, so a later trigger survives.
            if (LastTrigger == "Glide")
            {
                ResetTrigger();
            }
        }

        private void BananaPeelSkater_OnSkatingStarted(BananaPeelSkater sender, BananaPeel bananaPeel)
        {
            // The skating sound plays only for the locally controlled character.
            if(m_characterPawn.Character.IsLocalCharacter)
            {
                this.ScenePawn.SfxPlayer.Play("Motion", "BananaSkating");
            }
        }

        private void BananaPeelSkater_OnSkatingCompleted(BananaPeelSkater sender, BananaPeel bananaPeel)
        {
            // Clears Banana only if it is still current; this class does not set it.
            if (LastTrigger == "Banana")
            {
                ResetTrigger();
            }
        }

        private void Trampolinist_OnJumpStarted(Trampolinist sender, Trampoline trampoline)
        {
            m_lastAngle = m_transform.GetPredictiveRotationAngle();
            SetDirection(m_lastAngle);

            // Forced even if Jump is already current, so a chained jump restarts the clip.
            SetTrigger("Jump", true);

            float smoothTime = ScenePawn.EnableTransformSmooth ? ScenePawn.TransformSmoothTime * 2f : 0f;
            // JumpRemainingTime is in milliseconds. Example: 800 ms with smoothing time 0.1 (×2 =
            // 0.2 s) gives speed 0.517 / 1.0 = 0.517.
            float jumpRemainingTime = (float)m_character.Trampolinist.JumpRemainingTime.Value / 1000f;
            float speed = m_jumpAnimationDuration / (jumpRemainingTime + smoothTime);
            SetSpeed(speed);
        }

        private void Runner_OnRunningStarted(Runner sender)
        {
            SetTrigger("Interact");
        }

        private void Runner_OnRollingStarted(Runner sender)
        {
            SetTrigger("Roll");
        }

        private void Runner_OnRollingCompleted(Runner sender)
        {
            if (LastTrigger == "Roll")
            {
                ResetTrigger();
            }
        }

        private void EnergyPotionPicker_OnTransported(EnergyPotionPicker sender, CheeseLamp cheeseLamp, uint transportCount)
        {
            // Plays the throw, then spawns the potion tweens over time.
            SetTrigger("Throw");
            StartCoroutine(EnergyPotionEffect(sender, cheeseLamp, transportCount));
        }

        private IEnumerator EnergyPotionEffect(EnergyPotionPicker sender, CheeseLamp cheeseLamp, uint transportCount)
        {
            // One wait object is reused for every iteration.
            WaitForSeconds wait = new WaitForSeconds(m_energyPotionInterval);
            // The start position is read once, so all tweens start where the character stood when
            // the transport began.
            Vector3 position = m_characterPawn.AvatarPawn.HitTransform.position;
            // Example: a count of 3 at 0.3 s spawns at 0, 0.3 and 0.6 s; a count of 0 spawns
            // nothing.
            for (int i = 0; i < transportCount; i++)
            {
                // Lamps whose context is another type spawn nothing, but the interval is still
                // waited.
                if (cheeseLamp.Context is NewCheeseLampPawn)
                {
                    EnergyPotionTweenPawn pawn = CreateEffectPawn(m_energyPotionTween, position, Quaternion.identity, this.ScenePawn.transform).GetComponent<EnergyPotionTweenPawn>();

                    pawn.Initialize(this.ScenePawn, sender, cheeseLamp);
                }

                yield return wait;
            }
        }

        private void CheeseTransporter_OnTransportStarted(CheeseTransporter sender, Cheese cheese)
        {
            m_characterPawn.AvatarPawn.SetCheeseSprite(cheese.ItemTemplate.Id);
        }

        private void CheeseTransporter_OnTransportCompleted(CheeseTransporter sender, Cheese cheese)
        {
            // A completed transport throws the cheese and clears the carried sprite.
            SetTrigger("Throw");

            m_characterPawn.AvatarPawn.ResetAllCheeseSprite();
        }

        private void CheeseTransporter_OnTransportAborted(CheeseTransporter sender, Cheese cheese)
        {
            m_characterPawn.AvatarPawn.ResetAllCheeseSprite();
        }

        private void CheeseEater_OnEatingStarted(CheeseEater sender, Cheese cheese)
        {
            m_characterPawn.AvatarPawn.SetCheeseSprite(cheese.ItemTemplate.Id);
        }

        private void CheeseEater_OnEatingAborted(CheeseEater sender, Cheese cheese)
        {
            m_characterPawn.AvatarPawn.ResetAllCheeseSprite();
        }

        private void CheeseEater_OnEatingCompleted(CheeseEater sender, Cheese cheese)
        {
            m_characterPawn.AvatarPawn.ResetAllCheeseSprite();
        }

        private bool UpdateIsMoving()
        {
            // Moving means the character may move and has predicted input above 0.001 in
            // magnitude.
            m_isMoving = m_character.Motion.CanMove() && m_character.Motion.GetPredictiveInputMagnitude() > 0.001f;
            return m_isMoving;
        }

        private bool MovingSlowly()
        {
            // Compares this frame's position with the previous Update's, so the result depends on
            // the distance covered in one frame.
            return (m_transform.GetDynamicStuffPosition() - m_lastPosition).magnitude <= m_slowWalkThreshold;
        }

        private int GetAnimationWeight(string trigger)
        {
            // Null or empty triggers weigh 0, as do names not in the table; the first matching
            // entry wins.
            if (string.IsNullOrEmpty(trigger))
            {
                return 0;
            }

            foreach (AnimationWeight animationWeight in m_animationWeights)
            {
                if (animationWeight.Trigger == trigger)
                {
                    return animationWeight.Weight;
                }
            }

            return 0;
        }

        private bool CompareAnimationWeight(string trigger, bool force)
        {
            // With force, the current trigger may re-trigger itself; otherwise a trigger
            // interrupts only with a strictly greater weight, so equal weights cannot.
            if (force && trigger == LastTrigger)
            {
                return true;
            }

            return GetAnimationWeight(trigger) > GetAnimationWeight(LastTrigger);
        }

        public void PlayAnimation(string trigger)
        {
            if (string.IsNullOrEmpty(trigger))
            {
                return;
            }

            // Only Hurt is filtered by weight; any other trigger is set unconditionally.
            if (trigger == "Hurt" && !CompareAnimationWeight(trigger, false))
            {
                return;
            }

            // Facing snaps to the predicted rotation so the animation starts in the right
            // direction.
            m_lastAngle = m_transform.GetPredictiveRotationAngle();
            SetDirection(m_lastAngle);
            SetTrigger(trigger);
        }

        public void ResetAnimation()
        {
            ResetTrigger();
        }

        public bool IsPlayingAnimation(string animation)
        {
            return LastTrigger == animation;
        }

        private bool IsUsingBiggerSkill()
        {
            Bigger bigger = m_character.CharacterSkill as Bigger;
            return bigger != null && bigger.IsBeingUsed;
        }

        private bool IsUsingPoisonSkill()
        {
            ThrowItem throwItem = m_character.CharacterSkill as ThrowItem;
            // Matches the poison skill by its template id string.
            return throwItem != null && throwItem.Template.Id == "Poison" && throwItem.IsBeingUsed;
        }

        /// <summary>
        /// Lists the potion tween prefab for preloading before battle.
        /// </summary>
        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get
            {
                yield return m_energyPotionTween;
            }
        }
    }
}
