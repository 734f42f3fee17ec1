/*
 * Copies the target's local Euler angles each frame, scaling each axis by direction; the default
 * down vector zeroes x and z and negates y.
 */
using UnityEngine;

public class HelpRotation : MonoBehaviour {
	public Transform target;
	public Vector3 direction = Vector3.down;

	void Update () {
		if (target != null) {
			Vector3 euler = target.localEulerAngles;
			euler.x = target.localEulerAngles.x * direction.x;
			euler.y = target.localEulerAngles.y * direction.y;
			euler.z = target.localEulerAngles.z * direction.z;

			transform.localEulerAngles = euler;
		}
	}
}
