// Plain stand-in for Unity's Standard Assets: the first-person controller (with the game's own
// SetGravity and SetMove) and the touch pad. It walks forward by the Cardboard move input.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson {
	public class FirstPersonController : MonoBehaviour {
		public float m_GravityMultiplier = 2;
		public float m_WalkSpeed = 5;

		public void SetGravity (float gravity) {
			m_GravityMultiplier = gravity;
		}

		public void SetMove (float speed) {
			m_WalkSpeed = speed;
		}

		void Update () {
			transform.position = transform.position + transform.forward * (m_WalkSpeed * ManagementControl.Instance.cardboardVerticalInput * Time.deltaTime);
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput {
	public class TouchPad : MonoBehaviour { }
}
