/*
 * Copies a serialized float sorting order, truncated to int, onto the SpriteMeshInstance every
 * Update, in edit mode as well as play mode.
 */
using Anima2D;
using UnityEngine;

namespace Brivabex
{
    [RequireComponent(typeof(SpriteMeshInstance))]
    [ExecuteInEditMode]
    public class SpriteMeshInstanceOrder : MonoBehaviour
    {
        private void Awake()
        {
            m_smi = GetComponent<SpriteMeshInstance>();
        }

        void Update()
        {
            m_smi.sortingOrder = (int)m_sortingOrder;
        }

        [SerializeField]
        float m_sortingOrder;

        SpriteMeshInstance m_smi;
    }
}
