/*
 * Drives the on-screen look and sound of one battle character from the simulated Character it is
 * bound to. Initialize, which runs after Awake has cached the child transforms, binds the
 * character and subscribes to its component events. Most handlers then call UpdateVisibility and
 * UpdatePawn, which recompute the avatar, ghost, fake grass, shadow, aureole, trail and vehicle
 * attachment. Update covers per-frame work: the aiming arrow, the shadow and aureole during a
 * jump, the music pitch and the aureole direction arrow. OnRelease removes the subscriptions,
 * returns pooled objects and resets shared state so the pawn can be reused.
 */
using Brivabex.App;
using Brivabex.Characters;
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Transform = UnityEngine.Transform;
using Character = Brivabex.Protocol.Battle.Character;

namespace Brivabex.Battle
{
    /// <summary>
    /// Also exposes its effect prefabs through ScenePawn.IPreloadEffects so the scene can preload
    /// them.
    /// </summary>
    public class CharacterPawn : EntityPawn, ScenePawn.IPreloadEffects
    {
        /// <summary>
        /// Spawned at this pawn whenever the bound cat's OnAttacked event fires.
        /// </summary>
        [SerializeField]
        private AutoDestroyEffect m_catScoreEffect = null;
        /// <summary>
        /// Spawned at this pawn when the character's cheese transport completes.
        /// </summary>
        [SerializeField]
        private AutoDestroyEffect m_mouseScoreEffect = null;
        /// <summary>
        /// The respawn effect is chosen by whether the character has a Mouse component; it appears
        /// m_respawnDelay seconds after OnRespawned.
        /// </summary>
        [SerializeField]
        private AutoDestroyEffect m_mouseRebornEffect = null;
        [SerializeField]
        private AutoDestroyEffect m_catRebornEffect = null;
        /// <summary>
        /// Instantiated from the pool under the model root for the local character only, and active
        /// only while some component reports it can aim.
        /// </summary>
        [SerializeField]
        private GameObject m_aimingArrowPrefab = null;
        /// <summary>
        /// Created when a jump starts, and also in Initialize if the character is already mid-jump.
        /// OnValidate checks it in the editor.
        /// </summary>
        [SerializeField]
        private CharacterEffectConfig m_trampolinistJumpEffect = null;
        /// <summary>
        /// The running and rolling effects are both keyed by the Runner's id, so either completion
        /// handler destroys whichever effect holds that key.
        /// </summary>
        [SerializeField]
        private CharacterEffectConfig m_runningEffect = null;
        [SerializeField]
        private CharacterEffectConfig m_rollingEffect = null;
        /// <summary>
        /// Extra multiplier on the aureole while the character is underground. With a default scale
        /// of 1 and a body scale of 1, the aureole grows to 1.25.
        /// </summary>
        [SerializeField]
        private float m_aureoleMaxScale = 1.25f;
        /// <summary>
        /// Instantiated under the avatar root while the mouse is in any of its ghost states; the
        /// normal avatar is hidden during those states.
        /// </summary>
        [SerializeField]
        private GhostPawn m_ghostPrefab = null;
        /// <summary>
        /// Pooled under the model root whenever UpdateTrail decides a trail may show.
        /// </summary>
        [SerializeField]
        private GameObject m_trailEffect = null;
        /// <summary>
        /// Seconds between OnRespawned and CreateRespawnEffect. During this span m_isRespawning
        /// forces the avatar to be invisible.
        /// </summary>
        [SerializeField]
        private float m_respawnDelay = 0.5f;
        /// <summary>
        /// Seconds the can't-through marker stays up. Awake bakes this into m_wait, so changing it
        /// after Awake has no effect.
        /// </summary>
        [SerializeField]
        private float m_hintCD = 1;
        /// <summary>
        /// Duration of every alpha fade started by ChangeVisibilityHelper.
        /// </summary>
        [SerializeField]
        private float m_hideFadeDuration = 0.4f;
        /// <summary>
        /// Alpha used for the AlphaVisible state, where a hidden character the local view may still
        /// see is drawn faintly.
        /// </summary>
        [SerializeField]
        private float m_hideFadeAlpha = 0.3f;
        /// <summary>
        /// Created only for cats in Cheese gameplay, parented to the scene rather than to this
        /// pawn, and returned to the pool in OnRelease.
        /// </summary>
        [SerializeField]
        private GameObject m_asylumeCirclePrefab = null;

        /// <summary>
        /// Parent of the avatar, shadow, aureole and marker children. SetModelParent moves it under
        /// a vehicle and back.
        /// </summary>
        private Transform m_modelRoot;
        private Transform m_avatarRoot;
        private SpritesTransparentControl m_transparentControl;
        private AvatarPawn m_avatarPawn;
        /// <summary>
        /// The shadow's prefab scale is kept so every rescale multiplies from the original value
        /// instead of compounding.
        /// </summary>
        private GameObject m_shadow;
        private Vector3 m_shadowDefaultScale;
        private SpritesTransparentControl m_aureole;
        private SpriteRenderer m_aureoleSprite;
        private Transform m_aureoleArrow;
        /// <summary>
        /// Prefab scale of the aureole sprite; all aureole rescaling multiplies from it.
        /// </summary>
        private Vector3 m_aureoleDefaultScale;
        private AimingArrow m_aimingArrow;
        private GameObject m_cantThrough;
        /// <summary>
        /// Cached so the can't-through coroutine does not allocate a new wait object each time.
        /// </summary>
        private WaitForSeconds m_wait;
        private CharacterEffectManager m_effectManager;
        private CharacterTrailPawn m_trail;
        private Transform m_rangeHint;
        private DOTweenAnimation m_rangeHintTween;
        private GameObject m_asylumeCircle;

        /// <summary>
        /// Assigned in Initialize and nulled in OnRelease. Update and every handler dereference it,
        /// so they rely on running between those two calls.
        /// </summary>
        private Character m_character;
        /// <summary>
        /// Non-null only for the local character while a component can aim; Update rotates the
        /// aiming arrow only in that case.
        /// </summary>
        private IAimable m_aimable;
        /// <summary>
        /// True from OnRespawned until the delayed CreateRespawnEffect runs; GetAvatarVisibility
        /// checks it before any other condition.
        /// </summary>
        private bool m_isRespawning;
        /// <summary>
        /// Cached result of m_character.IsVisible for the local player. It chooses between
        /// AlphaVisible and AlphaInvisible while the character hides.
        /// </summary>
        private bool m_visibility;
        /// <summary>
        /// The last visibility actually applied to the avatar and to the aureole. They start as
        /// Visible, the enum default, and only differing new values trigger a transition.
        /// </summary>
        private VisibilityType m_avatarVisibility;
        private VisibilityType m_aureoleVisibility;
        /// <summary>
        /// Pooled grass instance shown in place of the avatar while the character holds a Fake that
        /// has a FakeableElement.
        /// </summary>
        private GameObject m_fakeableElement;
        private GhostPawn m_ghostPawn;
        /// <summary>
        /// The vehicle's pawn while this character drives. The model root is reparented under it.
        /// </summary>
        private VehiclePawn m_vehiclePawn;

        /// <summary>
        /// Caches child objects by fixed names. A missing child makes the chained Find or
        /// GetComponent calls throw a NullReferenceException here.
        /// </summary>
        private void Awake()
        {
            m_modelRoot = transform.Find("Model");
            m_avatarRoot = m_modelRoot.Find("Avatar");
            m_transparentControl = m_avatarRoot.GetComponent<SpritesTransparentControl>();
            m_shadow = m_modelRoot.Find("Shadow").gameObject;
            m_shadowDefaultScale = m_shadow.transform.localScale;
            m_aureole = m_modelRoot.Find("Aureole").GetComponent<SpritesTransparentControl>();
            m_aureoleSprite = m_aureole.transform.Find("Sprite").GetComponent<SpriteRenderer>();
            m_aureoleArrow = m_aureoleSprite.transform.Find("Arrow");
            m_aureoleDefaultScale = m_aureoleSprite.transform.localScale;
            m_cantThrough = m_modelRoot.Find("CantThrough").gameObject;
            // The wait length is read once, so it follows the serialized m_hintCD value at load
            // time.
            m_wait = new WaitForSeconds(m_hintCD);
            m_effectManager = GetComponent<CharacterEffectManager>();
            // This path is relative to this pawn's own transform, so it finds the same RangeHint
            // child as m_modelRoot.Find("RangeHint") would.
            m_rangeHint = transform.Find("Model/RangeHint");
            m_rangeHintTween = m_rangeHint.Find("Sprite").GetComponent<DOTweenAnimation>();
        }

