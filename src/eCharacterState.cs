/// <summary>
/// Character states, from Idle and InitGame through the jumps to Lose and Reward.
/// </summary>
public enum eCharacterState
{
	Idle,
	InitGame,
	Running,
	Jumping,
	Crouching,
	PogoJumping,
	JetPackJumping,
	Lose,
	Reward
}
