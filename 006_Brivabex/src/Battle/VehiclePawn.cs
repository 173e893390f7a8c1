/*
 * Shows a vehicle entity in the scene. Initialize binds to the scene element's Vehicle and
 * subscribes to its drive, cooldown and motion events. Those events, plus a per-frame position
 * check in Update, drive the Animator's "State" integer and "Speed" float, a guide arrow, motion
 * sounds for the local driver and a pooled trail effect. OnRelease undoes the subscriptions and
 * resets the visuals so the pooled object can be reused. Awake caches the child components, so it
 * has to run before Initialize.
 */
namespace Brivabex.Battle
{
    using Brivabex.Protocol.Battle;
    using DG.Tweening;
    using Dvm;
    using UnityEngine;
    using Transform = UnityEngine.Transform;

    /// <summary>
    /// 代步工具逻辑对象
    /// </summary>
    internal class VehiclePawn : EntityModelPawn
    {
        /// <summary>
        /// The numeric values are written as-is into the Animator's "State" integer parameter.
        /// </summary>
        private enum AnimatorState
        {
            Idle = 0,
            Moving,
            Fade,
            Disappear
        };

        /// <summary>
        /// 每帧移动距离不超过多少时，动画减速播放
        /// </summary>
        [SerializeField] private float m_slowMoveOffset = 0.05f;

        /// <summary>
        /// 正常播放的速度
        /// </summary>
        [SerializeField] private float m_normalAnimationSpeed = 1;

        /// <summary>
        /// 减速播放的速度
        /// </summary>
        [SerializeField] private float m_slowAnimationSpeed = 0.5f;

        /// <summary>
        /// 延迟播放滑行循环音效的时间
        /// </summary>
        [SerializeField] private float m_delayPlaySkateboardLoopTime = 0.3f;

        /// <summary>
        /// AttachTrail instantiates this prefab through the scene's pool, under m_trailRoot.
        /// </summary>
        [SerializeField] private VehicleTrailPawn m_trailPrefab = null;

        public Transform CharacterTransform;

        private Animator m_animator;

        private GameObject m_root;

        private GuideArrow m_guideArrow;

        private SpritesTransparentControl m_transparentControl;

        private Transform m_trailRoot;

        private VehicleTrailPawn m_trail;

        /// <summary>
        /// Created once in Awake and left paused. OnDrivenFailed replays it, and OnRelease rewinds
        /// it.
        /// </summary>
        private CmTween m_punch;

        private Vehicle m_vehicle;

        /// <summary>
        /// Position sampled at the end of the previous Update that ran outside cooldown;
        /// MovingSlowly measures from it.
        /// </summary>
        private Vector3 m_lastPosition;

        /// <summary>
        /// Cached by UpdateIsMoving, so Update reads the value from the last motion or drive event
        /// instead of polling input.
        /// </summary>
        private bool m_isMoving;

        /// <summary>
        /// Becomes true once the delayed skateboard loop has started for a local driver, so later
        /// move starts play the loop at once; cleared when the local drive completes.
        /// </summary>
        private bool m_isOnVehicle;

        /// <summary>
        /// Last applied visibility; UpdateVisibility ignores a call that repeats it.
        /// </summary>
        private CharacterPawn.VisibilityType m_visibility;

        private void Awake()
        {
            m_animator = GetComponent<Animator>();

            m_guideArrow = transform.Find("Arrow").GetComponent<GuideArrow>();

            m_root = transform.Find("Root").gameObject;

            m_transparentControl = m_root.GetComponent<SpritesTransparentControl>();
            m_transparentControl.Initialize();

            m_trailRoot = m_root.transform.Find("Body/Body_2/Trail");

            // Shakes the root by up to 0.1 on x and y for 1 second with 7 vibrations, and is
            // paused right away so it only plays on demand.
            m_punch = (CmTween)m_root.transform.DOPunchPosition(new Vector3(0.1f, 0.1f, 0), 1, 7);
            m_punch.Pause();
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_punch);

            base.OnDispose();
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            // The vehicle is taken from the scene element's Broom, and the skin is chosen by that
            // broom's id.
            if (((SceneElement)Entity).Broom != null)
            {
                m_vehicle = ((SceneElement)Entity).Broom;
                GetComponent<BroomSkin>().Initialize((int)m_vehicle.Id.Value);
            }

