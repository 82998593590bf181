using UnityEngine;

/// <summary>
/// Int helpers of the battle: random indexes (CC from the synchronized RandomSync, WD from the
/// engine's random), the not-found index and angles.
/// </summary>
public static class IntConvert{
	
	/// <summary>
	/// A synchronized random index in [0, count).
	/// </summary>
	public static int toCCRandomIndex(this int count){
		return count <= 0 ? 0 : RandomSync.CCRANDOM % count;
	}
	
	/// <summary>
	/// A random index in [0, count) from the engine's random.
	/// </summary>
	public static int toWDRandomIndex(this int count){
		return count <= 0 ? 0 : Random.Range (0, count);
	}
	
	public static bool isNotFound(this int index){
		return index == IC.NotFound;
	}
	
	public static float toRadian(this int angle){
		return angle * Mathf.Deg2Rad;
	}
}
