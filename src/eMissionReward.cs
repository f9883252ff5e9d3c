/// <summary>
/// Three mission reward kinds: coins, boards or a multiplier.
/// </summary>
public enum eMissionReward
{
	coins,
	boards,
	multiplier
}
