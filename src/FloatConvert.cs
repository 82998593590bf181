using UnityEngine;

/// <summary>
/// Float helpers of the battle: unit conversion between config units and points (PTM_RATIO
/// points per unit), angles, direction vectors and the two random sources. The CC randoms come
/// from RandomSync, which gives the same sequence on every client; the WD randoms come from the
/// engine's own random and are for what only this client sees.
/// </summary>
public static class FloatConvert{
	
	public const float PTM_RATIO = 32f;
	
	/// <summary>
	/// Closer to zero than this counts as zero.
	/// </summary>
	private const float ZERO = 0.000001f;
	
	public static bool isZero(this float f){
		return Mathf.Abs (f) < ZERO;
	}
	
	public static bool isAbsZero(this float f){
		return f == 0f;
	}
	
	public static float toMP(this float f){
		return f * PTM_RATIO;
	}
	
	public static float toDP(this float f){
		return f / PTM_RATIO;
	}
	
	public static float toRadian(this float angle){
		return angle * Mathf.Deg2Rad;
	}
	
	public static float toAngle(this float radian){
		return radian * Mathf.Rad2Deg;
	}
	
	/// <summary>
	/// The unit vector pointing at radian (0 is +x, counterclockwise).
	/// </summary>
	public static Vector3 toV3(this float radian){
		return new Vector3 (Mathf.Cos (radian), Mathf.Sin (radian));
	}
	
	public static Vector2 toV2(this float radian){
		return new Vector2 (Mathf.Cos (radian), Mathf.Sin (radian));
	}
	
	/// <summary>
	/// f times a synchronized random number in [0, 1].
	/// </summary>
	public static float toCCRandom01(this float f){
		return f * RandomSync.CCRANDOM_0_1;
	}
	
	/// <summary>
	/// f times a synchronized random number in [-1, 1].
	/// </summary>
	public static float toCCRandomMINUS11(this float f){
		return f * (RandomSync.CCRANDOM_0_1 * 2f - 1f);
	}
	
	public static float toWDRandom01(this float f){
		return f * Random.value;
	}
	
	public static float toWDRandomMINUS11(this float f){
		return f * Random.Range (-1f, 1f);
	}
	
	/// <summary>
	/// A random number in [-1, 1].
	/// </summary>
	public static float toWDRandomMINUS11(){
		return 1f.toWDRandomMINUS11 ();
	}
}
