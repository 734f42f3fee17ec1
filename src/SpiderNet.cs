using UnityEngine;

/// <summary>
/// The spider's web: Spider moves it and tells it where it ends.
/// </summary>
public class SpiderNet : MonoBehaviour {
	public Vector3 to;
	public bool toGround;

	public void Set (bool show) {
		gameObject.SetActive (show);
	}
}