        /// <summary>
        /// Per-frame presentation work; it assumes Initialize has already bound m_character.
        /// </summary>
        private void Update()
        {
            if (m_aimable != null)
            {
                RotateAimingArrow();
            }

            // During a jump the avatar's jump transform scales every frame, so the shadow and
            // aureole are recomputed each frame to stay sized against it.
            if (m_character.Trampolinist != null && m_character.Trampolinist.IsJumping)
            {
                UpdateShadow();
                UpdateAureole();
            }

            // Pitch is driven only for the local player's character, and only while it walks
            // through a changing speed area before the game ends.
            if (m_character.IsLocalCharacter && !m_character.GameManager.ProcessController.IsGameOver && 
                m_character.SpeedChangeableAreaWalker != null && m_character.SpeedChangeableAreaWalker.IsSpeedChanging)
            {
                UpdateMusicPitch();
            }

            // The aureole arrow shows the local character's input direction, using the vehicle's
            // input while driving.
            if (m_character.IsLocalCharacter && m_character.GameManager.ProcessController.IsGameStarted && !m_character.GameManager.ProcessController.IsGameOver)
            {
                Vector2 direction;
                if (m_character.VehicleDriver.Vehicle != null)
                {
                    // The x component is multiplied by the vehicle root's x scale. For example,
                    // input (1, 0) with a root scale of -1 becomes (-1, 0), so the arrow follows a
                    // mirrored vehicle.
                    Vector2 orgdir = m_character.VehicleDriver.Vehicle.Motion.InputDirection.Value.AsUnity();
                    direction = new Vector2(orgdir.x * m_vehiclePawn.Root.transform.localScale.x, orgdir.y);
                }
                else
                {
                    direction = m_character.Motion.InputDirection.AsUnity();
                }
                float inputMagnitude = (m_character.VehicleDriver.Vehicle == null) ? m_character.Motion.InputMagnitude : m_character.VehicleDriver.Vehicle.Motion.InputMagnitude.Value;
                // With no input the arrow is hidden instead of being rotated toward an input
                // direction that carries no magnitude.
                if (Mathf.Approximately(inputMagnitude, 0))
                {
                    m_aureoleArrow.gameObject.SetActive(false);
                }
                else
                {
                    m_aureoleArrow.gameObject.SetActive(true);
                    // The arrow's art points up, so its rotation is measured from Vector3.up. A
                    // direction of (1, 0) turns it -90 degrees about z.
                    m_aureoleArrow.localRotation = Quaternion.FromToRotation(Vector3.up, direction);
                }
            }
        }

        /// <summary>
        /// Reads the joystick direction; the magnitude output is discarded. The direction is then
        /// reshaped by the aimable's kind before the arrow is rotated.
        /// </summary>
        private void RotateAimingArrow()
        {
            Brivabex.Physics.Vector2D direction;
            float dummy;
            ScenePawn.CommandManager.GetJoystickDirection(out direction, out dummy);

            // For a trampoline, the arrow points at the computed landing point and stretches to
            // its distance. Any other aimable uses the default arrow size.
            if (m_aimable is Trampolinist)
            {
                var dest = m_character.Trampolinist.CalculateDestination(direction, false);
                direction = Vector2D.Normalize(dest - m_character.Transform.Position);
                m_aimingArrow.Resize(Vector2D.Distance(dest, m_character.Transform.Position));
            }
            else
            {
                m_aimingArrow.ResetSize();
            }

            // Atan2(x, -y) is converted from radians to degrees, so a downward direction (0, -1)
            // gives 0 and a rightward direction (1, 0) gives 90.
            var angle = 57.29578f * Mathf.Atan2(direction.X, -direction.Y);
            m_aimingArrow.Rotate(angle);
        }

        /// <summary>
        /// Maps the speed-area transition to a music pitch between the slow and fast max-speed
        /// ratios.
        /// </summary>
        private void UpdateMusicPitch()
        {
            var walker = m_character.SpeedChangeableAreaWalker;
            var controller = walker.SpeedChangeableAreaController;
            float speedPercent = controller.StatePercent;
            // When slowing, the state percent is inverted so that 0 always means the slow end and
            // 1 the fast end of the lerp.
            if (controller.IsSpeedDown)
            {
                speedPercent = 1 - speedPercent;
            }

            var template = controller.Template;
            var oriMaxSpeed = m_character.Template.MaxSpeed;
            // Example: a MaxSpeed of 10 with offsets of +5 and -3 gives max 1.5 and min 0.7. A
            // speed-down StatePercent of 0.25 becomes 0.75, giving a pitch of 0.7 + 0.75 × 0.8 =
            // 1.3.
            float max = (oriMaxSpeed + template.SpeedUpChangeableFloorCharacterMaxSpeedOffset) / oriMaxSpeed;
            float min = (oriMaxSpeed + template.SpeedDownChangeableFloorCharacterMaxSpeedOffset) / oriMaxSpeed;
            AppRuntime.MusicPlayer.Pitch = Mathf.Lerp(min, max, speedPercent);
        }

        /// <summary>
        /// Editor callback; it validates the jump effect config whenever inspector values change.
        /// </summary>
        private void OnValidate()
        {
            m_trampolinistJumpEffect.Validate();
        }