            // Context lets code that holds the Vehicle find this pawn.
            m_vehicle.Context = this;
            m_vehicle.OnDrivenStarted += OnDrivenStarted;
            m_vehicle.OnDrivenCompleted += OnDrivenCompleted;
            m_vehicle.OnDrivenFailed += OnDrivenFailed;
            m_vehicle.OnCooldownStarted += OnCooldownStarted;
            m_vehicle.OnCooldownCompleted += OnCooldownCompleted;
            m_vehicle.Motion.OnMoveStarted += OnMoveStarted;
            m_vehicle.Motion.OnMoveStopped += OnMoveStopped;

            m_guideArrow.Initialize(m_vehicle.Transform, m_vehicle.IsIdle, true);

            // If the vehicle already has a driver when it spawns, the driver's pawn is told to
            // pick up this vehicle pawn.
            if (m_vehicle.Driver != null && m_vehicle.Driver.Character.Context is CharacterPawn characterPawn && characterPawn != null)
            {
                characterPawn.UpdateVehiclePawn();
            }

            // A vehicle that spawns mid-cooldown skips the fade and goes straight to Disappear.
            if (m_vehicle.IsCoolingDown)
            {
                m_animator.SetInteger("State", (int)AnimatorState.Disappear);
            }

            m_transparentControl.SetAlpha(1);

            // Events that fired before the subscriptions are not replayed, so the moving, arrow
            // and smoothing state is synced here once.
            UpdateIsMoving();
            UpdateGuideArrow();
            UpdateSmoothEnabled();
        }

        protected override void OnRelease()
        {
            // The driver's pawn is detached while m_vehicle is still set, because the lookup goes
            // through it.
            if (m_vehicle.Driver != null && m_vehicle.Driver.Character.Context is CharacterPawn characterPawn && characterPawn != null)
            {
                characterPawn.DetachVehiclePawn();
            }

            DetachTrail();

            m_vehicle.OnDrivenStarted -= OnDrivenStarted;
            m_vehicle.OnDrivenCompleted -= OnDrivenCompleted;
            m_vehicle.OnDrivenFailed -= OnDrivenFailed;
            m_vehicle.OnCooldownStarted -= OnCooldownStarted;
            m_vehicle.OnCooldownCompleted -= OnCooldownCompleted;
            m_vehicle.Motion.OnMoveStarted -= OnMoveStarted;
            m_vehicle.Motion.OnMoveStopped -= OnMoveStopped;

            m_guideArrow.Release();

            m_vehicle.Context = null;
            m_vehicle = null;

            m_guideArrow.Active = false;

            // Restores the root's active state and scale before the instance goes back for reuse.
            m_root.gameObject.SetActive(true);
            m_root.transform.localScale = Vector3.one;

            m_punch.Rewind();

            // Without this, pending delayed calls would fire on a released or reused instance.
            CancelInvoke("PlaySkateboardLoop");
            CancelInvoke("SetDisappearTrigger");

            base.OnRelease();
        }

        private void OnMoveStarted(VehicleMotionController sender)
        {
            UpdateIsMoving();

            // Sound plays only for the local driver. The first move after mounting starts the loop
            // m_delayPlaySkateboardLoopTime (0.3 s) later; once m_isOnVehicle is set, it starts
            // immediately.
            if (sender.Vehicle.Driver.IsLocalCharacter)
            {
                if (m_isOnVehicle)
                {
                    ScenePawn.SfxPlayer.PlayLoop("Motion", "SkateboardLoop");
                }
                else
                {
                    Invoke("PlaySkateboardLoop", m_delayPlaySkateboardLoopTime);
                }
            }
        }

        private void PlaySkateboardLoop()
        {
            ScenePawn.SfxPlayer.PlayLoop("Motion", "SkateboardLoop");

            m_isOnVehicle = true;
        }

        private void OnMoveStopped(VehicleMotionController sender)
        {
            UpdateIsMoving();

            // Also cancels a loop still waiting on its delay, in case the stop comes within 0.3 s.
            if (sender.Vehicle.Driver.IsLocalCharacter)
            {
                CancelInvoke("PlaySkateboardLoop");
                ScenePawn.SfxPlayer.Stop("Motion");
            }
        }

        private void OnDrivenStarted(Vehicle sender, VehicleDriver driver)
        {
            UpdateGuideArrow();
            UpdateSmoothEnabled();

            if (driver.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Motion", "SkateboardUp");
            }
        }

        private void OnDrivenCompleted(Vehicle sender, VehicleDriver driver)
        {
            UpdateIsMoving();
            UpdateGuideArrow();
            UpdateSmoothEnabled();

            if (driver.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Motion", "SkateboardDown");
                m_isOnVehicle = false;
            }
        }

