/*
 * Drives the 3D ride scene "game", which each constructor reaches from the menu with level 1
 * chosen, through the Type and Live helpers imported from MenuTests. The constructor boots, runs
 * the menu lines and a 0.5 s wait, then caches the ManagementControl, DD_Game and Spider
 * singletons for the tests. Each test picks a control mode (touch, Cardboard or gyroscope) and
 * then checks canvases, trackers, VR messages, timed game phases, or the spider's web flight
 * against positions given as strings.
 */
using UnityEngine;
using UnityEngine.VR;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using static MenuTests;

/// <summary>
/// The 3D scene "game", reached from the menu with level 1 chosen.
/// </summary>
public class RideTests {
	/// <summary>
	/// Cached after the scene load in the constructor; a test that reloads the scene reads Instance
	/// again instead.
	/// </summary>
	ManagementControl control;
	DD_Game game;
	Spider spider;

	public RideTests () {
		Program.Boot ();
		Type ("VRSelectScript.SwitchRight", "VRSelectScript.Load3D", "wait 0.5");
		control = ManagementControl.Instance;
		game = DD_Game.Instance;
		spider = Spider.Instance;
	}

	/// <summary>
	/// Touch mode needs no look-at countdown, so startGame starts the ride at once; the printed
	/// output is returned for tests that check it.
	/// </summary>
	string StartTouchRide () {
		return Type ("ManagementControl.SelectTouchType", "ManagementControl.EnableSelectedManagementType", "DD_Game.startGame");
	}

	[Fact]
	public void CardboardModeTurnsVrOnAndQuittingLeavesTheMoveButtonHidden () {
		string said = Type ("ManagementControl.SelectCardboardType", "ManagementControl.EnableSelectedManagementType");
		Assert.Contains ("VR device loaded: CardBoard\nVR on\n", said);
		Assert.True (control.cardboardCanvas.activeSelf && control.helpRotator.enabled && control.cardboardInputTrackers.isEnable);
		Assert.False (control.XFrame.enabled);
		// Forced on so the test can see DisableManagementControl hide it.
		control.cardboardMoveButton.SetActive (true);
		Type ("ManagementControl.DisableManagementControl");
		Assert.False (control.cardboardMoveButton.activeSelf);
	}

	[Fact]
	public void TouchModeShowsItsCanvasAndHidesItOnQuit () {
		StartTouchRide ();
		Assert.True (control.touchScript.enabled && control.touchCanvas.activeSelf && control.eventSystemTouch.activeSelf);
		Assert.False (control.eventSystemCardboard.activeSelf || control.cardboardCanvas.activeSelf || control.helpRotator.enabled || control.cardboardInputTrackers.isEnable);
		Type ("ManagementControl.DisableManagementControl");
		Assert.False (control.touchScript.enabled || control.touchCanvas.activeSelf);
		Engine.Quit ();
		// Quitting after touch mode leaves the gyro on, unlike the gyroscope mode test.
		Assert.True (Input.gyro.enabled);
	}

	[Fact]
	public void GyroscopeModeTracksWithVrOffAndTurnsTheGyroOffOnQuit () {
		Assert.True (Input.gyro.enabled);
		string said = Type ("ManagementControl.SelectGyroscope", "ManagementControl.EnableSelectedManagementType");
		// Gyroscope mode loads the same CardBoard device but expects VR to stay off, while both
		// trackers and the touch canvas are on.
		Assert.Contains ("VR device loaded: CardBoard\nVR off\n", said);
		Assert.True (control.gyroscopeInputTrackers.isEnable && control.cardboardInputTrackers.isEnable && control.touchCanvas.activeSelf);
		Engine.Quit ();
		Assert.False (Input.gyro.enabled);
		Type ("ManagementControl.DisableManagementControl");
		Assert.False (control.gyroScript.enabled || control.touchCanvas.activeSelf);
	}

	[Fact]
	public void TheNotSupportedPanelFollowsGyroscopeSupport () {
		Assert.Equal (!SystemInfo.supportsGyroscope, control.notSupported.activeSelf);
		SystemInfo.supportsGyroscope = !SystemInfo.supportsGyroscope;
		Type ("DD_Game.BackToSelect", "wait 0.1");
		// Instance is read again because BackToSelect reloads the scene after the support flag is
		// flipped.
		Assert.Equal (!SystemInfo.supportsGyroscope, ManagementControl.Instance.notSupported.activeSelf);
	}

