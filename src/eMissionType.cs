/// <summary>
/// Eight mission types, from score and coins to surpriseBox and sideBusCollision.
/// </summary>
public enum eMissionType
{
	score,
	coins,
	magnet,
	shoes,
	pogo,
	multiplier,
	surpriseBox,
	sideBusCollision
}
