using UnityEngine;

/// <summary>
/// Keeps the player's currency in PlayerPrefs.
/// </summary>
public class RewardedVideoController : MonoBehaviour {
	public static RewardedVideoController Instance;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// index is the level the currency was earned in, -1 for none.
	/// </summary>
	public void AddCurrency (int value, int index) {
		PlayerPrefs.SetInt ("currency", PlayerPrefs.GetInt ("currency") + value);
		PlayerPrefs.Save ();
	}
}
