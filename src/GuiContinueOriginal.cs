/*
 * Sets up the continue screen's two options. The ruby button appears when the keys stock covers
 * the rubies needed to continue, and the ad button appears when a rewarded ad is available. If the
 * revive analytics category is enabled and the ad option shows, an event is logged. When only one
 * button shows, it is centered at x 0; when both or neither show, positions are unchanged.
 */
using UnityEngine;

public class GuiContinueOriginal : MonoBehaviour {

	[SerializeField] private GameObject btn_ruby;
	[SerializeField] private GameObject btn_rewardedAd;

	private void Start()
	{
        bool mostrarAD = IxviRo.GetInstance().IsRewardedAdAvailableToShow();
		bool tieneRuby = MyStore.Instance.FindProduct("keys").stock >= Game.Instance.getRubiesToContinue() ? true : false;

        // Send analytic event
        if(AnalyticsCategory.IsSendEvene(AnalyticsCategory.revive)
            && mostrarAD)
        {
            IxviRo.GetInstance().SaveEvent(
                "GuiContinue", "Revive_Experiment", "Original_RewardedAdShowed", string.Empty);
        }
		
		this.btn_ruby.SetActive(tieneRuby);
		this.btn_rewardedAd.SetActive(mostrarAD);
		
		if(tieneRuby && !mostrarAD)
			btn_ruby.transform.localPosition = new Vector3(0, btn_ruby.transform.localPosition.y, btn_ruby.transform.localPosition.z);
		else if(!tieneRuby && mostrarAD)
			btn_rewardedAd.transform.localPosition = new Vector3(0, btn_rewardedAd.transform.localPosition.y, btn_rewardedAd.transform.localPosition.z);
	}
}