	[Fact]
	public void TouchRideStartsAtOnceWithTheMenuLevelAndDestroysInit () {
		StartTouchRide ();
		Assert.Same (game.gameItems [1], game.currentGameItem.material.mainTexture);
		// Assert.False on the Unity object expects Init to be gone once the ride starts.
		Assert.False (Init.Instance);
		Assert.Equal (GameState.Starded, game.gameState);
		Type ("wait 1");
		Assert.True (game.gameTime > 0.9f);
	}

	[Fact]
	public void CardboardCountdownRunsOnlyWhileLookedAtThenEndsInAGameOverWithTheBanner () {
		Type ("ManagementControl.SelectCardboardType", "ManagementControl.EnableSelectedManagementType", "DD_Select.SwitchLeft", "DD_Select.LoadGame", "wait 5");
		Assert.Same (game.gameItems [3], game.currentGameItem.material.mainTexture);
		Assert.Equal (GameState.Selected, game.gameState);
		// The countdown restarts when looking away: 2 s, then DisableTimer, then 2 s more does not
		// start the ride, but the second 2 s plus 1.1 s, 3.1 s without a break, does.
		Type ("DD_Game.EnebleTimer", "wait 2", "DD_Game.DisableTimer", "DD_Game.EnebleTimer", "wait 2");
		Assert.Equal (GameState.Selected, game.gameState);
		Type ("wait 1.1");
		Assert.Equal (GameState.Starded, game.gameState);
		Assert.False (control.cardboardCanvas.activeSelf);
		Assert.True (control.cardboardMoveButton.activeSelf);
		// The game-over banner is expected within 23 s after the ride starts.
		Assert.Contains ("banner shown", Type ("wait 23"));
	}

	[Fact]
	public void RidePhasesComeInOrderUntilGameOver () {
		int currency = PlayerPrefs.GetInt ("currency");
		StartTouchRide ();
		// Rest position kept to check that the shake moves the camera and later returns it
		// exactly.
		Vector3 rest = game.cameraShake.transform.localPosition;
		// Timeline from start: explosion at about 5.1 s, shake over by 6.6 s, screams by 7.1 s,
		// second explosion by 12.1 s, phase 4 by 14.1 s, crash by 20.1 s and Ended by 22.1 s.
		Assert.Contains ("sound: explosion\nloop: airplane shake\n", Type ("wait 5.1"));
		Assert.Equal (1, game.gamePhase);
		Assert.True (game.effects1.activeSelf);
		Assert.NotEqual (rest, game.cameraShake.transform.localPosition);
		Type ("wait 1.5");
		Assert.Equal (rest, game.cameraShake.transform.localPosition);
		Assert.Contains ("sound: panic scream\nloop: panic scream loop\n", Type ("wait 0.5"));
		Assert.Contains ("sound: explosion\n", Type ("wait 5"));
		Assert.True (game.effects2.activeSelf);
		Assert.Contains ("sound: panic scream\n", Type ("wait 2"));
		Assert.Equal (4, game.gamePhase);
		Assert.Contains ("sound: crash\nstopped: airplane shake\nstopped: panic scream loop\n", Type ("wait 6"));
		Assert.True (game.lastPhaseBlackBackground.activeSelf);
		Assert.False (control.touchCanvas.activeSelf);
		Assert.Equal (GameState.Starded, game.gameState);

		Type ("wait 2");
		Assert.Equal (GameState.Ended, game.gameState);
		Assert.True (DD_Select.Instance.endGameContainer.activeSelf && DD_Select.Instance.gameOverLabel.enabled);
		// A full ride pays 10, and the same amount is added to currency; time is then frozen at
		// scale 0.
		Assert.Equal ("You got: 10", game.scoreLabel.text);
		Assert.Equal (currency + 10, PlayerPrefs.GetInt ("currency"));
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("scene loaded: game\n", Type ("DD_Game.BackToSelect", "wait 0.1"));
	}

