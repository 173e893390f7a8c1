/*
 * Gives a map object its z from its world y and layer.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    public static class MapStuffDepth
    {
        public static float GetZ(float yInWorldSpace, float unitHeight, int mapHeight, int layer, float depthInterval)
        {
            var layerOffset = mapHeight * depthInterval * layer;
            // E.g. mapHeight 10, unitHeight 1, layer 1, depthInterval 0.01: y 2 gives -0.18, y 8
            // gives -0.12, so lower objects get smaller z.
            return -(layerOffset + (mapHeight * unitHeight - yInWorldSpace) * depthInterval);
        }
    }
}
