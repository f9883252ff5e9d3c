using UnityEngine;

/// <summary>
/// Daily gift panel (DailyGift1234 / DailyGift5 opened by GuiDayGiftController): its accept button gives today's gift once.
/// </summary>
public class DailyGift : MonoBehaviour
{
	private sDailyGift _gift;

	void Awake()
	{
		_gift = new SurpriseManager().getDailyGift();
	}

	/// <summary>
	/// Gives the gift only when none was given today; the panel's root object is destroyed either
	/// way.
	/// </summary>
	public void AcceptGift()
	{
		if (DailyRewardTimeSet.Instance.IsGiftAvailable)
		{
			new SurpriseManager().giveDailyGift(_gift);
			DailyRewardTimeSet.Instance.SetGiftGiven();
		}
		Destroy(transform.root.gameObject);
	}
}
