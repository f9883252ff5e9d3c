using UnityEngine;

public class GuiDayGiftController : MonoBehaviour {
	[SerializeField] private GameObject DailyGift1234 = null;
	[SerializeField] private GameObject DailyGift5 = null;

	void Awake() {
		Debug.Log("----GuiDailyGiftController----");
		SurpriseManager m = new SurpriseManager();
		GameObject G;
		if (m.getDayNumber() == 5) {
			G = Instantiate(DailyGift5);

		} else {
			G = Instantiate(DailyGift1234);
		}
		G.transform.parent = transform;
	}
}
