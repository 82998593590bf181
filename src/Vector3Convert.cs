using UnityEngine;

/// <summary>
/// Vector3 helpers of the battle: directions as radians (0 is +x, counterclockwise), the angle
/// between a heading and a target, node-space conversion, nearness and parabolas y = ax^2+bx+c.
/// </summary>
public static class Vector3Convert{
	
	/// <summary>
	/// Direction of v; a zero vector gives defaultValue.
	/// </summary>
	public static float radian(this Vector3 v, float defaultValue = 0f){
		if (v.x.isZero () && v.y.isZero ()) {
			return defaultValue;
		}
		return Mathf.Atan2 (v.y, v.x);
	}
	
	/// <summary>
	/// Direction from one point to another; equal points give defaultValue.
	/// </summary>
	public static float radian(this Vector3 from, Vector3 to, float defaultValue = 0f){
		return (to - from).radian (defaultValue);
	}
	
	/// <summary>
	/// Unsigned angle, 0 to PI, between the heading (cos, sin) and the direction from point to
	/// target. For example heading straight up and a target to the right of point gives PI/2.
	/// </summary>
	public static float radian(this Vector3 point, float cos, float sin, Vector3 target){
		Vector3 v = target - point;
		float length = Mathf.Sqrt (v.x * v.x + v.y * v.y) * Mathf.Sqrt (cos * cos + sin * sin);
		if (length.isZero ()) {
			return 0f;
		}
		float dot = (v.x * cos + v.y * sin) / length;
		return Mathf.Acos (Mathf.Clamp (dot, -1f, 1f));
	}
	
	/// <summary>
	/// radian in degrees.
	/// </summary>
	public static float angle(this Vector3 from, Vector3 to){
		return from.radian (to).toAngle ();
	}
	
	public static float angle(this Vector3 point, float cos, float sin, Vector3 target){
		return point.radian (cos, sin, target).toAngle ();
	}
	
	/// <summary>
	/// A point of source's node space in target's node space.
	/// </summary>
	public static Vector3 toTargetV3(this Vector3 point, INode source, INode target){
		return target.convertToNodeSpace (source.convertToWorldSpace (point));
	}
	
	/// <summary>
	/// True when the two points are no farther apart than offset.
	/// </summary>
	public static bool similar(this Vector3 a, Vector3 b, float offset = 1f){
		return Vector3.Distance (a, b) <= offset;
	}
	
	public static Vector3 toMP(this Vector3 v){
		return v * FloatConvert.PTM_RATIO;
	}
	
	public static Vector3 toDP(this Vector3 v){
		return v / FloatConvert.PTM_RATIO;
	}
	
	/// <summary>
	/// The parabola y = ax^2+bx+c through the three points, or with vertical false the parabola
	/// x = ay^2+by+c. Points with equal x (y) have none and give a, b and c of 0.
	/// </summary>
	public static ParabolaData getParabolaConfig(Vector3 p1, Vector3 p2, Vector3 p3, bool vertical = true){
		if (!vertical) {
			p1 = new Vector3 (p1.y, p1.x);
			p2 = new Vector3 (p2.y, p2.x);
			p3 = new Vector3 (p3.y, p3.x);
		}
		ParabolaData data = new ParabolaData ();
		float d = (p1.x - p2.x) * (p1.x - p3.x) * (p2.x - p3.x);
		if (d.isZero ()) {
			return data;
		}
		data.a = (p3.x * (p2.y - p1.y) + p2.x * (p1.y - p3.y) + p1.x * (p3.y - p2.y)) / d;
		data.b = (p3.x * p3.x * (p1.y - p2.y) + p2.x * p2.x * (p3.y - p1.y) + p1.x * p1.x * (p2.y - p3.y)) / d;
		data.c = (p2.x * p3.x * (p2.x - p3.x) * p1.y + p3.x * p1.x * (p3.x - p1.x) * p2.y + p1.x * p2.x * (p1.x - p2.x) * p3.y) / d;
		return data;
	}
	
	/// <summary>
	/// Slope of y = ax^2+bx+c at x.
	/// </summary>
	public static float getParabolaSlope(float a, float b, float x){
		return 2f * a * x + b;
	}
}
