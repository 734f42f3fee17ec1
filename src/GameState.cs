/// <summary>
/// Names four states of a game, from Select to Ended.
/// </summary>
public enum GameState {
	Select,
	Selected,
	Starded,
	Ended
}
