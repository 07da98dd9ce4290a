/// <summary>
/// The two states the game can be in, playing or paused.
/// </summary>
public enum GameState
{
	Game,
	Pause
}
