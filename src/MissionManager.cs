/*
 * Tracks fifteen fixed missions grouped by Id / 3, so mission 7 sits in tier 2 and there are five
 * tier rewards. InitMissions rebuilds both lists from createMissions and overlays the state saved
 * in Configuration. ActivateGameMissions opens the current tier, and gameplay then pushes progress
 * through AddScore and the Add methods. Completions are queued for polling. The tier reward is
 * paid only by Save at the end of a run, which raises the reward level that the next
 * ActivateGameMissions turns into a new tier.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Missions in tiers of three: the run's counters advance the active tier, each completed mission pays its reward,
/// and a completed tier pays its MissionReward (score multiplier) at the end of the run, which unlocks the next tier.
/// </summary>
public class MissionManager
{
	private const int MISSIONS_PER_TIER = 3;
	/// <summary>
	/// Created lazily on first access and shared by every caller.
	/// </summary>
	private static MissionManager s_instance;

	private List<Mission> _missions = new List<Mission>();
	private List<MissionReward> _rewards = new List<MissionReward>();
	/// <summary>
	/// Missions and tier rewards completed since the last poll, drained by the two Get methods in
	/// completion order.
	/// </summary>
	private Queue<Mission> _newCompletedMissions = new Queue<Mission>();
	private Queue<MissionReward> _newCompletedRewards = new Queue<MissionReward>();
	/// <summary>
	/// _tier is the tier whose missions can be active; _rewardLevel counts paid tier rewards, so
	/// after a payout it runs one ahead of _tier until ActivateGameMissions catches up.
	/// </summary>
	private int _tier;
	private int _rewardLevel;
	/// <summary>
	/// Total score of the current run; score missions read this whole total rather than adding to
	/// their own progress.
	/// </summary>
	private float _runScore;

	public static MissionManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new MissionManager();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The Id decides the tier and the _rewards index, so Ids 0 to 2 form tier 0, 3 to 5 tier 1,
	/// and so on.
	/// </summary>
	private static Mission[] createMissions()
	{
		return new Mission[]
		{
			new Mission(0, eMissionType.coins, 50, eMissionReward.coins, 100),
			new Mission(1, eMissionType.score, 1000, eMissionReward.coins, 100),
			new Mission(2, eMissionType.magnet, 1, eMissionReward.boards, 1),
			new Mission(3, eMissionType.coins, 200, eMissionReward.coins, 200),
			new Mission(4, eMissionType.shoes, 2, eMissionReward.coins, 200),
			new Mission(5, eMissionType.surpriseBox, 1, eMissionReward.boards, 1),
			new Mission(6, eMissionType.score, 5000, eMissionReward.coins, 300),
			new Mission(7, eMissionType.pogo, 2, eMissionReward.coins, 300),
			new Mission(8, eMissionType.multiplier, 2, eMissionReward.boards, 2),
			new Mission(9, eMissionType.coins, 500, eMissionReward.coins, 500),
			new Mission(10, eMissionType.sideBusCollision, 3, eMissionReward.coins, 500),
			new Mission(11, eMissionType.magnet, 5, eMissionReward.boards, 2),
			new Mission(12, eMissionType.score, 15000, eMissionReward.coins, 1000),
			new Mission(13, eMissionType.shoes, 5, eMissionReward.boards, 3),
			new Mission(14, eMissionType.surpriseBox, 3, eMissionReward.coins, 1000),
		};
	}

	public void InitMissions()
	{
		Configuration config = Configuration.Instance;
		_tier = config.getMaxMissionTier();
		_rewardLevel = config.getMaxMissionRewardLevel();
		// Clearing first keeps a second call from duplicating missions and rewards.
		_missions.Clear();
		_rewards.Clear();
		foreach (Mission pMission in createMissions())
		{
			pMission.State = config.getMissionState(pMission);
			pMission.Progress = config.getMissionProgress(pMission);
			pMission.CompletedOrder = config.getMissionCompletedOrder(pMission);
			_missions.Add(pMission);
		}
		// One reward per full tier: 15 / 3 gives rewards 0 to 4, and each reward's Id equals its
		// index in _rewards, which setProgress and Save rely on.
		for (int i = 0; i < _missions.Count / MISSIONS_PER_TIER; i++)
		{
			MissionReward pReward = new MissionReward(i, eMissionReward.multiplier, 1);
			pReward.State = config.getMissionRewardState(pReward);
			pReward.Progress = config.getMissionRewardProgress(pReward);
			_rewards.Add(pReward);
		}
	}

	/// <summary>
	/// Unlocks the tier after the last paid reward, activates its missions and starts the run's counters.
	/// </summary>
	public void ActivateGameMissions()
	{
		_runScore = 0f;
		// Example: once tier 1's reward is paid, Save sets _rewardLevel to 2, so here _tier moves
		// from 1 to 2 and is stored. After tier 4 is paid, _tier becomes 5, which matches no
		// mission.
		if (_rewardLevel > _tier)
		{
			_tier = _rewardLevel;
			Configuration.Instance.setMaxMissionTier(_tier);
		}
		foreach (Mission pMission in _missions)
		{
			// Only locked missions change, so completed missions of this tier keep their state
			// when a run starts again.
			if (pMission.Id / MISSIONS_PER_TIER == _tier && pMission.State == eMissionState.locked)
			{
				pMission.State = eMissionState.active;
				Configuration.Instance.setMissionState(pMission);
			}
		}
	}

	public void AddScore(float pScore)
	{
		_runScore += pScore;
		foreach (Mission pMission in _missions)
		{
			if (pMission.Type == eMissionType.score && pMission.State == eMissionState.active)
			{
				// Progress is set to the floored run total, not incremented: adds of 400.6 and
				// 600.5 give 1001, which is capped to 1000 and completes a 1000 score mission.
				setProgress(pMission, Mathf.FloorToInt(_runScore));
			}
		}
	}

	public void AddCoin() { addProgress(eMissionType.coins); }
	public void AddMagnet() { addProgress(eMissionType.magnet); }
	public void AddShoes() { addProgress(eMissionType.shoes); }
	public void AddPogo() { addProgress(eMissionType.pogo); }
	public void AddMultiplier() { addProgress(eMissionType.multiplier); }
	public void AddSurpriseBox() { addProgress(eMissionType.surpriseBox); }
	public void AddSideBusCollision() { addProgress(eMissionType.sideBusCollision); }

	private void addProgress(eMissionType pType)
	{
		foreach (Mission pMission in _missions)
		{
			// Only active missions count, so pickups do nothing for locked tiers or finished
			// missions.
			if (pMission.Type == pType && pMission.State == eMissionState.active)
			{
				setProgress(pMission, pMission.Progress + 1);
			}
		}
	}

	private void setProgress(Mission pMission, int pProgress)
	{
		pMission.Progress = Mathf.Min(pProgress, pMission.Quantity);
		if (pMission.Progress < pMission.Quantity)
		{
			return;
		}
		// A mission gets here once, because its state leaves active below, so the tier counter
		// never counts it twice.
		MissionReward pReward = _rewards[pMission.Id / MISSIONS_PER_TIER];
		pMission.State = eMissionState.completed;
		pReward.Progress++;
		// CompletedOrder records 1, 2 or 3 in the order the tier's missions finish.
		pMission.CompletedOrder = pReward.Progress;
		giveReward(pMission.Reward, pMission.RewardQuantity);
		_newCompletedMissions.Enqueue(pMission);
		// The third completion marks the tier reward completed but does not pay it; Save(true)
		// does that.
		if (pReward.Progress == MISSIONS_PER_TIER)
		{
			pReward.State = eMissionRewardState.completed;
			_newCompletedRewards.Enqueue(pReward);
		}
	}

	private void giveReward(eMissionReward pReward, int pQuantity)
	{
		switch (pReward)
		{
			case eMissionReward.coins:
				MyStore.Instance.Give(MyStore.Instance.FindCoin(), pQuantity);
				break;
			case eMissionReward.boards:
				MyStore.Instance.Give(MyStore.Instance.FindProduct("boards"), pQuantity);
				break;
			case eMissionReward.multiplier:
				MyStore.Instance.Give(MyStore.Instance.FindProduct("initialscoremultiplier"), pQuantity);
				Game.Instance.UpdateMultiplierLevel();
				break;
		}
		// The store is saved after every payout, whether or not the switch matched.
		MyStore.Instance.Save();
	}

	public Mission GetNewCompletedMission()
	{
		// Returns null when empty, so callers can poll in a loop until null.
		return _newCompletedMissions.Count > 0 ? _newCompletedMissions.Dequeue() : null;
	}

	public MissionReward GetNewCompletedMissionReward()
	{
		return _newCompletedRewards.Count > 0 ? _newCompletedRewards.Dequeue() : null;
	}

	/// <summary>
	/// Saves the missions. At the end of a run the one-run score progress restarts and a completed tier's reward is paid.
	/// </summary>
	public void Save(bool pEndGame)
	{
		Configuration config = Configuration.Instance;
		if (pEndGame)
		{
			foreach (Mission pMission in _missions)
			{
				// Score missions need their target within one run, so an unfinished one starts
				// again from zero; completed ones keep their progress.
				if (pMission.Type == eMissionType.score && pMission.State == eMissionState.active)
				{
					pMission.Progress = 0;
				}
			}
			// The bound check covers _tier past the last reward, for example 5 after all five
			// tiers were paid.
			if (_tier < _rewards.Count && _rewards[_tier].State == eMissionRewardState.completed)
			{
				_rewards[_tier].State = eMissionRewardState.rewarded;
				giveReward(_rewards[_tier].Reward, _rewards[_tier].RewardQuantity);
				// Raising the level to _tier + 1 is what lets the next ActivateGameMissions unlock
				// the following tier.
				_rewardLevel = _tier + 1;
				config.setMaxMissionRewardLevel(_rewardLevel);
			}
		}
		foreach (Mission pMission in _missions)
		{
			config.setMissionState(pMission);
			config.setMissionProgress(pMission);
			config.setMissionCompletedOrder(pMission);
		}
		foreach (MissionReward pReward in _rewards)
		{
			config.setMissionRewardState(pReward);
			config.setMissionRewardProgress(pReward);
		}
		PlayerPrefs.Save();
	}

	public byte[] getByteSave()
	{
		List<string> values = new List<string>();
		// Each value becomes a "key":"value" pair: T and L, then S, P and O plus the mission Id,
		// then RS and RP plus the reward Id, for example "P3":"120".
		values.Add(serialize("T", _tier));
		values.Add(serialize("L", _rewardLevel));
		foreach (Mission pMission in _missions)
		{
			values.Add(serialize("S" + pMission.Id, (int)pMission.State));
			values.Add(serialize("P" + pMission.Id, pMission.Progress));
			values.Add(serialize("O" + pMission.Id, pMission.CompletedOrder));
		}
		foreach (MissionReward pReward in _rewards)
		{
			values.Add(serialize("RS" + pReward.Id, (int)pReward.State));
			values.Add(serialize("RP" + pReward.Id, pReward.Progress));
		}
		return MilestoneSerializer.SerializeToByteArray(string.Join(",", values.ToArray()));
	}

	private static string serialize(string pKey, int pValue)
	{
		return string.Format("\"{0}\":\"{1}\"", pKey, pValue);
	}

	public void LoadMissionByByte(byte[] pData, int pOffset, int pLength)
	{
		// Only pLength bytes starting at pOffset are decoded; Array.Copy throws if that range runs
		// past pData.
		byte[] bytes = new byte[pLength];
		System.Array.Copy(pData, pOffset, bytes, 0, pLength);
		Dictionary<string, string> values = MilestoneSerializer.DesSerializeFromString(MilestoneSerializer.DeserializeFromByteArray(bytes));
		// A missing key throws KeyNotFoundException and a non-numeric value throws
		// FormatException, with the fields read before it already changed.
		_tier = int.Parse(values["T"]);
		_rewardLevel = int.Parse(values["L"]);
		// Only objects already in the lists are filled, so InitMissions must have run; with empty
		// lists only T and L are read.
		foreach (Mission pMission in _missions)
		{
			pMission.State = (eMissionState)int.Parse(values["S" + pMission.Id]);
			pMission.Progress = int.Parse(values["P" + pMission.Id]);
			pMission.CompletedOrder = int.Parse(values["O" + pMission.Id]);
		}
		foreach (MissionReward pReward in _rewards)
		{
			pReward.State = (eMissionRewardState)int.Parse(values["RS" + pReward.Id]);
			pReward.Progress = int.Parse(values["RP" + pReward.Id]);
		}
		Configuration.Instance.setMaxMissionTier(_tier);
		Configuration.Instance.setMaxMissionRewardLevel(_rewardLevel);
		// Writes every mission and reward to Configuration without the end-of-run reset or payout.
		Save(false);
	}
}
