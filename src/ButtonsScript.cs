using UnityEngine;

/// <summary>
/// A power button's own flag, which VRGameScript sets for a second after PressButton.
/// </summary>
public class ButtonsScript : MonoBehaviour {
	public bool isEnabled;
}
