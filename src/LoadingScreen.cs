using System.Collections;
using UnityEngine;

/// <summary>
/// Shows "Loading" with cycling dots until the loaded scene replaces this one.
/// </summary>
public class LoadingScreen : MonoBehaviour {
	public static LoadingScreen Instance;
	public UILabel label;

	void Awake () {
		Instance = this;
	}

	public IEnumerator LabelUpdate () {
		label.gameObject.SetActive (true);
		for (int dots = 0; ; dots = (dots + 1) % 4) {
			label.text = "Loading" + new string ('.', dots);
			yield return new WaitForSecondsRealtime (0.3f);
		}
	}
}
