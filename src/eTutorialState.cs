/// <summary>
/// Seven tutorial values, from jump and crouch through dobletap and ready to finish.
/// </summary>
public enum eTutorialState
{
	jump,
	crouch,
	turnleft,
	turnright,
	dobletap,
	ready,
	finish
}