        /// <summary>
        /// Binds this pooled pawn to a character entity. It builds the avatar, sets the initial
        /// visuals, then subscribes to each component's events. Every subscription here is mirrored
        /// by an unsubscription in OnRelease.
        /// </summary>
        public override void Initialize(ScenePawn scenePawn, Brivabex.Protocol.Battle.Entity entity)
        {
            base.Initialize(scenePawn, entity);

            // The entity must be a battle Character, or the cast throws.
            m_character = (Character)entity;
            // The back-reference lets other code reach this pawn through the character, for
            // example UpdateOtherCharactersVisibility.
            m_character.Context = this;
            // Produces names such as "Cat-3" or "Mouse-7"; any character without a Cat component
            // is named as a mouse.
            name = string.Format("{0}-{1}", (m_character.Cat != null) ? "Cat" : "Mouse", m_character.Id);

            // The avatar prefab path comes from the current skin's asset path, and the instance is
            // placed under the avatar root.
            var avatarPawn = CreateModelPawn(string.Format("Characters/{0}.prefab", m_character.CurrentSkinTemplate.AssetPath), m_avatarRoot);
            avatarPawn.name = m_character.Template.Id;
            m_avatarPawn = avatarPawn.GetComponent<AvatarPawn>();
            // Later steps read BodyScale and JumpTransform from the AvatarPawn, so a prefab
            // without one is rejected at once.
            if (m_avatarPawn == null)
            {
                throw new System.InvalidOperationException("Missing AvatarPawn");
            }

            ApplySkinColor();
            UpdateSmoothEnabled();

            // Moves the shadow to the character's dynamic-stuff position, using the shared shadow
            // offset.
            m_shadow.transform.position = m_character.Transform.GetDynamicStuffPosition(m_shadow.transform.position, SimulatorExtensions.ShadowOffset);

            // Friends of the local player get no aureole at all; ShowAureole decides this once
            // here, and UpdateAureole returns early on the same test.
            m_aureole.gameObject.SetActive(ShowAureole);
            if (ShowAureole)
            {
                m_aureole.Initialize();
                m_aureoleSprite.color = AppRuntime.ClientConfig.GetTeamDefaultUIColor(m_character.Team.TeamId);
                // The aureole is scaled by the avatar's body scale and centred on the shadow's
                // local position.
                m_aureoleSprite.transform.localScale = m_aureoleDefaultScale * m_avatarPawn.BodyScale;
                m_aureoleSprite.transform.localPosition = m_shadow.transform.localPosition;

                // Only remote characters restart the aureole's tween animation.
                if (!m_character.IsLocalCharacter)
                {
                    m_aureole.GetComponent<DOTweenAnimation>().DORestart(false);
                }
            }

            m_transparentControl.Initialize();

            // The aiming arrow is created only for the local character. OnRelease returns it under
            // the same condition, so the two checks must stay paired.
            if (m_character.IsLocalCharacter)
            {
                m_aimingArrow = ScenePawn.GameObjectPool.CreateInstance(m_aimingArrowPrefab, m_modelRoot).GetComponent<AimingArrow>();
                SetPosition(m_aimingArrow.transform, SimulatorExtensions.AimingArrowOffset);
            }

            // UpdateVisibility must come before UpdatePawn, because GetAvatarVisibility reads the
            // m_visibility value it sets.
            UpdateVisibility();
            UpdatePawn();
            UpdateAimingArrow();
            SetPosition(m_rangeHint.transform, 5);

            // Cats hook their attack event. In Cheese gameplay they also hook the safety area and
            // own an asylum circle.
            if (m_character.Cat != null)
            {
                m_character.Cat.OnAttacked += OnAttacked;

                if (ScenePawn.Scene.Settings.BattleGameplay == BattleGameplay.Cheese)
                {
                    m_character.SafetyArea.OnEnter += SafetyArea_OnEnter;
                    m_character.SafetyArea.OnExit += SafetyArea_OnExit;

                    // The circle is created only when none exists, so the pawn never holds two.
                    if (m_asylumeCircle == null)
                    {
                        m_asylumeCircle = ScenePawn.GameObjectPool.CreateInstance(m_asylumeCirclePrefab, ScenePawn.transform);
                        m_asylumeCircle.GetComponent<AsylumeCircle>().Initialize(ScenePawn, m_modelRoot, m_character.Team.TeamId);
                    }
                    // While the cat is safing, the circle is shown to enemies of the local team,
                    // to the cat's own player, and to a local mouse that is inside this cat's
                    // safety area. In all other cases it starts hidden.
                    bool active = false;
                    if (m_character.SafetyArea.IsSafing)
                    {
                        active = m_character.Team.IsEnemy(ScenePawn.LocalCharacter.Team)
                            || m_character.IsLocalCharacter
                            || (ScenePawn.LocalCharacter.Mouse != null
                                && ScenePawn.LocalCharacter.Mouse.IsInSafetyArea(m_character));
                    }
                    m_asylumeCircle.SetActive(active);
                }
            }

            if (m_character.Mouse != null)
            {
                m_character.Mouse.OnTombstoneAppeared += Mouse_OnTombstoneAppeared;
                m_character.Mouse.OnGhostAppeared += Mouse_OnGhostAppeared;
                m_character.Mouse.OnGhostStopped += Mouse_OnGhostStopped;
                // If the mouse is already in a ghost state when bound, the appear handler is
                // replayed so the animation and ghost pawn match that state.
                if (m_character.Mouse.IsGhostAppear || m_character.Mouse.IsGhost || m_character.Mouse.IsGhostDisappear)
                {
                    Mouse_OnGhostAppeared(m_character.Mouse);
                }
                m_character.Mouse.EnergyPotionPicker.OnTransported += Mouse_OnTransported;
            }

            if (m_character.CheeseTransporter != null)
            {
                m_character.CheeseTransporter.OnTransportStarted += OnTransportStarted;
                m_character.CheeseTransporter.OnTransportAborted += OnTransportAborted;
                m_character.CheeseTransporter.OnTransportCompleted += OnTransportCompleted;
            }

            if (m_character.CheeseEater != null)
            {
                m_character.CheeseEater.OnEatingStarted += OnEatingStarted;
                m_character.CheeseEater.OnEatingAborted += OnEatingAborted;
                m_character.CheeseEater.OnEatingCompleted += OnEatingCompleted;
            }

            if (m_character.Life != null)
            {
                m_character.Life.OnDied += OnDied;
                m_character.Life.OnRespawned += OnRespawned;
            }

            if (m_character.VehicleDriver != null)
            {
                m_character.VehicleDriver.OnDrivingStarted += VehicleDriver_OnDrivingStarted;
                m_character.VehicleDriver.OnDrivingCompleted += VehicleDriver_OnDrivingCompleted;
            }

            if (m_character.Runner != null)
            {
                m_character.Runner.OnRunningStarted += Runner_OnRunningStarted;
                m_character.Runner.OnRunningCompleted += Runner_OnRunningCompleted;
                m_character.Runner.OnRollingStarted += Runner_OnRollingStarted;
                m_character.Runner.OnRollingCompleted += Runner_OnRollingCompleted;
            }

            if (m_character.GrassHider != null)
            {
                m_character.GrassHider.OnGrassEntered += GrassHider_OnGrassEntered;
                m_character.GrassHider.OnGrassLeft += GrassHider_OnGrassLeft;
                m_character.GrassHider.OnGrassHideStarted += GrassHider_OnGrassHideStarted;
                m_character.GrassHider.OnGrassHideStopped += GrassHider_OnGrassHideStopped;
            }

            // The SmokeHider is subscribed without a null check, unlike the other optional
            // components.
            m_character.SmokeHider.OnHideStart += SmokeHider_OnHideStart;
            m_character.SmokeHider.OnHideEnd += SmokeHider_OnHideEnd;

            if (m_character.Trampolinist != null)
            {
                m_character.Trampolinist.OnJumpStarted += Trampolinist_OnJumpStarted;
                m_character.Trampolinist.OnJumpCompleted += Trampolinist_OnJumpCompleted;

                // A jump already in progress gets its effect here because its start event was
                // missed.
                if (m_character.Trampolinist.IsJumping)
                {
                    CreateTrampolinistJumpEffect(m_character.Trampolinist.Id.ToString());
                }
            }

            // These subscriptions and the audio listener apply only to the local character, and
            // they read these components without null checks.
            if (m_character.IsLocalCharacter)
            {
                m_character.Motion.OnCanMoveChanged += Motion_OnCanMoveChanged;
                m_character.SpeedChangeableAreaWalker.OnNormalStarted += SpeedChangeableAreaWalker_OnNormalStarted;

                // The audio listener follows this pawn while it is bound; OnRelease returns it.
                GameApp.Instance.BorrowAudioListener(transform);

                m_character.DoorOperator.OnDoorTriggerEntered += DoorOperator_OnDoorTriggerEntered;
                m_character.DoorOperator.OnDoorTriggerExit += DoorOperator_OnDoorTriggerExit;

                m_character.Trampolinist.OnAimStarted += Trampolinist_OnAimStarted;
                m_character.Trampolinist.OnAimAborted += Trampolinist_OnAimAborted;

                m_character.ElectricityDeviceOperator.OnDeviceTriggerEntered += ElectricityDeviceOperator_OnDeviceTriggerEntered;
                m_character.ElectricityDeviceOperator.OnDeviceTriggerExit += ElectricityDeviceOperator_OnDeviceTriggerExit;
            }

            // A character's skill is handled as a Tunnel or as a Bigger; other skill types
            // subscribe to nothing.
            var tunnel = m_character.CharacterSkill as Tunnel;
            if (tunnel != null)
            {
                tunnel.OnReleasingStarted += Tunnel_OnReleasingStarted;
                tunnel.OnTunnelOutStarted += Tunnel_OnTunnelOutStarted;
                tunnel.OnCooldownStarted += Tunnel_OnCooldownStarted;
            }
            else
            {
                var bigger = m_character.CharacterSkill as Bigger;
                if (bigger != null)
                {
                    bigger.OnReleasingStarted += Bigger_OnReleasingStarted;
                    bigger.OnCooldownStarted += Bigger_OnCooldownStarted;
                }
            }

            m_character.GameManager.ProcessController.OnGameOver += ProcessController_OnGameOver;
        }

