/*
 * Drives the "_BlendFactor" float of a level-mesh material to show whether a speed-changeable area
 * is speeding up or slowing down. Initialize subscribes to four controller events, finds the
 * material for the controller's group, and replays the controller's current state through the
 * matching handler. A change handler tweens from the material's present value to the endpoint for
 * the new state. A hold handler then loops back and forth between that state's idle min and max.
 * Each handler disposes the previous tween first, so only one runs at a time, and OnDispose
 * disposes the last one.
 */
extern alias CmProtocol;

namespace Brivabex.Battle
{
    using CmProtocol::Brivabex.Protocol.Battle;
    using DG.Tweening;
    using Dvm;
    using System;
    using UnityEngine;

    public class SpeedChangeableAreaControllerPawn : ItemSceneElementPawn
    {
        #region Fields

        /// <summary>
        /// Taken from sharedMaterials, so changing it affects every renderer using this material,
        /// not only this pawn.
        /// </summary>
        private Material m_material;
        private SpeedChangeableAreaController m_controller;
        private CmTween m_tween;
        private float m_changeDuration;

        [SerializeField]
        private float m_speedUpIdleMinValue = -0.1f;

        [SerializeField]
        private float m_speedUpIdleMaxValue = 0.1f;

        [SerializeField]
        private float m_speedDownIdleMinValue = 0.9f;

        [SerializeField]
        private float m_speedDownIdleMaxValue = 1.1f;

        [SerializeField]
        private float m_animationDuration = 1f;

        #endregion Fields

        #region Methods

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            this.m_controller = ((SceneElement)this.Entity).SpeedChangeableAreaController;
            this.m_controller.OnSpeedDownChangeStarted += this.OnSpeedDownChangeStarted;
            this.m_controller.OnSpeedDownHoldStarted += this.OnSpeedDownHoldStarted;
            this.m_controller.OnSpeedUpChangeStarted += this.OnSpeedUpChangeStarted;
            this.m_controller.OnSpeedUpHoldStarted += this.OnSpeedUpHoldStarted;

            var materials = GameObject.Find("LevelMesh").GetComponent<MeshRenderer>().sharedMaterials;
            var materialName = "Atlas_SpeedUp_" + this.m_controller.Template.Group;
            this.m_material = Array.Find(materials, x => x.name == materialName);
            // Array.Find returns null when no material has the expected name, so a level without
            // the group's material fails here instead of inside a handler.
            if (!this.m_material)
            {
                throw new ArgumentNullException(string.Format("No {0} Material", materialName));
            }

            // The template value is treated as milliseconds and converted to the seconds DOTween
            // uses, so 1500 gives a 1.5 s transition.
            this.m_changeDuration = ((SpeedChangeableAreaControllerTemplate)this.m_controller.ElementTemplate).SpeedChangeDuration / 1000f;

            // Transitions are checked before settled states, so a pawn created mid-change resumes
            // the tween instead of jumping to the hold loop. A controller in none of the four
            // states is rejected.
            if (this.m_controller.IsSpeedUpChanging)
            {
                // The handlers ignore their sender, so null is passed.
                OnSpeedUpChangeStarted(null);
            }
            else if (this.m_controller.IsSpeedDownChanging)
            {
                OnSpeedDownChangeStarted(null);
            }
            else if (this.m_controller.IsSpeedUp)
            {
                OnSpeedUpHoldStarted(null);
            }
            else if (this.m_controller.IsSpeedDown)
            {
                OnSpeedDownHoldStarted(null);
            }
            else
            {
                throw new NotSupportedException("Error Status!");
            }
        }

        protected override void OnRelease()
        {
            this.m_controller.OnSpeedDownChangeStarted -= this.OnSpeedDownChangeStarted;
            this.m_controller.OnSpeedDownHoldStarted -= this.OnSpeedDownHoldStarted;
            this.m_controller.OnSpeedUpChangeStarted -= this.OnSpeedUpChangeStarted;
            this.m_controller.OnSpeedUpHoldStarted -= this.OnSpeedUpHoldStarted;

            base.OnRelease();
        }

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref this.m_tween);

            base.OnDispose();
        }

        private void OnSpeedDownChangeStarted(SpeedChangeableAreaController sender)
        {
            DisposableObject.SafeDispose(ref this.m_tween);

            // The getter returns a start value read once here, so the tween begins wherever the
            // previous tween left off (e.g. 0.05 from the speed-up loop) and ends at 0.9, where
            // the speed-down hold loop begins.
            var startValue = this.m_material.GetFloat("_BlendFactor");
            this.m_tween = DOTween.To(() => startValue, (x) =>
            {
                this.m_material.SetFloat("_BlendFactor", x);
            }, this.m_speedDownIdleMinValue, this.m_changeDuration);
        }

        private void OnSpeedDownHoldStarted(SpeedChangeableAreaController sender)
        {
            DisposableObject.SafeDispose(ref this.m_tween);

            // Loops without end (-1): with the defaults it goes from 0.9 to 1.1 and back, one
            // second each way, until the next handler disposes it.
            this.m_tween = DOTween.To(() => this.m_speedDownIdleMinValue, (x) =>
            {
                this.m_material.SetFloat("_BlendFactor", x);
            }, this.m_speedDownIdleMaxValue, this.m_animationDuration).SetLoops(-1, LoopType.Yoyo);
        }

        private void OnSpeedUpChangeStarted(SpeedChangeableAreaController sender)
        {
            DisposableObject.SafeDispose(ref this.m_tween);

            var startValue = this.m_material.GetFloat("_BlendFactor");
            this.m_tween = DOTween.To(() => startValue, (x) =>
            {
                this.m_material.SetFloat("_BlendFactor", x);
            }, this.m_speedUpIdleMaxValue, this.m_changeDuration);
        }

        private void OnSpeedUpHoldStarted(SpeedChangeableAreaController sender)
        {
            DisposableObject.SafeDispose(ref this.m_tween);

            // Starts at the max, where the speed-up change tween ends, so the handoff into the
            // loop has no jump.
            this.m_tween = DOTween.To(() => this.m_speedUpIdleMaxValue, (x) =>
            {
                this.m_material.SetFloat("_BlendFactor", x);
            }, this.m_speedUpIdleMinValue, this.m_animationDuration).SetLoops(-1, LoopType.Yoyo);
        }

        #endregion Methods
    }
}
