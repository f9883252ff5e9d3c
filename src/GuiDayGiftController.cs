/*
 * Picks the day-five gift panel, or the shared panel for other days, from SurpriseManager's day
 * number, then instantiates it and parents it under this object.
 */
using UnityEngine;

public class GuiDayGiftController : MonoBehaviour {
	[SerializeField] private GameObject DailyGift1234 = null;
	[SerializeField] private GameObject DailyGift5 = null;

	void Awake() {
		Debug.Log("----GuiDailyGiftController----");
		SurpriseManager surpriseManager = new SurpriseManager();
		GameObject giftPanel;
		if (surpriseManager.getDayNumber() == 5) {
			giftPanel = Instantiate(DailyGift5);

		} else {
			giftPanel = Instantiate(DailyGift1234);
		}
		giftPanel.transform.parent = transform;
	}
}