        /// <summary>
        /// Undoes Initialize. Events are removed while m_character is still set, then the shared
        /// visual state is reset and pooled children are returned, so the next Initialize starts
        /// clean.
        /// </summary>
        protected override void OnRelease()
        {
            if (m_character.Cat != null)
            {
                m_character.Cat.OnAttacked -= OnAttacked;

                if (ScenePawn.Scene.Settings.BattleGameplay == BattleGameplay.Cheese)
                {
                    m_character.SafetyArea.OnEnter -= SafetyArea_OnEnter;
                    m_character.SafetyArea.OnExit -= SafetyArea_OnExit;

                    // The circle was created only in this Cheese branch, so it is returned to the
                    // pool under the same condition.
                    if (m_asylumeCircle != null)
                    {
                        ScenePawn.GameObjectPool.ReleaseInstance(m_asylumeCircle);
                        m_asylumeCircle = null;
                    }
                }
            }

            if (m_character.Mouse != null)
            {
                m_character.Mouse.OnTombstoneAppeared -= Mouse_OnTombstoneAppeared;
                m_character.Mouse.OnGhostAppeared -= Mouse_OnGhostAppeared;
                m_character.Mouse.OnGhostStopped -= Mouse_OnGhostStopped;
                m_character.Mouse.EnergyPotionPicker.OnTransported -= Mouse_OnTransported;
            }

            if (m_character.CheeseTransporter != null)
            {
                m_character.CheeseTransporter.OnTransportStarted -= OnTransportStarted;
                m_character.CheeseTransporter.OnTransportAborted -= OnTransportAborted;
                m_character.CheeseTransporter.OnTransportCompleted -= OnTransportCompleted;
            }

            if (m_character.CheeseEater != null)
            {
                m_character.CheeseEater.OnEatingStarted -= OnEatingStarted;
                m_character.CheeseEater.OnEatingAborted -= OnEatingAborted;
                m_character.CheeseEater.OnEatingCompleted -= OnEatingCompleted;
            }

            if (m_character.Life != null)
            {
                m_character.Life.OnDied -= OnDied;
                m_character.Life.OnRespawned -= OnRespawned;
            }

            if (m_character.VehicleDriver != null)
            {
                m_character.VehicleDriver.OnDrivingStarted -= VehicleDriver_OnDrivingStarted;
                m_character.VehicleDriver.OnDrivingCompleted -= VehicleDriver_OnDrivingCompleted;
            }

            m_character.SmokeHider.OnHideStart -= SmokeHider_OnHideStart;
            m_character.SmokeHider.OnHideEnd -= SmokeHider_OnHideEnd;

            if (m_character.Trampolinist != null)
            {
                m_character.Trampolinist.OnJumpStarted -= Trampolinist_OnJumpStarted;
                m_character.Trampolinist.OnJumpCompleted -= Trampolinist_OnJumpCompleted;
            }

            if (m_character.Runner != null)
            {
                m_character.Runner.OnRunningStarted -= Runner_OnRunningStarted;
                m_character.Runner.OnRunningCompleted -= Runner_OnRunningCompleted;
                m_character.Runner.OnRollingStarted -= Runner_OnRollingStarted;
                m_character.Runner.OnRollingCompleted -= Runner_OnRollingCompleted;
            }

            if (m_character.GrassHider != null)
            {
                m_character.GrassHider.OnGrassEntered -= GrassHider_OnGrassEntered;
                m_character.GrassHider.OnGrassLeft -= GrassHider_OnGrassLeft;
                m_character.GrassHider.OnGrassHideStarted -= GrassHider_OnGrassHideStarted;
                m_character.GrassHider.OnGrassHideStopped -= GrassHider_OnGrassHideStopped;
            }

            if (m_character.IsLocalCharacter)
            {
                m_character.Motion.OnCanMoveChanged -= Motion_OnCanMoveChanged;
                m_character.SpeedChangeableAreaWalker.OnNormalStarted -= SpeedChangeableAreaWalker_OnNormalStarted;

                GameApp.Instance.ReturnAudioListener();

                m_character.DoorOperator.OnDoorTriggerEntered -= DoorOperator_OnDoorTriggerEntered;
                m_character.DoorOperator.OnDoorTriggerExit -= DoorOperator_OnDoorTriggerExit;

                m_character.Trampolinist.OnAimStarted -= Trampolinist_OnAimStarted;
                m_character.Trampolinist.OnAimAborted -= Trampolinist_OnAimAborted;

                m_character.ElectricityDeviceOperator.OnDeviceTriggerEntered -= ElectricityDeviceOperator_OnDeviceTriggerEntered;
                m_character.ElectricityDeviceOperator.OnDeviceTriggerExit -= ElectricityDeviceOperator_OnDeviceTriggerExit;
            }

            var tunnel = m_character.CharacterSkill as Tunnel;
            if (tunnel != null)
            {
                tunnel.OnReleasingStarted -= Tunnel_OnReleasingStarted;
                tunnel.OnTunnelOutStarted -= Tunnel_OnTunnelOutStarted;
                tunnel.OnCooldownStarted -= Tunnel_OnCooldownStarted;
            }
            else
            {
                var bigger = m_character.CharacterSkill as Bigger;
                if (bigger != null)
                {
                    bigger.OnReleasingStarted -= Bigger_OnReleasingStarted;
                    bigger.OnCooldownStarted -= Bigger_OnCooldownStarted;
                }
            }

            m_character.GameManager.ProcessController.OnGameOver -= ProcessController_OnGameOver;

            // The model is moved back under this pawn and its local transform is reset, in case a
            // vehicle still held it.
            SetModelParent(transform);
            m_modelRoot.gameObject.SetVisibility(true);
            m_transparentControl.SetAlpha(1);
            // These match the shown, full-alpha model set just above, so the next binding's
            // visibility comparisons start from Visible.
            m_avatarVisibility = VisibilityType.Visible;
            m_aureoleVisibility = VisibilityType.Visible;
            // Fake grass, the vehicle, the ghost, the trail and the range hint are all dropped
            // before the character reference is cleared.
            ReleaseFakeableElement();
            DetachVehiclePawn();
            ReleaseGhostPawn();
            DetachTrail();
            HideRangeHint();

            // The avatar instance created in Initialize goes back to the pool. The aiming arrow is
            // returned only for the local character that created it.
            ScenePawn.GameObjectPool.ReleaseInstance(m_avatarPawn.gameObject);
            if (m_character.IsLocalCharacter)
            {
                ScenePawn.GameObjectPool.ReleaseInstance(m_aimingArrow.gameObject);
            }

            m_character.Context = null;
            m_character = null;

            // A pending respawn Invoke is cancelled here because CreateRespawnEffect dereferences
            // m_character, which is now null.
            CancelInvoke("CreateRespawnEffect");
            m_isRespawning = false;

            // Base release runs last, after this class has finished using ScenePawn and the
            // character.
            base.OnRelease();
        }

        /// <summary>
        /// If the scene gives no team color, the character's own skin colors are applied. Otherwise
        /// a copy of the skin is applied with every custom parameter's color replaced by the team
        /// color, keeping the names and the template id.
        /// </summary>
        private void ApplySkinColor()
        {
            var skinColor = ScenePawn.GetTeamColor(m_character.Team.TeamId);
            if (skinColor == null)
            {
                m_avatarPawn.GetComponent<ClothShading>().ApplyColor(m_character.CurrentSkin);
                return;
            }

            var newSkin = new CharacterProps.Skin()
            {
                TemplateId = m_character.CurrentSkin.TemplateId,
                CustomParameters = m_character.CurrentSkin.CustomParameters.Select((customParameter) =>
                {
                    return new CharacterProps.SkinCustomParameter()
                    {
                        Name = customParameter.Name,
                        Color = new ColorDesc
                        {
                            R = skinColor.Value.r,
                            G = skinColor.Value.g,
                            B = skinColor.Value.b,
                            A = skinColor.Value.a
                        }
                    };
                }).ToArray()
            };
            m_avatarPawn.GetComponent<ClothShading>().ApplyColor(newSkin);
        }

        /// <summary>
        /// Moves the marker each call but starts the timed coroutine only when the marker is
        /// inactive. Repeated hits during the wait therefore reposition it without extending the
        /// time.
        /// </summary>
        public void ShowCantThrough(Vector3 worldPosition)
        {
            m_cantThrough.transform.position = worldPosition;
            if (!m_cantThrough.activeSelf)
            {
                StartCoroutine(ShowCantThrough());
            }
        }

        private IEnumerator ShowCantThrough()
        {
            // Set parent-child relationship to make background objects don't affect us. 
            m_cantThrough.transform.parent = transform.parent;
            m_cantThrough.SetActive(true);
            ScenePawn.SfxPlayer.Play("Hint", "ThroughWallFailed");
            yield return m_wait;
            m_cantThrough.SetActive(false);
            m_cantThrough.transform.parent = transform;
        }

        /// <summary>
        /// Hides the marker at once. A running ShowCantThrough coroutine is not stopped and will
        /// deactivate and reparent it again when its wait ends.
        /// </summary>
        public void CloseCantThrough()
        {
            m_cantThrough.SetActive(false);
            m_cantThrough.transform.parent = transform;
        }

        /// <summary>
        /// Case 1: the local character is not a cat and the area belongs to its own team; the
        /// circle appears only when the local character itself enters. Case 2, for all other
        /// viewers: it appears whenever this cat is safing.
        /// </summary>
        private void SafetyArea_OnEnter(SafetyArea sender, Character target)
        {
            if (ScenePawn.LocalCharacter.Cat == null && sender.Team.IsFriend(ScenePawn.LocalCharacter.Team))
            {
                if (target.IsLocalCharacter)
                {
                    // m_asylumeCircle exists here because these handlers are attached only in the
                    // same Cheese branch that creates it.
                    m_asylumeCircle.SetActive(true);
                }
            }
            else
            {
                if (m_character.SafetyArea.IsSafing)
                {
                    m_asylumeCircle.SetActive(true);
                }
            }
        }

