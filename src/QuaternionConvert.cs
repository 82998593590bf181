using UnityEngine;

public static class QuaternionConvert{
	
	/// <summary>
	/// The rotation as Euler angles in degrees, each in (-180, 180], so a rotation set as -30
	/// degrees reads back as -30 rather than 330.
	/// </summary>
	public static Vector3 FromQ2(this Quaternion q){
		Vector3 euler = q.eulerAngles;
		return new Vector3 (signedAngle (euler.x), signedAngle (euler.y), signedAngle (euler.z));
	}
	
	private static float signedAngle(float angle){
		angle %= 360f;
		if (angle > 180f) {
			angle -= 360f;
		} else if (angle <= -180f) {
			angle += 360f;
		}
		return angle;
	}
}
