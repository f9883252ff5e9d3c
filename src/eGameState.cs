/// <summary>
/// Eight game states, from wait and play to the continue, reward and game-over screens.
/// </summary>
public enum eGameState
{
	wait,
	play,
	tutorial,
	pause,
	lose,
	showcontinuar,
	showreward,
	showgameover
}
