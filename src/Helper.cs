/*
 * Turns a transform gradually toward a target, by at most speed times deltaTime degrees per call;
 * for example, speed 90 at 0.02 seconds allows 1.8 degrees.
 */
using UnityEngine;

public class Helper {
	public static Quaternion SmoothLookAt(Transform source, Transform target, bool x, bool y, bool z, float speed)
	{
		Quaternion qua = Quaternion.LookRotation(target.position - source.position);
		
		// The flags zero the quaternion's raw components, not Euler angles.
		if (!x) qua.x = 0f;
		if (!y) qua.y = 0f;
		if (!z) qua.z = 0f;
		
		source.rotation = Quaternion.RotateTowards(source.rotation, qua, Time.deltaTime * speed);
		
		return qua;
	}
	
	public static Quaternion SmoothLookAt(Transform source, Vector3 target, bool x, bool y, bool z, float speed)
	{
		Quaternion qua = Quaternion.LookRotation(target - source.position);
		
		if (!x) qua.x = 0f;
		if (!y) qua.y = 0f;
		if (!z) qua.z = 0f;
		
		source.rotation = Quaternion.RotateTowards(source.rotation, qua, Time.deltaTime * speed);
		
		return qua;
	}
}
