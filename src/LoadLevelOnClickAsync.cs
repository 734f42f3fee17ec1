using UnityEngine;
using System.Collections;

/// <summary>
/// Very simple script that will load the specified level in response to an On_Click event. This script is really obvious and simple, and is much more about teaching the concept than about creating something super-usable.
/// </summary>
[AddComponentMenu("NGUI/Examples/Load Level On Click Async")]
public class LoadLevelOnClickAsync : MonoBehaviour {
	public string levelName;

	void OnClick () {
		if (!string.IsNullOrEmpty(levelName)) {
			StartCoroutine (LoadNewLevel ());
		}
	}


	IEnumerator LoadNewLevel () {

		// WaitForSecondsRealtime still runs when Time.timeScale is 0, as during selection and
		// after game over. The orientation change sits between two short waits.
		if (levelName == "game 1") {
			yield return new WaitForSecondsRealtime(0.1f);
			Screen.orientation = ScreenOrientation.Portrait;
			yield return new WaitForSecondsRealtime(0.1f);
		} else if(levelName == "game"){
			yield return new WaitForSecondsRealtime(0.1f);
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			yield return new WaitForSecondsRealtime(0.1f);
		}

		AsyncOperation async = Application.LoadLevelAsync (levelName);

		// The load starts either way. Only with a LoadingScreen does this update the label and
		// wait.
		if (LoadingScreen.Instance) {
			StartCoroutine (LoadingScreen.Instance.LabelUpdate ());
			yield return async;
		}
	}
}
