/*
 * Drives the selection menu and screen switching. The left and right buttons cycle through
 * selectItems with wrap-around, hiding the previous item and showing the new one. LoadGame shows
 * the game container and hands the chosen index to DD_Game.Open, and DD_Game calls ShowGameOver
 * when a round ends.
 */
using UnityEngine;

public class DD_Select : MonoBehaviour {
	public static DD_Select Instance;

	[Header("[Main Containers]")]
	public GameObject selectContainer;
	public GameObject gameContainer;
	public GameObject endGameContainer;
	public GameObject controlContainer;

	[Header("[Select Items]")]
	public int itemIndex;
	public GameObject[] selectItems;
	private int maxIndex;
	private int prevIndex;

	[Header("[Other]")]
	public TweenAlpha gameOverLabel;

	void Awake () {
		Instance = this;
		// maxIndex is -1 for an empty array, so the switch methods need at least one item.
		maxIndex = selectItems.Length - 1;
		if (selectItems.Length > 0) {
			selectItems[0].SetActive (true);
		}
	}

	void Start () {
		ShowSelect ();
	}

	public void SwitchLeft () {
		prevIndex = itemIndex;

		// Wraps from the first item to the last; e.g. with three items, index 0 goes to 2.
		if (itemIndex == 0) {
			itemIndex = maxIndex;
		} else {
			itemIndex --;
		}

		selectItems[prevIndex].SetActive(false);
		selectItems[itemIndex].SetActive(true);
	}

	public void SwitchRight () {
		prevIndex = itemIndex;

		if (itemIndex == maxIndex) {
			itemIndex = 0;
		} else {
			itemIndex ++;
		}

		selectItems[prevIndex].SetActive(false);
		selectItems[itemIndex].SetActive(true);
	}

	public void ShowSelect () {
		selectContainer.SetActive (true);
		gameContainer.SetActive (false);
		endGameContainer.SetActive (false);
		controlContainer.SetActive (false);
	}

	public void ShowSelectControls () {
		controlContainer.SetActive (true);
	}

	public void ShowGame () {
		gameContainer.SetActive (true);
		selectContainer.SetActive (false);
		controlContainer.SetActive (false);
	}

	public void ShowGameOver () {
		endGameContainer.SetActive (true);
		gameContainer.SetActive (false);
		gameOverLabel.enabled = true;
	}

	public void LoadGame () {
		ShowGame ();
		// itemIndex also indexes DD_Game.gameItems, so both arrays must line up.
		DD_Game.Instance.Open (itemIndex);
	}
}
