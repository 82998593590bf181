/*
 * Writes local position, scale and rotation on a GameObject. Each MonoBehaviour overload forwards
 * to its gameObject. The float overloads build a Vector3, and the axis setters keep the other
 * components.
 */
using UnityEngine;

public static class GameObjectSetter
{
	public static void setPosition(this MonoBehaviour behaviour, float x, float y){
		behaviour.gameObject.setPosition (x, y);
	}
	
	public static void setPosition(this GameObject go, float x, float y){
		// new Vector3(x, y) has z 0, so any existing z position is overwritten.
		go.setPosition (new Vector3 (x, y));
	}
	
	public static void setPosition(this MonoBehaviour behaviour, Vector3 position){
		behaviour.gameObject.setPosition (position);
	}
	
	public static void setPosition(this GameObject go, Vector3 position){
		go.transform.localPosition = position;
	}
	
	public static void setScale(this MonoBehaviour behaviour, float s){
		behaviour.gameObject.setScale (s);
	}
	
	public static void setScale(this GameObject go, float s){
		// The uniform scale applies to x and y; the z scale becomes 0.
		go.setScale (new Vector3 (s, s));
	}
	
	public static void setScale(this MonoBehaviour behaviour, float x, float y){
		behaviour.gameObject.setScale (x, y);
	}
	
	public static void setScale(this GameObject go, float x, float y){
		// As above, z scale becomes 0.
		go.setScale (new Vector3 (x, y));
	}
	
	public static void setScale(this MonoBehaviour behaviour, Vector3 scale){
		behaviour.gameObject.setScale (scale);
	}
	
	public static void setScale(this GameObject go, Vector3 scale){
		go.transform.localScale = scale;
	}
	
	public static void setScaleX(this MonoBehaviour behaviour, float scaleX){
		behaviour.gameObject.setScaleX (scaleX);
	}
	
	public static void setScaleX(this GameObject go, float scaleX){
		// Reads the current scale so that y and z are kept.
		var scale = go.transform.localScale;
		go.transform.localScale = new Vector3 (scaleX, scale.y, scale.z);
	}
	
	public static void setScaleY(this MonoBehaviour behaviour, float scaleY){
		behaviour.gameObject.setScaleY (scaleY);
	}
	
	public static void setScaleY(this GameObject go, float scaleY){
		// Reads the current scale so that x and z are kept.
		var scale = go.transform.localScale;
		go.transform.localScale = new Vector3 (scale.x, scaleY, scale.z);
	}
	
	public static void setRotation(this MonoBehaviour behaviour, float rotation){
		behaviour.gameObject.setRotation (rotation);
	}
	
	public static void setRotation(this GameObject go, float rotation){
		// Takes degrees about z only and replaces any x or y rotation.
		var r = Quaternion.Euler (0, 0, rotation);
		go.transform.localRotation = r;
	}
	
	public static void setRadian(this MonoBehaviour behaviour, float radian ){
		behaviour.gameObject.setRadian (radian);
	}
	
	public static void setRadian(this GameObject go, float radian ){
		// Converts with toAngle and sets the rotation through the degree overload.
		go.setRotation (radian.toAngle ());
	}
}
