/*
 * Tints a broom's second body sprite with one color picked from a serialized list, using a seeded
 * random generator so that a given seed picks a given index.
 */
using System;
using UnityEngine;

namespace Brivabex.Battle
{
    internal class BroomSkin : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer m_body2 = null;

        [SerializeField]
        private Color[] m_colors = null;

        public BroomSkin()
        {
        }

        #region Unity
        private void OnEnable()
        {
            if (m_colors == null || m_colors.Length == 0)
            {
                // This check runs at enable time because Initialize would fail on an empty or
                // missing list.
                throw new InvalidOperationException("No color set");
            }
        }
        #endregion

        public void Initialize(int seed)
        {
            System.Random r = new System.Random(seed);
            // The upper bound is exclusive, so with 4 colors the index falls between 0 and 3.
            int colorIndex = r.Next(0, m_colors.Length);
            var color = m_colors[colorIndex];

            m_body2.color = color;
        }
    }
}
