/*
 * Scales all four components by PTM_RATIO: toMP multiplies and toDP divides, so each undoes the
 * other.
 */
using UnityEngine;

public static class Vector4Convert{
	
	public static Vector4 toMP(this Vector4 v){
		return v * FloatConvert.PTM_RATIO;
	}
	
	public static Vector4 toDP(this Vector4 v){
		return v / FloatConvert.PTM_RATIO;
	}
}
