/// <summary>
/// Four tutorial bonus values in order: jump, turnLeft, turnRight, finish.
/// </summary>
public enum eTutorialBonusState
{
	jump,
	turnLeft,
	turnRight,
	finish
}
