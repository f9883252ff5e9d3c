/// <summary>
/// A mission reward's state: inProgress, completed or rewarded, valued 0 to 2.
/// </summary>
public enum eMissionRewardState
{
	inProgress,
	completed,
	rewarded
}