	[Fact]
	public void AWebToABuildingFliesTheSpiderAndTheNetHidesAtTheEnd () {
		StartTouchRide ();
		FirstPersonController walker = spider.GetComponent<FirstPersonController> ();
		Assert.Equal ("sound: web\n", Type ("look 0 0", "Spider.Fire"));
		Assert.Equal ("Fire", spider.anim.trigger);
		Assert.True (spider.Net.gameObject.activeSelf);
		Assert.Equal (new Vector3 (0, 1.8f, 29), spider.Net.to);
		// While the spider flies, gravity and walk speed are zeroed so the walker does not fight
		// the tween.
		Assert.Equal ((0f, 0f), (walker.m_GravityMultiplier, walker.m_WalkSpeed));
		Type ("wait 1.1");
		Assert.False (spider.Net.gameObject.activeSelf);
		// The spider stops 2 units short of the hit point: z 29 becomes 27, at the hit's height of
		// 1.8.
		Assert.Equal ("(0, 1.8, 27)", spider.transform.position.ToString ());
	}

	[Fact]
	public void AWebToTheGroundStopsNearerAndRestoresWalking () {
		StartTouchRide ();
		Type ("look 0 60", "Spider.Fire", "wait 1.1");
		FirstPersonController walker = spider.GetComponent<FirstPersonController> ();
		// Landing on the ground puts back gravity 2 and walk speed 3.
		Assert.Equal ((2f, 3f), (walker.m_GravityMultiplier, walker.m_WalkSpeed));
		Assert.True (spider.Net.toGround);
		Assert.Equal ("(0, 0.75, 1.04)", spider.transform.position.ToString ());
	}

	[Fact]
	public void AMissOrAnUntaggedHitDoesNothing () {
		StartTouchRide ();
		// Looking 60° up hits nothing, and looking 90° left hits an object the spider ignores; it
		// stays at its start of (0, 1, 0).
		Type ("look 0 -60", "Spider.Fire", "look -90 0", "Spider.Fire");
		Assert.False (spider.Net.gameObject.activeSelf);
		Assert.False (spider.GetComponent<TweenPosition> ().enabled);
		Assert.Equal ("(0, 1, 0)", spider.transform.position.ToString ());
	}

	[Fact]
	public void CatchingABanditPaysAndTheNetHidesASecondLater () {
		int currency = PlayerPrefs.GetInt ("currency");
		StartTouchRide ();
		Bandit bandit = Live<Bandit> ();
		// Firing at the bandit through CardBoardFire plays the web and bandit sounds and pays 10.
		Assert.Equal ("sound: web\nsound: bandit\n", Type ("look 90 0", "ManagementControl.CardBoardFire"));
		Assert.Equal ("Catch", bandit.Anim.trigger);
		Assert.Same (bandit.texture, bandit.rend.materials [0].mainTexture);
		Assert.Same (bandit.texture1, bandit.rend.materials [1].mainTexture);
		Assert.Equal (currency + 10, PlayerPrefs.GetInt ("currency"));
		// The net is still shown at 0.9 s and gone by 1.1 s.
		Type ("wait 0.9");
		Assert.True (spider.Net.gameObject.activeSelf);
		Type ("wait 0.2");
		Assert.False (spider.Net.gameObject.activeSelf);
	}

	[Fact]
	public void CardboardWalksWhileMovingAndTheTrackersTurnTheCamera () {
		// The 3.1 s wait covers the look-at countdown, so the ride has started before moving.
		Type ("ManagementControl.SelectCardboardType", "ManagementControl.EnableSelectedManagementType", "DD_Select.ShowSelectControls", "DD_Select.LoadGame", "DD_Game.EnebleTimer", "wait 3.1");
		Type ("ManagementControl.CardboardMove", "wait 1");
		float walked = spider.transform.position.z;
		// One second of CardboardMove is expected to carry the spider more than 4.5 units along z.
		Assert.True (walked > 4.5f);
		Type ("ManagementControl.CardboardStop", "wait 1");
		Assert.Equal (walked, spider.transform.position.z);

		InputTracking.headEulerAngles = new Vector3 (10, 30, 0);
		Type ("wait 0.02");
		Assert.Equal (new Vector3 (10, 30, 0), Live<Camera> ().transform.localEulerAngles);
		// The camera takes the head angles, and helpRotator holds the opposite yaw.
		Assert.Equal ("(0, -30, 0)", control.helpRotator.transform.localEulerAngles.ToString ());
	}
}
