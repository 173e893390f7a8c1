/*
 * Graphic raycaster that can be switched off from code. While EnableRaycast is false it adds no
 * hits, so this canvas ignores pointer input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Brivabex.UI
{
    internal class CmGraphicRaycaster : GraphicRaycaster
    {
        [HideInInspector]
        public bool EnableRaycast = true;

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (!EnableRaycast)
            {
                return;
            }
            base.Raycast(eventData, resultAppendList);
        }
    }
}
