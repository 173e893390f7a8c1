/*
 * Mirrors a tombstone item's phase in its Animator and shows a progress bar whose width follows
 * the tombstone's energy progress. Awake caches the Root, Progress and Progress/Value children.
 * Initialize positions Root, registers Context and subscribes to OnIdle and OnDisappear, and both
 * handlers re-derive the animator state. Update reveals the bar once the owner's mouse is a ghost
 * and then scales it every frame. The Appear and Disappear states hide the bar again.
 */
using System;
using UnityEngine;

namespace Brivabex.Battle
{
    internal class NewTombstonePawn : QteProviderPawn
    {
        private enum AnimatorState
        {
            Appear,
            Idle,
            Disappear,
        }

        private Protocol.Battle.Tombstone m_tombstone;
        private Transform m_root;
        private Transform m_progress;
        private Transform m_progressValue;
        private Animator m_animator;

        private void Awake()
        {
            m_animator = GetComponent<Animator>();
            m_root = transform.Find("Root");
            m_progress = transform.Find("Progress");
            // Value is looked up under Progress, not under this object's root, so the hierarchy
            // must keep it as Progress's child.
            m_progressValue = m_progress.Find("Value");
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);
            SetPosition(m_root);
            m_tombstone = ((Protocol.Battle.Item) Entity).Tombstone;
            m_tombstone.Context = this;
            m_tombstone.OnIdle += Tombstone_OnIdle;
            m_tombstone.OnDisappear += Tombstone_OnDisappear;
            UpdateAnimatorState();
        }

        private void Tombstone_OnIdle(Protocol.Battle.Tombstone sender)
        {
            UpdateAnimatorState();
        }

        private void Tombstone_OnDisappear(Protocol.Battle.Tombstone sender)
        {
            UpdateAnimatorState();
        }

        protected override void OnRelease()
        {
            m_tombstone.OnIdle -= Tombstone_OnIdle;
            m_tombstone.OnDisappear -= Tombstone_OnDisappear;
            m_tombstone.Context = null;
            // The reference is cleared on release, and the bar is hidden so that a reused instance
            // starts without it.
            m_tombstone = null;
            m_progress.gameObject.SetActive(false);
            base.OnRelease();
        }

        private void Update()
        {
            // Once the bar is visible, its x scale equals EnergyProgress; for example, 0.5 gives
            // half the bar's local width.
            if (m_progress.gameObject.activeSelf)
            {
                m_progressValue.localScale = new Vector3(m_tombstone.EnergyProgress, 1f, 1f);
            }
            else if (m_tombstone.OwnerCharacter.Mouse.IsGhost)
            {
                m_progress.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// IsAppear, IsIdle and IsDisappear are tested in that order and the first true one wins.
        /// If none is true, the method throws InvalidOperationException, so the tombstone must be
        /// in one of these phases whenever this runs. The Idle branch leaves the bar's visibility
        /// unchanged.
        /// </summary>
        private void UpdateAnimatorState()
        {
            int state;
            if (m_tombstone.IsAppear)
            {
                state = (int) AnimatorState.Appear;
                m_progress.gameObject.SetActive(false);
            }
            else if (m_tombstone.IsIdle)
            {
                state = (int) AnimatorState.Idle;
            }
            else if (m_tombstone.IsDisappear)
            {
                state = (int) AnimatorState.Disappear;
                m_progress.gameObject.SetActive(false);
            }
            else
            {
                throw new InvalidOperationException();
            }
            m_animator.SetInteger("State", state);
        }
    }
}
