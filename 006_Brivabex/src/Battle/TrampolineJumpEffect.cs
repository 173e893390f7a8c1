/*
 * Jump effect for a trampolinist. It picks its sorting layer from the jumper's rotation angle.
 * Once the jump completes, it waits for its longest trail to fade and then releases itself to the
 * pool.
 */
extern alias CmProtocol;

namespace Brivabex.Battle
{
    using CmProtocol::Brivabex.Protocol.Battle;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Rendering;

    class TrampolineJumpEffect : EffectPawn
    {
        #region Fields

        [SerializeField]
        private float m_frontAngleThreshold = 120f;

        private SortingGroup m_sortingGroup;
        private float m_destroyDelayDuration;
        private Trampolinist m_trampolinist;

        #endregion

        #region Methods

        protected override void Awake()
        {
            base.Awake();
            this.m_sortingGroup = GetComponent<SortingGroup>();
            // The release delay is the longest trail time, so all trails fade out first. At least
            // one TrailRenderer child is required, because Max throws on an empty sequence.
            this.m_destroyDelayDuration = GetComponentsInChildren<TrailRenderer>().Max(r => r.time);
        }

        public void Initialize(Trampolinist trampolinist)
        {
            this.m_trampolinist = trampolinist;            

            this.m_trampolinist.OnJumpCompleted += this.Trampolinist_OnJumpCompleted;
            // For example, an angle of 90 or -90 uses the Ground layer, while 150 or -150 uses
            // Effects.
            if (Mathf.Abs(this.m_trampolinist.Transform.RotationAngle) < this.m_frontAngleThreshold)
            {
                this.m_sortingGroup.sortingLayerName = "Ground";
            }
            else
            {
                this.m_sortingGroup.sortingLayerName = "Effects";
            }
        }

        protected override void OnRelease()
        {
            // Cancels any destroy still pending, so it cannot fire after this instance is reused.
            this.CancelInvoke("DestroyEffect");
            this.m_trampolinist.OnJumpCompleted -= this.Trampolinist_OnJumpCompleted;
            this.m_trampolinist = null;

            base.OnRelease();
        }

        #region Handler

        private void Trampolinist_OnJumpCompleted(Trampolinist sender)
        {
            // Unsubscribed right away so a second completion cannot schedule another release.
            // Removing the handler again in OnRelease is harmless.
            this.m_trampolinist.OnJumpCompleted -= this.Trampolinist_OnJumpCompleted;
            this.Invoke("DestroyEffect", this.m_destroyDelayDuration);
        }

        #endregion

        private void DestroyEffect()
        {
            this.ScenePawn.GameObjectPool.ReleaseInstance(this.gameObject);
        }

        #endregion
    }
}
