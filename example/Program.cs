// The start: does the engine's part and no more. It builds the scenes as their scripts' fields need
// them (named blank placeholders for art and sound), loads "game 1", then reads typed lines.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.VR;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;
using XFrameEffect;

public static class Program {
	/// <summary>
	/// Each line from standard input goes through Run until input ends; only then does Engine.Quit
	/// send OnApplicationQuit to the behaviours still live.
	/// </summary>
	public static void Main () {
		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
		Engine.Quit ();
	}

	/// <summary>
	/// Both builders must be registered before Restart, since LoadScene looks the name up in
	/// Engine.scenes. The Frame after it gives the menu's behaviours Awake, Start and a first
	/// Update before any typed line runs.
	/// </summary>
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
		// Runs of spaces count as one. An empty line gives no words, matches no branch and is
		// reported as unknown.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Each word after the first becomes an invariant-culture float, or NaN where it does not
		// parse. So "wait abc" fails the >= 0 test, then fails the Type.Method pattern too and is
		// reported unknown, as is a negative wait.
		float[] numbers = words.Skip (1).Select (word => float.TryParse (word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN).ToArray ();
		try {
			// Engine.Run turns seconds into whole frames: "wait 1" runs Math.Round(1 / 0.02) = 50
			// frames.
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
			// MethodInfo.Invoke wraps what the called script throws in a
			// TargetInvocationException, so the inner message is printed where there is one.
			Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
		}
	}

	/// <summary>
	/// Calls a public method of the live component of that type (OnClick as NGUI sends it), then runs a frame.
	/// </summary>
	static bool Click (string type, string method, object[] arguments) {
		// The target is the first component, in Engine.objects order, whose class name equals type
		// and whose object is active in the hierarchy. A method on a hidden screen is not found,
		// so the line counts as unknown.
		Component target = Engine.objects.Where (go => go.activeInHierarchy).SelectMany (go => go.components).FirstOrDefault (c => c.GetType ().Name == type);
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (method == "OnClick" ? BindingFlags.NonPublic : 0);
		// The overload is chosen by argument types: "Type.Method 2" needs a method taking one int,
		// and a bare "Type.Method" needs one taking none. A missing target or method returns
		// false.
		MethodInfo info = target?.GetType ().GetMethod (method, flags, arguments.Select (a => a.GetType ()).ToArray ());
		if (info == null) {
			return false;
		}
		info.Invoke (target, arguments);
		Engine.Frame ();
		return true;
	}

