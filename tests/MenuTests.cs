/*
 * Drives the menu scene "game 1" by passing command lines to Program.Run and checking object
 * state, PlayerPrefs and the console messages those lines print. Type swaps Console.Out for a
 * StringWriter while the lines run, so assertions can match the sound, loop and scene messages as
 * text. Every test starts from Program.Boot, and Live<T> finds a live component among
 * Engine.objects. The assembly attribute turns off parallel tests because they all share
 * Console.Out, PlayerPrefs and the static Instance fields.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The menu scene "game 1", typed at the start as a player would.
/// </summary>
public class MenuTests {
	/// <summary>
	/// xUnit builds a new instance for each Fact, so every test starts from a fresh Boot; the
	/// carousel test's wrap from the first item depends on starting there.
	/// </summary>
	public MenuTests () {
		Program.Boot ();
	}

	/// <summary>Types the lines at the start and gives back what it printed.</summary>
	internal static string Type (params string[] lines) {
		// The previous writer is kept so the finally block can put it back.
		TextWriter standard = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			foreach (string line in lines) {
				Program.Run (line);
			}
		} finally {
			// Restored in finally so that a failing command does not leave later tests writing
			// into this StringWriter.
			Console.SetOut (standard);
		}
		// Output from all lines comes back as one string, so tests match runs of messages such as
		// "sound: web item\nsound: web\n".
		return output.ToString ();
	}

	internal static T Live<T> () {
		// First throws InvalidOperationException when no object in Engine.objects has a T.
		return Engine.objects.Select (go => go.GetComponent<T> ()).First (c => c != null);
	}

	[Fact]
	public void CarouselWrapsBothWaysAndSavesTheChoice () {
		GameObject[] items = VRSelectScript.Instance.items;
		// Left from the first of four items wraps to the last: index 0 becomes 3, and the test
		// expects 3 saved under "level".
		Type ("VRSelectScript.SwitchLeft");
		Assert.Equal (new[] { false, false, false, true }, items.Select (item => item.activeSelf));
		Assert.Equal (3, PlayerPrefs.GetInt ("level"));
		Type ("VRSelectScript.SwitchRight");
		Assert.Equal (new[] { true, false, false, false }, items.Select (item => item.activeSelf));
		Assert.Equal (0, PlayerPrefs.GetInt ("level"));
	}

	[Fact]
	public void AShotSoundsSpawnsAFlyingBulletScoresAndPays () {
		// Read first so the payment check is relative to whatever amount is already stored.
		int currency = PlayerPrefs.GetInt ("currency");
		Type ("VRSelectScript.SwitchRight", "VRSelectScript.Load");
		VRGameScript game = VRGameScript.Instance;
		Assert.True (game.levels [1].activeSelf);
		Assert.False (VRSelectScript.Instance.selectContainer.activeSelf);

		string said = Type ("VRGameScript.DefaultWebShoot");
		Assert.Contains ("sound: web item\nsound: web\n", said);
		Bullet bullet = game.levels [1].GetComponentInChildren<Bullet> ();
		Assert.Equal (1, bullet.state);
		Assert.True (bullet.transform.localPosition.y > 0);
		Assert.Equal ("1", game.scorelabel.text);
		Assert.Equal (currency + 1, PlayerPrefs.GetInt ("currency"));

		// With the item sound removed, the test expects the shot to skip only that sound.
		game.itemSound [0] = null;
		said = Type ("VRGameScript.DefaultWebShoot");
		Assert.DoesNotContain ("item", said);
		Assert.Contains ("sound: web", said);
	}

	[Fact]
	public void APowerModeSwitchesLocksAndRestoresAfterItsTime () {
		VRGameScript game = VRGameScript.Instance;
		Type ("VRSelectScript.Load");
		// Three default shots score 3, so the lightning shot itself adds nothing; while it lasts,
		// the bullet uses the second prefab and both the UIButton and the collider of every super
		// button are off.
		Assert.Contains ("loop: lightning", Type ("VRGameScript.LightingWebShoot", "VRGameScript.DefaultWebShoot", "VRGameScript.DefaultWebShoot", "VRGameScript.DefaultWebShoot"));
		Assert.Equal ("3", game.scorelabel.text);
		Assert.Same (game.prefabsForWebShoot [1], game.currentShoot.bulletPrefab);
		Assert.True (game.prefabForScreenAnim [0].activeSelf);
		Assert.All (game.superButtons, b => Assert.False (b.GetComponent<UIButton> ().isEnabled || b.GetComponent<BoxCollider> ().enabled));

		// A fire shot started during lightning takes over the screen animation, and the score goes
		// from 3 to 5.
		Type ("VRGameScript.FireWebShoot", "VRGameScript.DefaultWebShoot");
		Assert.Equal ("5", game.scorelabel.text);
		Assert.Equal (new[] { false, false, true }, game.prefabForScreenAnim.Select (o => o.activeSelf));

		// After maxSuperTime, the test expects the fire loop to stop and the default prefab,
		// animations and buttons to return.
		Assert.Contains ("stopped: fire", Type ("wait " + game.maxSuperTime, "VRGameScript.DefaultWebShoot"));
		Assert.Equal ("6", game.scorelabel.text);
		Assert.Same (game.prefabsForWebShoot [0], game.currentShoot.bulletPrefab);
		Assert.DoesNotContain (game.prefabForScreenAnim, o => o.activeSelf);
		Assert.All (game.superButtons, b => Assert.True (b.GetComponent<UIButton> ().isEnabled && b.GetComponent<BoxCollider> ().enabled));

		// With one animation entry null, the timer's restore must still hide entry 0 and re-enable
		// the buttons.
		game.prefabForScreenAnim [1] = null;
		Type ("VRGameScript.LightingWebShoot", "wait " + game.maxSuperTime, "VRGameScript.DefaultWebShoot");
		Assert.Equal ("7", game.scorelabel.text);
		Assert.False (game.prefabForScreenAnim [0].activeSelf);
		Assert.All (game.superButtons, b => Assert.True (b.GetComponent<UIButton> ().isEnabled));
	}

	[Fact]
	public void PressButtonSetsTheButtonsFlagForOneSecond () {
		Type ("VRGameScript.PressButton");
		Assert.All (VRGameScript.Instance.superButtons, b => Assert.True (b.isEnabled));
		Type ("wait 1");
		Assert.All (VRGameScript.Instance.superButtons, b => Assert.False (b.isEnabled));
	}

	[Fact]
	public void LoadingTheRideCarriesTheLevelAndComesBack () {
		LoadingScreen loading = LoadingScreen.Instance;
		string said = Type ("VRSelectScript.SwitchLeft", "VRSelectScript.Load3D"), label = "";
		// Polls at 0.02 s steps for at most 50 frames, or until loading converts to false, keeping
		// the last label text seen.
		for (int frame = 0; loading && frame < 50; frame++) {
			label = loading.label.text;
			said += Type ("wait 0.02");
		}
		Assert.Equal ("Loading", label);
		Assert.Contains ("screen turned: LandscapeLeft\nscene loaded: game\n", said);
		// Level 3 from the menu carousel is expected to reach the ride scene through Init.
		Assert.Equal (3, Init.Instance.index);

		said = Type ("LoadLevelOnClickAsync.OnClick", "wait 0.5");
		Assert.Contains ("screen turned: Portrait\nscene loaded: game 1\n", said);
	}

	[Fact]
	public void AnEmptyLevelNameLoadsNothing () {
		Live<LoadLevelOnClickAsync> ().levelName = "";
		Assert.DoesNotContain ("scene loaded", Type ("LoadLevelOnClickAsync.OnClick", "wait 0.5"));
	}
}
