/*
 * Extension methods that map points between world space and a GameObject's local space through its
 * transform. The MonoBehaviour and x, y overloads all forward to the two GameObject Vector3
 * methods. Those call InverseTransformPoint and TransformPoint.
 */
using UnityEngine;

public static class GameObjectConvert{
	
	/// <summary>
	/// Converts to node space.
	/// </summary>
	public static Vector3 convertToNodeSpace(this MonoBehaviour behaviour, float x, float y){
		return behaviour.convertToNodeSpace (new Vector3 (x, y));
	}
	
	/// <summary>
	/// The x, y overloads use z = 0.
	/// </summary>
	public static Vector3 convertToNodeSpace(this GameObject go, float x, float y){
		return go.convertToNodeSpace (new Vector3 (x, y));
	}
	
	public static Vector3 convertToNodeSpace(this MonoBehaviour behaviour, Vector3 vector){
		return behaviour.gameObject.convertToNodeSpace(vector);
	}
	
	public static Vector3 convertToNodeSpace(this GameObject go, Vector3 vector){
		// InverseTransformPoint undoes the position, rotation and scale of the whole parent chain,
		// so moving or scaling a parent changes the result.
		return go.transform.InverseTransformPoint (vector);
	}
	
	/// <summary>
	/// Converts to world space.
	/// </summary>
	public static Vector3 convertToWorldSpace(this MonoBehaviour behaviour, float x, float y){
		return behaviour.convertToWorldSpace (new Vector3(x, y));
	}
	
	public static Vector3 convertToWorldSpace(this GameObject go, float x, float y){
		return go.convertToWorldSpace (new Vector3 (x, y));
	}
	
	public static Vector3 convertToWorldSpace(this MonoBehaviour behaviour, Vector3 vector){
		return behaviour.gameObject.convertToWorldSpace(vector);
	}
	
	public static Vector3 convertToWorldSpace(this GameObject go, Vector3 vector){
		// TransformPoint is the inverse of the node-space conversion, so a point converted one way
		// and back returns to its value.
		return go.transform.TransformPoint (vector);
	}
}
