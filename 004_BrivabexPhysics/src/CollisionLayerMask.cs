using System;
namespace Brivabex.Physics
{
    public sealed class CollisionLayerMask
    {
        /// <summary>
        /// With 31 layers, 1 &lt;&lt; layer reaches at most bit 30 and stays a positive int.
        /// </summary>
        internal const int MaxLayers = 31;
        private int[] m_masks = new int[MaxLayers];
        internal CollisionLayerMask()
        {
        }
        /// <summary>
        /// Layers are not range-checked here. A null array gives 0. ToMasks(1, 3) = 2 | 8 = 10.
        /// </summary>
        public static int ToMasks(params int[] layers)
        {
            int masks = 0;
            if (layers != null)
            {
                foreach (var layer in layers)
                    masks |= 1 << layer;
            }
            return masks;
        }
        public void SetMask(int layer0, int layer1, bool value)
        {
            if (layer0 < 0 || layer0 >= MaxLayers) throw new ArgumentOutOfRangeException("layer0");
            if (layer1 < 0 || layer1 >= MaxLayers) throw new ArgumentOutOfRangeException("layer1");
            // Both directions are written, so GetMask(a, b) always equals GetMask(b, a).
            if (value)
            {
                m_masks[layer0] |= (1 << layer1);
                m_masks[layer1] |= (1 << layer0);
            }
            else
            {
                m_masks[layer0] &= ~(1 << layer1);
                m_masks[layer1] &= ~(1 << layer0);
            }
        }
        public bool GetMask(int layer0, int layer1)
        {
            if (layer0 < 0 || layer0 >= MaxLayers) throw new ArgumentOutOfRangeException("layer0");
            if (layer1 < 0 || layer1 >= MaxLayers) throw new ArgumentOutOfRangeException("layer1");
            return (m_masks[layer0] & (1 << layer1)) != 0;
        }
        /// <summary>
        /// Bit i of the result is set when this layer collides with layer i.
        /// </summary>
        public int GetMasks(int layer)
        {
            if (layer < 0 || layer >= MaxLayers) throw new ArgumentOutOfRangeException("layer");
            return m_masks[layer];
        }
    }
}
