/*
 * Runs one round: Open or startGame take the chosen index, set the item texture and unpause time.
 * Update then counts down to StartGame, and after that walks gameTime through the timeNewPhase
 * thresholds, firing PhaseEffects at each step. GameOver ends the round by pausing time, showing
 * the end screen and paying the reward. The current ManagementControl mode decides the banner,
 * canvas and VR steps at each stage.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DD_Game : MonoBehaviour {
	public static DD_Game Instance;

	[Header("[Main Settings]")]
	public GameState gameState;
	public GameObject player;
	public GameObject Select;
	public GameObject Game;

	[Header("[Game Items]")]
	public Renderer currentGameItem;
	public int gameItemIndex;
	public Texture[] gameItems;

	[Header("[Game Effects]")]
	public int gamePhase;
	public float gameTime;
	/// <summary>
	/// Needs at least six entries, because GameInitialization fills indexes 0 to 5 with seconds of
	/// gameTime.
	/// </summary>
	public float[] timeNewPhase;
	public TweenPosition horizontalTweenPos;
	public TweenPosition verticalTweenPos;
	public GameObject effects1;
	public GameObject effects2;
	public CameraShake cameraShake;
	public CameraShake.Properties shakePorperties1;
	public CameraShake.Properties shakePorperties2;

	//Sounds
	public AudioClip airplaneFlySound;
	public AudioClip airplaneShakeSound;
	public AudioClip panicScreamSound;
	public AudioClip panicScreamLoopSound;
	public AudioClip explosionSound;
	public AudioClip crashSound;

	//last phase
	public GameObject lastPhaseBlackBackground;

	[Header("[Reward]")]
	public int baseReward;
	public UILabel scoreLabel;

	[Header("[Cardboard]")]
	public bool isLook;
	public float timeToStart;
	private float timeLeftToStart;

	void Awake () {
		Instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start () {
		GameInitialization ();

		// Stays paused until Open sets the scale to 1; meanwhile deltaTime is zero, so no
		// countdown or phase time builds up.
		Time.timeScale = 0;

		if (AdMob.Instance) {
				AdMob.Instance.ShowNormalBanner ();
		}
	}

	public void startGame () {
		Select.SetActive (false);
		Game.SetActive (true);
		// Uses the index carried across scenes by the persistent Init object, then destroys that
		// object once it has been read.
		Open (Init.Instance.index);

		Destroy (Init.Instance.gameObject);
	}

	void Update () {
		if (gameState == GameState.Selected) {
			if (timeLeftToStart > 0) {
				// Counts down only while isLook is true; looking away resets it to the full
				// timeToStart. A zero start time, which non-Cardboard modes set, starts the round
				// on the next Update.
				if (isLook) {
					timeLeftToStart -= Time.deltaTime;
				} else {
					timeLeftToStart = timeToStart;
				}
			} else {
				StartGame ();
			}
		} else if (gameState == GameState.Starded) {
			CheckGamePhase ();
		}
	}

	void GameInitialization () {
		gameState = GameState.Select;

		// Phase 0 ends at the second curve key's time scaled by the tween duration; e.g. key time
		// 0.3 on a 10 s tween gives 3 s, and phase 1 then ends at 5 s. The curve needs at least
		// three keys.
		timeNewPhase [0] = verticalTweenPos.animationCurve.keys [1].time * verticalTweenPos.duration;
		timeNewPhase [1] = timeNewPhase [0] + 2.0f;

		timeNewPhase [2] = verticalTweenPos.animationCurve.keys [2].time * verticalTweenPos.duration;
		timeNewPhase [3] = timeNewPhase [2] + 2.0f;

		timeNewPhase [4] = verticalTweenPos.duration;
		// The final threshold adds the crash clip's length after the tween ends, so GameOver comes
		// only after the crash sound has had time to play.
		timeNewPhase [5] = verticalTweenPos.duration + crashSound.length;
	}

	public void Open (int index) {
		gameItemIndex = index;
			currentGameItem.material.mainTexture = gameItems[gameItemIndex];
			gameState = GameState.Selected;

		if (ManagementControl.Instance.typeManagementControl == TypeOfManagementControl.Cardboard) {
			if (AdMob.Instance) {
				AdMob.Instance.HideNormalBanner();
			}

			timeLeftToStart = timeToStart;

		} else {
			timeLeftToStart = 0;
		}

		Time.timeScale = 1;	
	}

	public void StartGame () {
		gameState = GameState.Starded;

		if (ManagementControl.Instance.typeManagementControl == TypeOfManagementControl.Cardboard) {
			ManagementControl.Instance.cardboardCanvas.SetActive(false);
			ManagementControl.Instance.cardboardMoveButton.SetActive(true);
		}
	}

	public void GameOver () {
		gameState = GameState.Ended;

		if(ManagementControl.Instance.typeManagementControl == TypeOfManagementControl.Cardboard) {
			if (AdMob.Instance) {
				AdMob.Instance.ShowNormalBanner ();
			}

			ManagementControl.Instance.LoadNone ();
		}

		SoundPlayer.Instance.StopLoopSound(string.Empty);

		DD_Select.Instance.ShowGameOver ();

		Time.timeScale = 0;

		AddScore (baseReward);
	}

	void CheckGamePhase () {
		gameTime += Time.deltaTime;

		// At most one phase advances per frame. Passing the last threshold (index 5 with six
		// entries) calls GameOver instead of PhaseEffects.
		if (gameTime > timeNewPhase[gamePhase]) {
			if (gamePhase < timeNewPhase.Length - 1) {
				gamePhase ++;
				PhaseEffects ();
			} else {
				GameOver ();
			}
		}
	}

	public void EnebleTimer() {
		isLook = true;
	}
	public void DisableTimer() {
		isLook = false;
	}

	public void PhaseEffects () {
		// Each branch runs once, on the frame its phase begins. The loop named panicScream,
		// started in phase 2, runs until phase 5 stops it by name. Phase 1 replaces the unnamed
		// loop with the airplane shake sound.
		if (gamePhase == 1) {
			effects1.SetActive (true);
			cameraShake.StartShake (shakePorperties1);
			SoundPlayer.Instance.PlaySound (explosionSound);
			SoundPlayer.Instance.StopLoopSound (string.Empty);
			SoundPlayer.Instance.PlayLoopSound (airplaneShakeSound, 0f, string.Empty);

		} else if (gamePhase == 2) {
			cameraShake.StartShake ();
			SoundPlayer.Instance.PlaySound (panicScreamSound);

			SoundPlayer.Instance.PlayLoopSound (panicScreamLoopSound, 0f, "panicScream");

		} else if (gamePhase == 3) {
			effects2.SetActive (true);
			cameraShake.StartShake (shakePorperties2);
			SoundPlayer.Instance.PlaySound (explosionSound);
		} else if (gamePhase == 4) {
			cameraShake.StartShake ();
			SoundPlayer.Instance.PlaySound (panicScreamSound);
		} else if (gamePhase == 5) {
			if (ManagementControl.Instance.typeManagementControl == TypeOfManagementControl.Touch) {
				ManagementControl.Instance.touchCanvas.SetActive(false);
			}	

			lastPhaseBlackBackground.SetActive (true);
			SoundPlayer.Instance.PlaySound (crashSound);

			SoundPlayer.Instance.StopLoopSound(string.Empty);
			SoundPlayer.Instance.StopLoopSound("panicScream");
		}
	}

	public void AddScore(int value) {
		RewardedVideoController.Instance.AddCurrency (value, -1);

		scoreLabel.text = "You got: " + value;
	}

	public void BackToSelect () {
		ManagementControl.Instance.LoadNone ();

		ManagementControl.Instance.touchCanvas.SetActive (false);

		StartCoroutine(LoadNewLevel ("game"));

	}

	IEnumerator LoadNewLevel (string levelName) {

		AsyncOperation async = SceneManager.LoadSceneAsync (levelName);

		// Waits on the load only when a loading screen exists; the load has already started either
		// way.
		if (LoadingScreen.Instance) {
			StartCoroutine (LoadingScreen.Instance.LabelUpdate ());
			yield return async;
		}
	}
}
