using System;
using UnityEngine;

/// <summary>
/// Daily gift calendar: a gift a day, day 1 to 5 on consecutive days, back to day 1 after a missed day or day 5.
/// </summary>
public class DailyRewardTimeSet
{
	private static DailyRewardTimeSet s_instance;

	public static DailyRewardTimeSet Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new DailyRewardTimeSet();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Day (1..5) of today's gift, or of the gift already given today.
	/// </summary>
	public int DayReward
	{
		get
		{
			int lastDay = PlayerPrefs.GetInt("dailyGiftDay", 0);
			int days = daysSinceLastGift();
			if (days == 0)
			{
				return lastDay;
			}
			// Yesterday's day 5 gives 5 % 5 + 1 = 1, and day 2 gives 3. Longer gaps, no record
			// (-1) or a clock set back give 1.
			return days == 1 ? lastDay % 5 + 1 : 1;
		}
	}

	public bool IsGiftAvailable
	{
		// Also true for a negative day count, when the clock was set back.
		get { return daysSinceLastGift() != 0; }
	}

	public void SetGiftGiven()
	{
		// Read before the date is written; afterwards the day count is 0 and the stored day would
		// come back.
		PlayerPrefs.SetInt("dailyGiftDay", DayReward);
		PlayerPrefs.SetString("dailyGiftDate", DateTime.Today.Ticks.ToString());
		PlayerPrefs.Save();
	}

	private int daysSinceLastGift()
	{
		long ticks = Convert.ToInt64(PlayerPrefs.GetString("dailyGiftDate", "0"));
		return ticks == 0 ? -1 : (DateTime.Today - new DateTime(ticks)).Days;
	}
}
