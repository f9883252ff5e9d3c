/// <summary>
/// Nine pickup kinds; PrefabsList matches PowerUpController.PowerUpType against these values.
/// </summary>
public enum ePowerUpType
{
	coin,
	shoes,
	pogo,
	sidePogo,
	jetpack,
	magnet,
	scoremultiplier,
	surprisebox,
	board
}
