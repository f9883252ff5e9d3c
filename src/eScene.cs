/// <summary>
/// Seven scene values, from none through store, pause and gameover to characterunlocked.
/// </summary>
public enum eScene
{
	none,
	store,
	pause,
	gameover,
	showscore,
	facebook,
	characterunlocked
}