        /// <summary>
        /// The circle is hidden when the cat stops safing, or when the entering character that now
        /// leaves is the local one.
        /// </summary>
        private void SafetyArea_OnExit(SafetyArea sender, Character target)
        {
            if (!m_character.SafetyArea.IsSafing || target.IsLocalCharacter)
            {
                if (m_asylumeCircle)
                {
                    m_asylumeCircle.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Movement permission feeds UpdateSmoothEnabled, so smoothing is re-evaluated whenever it
        /// changes.
        /// </summary>
        private void Motion_OnCanMoveChanged(CharacterMotionController sender)
        {
            UpdateSmoothEnabled();
        }

        /// <summary>
        /// The score effect shows for every viewer; the grab sound plays only for the local cat.
        /// </summary>
        private void OnAttacked(Cat sender, Character mouse)
        {
            CreateEffectPawn(m_catScoreEffect.gameObject, transform);

            if (sender.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Score", "CatGrabMouse");
            }
        }

        /// <summary>
        /// Picking up cheese can change what other characters are allowed to see, so every other
        /// pawn re-evaluates its visibility.
        /// </summary>
        private void OnTransportStarted(CheeseTransporter sender, Cheese cheese)
        {
            if (sender.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Motion", "CheesePickUp");
            }
            UpdateOtherCharactersVisibility();
        }

        private void OnTransportAborted(CheeseTransporter sender, Cheese cheese)
        {
            if (sender.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Motion", "CheesePutDown");
            }
        }

        private void OnTransportCompleted(CheeseTransporter sender, Cheese cheese)
        {
            CreateEffectPawn(m_mouseScoreEffect.gameObject, transform);

            if (sender.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Score", "MouseSuccess");
            }
        }

        /// <summary>
        /// The eating sound loops on the Motion channel; the abort and complete handlers stop that
        /// channel.
        /// </summary>
        private void OnEatingStarted(CheeseEater sender, Cheese cheese)
        {
            if (sender.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.PlayLoop("Motion", "CheeseEat");
            }
            UpdateOtherCharactersVisibility();
        }

        private void OnEatingAborted(CheeseEater sender, Cheese cheese)
        {
            if (sender.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Stop("Motion");
            }
        }

        private void OnEatingCompleted(CheeseEater sender, Cheese cheese)
        {
            if (sender.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Stop("Motion");
            }
        }

        /// <summary>
        /// A local mouse's death switches the music to its ghost variant. Every death refreshes the
        /// other pawns' visibility.
        /// </summary>
        private void OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            if (sender.IsLocalCharacter)
            {
                if (sender.Mouse != null)
                {
                    AppRuntime.MusicPlayer.PlayBattleMouseGhost(false);
                }
                ScenePawn.SfxPlayer.Play("Motion", "MouseDied");
            }
            UpdateOtherCharactersVisibility();
        }

        /// <summary>
        /// Sets m_isRespawning so GetAvatarVisibility reports the avatar as invisible, and
        /// refreshes the ghost pawn. The respawn effect is scheduled by method name after
        /// m_respawnDelay seconds.
        /// </summary>
        private void OnRespawned(LifeManager sender)
        {
            m_isRespawning = true;
            UpdateGhostPawn();
            Invoke("CreateRespawnEffect", m_respawnDelay);
        }

        /// <summary>
        /// Invoked by name from OnRespawned, so renaming this method breaks the Invoke call without
        /// a compile error. It clears the respawn flag, then refreshes the pawn so the avatar
        /// reappears together with the effect.
        /// </summary>
        private void CreateRespawnEffect()
        {
            m_isRespawning = false;
            UpdatePawn();

            if (m_character.IsLocalCharacter)
            {
                // For the local player, the music returns to the normal mouse track; the mouse
                // check means a cat's respawn keeps its current music.
                if (m_character.Mouse != null)
                {
                    AppRuntime.MusicPlayer.PlayBattleMouse(m_character.Scene.Settings.BattleGameplay, false);
                }
                ScenePawn.SfxPlayer.Play("Motion", "MouseRespawn");
            }

            if (m_character.Mouse != null)
            {
                CreateEffectPawn(m_mouseRebornEffect.gameObject, transform);
            }
            else
            {
                CreateEffectPawn(m_catRebornEffect.gameObject, transform);
            }
        }

        private void Mouse_OnTombstoneAppeared(Mouse sender)
        {
            UpdatePawn();
        }

        /// <summary>
        /// The animation is reset before the avatar is hidden, so it starts from a clean state when
        /// the mouse returns.
        /// </summary>
        private void Mouse_OnGhostAppeared(Mouse sender)
        {
            GetComponent<CharacterAnimationPawn>().ResetAnimation();
            UpdatePawn();
        }

        private void Mouse_OnGhostStopped(Mouse sender)
        {
            UpdatePawn();
        }

        private void Mouse_OnTransported(EnergyPotionPicker sender, CheeseLamp lamp, uint transportCount)
        {
            if (sender.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Hint", "EnergyCharged");
            }
        }

        /// <summary>
        /// Entering or leaving smoke changes both this character's visibility and its drawn state,
        /// so both are refreshed in that order.
        /// </summary>
        private void SmokeHider_OnHideStart(SmokeHider sender, SmokeScreen smokeScreen)
        {
            UpdateVisibility();
            UpdatePawn();
        }

        private void SmokeHider_OnHideEnd(SmokeHider sender, SmokeScreen smokeScreen)
        {
            UpdateVisibility();
            UpdatePawn();
        }

        /// <summary>
        /// Each tunnel phase changes IsTunneling or the underground state, which
        /// GetAvatarVisibility, the shadow, the aureole and the trail all read.
        /// </summary>
        private void Tunnel_OnReleasingStarted(Skill sender)
        {
            UpdatePawn();
        }

        private void Tunnel_OnTunnelOutStarted(Tunnel sender)
        {
            UpdatePawn();
        }

        private void Tunnel_OnCooldownStarted(Skill sender)
        {
            UpdatePawn();
        }

        /// <summary>
        /// UpdatePawn attaches or detaches the vehicle pawn depending on whether the driver now
        /// holds a vehicle.
        /// </summary>
        private void VehicleDriver_OnDrivingStarted(VehicleDriver sender, Vehicle vehicle)
        {
            UpdatePawn();
        }

        private void VehicleDriver_OnDrivingCompleted(VehicleDriver sender, Vehicle vehicle)
        {
            UpdatePawn();
        }

        /// <summary>
        /// Aiming at a trampoline turns the aiming arrow on and highlights the trampoline if it has
        /// a pawn. Aborting reverses both.
        /// </summary>
        private void Trampolinist_OnAimStarted(Trampolinist sender, Trampoline trampoline)
        {
            UpdateAimingArrow();

            var trampolinePawn = trampoline.Context as TrampolinePawn;
            if (trampolinePawn)
            {
                trampolinePawn.HighlightControl.On = true;
            }
        }

        private void Trampolinist_OnAimAborted(Trampolinist sender, Trampoline trampoline)
        {
            UpdateAimingArrow();

            var trampolinePawn = trampoline.Context as TrampolinePawn;
            if (trampolinePawn)
            {
                trampolinePawn.HighlightControl.On = false;
            }
        }

        /// <summary>
        /// For the local character, the jump ends aiming: the arrow is refreshed and the trampoline
        /// highlight is cleared. Every viewer gets the jump effect.
        /// </summary>
        private void Trampolinist_OnJumpStarted(Trampolinist sender, Trampoline trampoline)
        {
            if (m_character.IsLocalCharacter)
            {
                UpdateAimingArrow();

                var trampolinePawn = trampoline.Context as TrampolinePawn;
                if (trampolinePawn)
                {
                    trampolinePawn.HighlightControl.On = false;
                }
            }

            // Keyed by the trampolinist's id, the same key used when Initialize catches a jump
            // already in progress.
            CreateTrampolinistJumpEffect(m_character.Trampolinist.Id.ToString());

            if (sender.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Motion", "TrampolineJump");
            }
        }

        private void CreateTrampolinistJumpEffect(string id)
        {
            var effect = m_effectManager.CreateEffect(m_trampolinistJumpEffect, id);
            effect.GetComponent<TrampolineJumpEffect>().Initialize(m_character.Trampolinist);
        }

        /// <summary>
        /// After landing, the shadow's scale is recomputed from the current air state instead of
        /// the last per-frame jump value.
        /// </summary>
        private void Trampolinist_OnJumpCompleted(Trampolinist sender)
        {
            UpdateShadow();
        }

        /// <summary>
        /// Leaving the speed area restores normal pitch, since UpdateMusicPitch runs only while the
        /// speed is changing.
        /// </summary>
        private void SpeedChangeableAreaWalker_OnNormalStarted(SpeedChangeableAreaWalker sender)
        {
            AppRuntime.MusicPlayer.Pitch = 1;
        }

        /// <summary>
        /// At game over the local player's pitch is reset and the aiming arrow hidden, because
        /// UpdateAimingArrow nulls the aimable when the game is over. All pawns then refresh their
        /// visibility.
        /// </summary>
        private void ProcessController_OnGameOver(ProcessController sender)
        {
            if (m_character.IsLocalCharacter)
            {
                AppRuntime.MusicPlayer.Pitch = 1;
                UpdateAimingArrow();
            }

            UpdateVisibility();
            UpdatePawn();
        }

        private void Runner_OnRunningStarted(Runner sender)
        {
            m_effectManager.CreateEffect(m_runningEffect, m_character.Runner.Id.ToString());

            if (m_character.IsLocalCharacter)
            {
                // The speed-up loop starts after RollingMaxDelayDuration, converted from
                // milliseconds to seconds; for example, 500 gives 0.5.
                Invoke("PlayCharacterSpeedUp", (float)DataConfig.Battle.RollingMaxDelayDuration / 1000.0f);
            }

            UpdateTrail();
        }

        private void PlayCharacterSpeedUp()
        {
            ScenePawn.SfxPlayer.PlayLoop("Motion", "CharacterSpeedUp");
        }

        /// <summary>
        /// If running ends before the delayed sound starts, the pending Invoke is cancelled so the
        /// loop does not begin after the run.
        /// </summary>
        private void Runner_OnRunningCompleted(Runner sender)
        {
            m_effectManager.DestroyEffect(m_character.Runner.Id.ToString(), true);

            if (m_character.IsLocalCharacter)
            {
                CancelInvoke("PlayCharacterSpeedUp");
                ScenePawn.SfxPlayer.Stop("Motion");
            }

            UpdateTrail();
        }

        private void Runner_OnRollingStarted(Runner sender)
        {
            m_effectManager.CreateEffect(m_rollingEffect, m_character.Runner.Id.ToString());
            UpdateTrail();
        }

        private void Runner_OnRollingCompleted(Runner sender)
        {
            m_effectManager.DestroyEffect(m_character.Runner.Id.ToString(), true);
            UpdateTrail();
        }

        private void GrassHider_OnGrassLeft(GrassHider sender)
        {
            UpdateOtherCharactersVisibility();
        }

        /// <summary>
        /// Only the local character gets the walk-in-grass sound loop; visibility of the others is
        /// refreshed for every viewer.
        /// </summary>
        private void GrassHider_OnGrassEntered(GrassHider sender)
        {
            UpdateOtherCharactersVisibility();

            if (m_character.IsLocalCharacter)
            {
                StartCoroutine(PlayGrassSound());
            }
        }

        /// <summary>
        /// Runs each frame while the character stays in grass and the game is not over. It plays
        /// the walk sound only while walking with input, and stops it when input drops to zero.
        /// Running, rolling and driving leave the Motion channel alone, because their own sounds
        /// use it.
        /// </summary>
        private IEnumerator PlayGrassSound()
        {
            var audioSource = ScenePawn.SfxPlayer.GetSource("Motion");
            while (m_character.GrassHider.IsInGrass && !ScenePawn.Scene.GameManager.ProcessController.IsGameOver)
            {
                if (!m_character.Runner.IsRunning && !m_character.Runner.IsRolling && !m_character.VehicleDriver.IsDriving)
                {
                    if (m_character.Motion.InputMagnitude > 0)
                    {
                        if (!audioSource.isPlaying)
                        {
                            ScenePawn.SfxPlayer.PlayDontInterrupt("Motion", "WalkInGrass");
                        }
                    }
                    else
                    {
                        if (audioSource.isPlaying)
                        {
                            audioSource.Stop();
                        }
                    }
                }
                yield return null;
            }

            // On leaving the grass, the channel is stopped only if no run, roll or drive sound may
            // be playing on it.
            if (!m_character.Runner.IsRunning && !m_character.Runner.IsRolling && !m_character.VehicleDriver.IsDriving)
            {
                audioSource.Stop();
            }
        }

        /// <summary>
        /// Grass hiding changes this pawn's own alpha state and what others can see, so all three
        /// refreshes run.
        /// </summary>
        private void GrassHider_OnGrassHideStarted(GrassHider sender)
        {
            UpdateVisibility();
            UpdatePawn();
            UpdateOtherCharactersVisibility();
        }

        private void GrassHider_OnGrassHideStopped(GrassHider sender)
        {
            UpdateVisibility();
            UpdatePawn();
            UpdateOtherCharactersVisibility();
        }

        /// <summary>
        /// The door and electricity device handlers only toggle the target's highlight, and only
        /// when that target has a pawn of the expected type.
        /// </summary>
        private void DoorOperator_OnDoorTriggerEntered(DoorOperator sender, Door door)
        {
            var doorPawn = door.Context as DoorPawn;
            if (doorPawn)
            {
                doorPawn.HighlightControl.On = true;
            }
        }

        private void DoorOperator_OnDoorTriggerExit(DoorOperator sender, Door door)
        {
            var doorPawn = door.Context as DoorPawn;
            if (doorPawn)
            {
                doorPawn.HighlightControl.On = false;
            }
        }

        private void ElectricityDeviceOperator_OnDeviceTriggerEntered(ElectricityDeviceOperator sender, ElectricityDevice device)
        {
            var electricityDevicePawn = device.Context as ElectricityDevicePawn;
            if (electricityDevicePawn)
            {
                electricityDevicePawn.HighlightControl.On = true;
            }
        }

        private void ElectricityDeviceOperator_OnDeviceTriggerExit(ElectricityDeviceOperator sender, ElectricityDevice device)
        {
            var electricityDevicePawn = device.Context as ElectricityDevicePawn;
            if (electricityDevicePawn)
            {
                electricityDevicePawn.HighlightControl.On = false;
            }
        }

        /// <summary>
        /// The Bigger skill suppresses the trail while it is in use, so each phase change
        /// re-evaluates the trail.
        /// </summary>
        private void Bigger_OnReleasingStarted(Skill sender)
        {
            UpdateTrail();
        }

        private void Bigger_OnCooldownStarted(Skill sender)
        {
            UpdateTrail();
        }

        internal void UpdateVisibility()
        {
            // Computes whether the local player can see this character; GetAvatarVisibility uses
            // the result when choosing an alpha state.
            m_visibility = m_character.IsVisible(ScenePawn.LocalPlayer, ScenePawn.LocalCharacter);
        }

        /// <summary>
        /// UpdateAvatar runs first, because the shadow, aureole, trail and vehicle all read
        /// m_avatarVisibility. The fake element runs before the shadow and aureole, which hide when
        /// it exists.
        /// </summary>
        internal void UpdatePawn()
        {
            UpdateAvatar();
            UpdateGhostPawn();
            UpdateFakeableElement();
            UpdateShadow();
            UpdateAureole();
            UpdateTrail();
            UpdateVehiclePawn();
        }

        internal void UpdateAvatar()
        {
            var newVisibility = GetAvatarVisibility();
            if (newVisibility != m_avatarVisibility)
            {
                ChangeVisibilityHelper(m_avatarVisibility, newVisibility, m_avatarRoot.gameObject, m_transparentControl);
                m_avatarVisibility = newVisibility;
            }
        }

        /// <summary>
        /// The first matching rule wins. For example, a respawning mouse inside smoke is Invisible,
        /// not an alpha state. Only smoke and grass hiding yield the alpha states, depending on
        /// m_visibility.
        /// </summary>
        private VisibilityType GetAvatarVisibility()
        {
            if (m_isRespawning)
            {
                return VisibilityType.Invisible;
            }

            var tunnel = m_character.CharacterSkill as Tunnel;
            if (tunnel != null && tunnel.IsTunneling)
            {
                return VisibilityType.Invisible;
            }

            if (m_character.ItemPicker != null && m_character.ItemPicker.HoldingItem is Fake)
            {
                var fakeItem = m_character.ItemPicker.HoldingItem as Fake;
                if (fakeItem.FakeableElement != null)
                {
                    return VisibilityType.Invisible;
                }
            }

            if (m_character.Mouse != null)
            {
                if (m_character.Mouse.IsGhostPreparingTombstoneAppear
                    || m_character.Mouse.IsGhostAppear
                    || m_character.Mouse.IsGhost
                    || m_character.Mouse.IsGhostDisappear)
                {
                    return VisibilityType.Invisible;
                }
            }

            if (m_character.BuffManager.HasBuffSlot("ElectricityStun"))
            {
                return VisibilityType.Invisible;
            }

            if (m_character.SmokeHider != null && m_character.SmokeHider.IsHiding)
            {
                return m_visibility ? VisibilityType.AlphaVisible : VisibilityType.AlphaInvisible;
            }

            // GrassHider is read here without the null check that SmokeHider gets just above.
            if (m_character.GrassHider.IsHiding)
            {
                return m_visibility ? VisibilityType.AlphaVisible : VisibilityType.AlphaInvisible;
            }

            return VisibilityType.Visible;
        }

        /// <summary>
        /// Transitions in two phases: first leave the old state, then enter the new one. For
        /// example, Invisible to AlphaVisible activates the root, then fades to m_hideFadeAlpha.
        /// AlphaVisible to Invisible fades back to 1, then deactivates the root. Leaving Visible
        /// needs no first phase.
        /// </summary>
        internal void ChangeVisibilityHelper(VisibilityType from, VisibilityType to, GameObject root, SpritesTransparentControl transparentControl)
        {
            if (from == to)
            {
                return;
            }

            switch (from)
            {
                case VisibilityType.Invisible:
                    // Alpha states keep the root active, so leaving Invisible for one of them must
                    // reactivate it before the fade.
                    if (to == VisibilityType.AlphaInvisible || to == VisibilityType.AlphaVisible)
                    {
                        root.SetVisibility(true);
                    }
                    break;
                case VisibilityType.AlphaInvisible:
                case VisibilityType.AlphaVisible:
                    // Alpha is restored to 1 when leaving an alpha state, so later Visible or
                    // Invisible switches start from full opacity.
                    if (to == VisibilityType.Visible || to == VisibilityType.Invisible)
                    {
                        transparentControl.FadeAlpha(1, m_hideFadeDuration);
                    }
                    break;
            }

            switch (to)
            {
                case VisibilityType.Visible:
                case VisibilityType.Invisible:
                    root.SetVisibility(to == VisibilityType.Visible);
                    break;
                case VisibilityType.AlphaInvisible:
                    transparentControl.FadeAlpha(0, m_hideFadeDuration);
                    break;
                case VisibilityType.AlphaVisible:
                    transparentControl.FadeAlpha(m_hideFadeAlpha, m_hideFadeDuration);
                    break;
            }
        }

        /// <summary>
        /// Changes to this character, such as grass or cheese, can change what other characters are
        /// allowed to see. Every other bound pawn in the scene re-evaluates its visibility and
        /// redraws; characters without a pawn and this pawn itself are skipped.
        /// </summary>
        private void UpdateOtherCharactersVisibility()
        {
            foreach (var character in ScenePawn.Scene.Characters)
            {
                var characterPawn = character.Context as CharacterPawn;
                if (characterPawn != null && characterPawn != this)
                {
                    characterPawn.UpdateVisibility();
                    characterPawn.UpdatePawn();
                }
            }
        }

        internal void UpdateVehiclePawn()
        {
            if (m_character.VehicleDriver != null && m_character.VehicleDriver.Vehicle != null)
            {
                AttachVehiclePawn();
                if (m_vehiclePawn)
                {
                    // The vehicle mirrors the avatar's visibility state, so a hidden driver also
                    // hides its vehicle.
                    m_vehiclePawn.UpdateVisibility(this, m_avatarVisibility);
                }
            }
            else
            {
                DetachVehiclePawn();
            }
        }

        private void AttachVehiclePawn()
        {
            // Attaches only once per drive, and only when the vehicle's Context is a VehiclePawn.
            // The vehicle is first forced Visible and takes over the trail before the model moves
            // under it.
            if (m_vehiclePawn == null && m_character.VehicleDriver.Vehicle.Context is VehiclePawn)
            {
                m_vehiclePawn = m_character.VehicleDriver.Vehicle.Context as VehiclePawn;
                m_vehiclePawn.UpdateVisibility(this, VisibilityType.Visible);
                m_vehiclePawn.AttachTrail();
                SetModelParent(m_vehiclePawn.CharacterTransform);
            }
        }

        public void DetachVehiclePawn()
        {
            // Moves the model back under this pawn and leaves the vehicle fully visible, with its
            // trail detached.
            if (m_vehiclePawn)
            {
                SetModelParent(transform);
                m_vehiclePawn.UpdateVisibility(this, VisibilityType.Visible);
                m_vehiclePawn.DetachTrail();
                m_vehiclePawn = null;
            }
        }

        /// <summary>
        /// After reparenting, the local transform is zeroed and scales set to one. This keeps the
        /// model aligned with its new parent and drops any vehicle-applied avatar scale.
        /// </summary>
        private void SetModelParent(Transform parent)
        {
            m_modelRoot.parent = parent;

            m_modelRoot.localPosition = Vector3.zero;
            m_modelRoot.localScale = Vector3.one;
            m_modelRoot.localEulerAngles = Vector3.zero;

            m_avatarRoot.localScale = Vector3.one;
        }

        private void UpdateShadow()
        {
            bool show = true;
            show &= !m_character.SkillManager.IsUnderGround;
            // The shadow is hidden underground, while disguised as grass, while driving, and
            // whenever the avatar is invisible or faded out completely.
            show &= !(m_fakeableElement != null); // Hide shadow when transformed to grass
            if (m_character.VehicleDriver != null)
            {
                show &= !m_character.VehicleDriver.IsDriving;
            }

            show &= (m_avatarVisibility != VisibilityType.Invisible && m_avatarVisibility != VisibilityType.AlphaInvisible);
            m_shadow.SetActive(show);

            if (m_character.SkillManager.IsAir)
            {
                // While airborne, the shadow shrinks as the jump transform grows. With a body
                // scale of 1 and a jump scale of 2, the shadow is half its default size.
                m_shadow.transform.localScale = m_shadowDefaultScale * m_avatarPawn.BodyScale / m_avatarPawn.JumpTransform.localScale.x;
            }
            else
            {
                m_shadow.transform.localScale = m_shadowDefaultScale * m_avatarPawn.BodyScale;
            }
        }

        private void UpdateAureole()
        {
            if (!ShowAureole)
            {
                return;
            }

            // Underground, the aureole is enlarged by m_aureoleMaxScale and moved to the tunnel
            // offset. During a trampoline jump it is scaled against the jump transform, like the
            // shadow.
            if (m_character.SkillManager.IsUnderGround)
            {
                m_aureoleSprite.transform.localScale = m_aureoleDefaultScale * m_avatarPawn.BodyScale * m_aureoleMaxScale;
                SetPosition(m_aureoleSprite.transform, SimulatorExtensions.TunnelAureoleOffset);
            }
            else if (m_character.Trampolinist != null && m_character.Trampolinist.IsJumping)
            {
                m_aureoleSprite.transform.localScale = m_aureoleDefaultScale * m_avatarPawn.BodyScale / m_avatarPawn.JumpTransform.localScale.x;
                SetPosition(m_aureoleSprite.transform, SimulatorExtensions.AureoleOffset);
            }
            else
            {
                m_aureoleSprite.transform.localScale = m_aureoleDefaultScale * m_avatarPawn.BodyScale;
                SetPosition(m_aureoleSprite.transform, SimulatorExtensions.AureoleOffset);
            }

            // The local character's aureole is only rescaled; its visibility state is never
            // changed here.
            if (m_character.IsLocalCharacter)
            {
                return;
            }

            bool show = true;
            show &= !(m_fakeableElement != null); // Hide aureole when transformed to grass
            show &= (m_avatarVisibility != VisibilityType.Invisible && m_avatarVisibility != VisibilityType.AlphaInvisible);
            // An aureole that may show follows the avatar's state, so it fades with it in smoke or
            // grass. Otherwise it is forced Invisible.
            VisibilityType newVisibility = show ? m_avatarVisibility : VisibilityType.Invisible;
            if (m_aureoleVisibility != newVisibility)
            {
                ChangeVisibilityHelper(m_aureoleVisibility, newVisibility, m_aureole.gameObject, m_aureole);
                m_aureoleVisibility = newVisibility;
            }
        }

        /// <summary>
        /// Transform smoothing is on when the scene enables it and the character is either
        /// replayed, remote, or the local character while it cannot move.
        /// </summary>
        private void UpdateSmoothEnabled()
        {
            GetComponent<TransformPawn>().SmoothEnabled = ScenePawn.EnableTransformSmooth &&
                (m_character.Simulator is ReplaySimulator || !m_character.IsLocalCharacter || !m_character.Motion.CanMove());
        }


        /// <summary>
        /// While holding a Fake that has a fakeable element, a copy of that element's grass prefab
        /// replaces the avatar, created only once. In any other case the copy is released.
        /// </summary>
        private void UpdateFakeableElement()
        {
            var fake = m_character.ItemPicker != null ? m_character.ItemPicker.HoldingItem as Fake : null;
            if (fake != null && fake.FakeableElement != null)
            {
                if (!m_fakeableElement)
                {
                    var grassGroupPawn = fake.FakeableElement.Context as GrassGroupPawn;
                    if (grassGroupPawn)
                    {
                        m_fakeableElement = ScenePawn.GameObjectPool.CreateInstance(grassGroupPawn.GrassPrefab, m_modelRoot);
                        m_fakeableElement.transform.localPosition = Vector3.zero;
                    }
                }
            }
            else
            {
                ReleaseFakeableElement();
            }
        }

        private void ReleaseFakeableElement()
        {
            if (m_fakeableElement)
            {
                ScenePawn.GameObjectPool.ReleaseInstance(m_fakeableElement);
                m_fakeableElement = null;
            }
        }

        /// <summary>
        /// Only the local character has an aiming arrow. At game over the aimable is cleared, which
        /// stops the per-frame rotation and hides the arrow.
        /// </summary>
        private void UpdateAimingArrow()
        {
            if (!m_character.IsLocalCharacter)
            {
                return;
            }

            // The first component that both implements IAimable and can aim right now becomes the
            // aimable.
            m_aimable = m_character.GameManager.ProcessController.IsGameOver ? null : m_character.FindComponent(IsAimableComponent) as IAimable;
            m_aimingArrow.gameObject.SetActive(m_aimable != null);
        }

        private bool IsAimableComponent(Brivabex.Protocol.Battle.Component c)
        {
            var aimable = c as IAimable;
            return aimable != null && aimable.CanAim();
        }

        /// <summary>
        /// Keeps exactly one ghost instance while the mouse is ghost-appearing, a ghost or
        /// ghost-disappearing, and releases it in every other case, including for cats.
        /// </summary>
        private void UpdateGhostPawn()
        {
            if (m_character.Mouse != null)
            {
                if (m_character.Mouse.IsGhost || m_character.Mouse.IsGhostAppear || m_character.Mouse.IsGhostDisappear)
                {
                    if (m_ghostPawn == null)
                    {
                        var ghostInstance = ScenePawn.GameObjectPool.CreateInstance(m_ghostPrefab.gameObject, m_avatarRoot);
                        m_ghostPawn = ghostInstance.GetComponent<GhostPawn>();
                        m_ghostPawn.Initialize(ScenePawn, m_character.Mouse);
                    }
                    return;
                }
            }

            ReleaseGhostPawn();
        }

        private void ReleaseGhostPawn()
        {
            if (m_ghostPawn)
            {
                ScenePawn.GameObjectPool.ReleaseInstance(m_ghostPawn.gameObject);
                m_ghostPawn = null;
            }
        }

        /// <summary>
        /// The trail shows only on the ground, outside vehicles and grass, while not running,
        /// rolling or using Bigger, and while the avatar is not fully hidden.
        /// </summary>
        private void UpdateTrail()
        {
            bool show = true;
            show &= !m_character.SkillManager.IsUnderGround;
            show &= !m_character.SkillManager.IsAir;
            if (m_character.VehicleDriver != null)
            {
                show &= !m_character.VehicleDriver.IsDriving;
            }
            if (m_character.GrassHider != null)
            {
                show &= !m_character.GrassHider.IsInGrass;
            }
            if (m_character.Runner != null)
            {
                show &= !m_character.Runner.IsRolling && !m_character.Runner.IsRunning;
            }
            var bigger = m_character.CharacterSkill as Bigger;
            if (bigger != null)
            {
                show &= !bigger.IsBeingUsed;
            }
            show &= (m_avatarVisibility != VisibilityType.Invisible && m_avatarVisibility != VisibilityType.AlphaInvisible);

            if (show)
            {
                TryAttachTrail();
            }
            else
            {
                DetachTrail();
            }
        }

        /// <summary>
        /// Any existing trail is detached first, so at most one instance is bound to this pawn.
        /// </summary>
        private void AttachTrail()
        {
            if (m_trail != null)
            {
                DetachTrail();
            }

            m_trail = ScenePawn.GameObjectPool.CreateInstance(m_trailEffect.gameObject, m_modelRoot).GetComponent<CharacterTrailPawn>();
            m_trail.Initialize(ScenePawn, m_character);
        }

        /// <summary>
        /// Adds two conditions to AttachTrail: no trail may already exist, and the character must
        /// not be grass hiding.
        /// </summary>
        private void TryAttachTrail()
        {
            if (m_trail == null && !m_character.GrassHider.IsHiding)
            {
                AttachTrail();
            }
        }

        /// <summary>
        /// The trail's own Detach method handles the instance; this pawn only drops its reference.
        /// </summary>
        internal void DetachTrail()
        {
            if (m_trail != null)
            {
                m_trail.Detach();
                m_trail = null;
            }
        }

        /// <summary>
        /// Opens only if the hint is currently hidden. The scale is the diameter, so a radius of 3
        /// gives a scale of 6, and a new radius while the hint is open is ignored.
        /// </summary>
        internal void ShowRangeHint(float radius)
        {
            if (!m_rangeHint.gameObject.activeSelf)
            {
                m_rangeHint.gameObject.SetActive(true);
                m_rangeHint.localScale = Vector3.one * radius * 2;
                m_rangeHintTween.DORestart(false);
            }
        }

        /// <summary>
        /// Rewinding the tween resets its animation, so the next ShowRangeHint restarts it from the
        /// beginning.
        /// </summary>
        internal void HideRangeHint()
        {
            if (m_rangeHint.gameObject.activeSelf)
            {
                m_rangeHint.gameObject.SetActive(false);
                m_rangeHintTween.DORewind();
            }
        }

        public Character Character
        {
            get { return m_character; }
        }

        public Transform ModelRoot
        {
            get { return m_modelRoot; }
        }

        public Transform AvatarRoot
        {
            get { return m_avatarRoot; }
        }

        /// <summary>
        /// The last value computed by UpdateVisibility, not recomputed on read.
        /// </summary>
        public bool Visibility
        {
            get { return m_visibility; }
        }

        internal AvatarPawn AvatarPawn
        {
            get { return m_avatarPawn; }
        }

        internal SpritesTransparentControl TransparentControl
        {
            get { return m_transparentControl; }
        }

        internal GhostPawn GhostPawn
        {
            get { return m_ghostPawn; }
        }

        internal CharacterEffectManager EffectManager
        {
            get { return m_effectManager; }
        }

        internal VehiclePawn VehiclePawn
        {
            get { return m_vehiclePawn; }
        }

        /// <summary>
        /// The avatar state last applied by UpdateAvatar; VehiclePawn receives the same value.
        /// </summary>
        internal VisibilityType AvatarVisibility
        {
            get { return m_avatarVisibility; }
        }

        /// <summary>
        /// True with no local player, for the local character itself, and for characters on an
        /// enemy team of the local player.
        /// </summary>
        private bool ShowAureole
        {
            get
            {
                return ScenePawn.LocalPlayer == null || m_character.IsLocalCharacter || ScenePawn.LocalPlayer.Team.IsEnemy(m_character.Team);
            }
        }

        /// <summary>
        /// Visible and Invisible switch the root object on or off. The two alpha states keep it
        /// active and fade the sprites to 0 or to m_hideFadeAlpha.
        /// </summary>
        internal enum VisibilityType
        {
            Visible,
            Invisible,
            AlphaInvisible,
            AlphaVisible,
        }


        /// <summary>
        /// Lists the serialized prefabs this pawn spawns, so the scene can warm them before the
        /// battle.
        /// </summary>
        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get
            {
                yield return m_catScoreEffect.gameObject;
                yield return m_mouseScoreEffect.gameObject;
                yield return m_mouseRebornEffect.gameObject;
                yield return m_catRebornEffect.gameObject;
                yield return m_aimingArrowPrefab;
                yield return m_ghostPrefab.gameObject;
                yield return m_trailEffect;
            }
        }
    }
}
