/*
 * Reads local position, scale and rotation from a Transform, with rotation taken as the z
 * component of FromQ2 and radians derived through toRadian.
 */
using UnityEngine;

public static class TransformGetter
{
	public static Vector3 getPosition(this Transform tf){
		return tf.localPosition;
	}

	public static Vector3 getScale(this Transform tf){
		return tf.localScale;
	}
	
	public static float getScaleX(this Transform tf){
		return tf.localScale.x;
	}

	public static float getScaleY(this Transform tf){
		return tf.localScale.y;
	}
	
	public static float getRotation(this Transform tf){
		return tf.localRotation.FromQ2().z;
	}

	public static float getRadian(this Transform tf){
		return tf.getRotation().toRadian();
	}
}
