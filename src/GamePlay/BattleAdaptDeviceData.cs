/*
 * Computes a per-device offset and scale for the battle area once, in the constructor, leaving
 * zero offset and unit scale where unchanged. On a pad, point.y becomes half the gap between
 * viewWidth and battleWidth, which use the view's ratio and a fixed 22 by 13.5 ratio; otherwise
 * scaleY becomes viewWidth over 13.5.toMP().
 */
using UnityEngine;

namespace GamePlay
{
	public class BattleAdaptDeviceData
	{
		public Vector3 point;
		public float scaleX;
		public float scaleY;

		public BattleAdaptDeviceData()
		{
			float touchX = 0.0f;
			float touchY = 0.0f;
			float scaleX = 1.0f;
			float scaleY = 1.0f;
			if (SingletonData<EngineUtils>.Instance.IsPad)
			{
				Vector3 viewSize = Director.Instance.viewSize;
				Vector2 battleNodeSize = (Vector2)Space.OriginSize;
				float viewWidth = battleNodeSize.x * viewSize.y / viewSize.x;
				Vector2 battleSize = new UnityEngine.Vector2(22.0f, 13.5f);
				float battleWidth = battleNodeSize.x * battleSize.y / battleSize.x;
				touchY = (viewWidth - battleWidth) * 0.5f;
			}
			else
			{
				Vector3 viewSize = Director.Instance.viewSize;
				Vector2 battleNodeSize = (Vector2)Space.OriginSize;
				float viewWidth = battleNodeSize.x * viewSize.y / viewSize.x;
				scaleY = viewWidth / 13.5f.toMP();
			}
			this.point = new UnityEngine.Vector3(touchX, touchY);
			this.scaleX = scaleX;
			this.scaleY = scaleY;
		}
	}
}
