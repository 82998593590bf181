/*
 * Writes local position, scale and rotation on a Transform. The float overloads build a Vector3
 * whose z is 0, and the axis setters keep the other components.
 */
using UnityEngine;

public static class TransformSetter
{
	public static void setPosition(this Transform tf, float x, float y){
		tf.setPosition (new Vector3(x, y));
	}
	
	public static void setPosition(this Transform tf, Vector3 position){
		tf.localPosition = position;
	}
	
	public static void setScale(this Transform tf, float s){
		// The z scale becomes 0, since new Vector3(s, s) leaves z at 0.
		tf.setScale (new Vector3(s, s));
	}
	
	public static void setScale(this Transform tf, float x, float y){
		tf.setScale (new Vector3(x, y));
	}
	
	public static void setScale(this Transform tf, Vector3 scale){
		tf.localScale = scale;
	}
	
	public static void setScaleX(this Transform tf, float scaleX){
		// Keeps y and z and replaces only x.
		Vector3 scale = TransformGetter.getScale (tf);
		tf.localScale = new Vector3 (scaleX, scale.y, scale.z);
	}

	public static void setScaleY(this Transform tf, float scaleY){
		Vector3 scale = TransformGetter.getScale (tf);
		tf.localScale = new Vector3 (scale.x, scaleY, scale.z);
	}
	
	public static void setRotation(this Transform tf, float rotation){
		// Degrees about z only; any x or y rotation is discarded.
		var r = Quaternion.Euler (0, 0, rotation);
		tf.localRotation = r;
	}
	
	public static void setRadian(this Transform tf, float radian){
		tf.setRotation (radian.toAngle ());
	}
}
