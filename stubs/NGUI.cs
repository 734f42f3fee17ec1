// Plain stand-in for NGUI: the widgets and tweens that src/ uses. Nothing is drawn; the start's
// show line prints the labels.
using UnityEngine;

public class TweenPosition : MonoBehaviour {
	public Vector3 from, to;
	public float tweenFactor;
	public float duration = 1;
	public AnimationCurve animationCurve;
	/// <summary>What the scene hooks to the tween's end.</summary>
	public System.Action onFinished;

	public void ResetToBeginning () {
		tweenFactor = 0;
		transform.localPosition = from;
	}

	public void PlayForward () {
		enabled = true;
	}

	void Update () {
		tweenFactor = System.Math.Min (1, tweenFactor + Time.deltaTime / duration);
		transform.localPosition = Vector3.Lerp (from, to, tweenFactor);
		if (tweenFactor >= 1) {
			enabled = false;
			onFinished?.Invoke ();
		}
	}
}

public class TweenAlpha : MonoBehaviour { }

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}

public class UI2DSpriteAnimation : MonoBehaviour {
	public int frameIndex;

	public void ResetToBeginning () {
		frameIndex = 0;
	}
}
