/*
 * Draws a team-tinted circle sized to the battle safety area and keeps it centred on a target
 * transform in each LateUpdate; Awake must find the two sprites before Initialize tints them.
 */
using UnityEngine;
using System.Linq;

namespace Brivabex.Battle
{
    using Protocol;
    using Protocol.Battle;
    using Transform = UnityEngine.Transform;

    class AsylumeCircle : Pawn
    {
        // Inner sprite fade color by time
        private SpriteRenderer m_fadeCircle;

        // Outer sprite scale down by time
        private SpriteRenderer m_scaleCircle;

        [SerializeField]
        private TeamColor[] m_teamColor;

        private Transform m_target;

        [System.Serializable]
        private class TeamColor
        {
            public BattleTeamId TeamId;
            public Color FadeCircleColor = Color.white;
            public Color ScaleCircleColor = Color.white;
        }

        private void Awake()
        {
            m_fadeCircle = transform.Find("Root/FadeCircle").GetComponent<SpriteRenderer>();
            m_scaleCircle = transform.Find("Root/ScaleCircle").GetComponent<SpriteRenderer>();
            // Scale is the diameter, twice SafetyAreaRadius, so a radius of 3 gives a local scale
            // of 6 on every axis.
            transform.localScale = Vector3.one * DataConfig.Battle.SafetyAreaRadius * 2;
        }

        public void Initialize(ScenePawn scenePawn, Transform target, BattleTeamId teamId)
        {
            base.Initialize(scenePawn);

            // First throws if m_teamColor has no entry for teamId; with duplicates, the earliest
            // entry wins.
            var color = m_teamColor.First(c => c.TeamId == teamId);
            m_fadeCircle.color = color.FadeCircleColor;
            m_scaleCircle.color = color.ScaleCircleColor;
            m_target = target;
        }

        private void LateUpdate()
        {
            // With no target, or one that was destroyed, the circle stays where it was last
            // placed.
            if (m_target)
            {
                SetPosition(transform, m_target.position);
            }
        }
    }
}
