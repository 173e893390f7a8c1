// Anima2D: a plain stand-in for the 2-D skinned-sprite package, written from the client's calls. No mesh is
// deformed or drawn (there is no renderer); the components hold the values the client sets and reads.
using UnityEngine;

namespace Anima2D
{
    /// <summary>A sprite drawn as a mesh: its tint, material and draw order.</summary>
    public class SpriteMeshInstance : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        [SerializeField] int m_SortingOrder;

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public Material sharedMaterial
        {
            get => m_Material;
            set => m_Material = value;
        }

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }
    }

    /// <summary>An inverse-kinematics limb; the client only finds and removes these.</summary>
    public class IkLimb2D : MonoBehaviour
    {
    }
}
