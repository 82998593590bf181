using UnityEngine;

public static class Vector2Convert{
	
	/// <summary>
	/// Multiplies by FloatConvert.PTM_RATIO, as Vector4Convert.toMP does; toDP divides by it.
	/// </summary>
	public static Vector2 toMP(this Vector2 v){
		return v * FloatConvert.PTM_RATIO;
	}
	
	public static Vector2 toDP(this Vector2 v){
		return v / FloatConvert.PTM_RATIO;
	}
}
