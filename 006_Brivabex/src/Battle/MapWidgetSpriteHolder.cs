/*
 * Component that exposes one sprite field, set on the object in Unity.
 */
using UnityEngine;
namespace Brivabex.Battle
    {
	public class MapWidgetSpriteHolder : MonoBehaviour
	{
		public Sprite Map;
	}
}
