/*
 * Shows, hides or fades a GameObject tree by changing only its renderers, leaving active flags and
 * scripts untouched.
 */
using UnityEngine;

namespace Brivabex.Battle
{
    internal static class GameObjectExtensions
    {
        public static void SetVisibility(this GameObject go, bool visibility)
        {
            // Switches Renderer and AnimatableSpriteRenderer components on this object, then
            // recurses into each child.
            var renderers = go.GetComponents<Renderer>();
            foreach (var renderer in renderers)
            {
                renderer.enabled = visibility;
            }

            var spriteRenderers = go.GetComponents<AnimatableSpriteRenderer>();
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.enabled = visibility;
            }

            foreach (Transform child in go.transform)
            {
                SetVisibility(child.gameObject, visibility);
            }
        }

        public static void SetAlpha(this GameObject go, float alpha)
        {
            // GetComponentsInChildren includes the object itself but skips inactive ones; Color is
            // a struct, so it is copied, its alpha changed and written back, keeping RGB.
            var renderers = go.GetComponentsInChildren<SpriteRenderer>();
            foreach (var renderer in renderers)
            {
                var renderColor = renderer.color;
                renderColor.a = alpha;
                renderer.color = renderColor;
            }
        }
    }
}