        private void OnDrivenFailed(Vehicle sender, VehicleDriver driver)
        {
            m_punch.Restart();
        }

        private void OnCooldownStarted(Vehicle sender)
        {
            UpdateGuideArrow();

            m_animator.SetInteger("State", (int)AnimatorState.Fade);

            // The template duration is divided by 1000, so a value of 1500 switches Fade to
            // Disappear after 1.5 seconds.
            Invoke("SetDisappearTrigger", (float)m_vehicle.Template.FadeCooldownDuration / 1000);
        }

        private void SetDisappearTrigger()
        {
            m_animator.SetInteger("State", (int)AnimatorState.Disappear);
        }

        private void OnCooldownCompleted(Vehicle sender)
        {
            m_animator.SetInteger("State", (int)AnimatorState.Idle);

            UpdateGuideArrow();

            // Puts back the full scale in case the disappear animation shrank the root.
            m_root.transform.localScale = Vector3.one;
        }

        private void Update()
        {
            // During cooldown the Fade/Disappear schedule owns "State", and position sampling
            // pauses.
            if (!m_vehicle.IsCoolingDown)
            {
                // A parked vehicle has a zero offset, which would also count as slow, so slow
                // speed also needs m_isMoving.
                bool isMovingSlowly = MovingSlowly() && m_isMoving;
                float speed = isMovingSlowly ? m_slowAnimationSpeed : m_normalAnimationSpeed;

                SetSpeed(speed);

                // Sampled after the comparison, so the next frame measures this frame's
                // displacement.
                m_lastPosition = m_vehicle.Transform.GetDynamicStuffPosition();

                if (m_isMoving)
                {
                    m_animator.SetInteger("State", (int)AnimatorState.Moving);
                }
                else
                {
                    m_animator.SetInteger("State", (int)AnimatorState.Idle);
                }
            }
        }

        private bool MovingSlowly()
        {
            Vector3 offset = m_vehicle.Transform.GetDynamicStuffPosition() - m_lastPosition;

            return offset.magnitude <= m_slowMoveOffset;
        }

        private void SetSpeed(float speed)
        {
            m_animator.SetFloat("Speed", speed);
        }

        private bool UpdateIsMoving()
        {
            // Counts as moving only when the motion controller allows it and the input magnitude
            // is above 0.001.
            return m_isMoving = m_vehicle.Motion.CanMove() && m_vehicle.Motion.InputMagnitude.Value > 0.001f;
        }

        private void UpdateGuideArrow()
        {
            m_guideArrow.Active = m_vehicle.IsIdle;
        }

        private void UpdateSmoothEnabled()
        {
            var transformPawn = EntityPawn.GetComponent<TransformPawn>();
            // Smoothing is on only when the scene enables it and the vehicle is not driven by the
            // local character: a replay, no driver, or a remote driver.
            transformPawn.SmoothEnabled = ScenePawn.EnableTransformSmooth
                && (m_vehicle.Simulator is ReplaySimulator || m_vehicle.Driver == null || !m_vehicle.Driver.IsLocalCharacter);
        }

        internal void UpdateVisibility(CharacterPawn driver, CharacterPawn.VisibilityType visibility)
        {
            if (m_visibility != visibility)
            {
                // The helper carries the visuals from the old visibility to the new one.
                driver.ChangeVisibilityHelper(m_visibility, visibility, gameObject, m_transparentControl);

                // 如果不可见，那么注销特效。
                if (visibility == CharacterPawn.VisibilityType.Invisible || visibility == CharacterPawn.VisibilityType.AlphaInvisible)
                {
                    DetachTrail();
                }
                else
                {
                    AttachTrail();
                }

                m_visibility = visibility;
            }
        }

        internal void AttachTrail()
        {
            if (m_trail == null)
            {
                // The trail is created only once, so repeated attaches have no effect.
                m_trail = ScenePawn.GameObjectPool.CreateInstance(m_trailPrefab.gameObject, m_trailRoot).GetComponent<VehicleTrailPawn>();
                m_trail.Initialize(ScenePawn, (m_vehicle.Driver));
            }
        }

        internal void DetachTrail()
        {
            if (m_trail != null)
            {
                // Clearing the reference makes repeated detaches harmless and lets a later
                // AttachTrail make a new trail.
                m_trail.Detach();
                m_trail = null;
            }
        }

        internal GameObject Root => m_root;
    }
}