	static void Look (float yaw, float pitch) {
		// The vector holds (pitch, yaw, roll): "look 90 0" turns right, and with the forward
		// computed here a positive pitch looks down. The first active camera is also turned
		// directly, so the view follows even while no CustomInputTracking copies the angles.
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
		// Starts at the roots (parent null) and recurses two spaces deeper per level. Because it
		// tests activeSelf and never descends below an inactive object, it prints just the objects
		// active in the hierarchy. Positions are world positions summed along the parents.
		foreach (GameObject go in Engine.objects.Where (o => o.activeSelf && o.transform.parent == parent)) {
			string line = indent + go.name + " " + go.transform.position;
			foreach (Component component in go.components) {
				// Labels add their quoted text; other behaviours appear only when disabled.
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

	/// <summary>
	/// The GameObject constructor adds the object to Engine.objects, so everything made here is in
	/// the scene until Prefab takes it out. A root object is destroyed by the next LoadScene unless
	/// it was kept with DontDestroyOnLoad.
	/// </summary>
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
		// Off the object list, the prefab gets no Awake, Start or Update and is missed by clicks
		// and show, yet Instantiate can still copy it. The copy is a new GameObject and so joins
		// the list.
		GameObject prefab = Make<T> (name).gameObject;
		Engine.objects.Remove (prefab);
		return prefab;
	}

	static AudioClip[] Clips (params string[] names) {
		// Every clip is 2 seconds long, so code that waits for a clip's length waits 100 frames of
		// 0.02 seconds.
		return names.Select (name => new AudioClip { name = name, length = 2 }).ToArray ();
	}

	static GameObject[] Items (string name, int count, GameObject parent) {
		// Items start inactive and are numbered from 0: Items("Preview", 4, ...) gives "Preview 0"
		// to "Preview 3".
		return Enumerable.Range (0, count).Select (i => Make (name + " " + i, parent, false)).ToArray ();
	}

	/// <summary>
	/// What both scenes hold: sounds, currency, the loading label and the button to the other scene.
	/// </summary>
	static void Common (string otherScene) {
		// SoundPlayer, RewardedVideoController and LoadingScreen set their static Instance in
		// Awake, which runs only in the next Frame, not while the builder is still running.
		Make<SoundPlayer> ("SoundPlayer");
		Make<RewardedVideoController> ("RewardedVideoController");
		LoadingScreen loading = Make<LoadingScreen> ("LoadingScreen");
		loading.label = Make<UILabel> ("Loading label", loading.gameObject, false);
		// levelName is the other scene's key registered in Boot, so Engine.scenes has a builder
		// for it.
		Make<LoadLevelOnClickAsync> ("Button to " + otherScene).levelName = otherScene;
	}

	/// <summary>
	/// The menu scene "game 1": the level carousel and the web-shooting screen.
	/// </summary>
	static void Menu () {
		// The previews go under "Select", and the levels and game widgets under "Game". Whichever
		// container is active therefore decides what clicks and show can reach.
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
		GameObject player = Make ("Player");
		// The camera sits 0.8 above the player at height 1, and positions are simply added along
		// parents, so the camera is at world (0, 1.8, 0).
		player.transform.position = new Vector3 (0, 1, 0);
		TweenPosition flight = player.AddComponent<TweenPosition> ();
		flight.enabled = false;
		player.AddComponent<FirstPersonController> ();
		Spider spider = player.AddComponent<Spider> ();
		spider.anim = player.AddComponent<Animator> ();
		GameObject head = Make ("Camera", player);
		head.transform.localPosition = new Vector3 (0, 0.8f, 0);
		head.AddComponent<Camera> ();
		spider.From = Make ("Hand", player).transform;
		spider.Net = Make<SpiderNet> ("Net", null, false);
		spider.MaxDistance = 100;
		spider.NetSound = Clips ("web") [0];
		spider.Bandit = Clips ("bandit") [0];
		// As the editor would: the end of the player's flight calls Spider.EndTween.
		flight.onFinished = spider.EndTween;

		// From the camera, "look 0 0" sends the centre ray along +z into the Building's front face
		// at z = 29 (centre 30, depth 2). "look 90 0" reaches the Bandit box at x = 9.5. Terrain
		// and road lie below y = 0, so a level ray misses them.
		Box ("Building", "Building", new Vector3 (0, 10, 30), new Vector3 (20, 20, 2));
		Box ("Terrain", "Terrain", new Vector3 (0, -0.5f, 50), new Vector3 (100, 1, 100));
		Box ("Road", "Road", new Vector3 (0, -0.5f, -50), new Vector3 (100, 1, 100));
		Box ("Lamp post", "Untagged", new Vector3 (-10, 2, 0), new Vector3 (1, 4, 1));
		Bandit bandit = Box ("Bandit", "Bandit", new Vector3 (10, 1, 0), new Vector3 (1, 2, 1)).AddComponent<Bandit> ();
		bandit.Anim = bandit.gameObject.AddComponent<Animator> ();
		bandit.rend = bandit.gameObject.AddComponent<Renderer> ();
		bandit.rend.materials = new[] { new Material (), new Material () };
		bandit.texture = new Texture { name = "Caught bandit" };
		bandit.texture1 = new Texture { name = "Caught bandit clothes" };

		ManagementControl control = Make<ManagementControl> ("ManagementControl");
		control.notSupported = Make ("Not supported panel");
		control.eventSystemTouch = Make ("EventSystem touch");
		control.touchCanvas = Make ("Touch canvas");
		control.touchScript = control.touchCanvas.AddComponent<TouchPad> ();
		control.gyroScript = control.gameObject.AddComponent<GyroController> ();
		// Both trackers sit on the camera object, so whichever has isEnable set turns the camera.
		control.gyroscopeInputTrackers = head.AddComponent<CustomInputTracking> ();
		control.cardboardInputTrackers = head.AddComponent<CustomInputTracking> ();
		control.XFrame = head.AddComponent<XFrameManager> ();
		control.eventSystemCardboard = Make ("EventSystem cardboard");
		control.cardboardCanvas = Make ("Cardboard canvas", null, false);
		control.cardboardMoveButton = Make ("Cardboard move button", null, false);
		control.helpRotator = Make<HelpRotation> ("Reticle");
		control.helpRotator.target = head.transform;

		DD_Select select = Make<DD_Select> ("DD_Select");
		select.selectContainer = Make ("Select");
		select.gameContainer = Make ("Game");
		select.endGameContainer = Make ("End");
		select.controlContainer = Make ("Controls");
		select.selectItems = Items ("Cabin preview", 4, select.selectContainer);
		select.gameOverLabel = Make<TweenAlpha> ("Game over", select.endGameContainer);
		select.gameOverLabel.enabled = false;

		DD_Game game = Make<DD_Game> ("DD_Game");
		game.player = player;
		game.Select = select.selectContainer;
		game.Game = select.gameContainer;
		GameObject ride = Make ("Ride", select.gameContainer);
		game.currentGameItem = Make<Renderer> ("Cabin", ride);
		game.gameItems = Enumerable.Range (0, 4).Select (i => new Texture { name = "Cabin texture " + i }).ToArray ();
		game.timeNewPhase = new float[6];
		game.horizontalTweenPos = ride.AddComponent<TweenPosition> ();
		// from defaults to (0, 0, 0). Each frame adds 0.02 / 20 to the tween factor, so the ride
		// covers 40 along x in 1000 frames and is at x = 20 after 10 seconds of playing.
		game.horizontalTweenPos.to = new Vector3 (40, 0, 0);
		game.horizontalTweenPos.duration = 20;
		game.verticalTweenPos = game.currentGameItem.gameObject.AddComponent<TweenPosition> ();
		game.verticalTweenPos.to = new Vector3 (0, -30, 0);
		game.verticalTweenPos.duration = 20;
		// The TweenPosition used here lerps linearly and never reads animationCurve, so these keys
		// do not shape the fall.
		game.verticalTweenPos.animationCurve = new AnimationCurve (new Keyframe (0), new Keyframe (0.25f), new Keyframe (0.6f), new Keyframe (1));
		game.effects1 = Make ("Effects 1", select.gameContainer, false);
		game.effects2 = Make ("Effects 2", select.gameContainer, false);
		game.cameraShake = head.AddComponent<CameraShake> ();
		game.shakePorperties1 = new CameraShake.Properties { strength = 0.3f, duration = 1 };
		game.shakePorperties2 = new CameraShake.Properties { strength = 0.5f, duration = 1 };
		AudioClip[] sounds = Clips ("airplane fly", "airplane shake", "panic scream", "panic scream loop", "explosion", "crash");
		game.airplaneFlySound = sounds [0];
		game.airplaneShakeSound = sounds [1];
		game.panicScreamSound = sounds [2];
		game.panicScreamLoopSound = sounds [3];
		game.explosionSound = sounds [4];
		game.crashSound = sounds [5];
		game.lastPhaseBlackBackground = Make ("Black background", select.gameContainer, false);
		game.baseReward = 10;
		game.scoreLabel = Make<UILabel> ("Score", select.endGameContainer);
		game.timeToStart = 3;
		Make<AdMob> ("AdMob");
		Common ("game 1");
	}

	static GameObject Box (string name, string tag, Vector3 position, Vector3 size) {
		GameObject go = Make (name);
		go.tag = tag;
		go.transform.position = position;
		go.AddComponent<BoxCollider> ().size = size;
		return go;
	}
}
