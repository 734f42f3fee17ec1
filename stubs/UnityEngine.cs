// Plain stand-in for the Unity engine: the members that src/ calls, and Engine, a plain frame loop
// that does the engine's part (Awake, Start, Update, FixedUpdate, coroutines, Invoke, scene loads).
// Nothing is drawn; what a player would see or hear is printed, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object, or a component of a destroyed GameObject, tests false.
		public static implicit operator bool (Object o) {
			return o is not null && !o.destroyed && (o is not Component c || c.gameObject);
		}

		/// <summary>
		/// Destroy acts at once here, taking the object and its children off the scene list
		/// immediately; Unity destroys at the end of the current frame.
		/// </summary>
		public static void Destroy (Object o) {
			if (o is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray ()) {
					Destroy (child.gameObject);
				}
				go.transform.parent = null;
				Engine.objects.Remove (go);
			} else if (o is Component c) {
				c.gameObject.components.Remove (c);
			}
			o.destroyed = true;
		}

		public static void DontDestroyOnLoad (Object o) {
			(o as GameObject ?? ((Component)o).gameObject).kept = true;
		}

		/// <summary>
		/// Only a GameObject can be copied here, and a component argument throws
		/// InvalidCastException; Unity also accepts a component and returns the copy's matching
		/// component.
		/// </summary>
		public static Object Instantiate (Object original) {
			return ((GameObject)original).Copy (null);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal bool kept;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag is set here; Unity also calls OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () {
			return GetComponent<T> () ?? transform.children.Select (child => child.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (found => found != null);
		}

		internal GameObject Copy (Transform parent) {
			GameObject copy = new GameObject (name + (parent == null ? "(Clone)" : "")) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component component in components.Where (c => c is not Transform)) {
				copy.components.Add (component.Copy (copy));
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy (copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () {
			return gameObject.GetComponentInChildren<T> ();
		}

		internal Component Copy (GameObject owner) {
			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			if (copy is MonoBehaviour behaviour) {
				behaviour.awoken = behaviour.started = false;
			}
			return copy;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 localEulerAngles;
		internal readonly List<Transform> children = new List<Transform> ();
		private Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		// Positions and angles add up along the parents; scale and rotation do not turn children.
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		internal Vector3 eulerAngles { get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; } }

		internal Vector3 forward {
			get {
				Vector3 e = eulerAngles * (MathF.PI / 180);
				return new Vector3 (MathF.Sin (e.y) * MathF.Cos (e.x), -MathF.Sin (e.x), MathF.Cos (e.y) * MathF.Cos (e.x));
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine coroutine = new Coroutine { routine = routine, owner = this, frame = Engine.frameCount };
			if (routine.MoveNext ()) {
				Engine.coroutines.Add (coroutine);
			}
			return coroutine;
		}

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add ((this, methodName, Time.time + time));
		}

		internal void Send (string methodName) {
			GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke (this, null);
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal int frame;

		internal bool Ready () {
			switch (routine.Current) {
				case WaitForSecondsRealtime wait: return Time.realtimeSinceStartup >= wait.until;
				case AsyncOperation operation: return operation.isDone;
				default: return Engine.frameCount > frame;
			}
		}
	}

	public class WaitForSecondsRealtime {
		internal float until;

		public WaitForSecondsRealtime (float time) {
			until = Time.realtimeSinceStartup + time;
		}
	}

	public class AsyncOperation {
		public bool isDone;
		internal string sceneName;
	}

	/// <summary>
	/// The engine's part: scenes are built by the builders registered here, frames run at a fixed step.
	/// </summary>
	public static class Engine {
		public const float frameTime = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)> ();
		internal static int frameCount;
		private static AsyncOperation loading;

		internal static AsyncOperation LoadAsync (string sceneName) {
			return loading = new AsyncOperation { sceneName = sceneName };
		}

		/// <summary>
		/// Destroys all that was not kept with DontDestroyOnLoad and builds the named scene.
		/// </summary>
		public static void LoadScene (string sceneName) {
			foreach (GameObject go in objects.Where (o => o.transform.parent == null && !o.kept).ToArray ()) {
				Object.Destroy (go);
			}
			scenes [sceneName] ();
			Console.WriteLine ("scene loaded: " + sceneName);
		}

		/// <summary>
		/// Leaves nothing of an earlier run, kept objects included, and loads the scene.
		/// </summary>
		public static void Restart (string sceneName) {
			foreach (GameObject go in objects.ToArray ()) {
				Object.Destroy (go);
			}
			loading = null;
			Time.timeScale = 1;
			LoadScene (sceneName);
		}

		public static void Run (float seconds) {
			for (int i = 0; i < Math.Round (seconds / frameTime); i++) {
				Frame ();
			}
		}

		/// <summary>
		/// A pending scene load is finished whole at the start of the next frame. FixedUpdate runs
		/// exactly once per frame, and not at all at time scale 0, whereas Unity runs it as many
		/// times as its fixed timestep fits. deltaTime is always 0.02 times timeScale.
		/// </summary>
		public static void Frame () {
			if (loading != null) {
				AsyncOperation operation = loading;
				loading = null;
				LoadScene (operation.sceneName);
				operation.isDone = true;
			}
			frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += frameTime;

			Each (b => true, b => { b.awoken = true; b.Send ("Awake"); }, b => !b.awoken);
			Each (b => b.enabled, b => { b.started = true; b.Send ("Start"); }, b => !b.started);
			if (Time.timeScale > 0) {
				Each (b => b.enabled, b => b.Send ("FixedUpdate"), b => b.started);
			}
			Each (b => b.enabled, b => b.Send ("Update"), b => b.started);

			foreach (var call in invokes.Where (c => c.time <= Time.time).ToArray ()) {
				invokes.Remove (call);
				if (call.owner) {
					call.owner.Send (call.method);
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray ()) {
				if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy) {
					coroutines.Remove (coroutine);
				} else if (coroutine.Ready ()) {
					coroutine.frame = frameCount;
					if (!coroutine.routine.MoveNext ()) {
						coroutines.Remove (coroutine);
					}
				}
			}
		}

		public static void Quit () {
			Each (b => true, b => b.Send ("OnApplicationQuit"), b => true);
		}

		static void Each (Func<MonoBehaviour, bool> live, Action<MonoBehaviour> action, Func<MonoBehaviour, bool> due) {
			foreach (MonoBehaviour behaviour in objects.SelectMany (go => go.components).OfType<MonoBehaviour> ().ToArray ()) {
				if (behaviour && behaviour.gameObject.activeInHierarchy && live (behaviour) && due (behaviour)) {
					action (behaviour);
				}
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public float this [int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}

		public override string ToString () {
			return FormattableString.Invariant ($"({x:0.##}, {y:0.##}, {z:0.##})");
		}
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public class Texture : Object { }

	public class Material {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material[] materials = { new Material () };
		/// <summary>
		/// This returns the shared first material; Unity's renderer.material gives a copy made for
		/// that renderer.
		/// </summary>
		public Material material { get { return materials [0]; } }
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;

		public void PlayOneShot (AudioClip oneShot) {
			Console.WriteLine ("sound: " + oneShot.name);
		}

		/// <summary>
		/// The delay is ignored and the clip counts as playing at once; Unity starts it after delay
		/// seconds. isPlaying also stays true past a one-shot clip's end, unlike Unity.
		/// </summary>
		public void PlayDelayed (float delay) {
			isPlaying = true;
			Console.WriteLine ((loop ? "loop: " : "sound: ") + clip.name);
		}

		public void Stop () {
			if (isPlaying) {
				Console.WriteLine ("stopped: " + clip.name);
			}
			isPlaying = false;
		}
	}

	public class Animator : Behaviour {
		public string trigger;

		public void SetTrigger (string name) {
			trigger = name;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public class Camera : Behaviour {
		// Only the view's centre is cast through: the ray runs along the camera's forward.
		public Ray ViewportPointToRay (Vector3 position) {
			return new Ray (transform.position, transform.forward);
		}
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	public static class Physics {
		/// <summary>
		/// The nearest enabled box collider of an active object that the ray enters within maxDistance.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) {
			// Only BoxColliders are tested, and box rotation and scale are ignored; Unity's
			// raycast hits every collider shape and scales boxes with their transforms.
			hit = default (RaycastHit);
			float best = maxDistance;
			foreach (BoxCollider box in Engine.objects.Where (go => go.activeInHierarchy).SelectMany (go => go.components).OfType<BoxCollider> ()) {
				if (!box.enabled) {
					continue;
				}
				Vector3 centre = box.transform.position + box.center;
				float near = 0, far = best;
				int axis = -1;
				for (int i = 0; i < 3; i++) {
					float low = (centre [i] - box.size [i] / 2 - ray.origin [i]) / ray.direction [i];
					float high = (centre [i] + box.size [i] / 2 - ray.origin [i]) / ray.direction [i];
					if (low > high) {
						(low, high) = (high, low);
					}
					if (low > near) {
						near = low;
						axis = i;
					}
					far = Math.Min (far, high);
				}
				if (axis >= 0 && near <= far) {
					float[] normal = new float[3];
					normal [axis] = -Math.Sign (ray.direction [axis]);
					hit = new RaycastHit { point = ray.origin + ray.direction * near, normal = new Vector3 (normal [0], normal [1], normal [2]), collider = box };
					best = near;
				}
			}
			return hit.collider != null;
		}
	}

	public static class Time {
		public static float deltaTime, time, realtimeSinceStartup;
		public static float timeScale = 1;
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		public static int sleepTimeout;
		public static bool autorotateToPortrait;
		private static ScreenOrientation current;

		public static ScreenOrientation orientation {
			get { return current; }
			set { current = value; Console.WriteLine ("screen turned: " + value); }
		}
	}

	public static class SystemInfo {
		public static bool supportsGyroscope;
	}

	public class Gyroscope {
		public bool enabled;
	}

	public static class Input {
		public static readonly Gyroscope gyro = new Gyroscope ();
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Only ints are kept, in a text file in the working directory, and written only by Save;
		/// Unity keeps floats and strings too, in a platform store, and also saves on quit.
		/// </summary>
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, int> values = File.Exists (file)
			? File.ReadAllLines (file).Select (line => line.Split ('=')).ToDictionary (pair => pair [0], pair => int.Parse (pair [1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key) {
			return values.GetValueOrDefault (key);
		}

		public static void SetInt (string key, int value) {
			values [key] = value;
		}

		public static void Save () {
			File.WriteAllLines (file, values.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Application {
		public static AsyncOperation LoadLevelAsync (string name) {
			return Engine.LoadAsync (name);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public struct Keyframe {
		public float time;

		public Keyframe (float time) {
			this.time = time;
		}
	}

	public class AnimationCurve {
		public Keyframe[] keys;

		public AnimationCurve (params Keyframe[] keys) {
			this.keys = keys;
		}
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	public class AddComponentMenuAttribute : Attribute {
		public AddComponentMenuAttribute (string menuName) { }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static AsyncOperation LoadSceneAsync (string sceneName) {
			return Engine.LoadAsync (sceneName);
		}
	}
}

namespace UnityEngine.VR {
	public enum VRNode { Head }

	public static class InputTracking {
		/// <summary>The head's turn as the device tracks it; the start's look line sets it.</summary>
		public static Vector3 headEulerAngles;

		/// <summary>
		/// The rotation is just what headEulerAngles holds; Unity reads it from the tracked device.
		/// </summary>
		public static Quaternion GetLocalRotation (VRNode node) {
			return new Quaternion { eulerAngles = headEulerAngles };
		}
	}

	public static class VRSettings {
		private static bool on;

		/// <summary>
		/// Only the name is printed; Unity loads the named VR device.
		/// </summary>
		public static void LoadDeviceByName (string deviceName) {
			Console.WriteLine ("VR device loaded: " + deviceName);
		}

		public static bool enabled {
			get { return on; }
			set { on = value; Console.WriteLine ("VR " + (value ? "on" : "off")); }
		}
	}
}
