using UnityEngine;

/// <summary>
/// Shakes its transform's local position for a while, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour {
	[System.Serializable]
	public class Properties {
		public float strength = 0.1f;
		public float duration = 0.5f;
	}

	public Properties properties = new Properties ();
	private Vector3 restPosition;
	private float timeLeft;
	private System.Random random = new System.Random ();

	public void StartShake () {
		// A shake started during another keeps the first rest position.
		if (timeLeft <= 0) {
			restPosition = transform.localPosition;
		}
		timeLeft = properties.duration;
	}

	public void StartShake (Properties newProperties) {
		properties = newProperties;
		StartShake ();
	}

	void Update () {
		if (timeLeft > 0) {
			timeLeft -= Time.deltaTime;
			transform.localPosition = timeLeft > 0 ? restPosition + new Vector3 (Offset (), Offset (), 0) : restPosition;
		}
	}

	float Offset () {
		return (float)(random.NextDouble () * 2 - 1) * properties.strength;
	}
}
