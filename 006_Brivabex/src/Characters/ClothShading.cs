/*
 * Tints a character's clothing piece by piece. On Awake each Piece gets its own Sprites/Default
 * material, shared by all of its sprite renderers, and its sprite meshes receive the colour
 * directly. ApplyColor(skin) copies colours from the skin's custom parameters onto pieces with
 * matching names, then pushes each piece's colour to its material and meshes. ApplyColor depends
 * on Awake having run, because the material is created there.
 */
using System.Linq;
using UnityEngine;
using Brivabex.Protocol.Characters;

namespace Brivabex.Characters
{
    public class ClothShading : CmBehaviour
    {
        [System.Serializable]
        public class Piece
        {
            [SerializeField]
            private string m_name;
            [SerializeField]
            private SpriteRenderer[] m_spriteRenderers;
            [SerializeField]
            private Anima2D.SpriteMeshInstance[] m_spriteMeshes;
            private Material m_material;
            [SerializeField]
            private Color m_color = Color.white;
            public void Initialize(GameObject go)
            {
                // Because each piece gets a new material, changing its colour recolours only this
                // piece's renderers and not other objects that use the default shader.
                m_material = new Material(Shader.Find("Sprites/Default"));
                m_material.color = m_color;
                foreach (var spriteRenderer in m_spriteRenderers)
                {
                    if (!spriteRenderer)
                    {
                        Debug.LogWarning("Empty sprite renderer element", go);
                        continue;
                    }
                    // sharedMaterial is assigned so that all of the piece's renderers reference
                    // this one material and follow its colour.
                    spriteRenderer.sharedMaterial = m_material;
                }
                foreach (var spriteMesh in m_spriteMeshes)
                {
                    if (!spriteMesh)
                    {
                        Debug.LogWarning("Empty sprite mesh element", go);
                        continue;
                    }
                    spriteMesh.color = m_color;
                }
            }
            public void ApplyColor()
            {
                // The renderers follow through the shared material, so only the meshes need their
                // colour set one by one; unassigned meshes are skipped.
                m_material.color = m_color;
                foreach (var spriteMesh in m_spriteMeshes)
                {
                    if (spriteMesh)
                    {
                        spriteMesh.color = m_color;
                    }
                }
            }
            public string Name
            {
                get { return m_name; }
            }
            public Color Color
            {
                get { return m_color; }
                set { m_color = value; }
            }
        }
        [SerializeField]
        private Piece[] m_cloth;
        public ClothShading()
        {
        }
        private void Awake()
        {
            Initialize();
        }
        private void Initialize()
        {
            foreach (Piece piece in m_cloth)
            {
                if (piece == null)
                {
                    this.LogWarning("Empty cloth element");
                    continue;
                }
                piece.Initialize(gameObject);
            }
        }
        public void ApplyColor()
        {
            foreach (Piece piece in m_cloth)
            {
                if (piece != null)
                {
                    piece.ApplyColor();
                }
            }
        }
        public void ApplyColor(CharacterProps.Skin skin)
        {
            foreach (var param in skin.CustomParameters)
            {
                // The first piece with a matching name wins. Parameter names with no match are
                // logged and ignored, and pieces the skin does not name keep their current colour.
                Piece p = Cloth.FirstOrDefault(t => t.Name == param.Name);
                if (p != null)
                {
                    p.Color = new Color(param.Color.R, param.Color.G, param.Color.B, param.Color.A);
                }
                else
                {
                    this.LogWarning("Cloth piece '{0}' not found", param.Name);
                }
            }
            ApplyColor();
        }
        public Piece[] Cloth
        {
            get { return m_cloth; }
        }
    }
}
