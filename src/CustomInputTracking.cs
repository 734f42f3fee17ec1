using UnityEngine;
using UnityEngine.VR;

/// <summary>
/// While enabled, puts the head rotation that the VR device tracks on this transform.
/// </summary>
public class CustomInputTracking : MonoBehaviour {
	public bool isEnable;

	void Update () {
		if (isEnable) {
			transform.localEulerAngles = InputTracking.GetLocalRotation (VRNode.Head).eulerAngles;
		}
	}
}
