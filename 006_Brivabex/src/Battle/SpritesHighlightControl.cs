/*
 * While On is true, a fixed set of sprite renderers and sprite mesh instances all use one
 * highlight material. When On turns false, each gets back the material it had at Awake.
 */
namespace Brivabex.Battle
{
    using Anima2D;
    using System;
    using UnityEngine;

    public class SpritesHighlightControl : CmBehaviour
    {
        #region Fields

        [SerializeField] private Material m_material;
        [SerializeField] private SpriteRenderer[] m_renderers;
        [SerializeField] private SpriteMeshInstance[] m_spriteMeshInstances;

        private bool m_on;
        /// <summary>
        /// Matched by index to m_spriteMeshInstances, as m_originalMaterials is to m_renderers.
        /// Restoring relies on both serialized arrays keeping their order and length after Awake.
        /// </summary>
        private Material[] m_originalMaterials;
        private Material[] m_originalSpriteMeshMaterials;

        #endregion Fields

        #region Methods

        void Awake()
        {
            // Captured only once, so a material assigned to a renderer after Awake is replaced by
            // this cached one the next time highlighting turns off.
            this.m_originalMaterials = Array.ConvertAll(this.m_renderers, r => r.sharedMaterial);
            this.m_originalSpriteMeshMaterials = Array.ConvertAll(this.m_spriteMeshInstances, r => r.sharedMaterial);
        }

        #endregion Methods

        #region Properties

        public bool On
        {
            get { return this.m_on; }
            set
            {
                // Assigning the current value does nothing, so materials are swapped only on an
                // actual change.
                if (this.m_on == value)
                {
                    return;
                }

                this.m_on = value;
                if (this.m_on)
                {
                    for (var i = 0; i < this.m_renderers.Length; ++i)
                    {
                        this.m_renderers[i].sharedMaterial = this.m_material;
                    }
                    for (var i = 0; i < this.m_spriteMeshInstances.Length; ++i)
                    {
                        this.m_spriteMeshInstances[i].sharedMaterial = this.m_material;
                    }
                }
                else
                {
                    for (var i = 0; i < this.m_renderers.Length; ++i)
                    {
                        this.m_renderers[i].sharedMaterial = this.m_originalMaterials[i];
                    }
                    for (var i = 0; i < this.m_spriteMeshInstances.Length; ++i)
                    {
                        this.m_spriteMeshInstances[i].sharedMaterial = this.m_originalSpriteMeshMaterials[i];
                    }
                }
            }
        }

        #endregion Properties
    }
}
