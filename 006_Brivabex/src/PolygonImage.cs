using UnityEngine;
using UnityEngine.UI;

// -------------------------------------------------------
//
//  自定义可交互区域
//  将本Component加载到从Image继承的对象时，将图像点击可交互区域变更为PolygonCollider2D中的设置区域
//  也可以在PolygonCollider2D的Edit模式下设置点
//
// -------------------------------------------------------


[RequireComponent(typeof(PolygonCollider2D))]
public class PolygonImage : Image
{
	protected PolygonImage()
	{
		useLegacyMeshGeneration = true;
	}

	private PolygonCollider2D Polygon
	{
		get
		{
			// The collider lookup is done once and then cached.
			if (areaPolygon != null)
				return areaPolygon;
			
			areaPolygon = GetComponent<PolygonCollider2D>();
			return areaPolygon;
		}        
	}
	private PolygonCollider2D areaPolygon;

	/// <summary>
	/// 清除Image原本绘制的mesh，保持图像完全透明
	/// </summary>
	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}

	public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		// Only points inside the PolygonCollider2D register as hits. Clicks elsewhere in the rect
		// reach whatever lies behind it.
		// On a screen-space overlay canvas there is no event camera and world space matches screen space.
		Vector2 worldPoint = eventCamera != null ? (Vector2)eventCamera.ScreenToWorldPoint(screenPoint) : screenPoint;
		return Polygon.OverlapPoint(worldPoint);
	}
}
