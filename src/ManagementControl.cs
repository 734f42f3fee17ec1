/*
 * Holds the chosen input mode (touch, gyroscope or Cardboard) as a singleton that DD_Game and the
 * menus read. The Select methods only record the mode. EnableSelectedManagementType then turns on
 * that mode's canvases, event systems and trackers, and DisableManagementControl turns them off.
 * VR device changes go through the LoadDevice coroutine, and CardboardMove and CardboardStop set
 * the vertical input value for Cardboard controls.
 */
using UnityEngine;
using UnityEngine.VR;
using UnityStandardAssets.CrossPlatformInput;
using XFrameEffect;
using System.Collections;

/// <summary>
/// Management control.
/// </summary>
public class ManagementControl : MonoBehaviour {
	public static ManagementControl Instance;
	public TypeOfManagementControl typeManagementControl;

	public GameObject notSupported;

	[Header("[TouchPad Type]")]
	public GameObject eventSystemTouch;
	public GameObject touchCanvas;
	public TouchPad touchScript;

	[Header("[Gyroscope Type]")]
	public GyroController gyroScript;
	public CustomInputTracking gyroscopeInputTrackers;

	[Header("[Cardboard Type]")]
	//cardboard
	public XFrameManager XFrame;
	public GameObject eventSystemCardboard;
	public GameObject cardboardCanvas;
	public GameObject cardboardMoveButton;
	public float cardboardVerticalInput;
	public CustomInputTracking cardboardInputTrackers;
	public HelpRotation helpRotator;

	void Awake () {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		touchCanvas.SetActive (false);

		CheckAvailabilityOfManagementTypes ();
	}

	void CheckAvailabilityOfManagementTypes () {
		// Only shows the not-supported notice; it does not stop the gyroscope mode from being
		// chosen.
		if(SystemInfo.supportsGyroscope) {
			notSupported.SetActive(false);

		} else {
			notSupported.SetActive(true);
		}
	}

	public void SelectTouchType () {
		typeManagementControl = TypeOfManagementControl.Touch;
	}

	public void SelectGyroscope () {
		typeManagementControl = TypeOfManagementControl.Gyroscope;
	}

	public void SelectCardboardType () {
		typeManagementControl = TypeOfManagementControl.Cardboard;
	}

	public void EnableSelectedManagementType () {
		if (typeManagementControl == TypeOfManagementControl.Touch) {
			touchScript.enabled = true;
			touchCanvas.SetActive (true);
			eventSystemCardboard.SetActive(false);
			eventSystemTouch.SetActive(true);
			cardboardCanvas.SetActive(false);
			helpRotator.enabled = false;
			cardboardInputTrackers.isEnable = false;

		} else if (typeManagementControl == TypeOfManagementControl.Gyroscope) {
			cardboardCanvas.SetActive(false);
			touchCanvas.SetActive(true);
			eventSystemCardboard.SetActive(false);
			eventSystemTouch.SetActive(true);
			helpRotator.enabled = false;
			// Gyroscope mode enables both tracker sets and loads the Cardboard device, but
			// LoadDevice then turns VR rendering off for this mode.
			cardboardInputTrackers.isEnable = true;

			gyroscopeInputTrackers.isEnable = true;

			LoadCardboard();
		
		}
		else if (typeManagementControl == TypeOfManagementControl.Cardboard) {
			cardboardCanvas.SetActive (true);
			// Cardboard leaves the event systems and touch canvas as they are; only the Cardboard
			// canvas, helpRotator and trackers are switched on.
			XFrame.enabled = false;
			helpRotator.enabled = true;
			cardboardInputTrackers.isEnable = true;
			LoadCardboard();
		}
	}
	
	public void DisableManagementControl () {
		if (typeManagementControl == TypeOfManagementControl.Touch) {
			touchScript.enabled = false;
			touchCanvas.SetActive (false);
		
		} else if (typeManagementControl == TypeOfManagementControl.Gyroscope) {
			gyroScript.DisableGyro();
			gyroScript.enabled = false;
			touchCanvas.SetActive (false);

		} else if (typeManagementControl == TypeOfManagementControl.Cardboard) {
			cardboardMoveButton.SetActive (false);
		}
	
	}

	public void LoadNone () {
		StartCoroutine (LoadDevice ("None"));
	}

	public void LoadCardboard () {
		StartCoroutine (LoadDevice ("CardBoard"));
	}

	IEnumerator LoadDevice (string newDevice) {
		VRSettings.LoadDeviceByName (newDevice);
		// Waits one frame so the device switch takes effect before VRSettings.enabled changes. The
		// flag follows the current mode, not the device name, so LoadNone in Cardboard mode still
		// leaves VR enabled, and Touch mode leaves the flag unchanged.
		yield return null;

		if (typeManagementControl == TypeOfManagementControl.Cardboard) {
			VRSettings.enabled = true;
		} else if (typeManagementControl == TypeOfManagementControl.Gyroscope) {
			VRSettings.enabled = false;
		}
	}

	public void CardboardMove () {
		// Stays 1 until CardboardStop resets it to 0.
		cardboardVerticalInput = 1;
	}

	public void CardBoardFire () {
		Spider.Instance.Fire ();
	}

	public void CardboardStop () {
		cardboardVerticalInput = 0;
	}

	void OnApplicationQuit() {
		if (typeManagementControl == TypeOfManagementControl.Gyroscope) {
			gyroScript.DisableGyro ();
		}
	}
}
