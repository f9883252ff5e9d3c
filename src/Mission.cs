/// <summary>
/// A mission: reach Quantity of its Type to get its reward. State, Progress and CompletedOrder are saved by Configuration.
/// </summary>
public class Mission
{
	/// <summary>
	/// Id / 3 gives the mission's tier, so ids must be listed in tier order.
	/// </summary>
	public int Id { get; private set; }
	public eMissionType Type { get; private set; }
	public int Quantity { get; private set; }
	public eMissionReward Reward { get; private set; }
	public int RewardQuantity { get; private set; }

	public eMissionState State { get; set; }
	public int Progress { get; set; }
	/// <summary>
	/// From 1 to 3: the order in which this mission finished within its tier.
	/// </summary>
	public int CompletedOrder { get; set; }

	public Mission(int pId, eMissionType pType, int pQuantity, eMissionReward pReward, int pRewardQuantity)
	{
		Id = pId;
		Type = pType;
		Quantity = pQuantity;
		Reward = pReward;
		RewardQuantity = pRewardQuantity;
	}
}
