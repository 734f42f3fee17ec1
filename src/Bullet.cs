using UnityEngine;

/// <summary>
/// A web shot: at state 1 it flies out from where WebShoot put it, and is gone after its life.
/// </summary>
public class Bullet : MonoBehaviour {
	public int state;
	public float speed = 5;
	public float lifeTime = 1;

	void Update () {
		if (state == 1) {
			transform.localPosition = transform.localPosition + new Vector3 (0, speed, 0) * Time.deltaTime;
			lifeTime -= Time.deltaTime;
			if (lifeTime <= 0) {
				Destroy (gameObject);
			}
		}
	}
}
