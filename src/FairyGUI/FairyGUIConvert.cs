using FairyGUI;
using UnityEngine;

namespace FairyGUI
{
	public static class FairyGUIConvert
	{
		public static Vector2 convertToNodeSpace(this GObject obj, float x, float y){
			return obj.convertToNodeSpace (new Vector3 (x, y));
		}
		
		/// <summary>
		/// The result is in the parent's local space, the space obj's own x and y are set in.
		/// Without a parent, obj's own space is used.
		/// </summary>
		public static Vector2 convertToNodeSpace(this GObject obj, Vector3 point){
			if (obj.parent != null) {
				return obj.parent.WorldToLocal (point);
			}else{
				return obj.WorldToLocal (point);
			}
		}
		
		public static Vector2 convertToWorldSpace(this GObject obj, float x, float y){
			return obj.convertToWorldSpace(new Vector3(x, y));
		}
		
		/// <summary>
		/// obj is not used. The y of point is measured from the top and flipped, e.g. y 100 on a
		/// 1920-high screen becomes 1820. A z of 0 puts the point at the camera's depth.
		/// </summary>
		public static Vector2 convertToWorldSpace(this GObject obj, Vector3 point){
			Vector3 screenPoint = point;
			screenPoint.y = Screen.height - screenPoint.y;
			screenPoint.z = 0;
			
			return Camera.main.ScreenToWorldPoint(screenPoint);
		}
	}
}
