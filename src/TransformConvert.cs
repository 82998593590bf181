using UnityEngine;

public static class TransformConvert
{
	
	/// <summary>
	/// Converts to node space.
	/// </summary>
	public static Vector3 convertToNodeSpace(this Transform tf, float x, float y){
		return tf.convertToNodeSpace (new Vector3 (x, y));
	}
	
	public static Vector3 convertToNodeSpace(this Transform tf, Vector3 point){
		return tf.InverseTransformPoint (point);
	}
	
	/// <summary>
	/// Converts to world space.
	/// </summary>
	public static Vector3 convertToWorldSpace(this Transform tf, float x, float y){
		return tf.convertToWorldSpace (new Vector3(x, y));
	}
	
	/// <summary>
	/// point is taken as local to tf, not to its parent.
	/// </summary>
	public static Vector3 convertToWorldSpace(this Transform tf, Vector3 point){
		return tf.TransformPoint (point);
	}
}
