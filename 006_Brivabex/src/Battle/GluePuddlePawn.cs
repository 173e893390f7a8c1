/*
 * Shows a glue puddle item in its team colour, but keeps its model hidden until the puddle is
 * used. Initialize hooks the puddle's OnUsed event, and an already-used puddle is shown at once.
 * Release unhooks the event and hides the model again for pool reuse.
 */
using UnityEngine;


using Brivabex.Protocol.Battle;

namespace Brivabex.Battle
{
    internal class GluePuddlePawn : ItemSceneElementPawn
    {
        private UnityEngine.Transform m_model;
        private GluePuddle m_gluePuddle;
        private SpriteRenderer m_spriteRenderer;

        /// <summary>
        /// Expects a child named GluePuddle that has a SpriteRenderer. Both lookups happen once per
        /// instance.
        /// </summary>
        void Awake()
        {
            m_model = transform.Find("GluePuddle");
            m_spriteRenderer = m_model.GetComponent<SpriteRenderer>();
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);
            m_gluePuddle = ((Item)Entity).GluePuddle;
            // A puddle that was used before this pawn existed gets no OnUsed event, so it is shown
            // here directly.
            if (m_gluePuddle.IsUsed)
            {
                UpdateVisibility();
            }

            m_gluePuddle.OnUsed += GluePuddle_OnUsed;

            var __teamColor = ScenePawn.GetTeamColor(m_gluePuddle.Team.TeamId);
            if (__teamColor != null)
            {
                m_spriteRenderer.color = __teamColor.Value;
            }
        }

        protected override void OnRelease()
        {
            m_gluePuddle.OnUsed -= GluePuddle_OnUsed;
            m_gluePuddle = null;
            // Hides the model again so that a pooled instance starts out invisible.
            m_model.gameObject.SetActive(false);

            base.OnRelease();
        }

        private void GluePuddle_OnUsed(PickableItem sender, ItemPicker picker)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Visibility only ever turns on here, and turning it off is left to OnRelease.
        /// </summary>
        private void UpdateVisibility()
        {
            m_model.gameObject.SetActive(true);
        }
    }
}
