/*
 * Drives this lamp's Animator "State" integer from the scene's shared CheeseSpawner2. Initialize
 * caches the lamp and the spawner, sets the lamp's Context to this pawn, subscribes to five
 * spawner events and sets a first state. OnRelease removes the same five handlers and clears
 * Context. An event about this lamp sets a state directly. An event about another lamp falls back
 * to UpdateAnimatorState, which reads the spawner's flags. OnAnimationEnd re-derives the state
 * after the Complete or AcceptPotion clip ends.
 */
using Brivabex.Protocol.Battle;
using UnityEngine;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    public class NewCheeseLampPawn : ItemSceneElementPawn
    {
        /// <summary>
        /// The enum is cast to int and written to the Animator's "State" parameter, so Idle sends 0
        /// and Producing sends 5; reordering the members changes the numbers the Animator receives.
        /// </summary>
        private enum AnimatorState
        {
            Idle,
            Charge,
            AcceptPotion,
            Complete,
            Hide,
            Producing,
        }

        public Transform PotionTweenPosition;
        public Transform AcceptEffectPosition;

        private Animator m_animator;
        private Transform m_torchLeft;
        private Transform m_torchRight;

        private CheeseLamp m_cheeseLamp;
        private CheeseSpawner2 m_cheeseSpawner;

        /// <summary>
        /// Both torches are found by child name; Initialize positions them, so a missing child
        /// leaves a null transform there.
        /// </summary>
        private void Awake()
        {
            m_animator = GetComponent<Animator>();
            m_torchLeft = transform.Find("TorchLeft");
            m_torchRight = transform.Find("TorchRight");
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);
            m_cheeseLamp = ((SceneElement) entityPawn.Entity).CheeseLamp;
            m_cheeseLamp.Context = this;
            m_cheeseSpawner = ScenePawn.Scene.CheeseSpawner2;
            m_cheeseSpawner.OnEnergyCharged += CheeseSpawner_OnEnergyCharged;
            m_cheeseSpawner.OnSpawnStarted += CheeseSpawner_OnSpawnStarted;
            m_cheeseSpawner.OnSpawnCompleted += CheeseSpawner_OnSpawnCompleted;
            m_cheeseSpawner.OnEnabled += CheeseSpawner_OnEnabled;
            m_cheeseSpawner.OnDisabled += CheeseSpawner_OnDisabled;
            // Both torches are snapped to the scene template's dynamic-stuff position with offset
            // 0, through the Pawn.SetPosition overload that reuses the transform's own position.
            SetPosition(m_torchLeft);
            SetPosition(m_torchRight);
            UpdateAnimatorState();
        }

        protected override void OnRelease()
        {
            m_cheeseSpawner.OnEnergyCharged -= CheeseSpawner_OnEnergyCharged;
            m_cheeseSpawner.OnSpawnStarted -= CheeseSpawner_OnSpawnStarted;
            m_cheeseSpawner.OnSpawnCompleted -= CheeseSpawner_OnSpawnCompleted;
            m_cheeseSpawner.OnEnabled -= CheeseSpawner_OnEnabled;
            m_cheeseSpawner.OnDisabled -= CheeseSpawner_OnDisabled;
            m_cheeseLamp.Context = null;
            base.OnRelease();
        }

        public void OnAnimationEnd(string state)
        {
            if (state == "Complete" || state == "AcceptPotion")
            {
                UpdateAnimatorState();
            }
        }

        private void CheeseSpawner_OnEnergyCharged(CheeseSpawner2 sender, CheeseLamp spawningLamp, uint energy)
        {
            // A reference comparison: only the lamp the spawner is charging plays AcceptPotion,
            // and every other lamp re-derives its state from the spawner's flags.
            if (m_cheeseLamp == spawningLamp)
            {
                m_animator.SetInteger("State", (int) AnimatorState.AcceptPotion);
            }
            else
            {
                UpdateAnimatorState();
            }
        }

        private void CheeseSpawner_OnSpawnStarted(CheeseSpawner2 sender, CheeseLamp spawningLamp)
        {
            if (m_cheeseLamp == spawningLamp)
            {
                m_animator.SetInteger("State", (int) AnimatorState.Producing);
            }
            else
            {
                UpdateAnimatorState();
            }
        }

        private void CheeseSpawner_OnSpawnCompleted(CheeseSpawner2 sender, CheeseLamp spawningLamp)
        {
            if (m_cheeseLamp == spawningLamp)
            {
                m_animator.SetInteger("State", (int) AnimatorState.Complete);
            }
            else
            {
                UpdateAnimatorState();
            }
        }

        private void CheeseSpawner_OnEnabled(CheeseSpawner2 sender)
        {
            UpdateAnimatorState();
        }

        private void CheeseSpawner_OnDisabled(CheeseSpawner2 sender)
        {
            // Complete is left in place so its clip can finish; OnAnimationEnd("Complete")
            // re-derives the state afterwards.
            if (m_animator.GetInteger("State") == (int) AnimatorState.Complete)
            {
                return;
            }
            UpdateAnimatorState();
        }

        /// <summary>
        /// The flags are checked in order: idle, then spawning, then disabled. When idle with
        /// Energy 3 the lamp shows Charge, and with Energy null or 0 it shows Idle. When spawning,
        /// the spawning lamp shows Producing and all others Hide. When disabled, it shows Hide. If
        /// none of the three flags is set, the parameter keeps its current value.
        /// </summary>
        private void UpdateAnimatorState()
        {
            if (m_cheeseSpawner.IsIdle)
            {
                // Energy is nullable, and a null value is treated the same as zero.
                if (m_cheeseSpawner.Energy.HasValue && m_cheeseSpawner.Energy.Value > 0)
                {
                    m_animator.SetInteger("State", (int) AnimatorState.Charge);
                }
                else
                {
                    m_animator.SetInteger("State", (int) AnimatorState.Idle);
                }
            }
            else if (m_cheeseSpawner.IsSpawning)
            {
                if (m_cheeseLamp == m_cheeseSpawner.SpawningLamp)
                {
                    m_animator.SetInteger("State", (int) AnimatorState.Producing);
                }
                else
                {
                    m_animator.SetInteger("State", (int) AnimatorState.Hide);
                }
            }
            else if (m_cheeseSpawner.IsDisabled)
            {
                m_animator.SetInteger("State", (int) AnimatorState.Hide);
            }
        }
    }
}
