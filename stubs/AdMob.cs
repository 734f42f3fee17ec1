// Plain stand-in for the AdMob wrapper: no ads, it prints the banner shown or hidden.
using UnityEngine;

public class AdMob : MonoBehaviour {
	public static AdMob Instance;

	void Awake () {
		Instance = this;
	}

	public void ShowNormalBanner () {
		Debug.Log ("banner shown");
	}

	public void HideNormalBanner () {
		Debug.Log ("banner hidden");
	}
}
