/*
 * Reads position, scale and rotation from a GameObject's transform, all in parent-local terms.
 * Each MonoBehaviour overload forwards to its gameObject. Rotation is taken as the z component of
 * FromQ2, and getRadian converts it with toRadian.
 */
using UnityEngine;

public static class GameObjectGetter
{
	public static Vector3 getPosition(this MonoBehaviour behaviour){
		return behaviour.gameObject.getPosition ();
	}
	
	public static Vector3 getPosition(this GameObject go){
		// This is the local position, not the world position.
		return go.transform.localPosition;
	}
	
	public static Vector3 getScale(this MonoBehaviour behaviour){
		return behaviour.gameObject.getScale ();
	}
	
	public static Vector3 getScale(this GameObject go){
		return go.transform.localScale;
	}
	
	public static float getScaleX(this MonoBehaviour behaviour){
		return behaviour.gameObject.getScaleX ();
	}
	
	public static float getScaleX(this GameObject go){
		return go.transform.localScale.x;
	}
	
	public static float getScaleY(this MonoBehaviour behaviour){
		return behaviour.gameObject.getScaleY ();
	}
	
	public static float getScaleY(this GameObject go){
		return go.transform.localScale.y;
	}
	
	public static float getRotation(this MonoBehaviour behaviour){
		return behaviour.gameObject.getRotation ();
	}
	
	public static float getRotation(this GameObject go){
		// Uses only the z component of FromQ2's result as the angle.
		return go.transform.localRotation.FromQ2().z;
	}
	
	public static float getRadian(this MonoBehaviour behaviour){
		return behaviour.gameObject.getRadian ();
	}
	
	public static float getRadian(this GameObject go){
		return go.getRotation().toRadian();
	}

}
