using UnityEngine;

/// <summary>
/// Turns the device gyroscope on when it starts.
/// </summary>
public class GyroController : MonoBehaviour {
	void Start () {
		Input.gyro.enabled = true;
	}

	public void DisableGyro () {
		Input.gyro.enabled = false;
	}
}
