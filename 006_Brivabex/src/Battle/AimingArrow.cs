/*
 * Drives an arrow made of a "Body" child with a "Head" child under it. Rotate turns the whole
 * arrow about z, Resize stretches the body along local y to reach a length while shrinking the
 * head back, and SetColor tints both parts. Awake must run first, since every other method uses
 * the transforms and scales it stores.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    internal class AimingArrow : CmBehaviour
    {
        [SerializeField]
        private float m_headSize = 0.5f;

        [SerializeField]
        private float m_bodySize = 3f;

        [SerializeField]
        private float m_tailSize = 0.5f;

        private Transform m_head;
        private Transform m_body;

        private Vector3 m_headInitialScale;
        private Vector3 m_bodyInitialScale;

        private void Awake()
        {
            m_body = transform.Find("Body");
            m_head = m_body.Find("Head");

            m_headInitialScale = m_head.localScale;
            m_bodyInitialScale = m_body.localScale;
        }

        public void Rotate(float angle)
        {
            // Adds a half turn: an angle of 0 gives a 180-degree rotation.
            var rotation = Quaternion.AngleAxis(angle + 180, new Vector3(0, 0, 1));
            transform.localRotation = rotation;
        }

        public void Resize(float size)
        {
            // Leaves at least 0.1 of body; with the defaults any size under 1.1 becomes 1.1.
            size = Mathf.Max(m_headSize + m_tailSize + 0.1f, size);

            var bodyLength = size - m_headSize - m_tailSize;
            // With the defaults, size 5 gives body length 4 and scale y 4/3; ResetSize (size 4)
            // gives scale y 1.
            var bodyScaleY = bodyLength / m_bodySize;
            m_body.localScale = new Vector3(m_bodyInitialScale.x, bodyScaleY, m_bodyInitialScale.z);

            var headScaleX = m_headInitialScale.x / m_body.localScale.x * m_bodyInitialScale.x;
            // Head is a child of Body, so dividing by the body's scale cancels the stretch and the
            // head keeps its look; x and z come out unchanged because the body keeps its initial x
            // and z.
            var headScaleY = m_headInitialScale.y / m_body.localScale.y * m_bodyInitialScale.y;
            var headScaleZ = m_headInitialScale.z / m_body.localScale.z * m_bodyInitialScale.z;

            m_head.localScale = new Vector3(headScaleX, headScaleY, headScaleZ);
        }

        public void ResetSize()
        {
            Resize(m_headSize + m_bodySize + m_tailSize);
        }

        public void SetColor(Color color)
        {
            m_body.GetComponent<SpriteRenderer>().color = color;
            m_head.GetComponent<SpriteRenderer>().color = color;
        }
    }
}
