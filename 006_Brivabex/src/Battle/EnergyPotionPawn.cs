/*
 * Shows an EnergyPotion item whose Body uses three DOTweenAnimation components, found by id, plus
 * a paused punch tween. Visibility follows the scene's CheeseSpawner2. The body appears when the
 * spawner is idle at Initialize or when the spawner is enabled, and plays its disappear tween when
 * spawning starts. The tween-complete callbacks chain appear into idle and hide the body after
 * disappear. A pick reparents the potion to the scene pawn and lets Update fly it toward the
 * picker, returning it to the pool on arrival or timeout. A failed pick punches it, and eating
 * spawns the preloaded eaten effect.
 */
using Brivabex.Protocol.Battle;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    internal class EnergyPotionPawn : ItemSceneElementPawn,
        ScenePawn.IPreloadEffects
    {
        [SerializeField]
        private float m_maxFlyDuration = 0.5f;
        [SerializeField]
        AutoDestroyEffect m_eatenEffectPrefab;

        private EnergyPotion m_potion;
        private CmTween m_punch;

        private Transform m_body;
        private DG.Tweening.DOTweenAnimation m_idle;
        private DG.Tweening.DOTweenAnimation m_appear;
        private DG.Tweening.DOTweenAnimation m_disappear;
        private Character m_flyTarget;
        private float m_duration;

        private void Awake()
        {
            m_body = transform.Find("Body");

            // First throws if no DOTweenAnimation on Body has the matching id, so all three ids
            // must be present.
            m_idle = m_body.GetComponents<DG.Tweening.DOTweenAnimation>().First(x => x.id == "idle");
            m_appear = m_body.GetComponents<DG.Tweening.DOTweenAnimation>().First(x => x.id == "appear");
            m_disappear = m_body.GetComponents<DG.Tweening.DOTweenAnimation>().First(x => x.id == "disappear");
            // A punch of 0.1 units in x and y over 1 s with 7 vibrations, created once and paused;
            // OnPickFailed restarts it.
            m_punch = (CmTween)m_body.DOPunchPosition(new Vector3(0.1f, 0.1f, 0), 1f, 7);
            m_punch.Pause();
        }

        protected override void OnDispose()
        {
            Dvm.DisposableObject.SafeDispose(ref m_punch);
            base.OnDispose();
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);
            m_potion = ((Item)Entity).EnergyPotion;

            m_potion.OnPicked += OnPicked;
            m_potion.OnPickFailed += OnPickFailed;
            m_potion.OnEated += OnEated;

            m_potion.Scene.CheeseSpawner2.OnSpawnStarted += CheeseSpawner2_OnSpawnStarted;
            m_potion.Scene.CheeseSpawner2.OnEnabled += CheeseSpawner2_OnEnabled;

            // Scale is reset to zero on every Initialize. The body is shown and its appear
            // animation restarted only if the spawner is idle; otherwise the body waits for the
            // spawner's OnEnabled.
            m_body.transform.localScale = Vector3.zero;
            if (m_potion.Scene.CheeseSpawner2.IsIdle)
            {
               m_body.gameObject.SetActive(true);
                m_appear.DORestartById(m_appear.id);
            }
            else
            {
                m_body.gameObject.SetActive(false);
            }
        }

        protected override void OnRelease()
        {
            m_potion.OnPicked -= OnPicked;
            m_potion.OnPickFailed -= OnPickFailed;
            m_potion.OnEated -= OnEated;

            m_potion.Scene.CheeseSpawner2.OnSpawnStarted -= CheeseSpawner2_OnSpawnStarted;
            m_potion.Scene.CheeseSpawner2.OnEnabled -= CheeseSpawner2_OnEnabled;

            m_potion = null;
            m_flyTarget = null;
            // Clearing m_flyTarget and m_duration stops Update from moving a released instance and
            // lets the next flight start from time zero.
            m_duration = 0;

            m_idle.DORewind();
            m_punch.Rewind();
            base.OnRelease();
        }

        private void Update()
        {
            if (m_flyTarget != null)
            {
                var characterPawn = m_flyTarget.Context as CharacterPawn;
                if(characterPawn != null)
                {
                    // The lerp factor is elapsed time over m_maxFlyDuration, applied each frame to
                    // the already moved position, so the approach speeds up. With 0.5 s, after
                    // 0.25 s the potion covers half the remaining gap in that frame, and by 0.5 s
                    // the factor reaches 1. Past that the timeout releases it even if the 0.01
                    // distance test never passed.
                    m_duration += Time.deltaTime;

                    var targetPosition = characterPawn.AvatarPawn.HitTransform.position - m_body.localPosition;
                    transform.position = Vector3.Lerp(transform.position, targetPosition, m_duration / m_maxFlyDuration);
                    // The lerped position is passed through the scene template's dynamic-stuff
                    // adjustment with the effect offset before the arrival test.
                    transform.position = ScenePawn.Scene.Template.GetDynamicStuffPosition(transform.position, SimulatorExtensions.EffectOffset);

                   
                    if (Vector3.Distance(transform.position, targetPosition) < 0.01f || m_duration > m_maxFlyDuration)
                    {
                        ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
                    }
                }
                else
                {
                    // If the target no longer has a CharacterPawn to fly to, the instance goes
                    // straight back to the pool.
                    ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
                }
              
            }
        }

        private void OnPicked(EnergyPotion sender, EnergyPotionPicker picker)
        {
            if (picker.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Hint", "EnergyPickup");
            }

            // Reparenting under the scene pawn keeps the world position, because the Transform
            // parent setter preserves it, and detaches the potion from its former parent before
            // Update starts the flight.
            transform.parent = ScenePawn.transform;
            var characterPawn = picker.Character.Context as CharacterPawn;
            if (characterPawn != null)
            {
                m_flyTarget = picker.Character;    
            }
            else
            {
                ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
            }
        }

        private void OnEated(EnergyPotion sender, EnergyPotionEater eater)
        {
            if (eater.IsLocalCharacter)
            {
                ScenePawn.SfxPlayer.Play("Hint", "EnergyBroken");
            }
            CreateEffectPawn(m_eatenEffectPrefab.gameObject, transform.position, Quaternion.identity, ScenePawn.transform);
        }

        private void OnPickFailed(EnergyPotion sender, EnergyPotionPicker picker)
        {
            // The error hint plays only when the picker is already at the rune manager's maximum
            // count and is the local character; the punch plays on every failure.
            if (picker.EnergyPotionCount >= picker.RuneManager.MaxPickableEnergyPotionCount)
            {
                if (picker.IsLocalCharacter)
                {
                    ScenePawn.SfxPlayer.Play("Hint", "EnergyError");
                }
            }

            m_punch.Restart();
        }

        private void CheeseSpawner2_OnSpawnStarted(CheeseSpawner2 sender, CheeseLamp spawningLamp)
        {
            m_disappear.DORestartById(m_disappear.id);
        }

        private void CheeseSpawner2_OnEnabled(CheeseSpawner2 sender)
        {
            m_body.gameObject.SetActive(true);
            m_appear.DORestartById(m_appear.id);
        }

        /// <summary>
        /// Appear completion chains into the idle animation, and disappear completion hides the
        /// body.
        /// </summary>
        public void OnCompleteTween_Appear()
        {
            m_idle.DORestartById(m_idle.id);
        }

        public void OnCompleteTween_Disappear()
        {
            m_body.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only the eaten effect prefab is listed for preloading.
        /// </summary>
        IEnumerable<GameObject> ScenePawn.IPreloadEffects.Effects
        {
            get
            {
                yield return m_eatenEffectPrefab.gameObject;
            }
        }
    }
}
