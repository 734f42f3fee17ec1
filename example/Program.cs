// The start: does the engine's part and no more. It builds the scenes as their scripts' fields need
// them (named blank placeholders for art and sound), loads "game 1", then reads typed lines.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.VR;

public static class Program {
	public static void Main () {
		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
		Engine.Quit ();
	}

	public static void Boot () {
		Engine.scenes ["game 1"] = Menu;
		Engine.scenes ["game"] = Ride;
		Engine.Restart ("game 1");
		Engine.Frame ();
	}

	/// <summary>
	/// One typed line: "Type.Method [int]" clicks, "wait SECONDS", "look YAW PITCH" or "show".
	/// </summary>
	public static void Run (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = words.Skip (1).Select (word => float.TryParse (word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN).ToArray ();
		try {
			if (words.Length == 2 && words [0] == "wait" && numbers [0] >= 0) {
				Engine.Run (numbers [0]);
			} else if (words.Length == 3 && words [0] == "look" && !numbers.Any (float.IsNaN)) {
				Look (numbers [0], numbers [1]);
			} else if (words.Length == 1 && words [0] == "show") {
				Show (null, "");
			} else if (!(words.Length is 1 or 2 && words [0].Split ('.') is [string type, string method] && Click (type, method, words.Skip (1).Select (word => (object)int.Parse (word)).ToArray ()))) {
				Console.WriteLine ("unknown line: " + line);
			}
		} catch (Exception e) {
			Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
		}
	}

	/// <summary>
	/// Calls a public method of the live component of that type (OnClick as NGUI sends it), then runs a frame.
	/// </summary>
	static bool Click (string type, string method, object[] arguments) {
		Component target = Engine.objects.Where (go => go.activeInHierarchy).SelectMany (go => go.components).FirstOrDefault (c => c.GetType ().Name == type);
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (method == "OnClick" ? BindingFlags.NonPublic : 0);
		MethodInfo info = target?.GetType ().GetMethod (method, flags, arguments.Select (a => a.GetType ()).ToArray ());
		if (info == null) {
			return false;
		}
		info.Invoke (target, arguments);
		Engine.Frame ();
		return true;
	}

	static void Look (float yaw, float pitch) {
		InputTracking.headEulerAngles = new Vector3 (pitch, yaw, 0);
		Camera camera = Engine.objects.Where (go => go.activeInHierarchy).Select (go => go.GetComponent<Camera> ()).FirstOrDefault (c => c != null);
		if (camera) {
			camera.transform.localEulerAngles = InputTracking.headEulerAngles;
		}
		Engine.Frame ();
	}

	/// <summary>
	/// Prints the active objects as a tree with their positions, each label's text and the components that are off.
	/// </summary>
	static void Show (Transform parent, string indent) {
		foreach (GameObject go in Engine.objects.Where (o => o.activeSelf && o.transform.parent == parent)) {
			string line = indent + go.name + " " + go.transform.position;
			foreach (Component component in go.components) {
				if (component is UILabel label) {
					line += " \"" + label.text + "\"";
				} else if (component is Behaviour behaviour && !behaviour.enabled) {
					line += " [" + component.GetType ().Name + " off]";
				}
			}
			Console.WriteLine (line);
			Show (go.transform, indent + "  ");
		}
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent?.transform;
		go.SetActive (active);
		return go;
	}

	static T Make<T> (string name, GameObject parent = null, bool active = true) where T : Component, new () {
		return Make (name, parent, active).AddComponent<T> ();
	}

	// A prefab is an asset, not a scene object: only its copies take part in frames.
	static GameObject Prefab<T> (string name) where T : Component, new () {
		GameObject prefab = Make<T> (name).gameObject;
		Engine.objects.Remove (prefab);
		return prefab;
	}

	static AudioClip[] Clips (params string[] names) {
		return names.Select (name => new AudioClip { name = name, length = 2 }).ToArray ();
	}

	static GameObject[] Items (string name, int count, GameObject parent) {
		return Enumerable.Range (0, count).Select (i => Make (name + " " + i, parent, false)).ToArray ();
	}

	/// <summary>
	/// What both scenes hold: sounds, currency, the loading label and the button to the other scene.
	/// </summary>
	static void Common (string otherScene) {
		Make<SoundPlayer> ("SoundPlayer");
		Make<RewardedVideoController> ("RewardedVideoController");
		LoadingScreen loading = Make<LoadingScreen> ("LoadingScreen");
		loading.label = Make<UILabel> ("Loading label", loading.gameObject, false);
		Make<LoadLevelOnClickAsync> ("Button to " + otherScene).levelName = otherScene;
	}

	/// <summary>
	/// The menu scene "game 1": the level carousel and the web-shooting screen.
	/// </summary>
	static void Menu () {
		VRSelectScript select = Make<VRSelectScript> ("VRSelectScript");
		select.selectContainer = Make ("Select");
		select.gameContainer = Make ("Game");
		select.initer = Make<Init> ("Init").gameObject;
		select.items = Items ("Preview", 4, select.selectContainer);

		VRGameScript game = Make<VRGameScript> ("VRGameScript");
		game.prefabsForWebShoot = new[] { "Web", "Lightning web", "Acid web", "Fire web" }.Select (Prefab<Bullet>).ToArray ();
		game.levels = Items ("Level", 4, select.gameContainer);
		foreach (GameObject level in game.levels) {
			WebShoot shoot = level.AddComponent<WebShoot> ();
			shoot.bulletPrefab = game.prefabsForWebShoot [0];
			shoot.spawnConteiners = new[] { Make ("Spawn container", level).transform };
		}
		game.superButtons = new[] { "Lightning", "Acid", "Fire" }.Select (name => {
			ButtonsScript button = Make<ButtonsScript> (name + " button", select.gameContainer);
			button.gameObject.AddComponent<UIButton> ();
			button.gameObject.AddComponent<BoxCollider> ();
			return button;
		}).ToArray ();
		game.prefabForScreenAnim = new[] { "Lightning", "Acid", "Fire" }.Select (name => Make<UI2DSpriteAnimation> (name + " overlay", select.gameContainer, false).gameObject).ToArray ();
		game.itemSound = Clips ("web item", "lightning", "acid", "fire");
		game.webScreenSound = Clips ("web") [0];
		game.scorelabel = Make<UILabel> ("Score", select.gameContainer);
		game.maxSuperTime = 5;
		Common ("game");
	}

	/// <summary>
	/// The 3D scene "game".
	/// </summary>
	static void Ride () {
		Common ("game 1");
	}
}
