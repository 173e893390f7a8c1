/*
 * Switches a storage spot's Animator "State" between Idle, Completion and Frozen. It listens to
 * its own CheeseStorageSpot for transported cheese and to the scene's shared spawner for spawn
 * completion and enabling. OnRelease removes the same four handlers. Completion is set when cheese
 * arrives and is kept until its clip ends. After that, UpdateAnimatorState picks Idle while the
 * spawner is disabled and Frozen otherwise.
 */
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
    public class NewCheeseStorageSpotPawn : ItemSceneElementPawn
    {
        private enum AnimatorState
        {
            Idle,
            Completion,
            Frozen,
        }

        private Animator m_animator;

        private CheeseStorageSpot m_cheeseStorageSpot;

        private CheeseSpawner2 m_cheeseSpawner;

        private void Awake()
        {
            m_animator = GetComponent<Animator>();
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);
            m_cheeseStorageSpot = ((SceneElement) Entity).CheeseStorageSpot;
            m_cheeseSpawner = ScenePawn.Scene.CheeseSpawner2;
            m_cheeseStorageSpot.OnCheeseTransported += OnCheeseTransported;
            m_cheeseStorageSpot.OnCheeseStorageSpotTouched += OnCheeseStorageSpotTouched;
            m_cheeseSpawner.OnSpawnCompleted += CheeseSpawner_OnSpawnCompleted;
            m_cheeseSpawner.OnEnabled += CheeseSpawner_OnEnabled;
            UpdateAnimatorState();
        }

        protected override void OnRelease()
        {
            m_cheeseStorageSpot.OnCheeseTransported -= OnCheeseTransported;
            m_cheeseStorageSpot.OnCheeseStorageSpotTouched -= OnCheeseStorageSpotTouched;
            m_cheeseSpawner.OnSpawnCompleted -= CheeseSpawner_OnSpawnCompleted;
            m_cheeseSpawner.OnEnabled -= CheeseSpawner_OnEnabled;
            base.OnRelease();
        }

        /// <summary>
        /// Only the Completion clip's end triggers a re-evaluation, which ends the hold that
        /// OnCheeseTransported and CheeseSpawner_OnEnabled keep in place.
        /// </summary>
        public void OnAnimationEnd(string state)
        {
            if (state == "Completion")
            {
                UpdateAnimatorState();
            }
        }

        private void OnCheeseStorageSpotTouched(CheeseStorageSpot sender, Protocol.Battle.Character character)
        {
        }

        private void OnCheeseTransported(CheeseStorageSpot sender, CheeseTransporter transporter, Cheese cheese)
        {
            // Any cheese arrival plays Completion, whichever transporter or cheese delivered it.
            m_animator.SetInteger("State", (int) AnimatorState.Completion);
        }

        private void CheeseSpawner_OnSpawnCompleted(CheeseSpawner2 sender, CheeseLamp spawningLamp)
        {
            UpdateAnimatorState();
        }

        private void CheeseSpawner_OnEnabled(CheeseSpawner2 sender)
        {
            // Skipped while Completion plays, so enabling the spawner does not cut the clip short;
            // OnAnimationEnd("Completion") catches up afterwards.
            if (m_animator.GetInteger("State") != (int) AnimatorState.Completion)
            {
                UpdateAnimatorState();
            }
        }

        /// <summary>
        /// Idle only when the spawner reports IsDisabled; in every other spawner state, idle or
        /// spawning included, the spot shows Frozen.
        /// </summary>
        private void UpdateAnimatorState()
        {
            if (m_cheeseSpawner.IsDisabled)
            {
                m_animator.SetInteger("State", (int) AnimatorState.Idle);
            }
            else
            {
                m_animator.SetInteger("State", (int) AnimatorState.Frozen);
            }
        }
    }
}
