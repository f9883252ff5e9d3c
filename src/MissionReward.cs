/// <summary>
/// The reward of a tier of missions, completed when all the tier's missions are (Progress counts them).
/// </summary>
public class MissionReward
{
	public int Id { get; private set; }
	public eMissionReward Reward { get; private set; }
	public int RewardQuantity { get; private set; }

	/// <summary>
	/// Only State and Progress change after construction; Id, Reward and RewardQuantity are fixed
	/// by the constructor.
	/// </summary>
	public eMissionRewardState State { get; set; }
	public int Progress { get; set; }

	public MissionReward(int pId, eMissionReward pReward, int pRewardQuantity)
	{
		Id = pId;
		Reward = pReward;
		RewardQuantity = pRewardQuantity;
	}
}
