/*
 * Shows the continue offer after a run ends, with a countdown that moves on to the reward screen
 * when it reaches zero. Start runs updateParameters, which decides whether a rewarded ad is
 * offered from server parameters, PlayerPrefs counters and the score against the best score.
 * updatePanels then picks one of four layouts, and SetTexts fills the counts and the revive pack
 * price. Either button sets _continuePressed, which freezes the countdown; a failed purchase or an
 * unrewarded ad clears it again. Ad results come back through onAdRewardedClosed, filtered by
 * m_pressDoubleFreeCoins.
 */
using UnityEngine;
using UnityEngine.UI;
using AlbeTix.UnityServicesIAP;
using System;
using Language.Components;

public class GuiContinue : MonoBehaviour, IBXListener {
	
	/// <summary>
	/// Layouts chosen by updatePanels: the ad button alone, the ad and revive buttons side by side,
	/// or the revive button alone showing either its buy or its use elements.
	/// </summary>
	private enum eContinueType {
		VideoOnly,
		Both,
		BuyRevive,
		UseRevive
	}

	[SerializeField]
	private GameObject btn_revive = null;
	[SerializeField]
	private GameObject btn_rewardedAd = null;

	[SerializeField]
	private Text _textTimer = null;
	[SerializeField]
	private Text _textRevives = null;
	[SerializeField]
	private GameObject revivesCounter = null;

	[SerializeField]
	private GameObject loading = null;
	
	[Header("Revive Button elems")]
	[SerializeField]
	private GameObject useBtn = null;
	[SerializeField]
	private GameObject buyBtn = null;
	[SerializeField]
	private GameObject price = null;
	[SerializeField]
	private Text priceText = null;
	[SerializeField]
	private StringLanguageSettings quantityText = null;
	
	private float _timer;

	[Header("Pivots")]
	[SerializeField]
	private float rightXLocalPos;

	private bool _continuePressed = false;

	private bool videoAvailable;
	private TimeSpan timeBetweenShows;
	private int maxCantShows;
	private int maxHoursBetweenReviveShows;
	private int cantRevives;
	private int cantRevivesSkip;
	private int timesRevivedWithAd;
	private int starterOptionAlternative;
	private UnityIAPProduct revivePack;
	private bool m_pressDoubleFreeCoins;

	private void Awake() {
		IxviRo.GetInstance().AddListener(this);
	}

	private void OnDestroy() {
		IxviRo.GetInstance().RemoveListener(this);
	}

	private void Start(){
		loading.SetActive (false);
		updateParameters ();
		updatePanels();
		SetTexts();
		_continuePressed = false;
		// The countdown starts from the server's ContinueTime, in scaled seconds, because
		// UpdateTimer subtracts Time.deltaTime.
		_timer = ServerParameters.Instance.ContinueTime;
	}

	private void updateParameters(){
		int reviveAdAlternativeTimes = ServerParameters.Instance.HideReviveAdAlternativeTimes;
		int hideAdTimes = PlayerPrefs.GetInt("HideAdTimes",reviveAdAlternativeTimes);
		int score = Game.Instance.getScore();
		int highscore = Configuration.Instance.getBestScore();
		// Score as a fraction of the best score, e.g. 800 of 1000 gives 0.8; with no best score it
		// is 0.
		float scorePercentage = highscore>0 ? (float)score/highscore : 0;

		// A positive HideReviveAdAlternativeTimes switches to the alternative rules, which use the
		// HideAdTimes counter instead of the per-game ad limit.
		bool isAlternative = reviveAdAlternativeTimes > 0;
		bool canShowEnterAd = Game.Instance.RunCount == 1 && scorePercentage == 0 && ServerParameters.Instance.StarterOptionModeAlternative == 1;

		// Under the normal rules the score must be below the best, unless
		// HideReviveAdWhenHighscore is off. It must also reach at least
		// ReviveAdHighscoreDifference percent of the best, e.g. 50 requires 0.5 or more.
		bool scoreReviveAvailable = (scorePercentage < 1 || !ServerParameters.Instance.HideReviveAdWhenHighscore) && scorePercentage >= (ServerParameters.Instance.ReviveAdHighscoreDifference / 100f);
		timesRevivedWithAd = Game.Instance.timesRevivedWithAd;
		int timesRevive = ServerParameters.Instance.ReviveAdPerGame;

		// An ad is offered only if one is ready. The alternative rules then need one of three
		// things: the first run with a zero fraction and StarterOptionModeAlternative 1, the
		// counter at 0, or enough score. The normal rules need ReviveAdAvailable, the score test,
		// and either no cap (-1) or fewer ad revives this game than ReviveAdPerGame.
		videoAvailable = IxviRo.GetInstance ().IsRewardedAdAvailableToShow() && ( 
				(isAlternative && (canShowEnterAd || hideAdTimes == 0 || scorePercentage >= (ServerParameters.Instance.ReviveAdAlternativeScorePercent/100f)))
				|| (!isAlternative && ServerParameters.Instance.ReviveAdAvailable && scoreReviveAvailable && (timesRevive == -1 || timesRevivedWithAd < timesRevive)));
		

		
        // With no saved stamp the default is now, so the first elapsed time is about zero.
        DateTime lastTimeShown = new DateTime(long.Parse(PlayerPrefs.GetString("LastBuyReviveShown", DateTime.Now.Ticks.ToString())));
		timeBetweenShows = DateTime.Now - lastTimeShown;
		maxCantShows = ServerParameters.Instance.MaxBuyReviveOptionQuantity;
		maxHoursBetweenReviveShows = ServerParameters.Instance.MaxHoursBetweenReviveShows;

		cantRevives = (int)MyStore.Instance.FindRevives().stock;
		cantRevivesSkip = PlayerPrefs.GetInt("buyReviveSkips", 0);
		// HideAdTimes counts down on screens without an ad and resets when one is offered. With 3
		// it reads 3, 2, 1, then 0, and at 0 the ad is allowed again.
		if(isAlternative){
			if(videoAvailable){
				PlayerPrefs.SetInt("HideAdTimes", reviveAdAlternativeTimes);
			}else{
				PlayerPrefs.SetInt("HideAdTimes", Mathf.Max(hideAdTimes-1, 0));
			}
		}
		revivePack = MyStore.Instance.FindProductIAP("revivepack");
	}

	/// <summary>
	/// Owned revives always win. Without revives, an available ad shows both buttons until
	/// buyReviveSkips reaches MaxBuyReviveOptionQuantity. After that the buy option stays hidden
	/// until MaxHoursBetweenReviveShows hours have passed since LastBuyReviveShown, which then
	/// resets the skip count. With no ad, only the buy button shows. Every path that shows the
	/// revive button restamps the time.
	/// </summary>
	private void updatePanels(){
        if (cantRevives > 0) {
            PlayerPrefs.SetInt("buyReviveSkips", 0);
            PlayerPrefs.SetString("LastBuyReviveShown", DateTime.Now.Ticks.ToString());
            SetPanels(eContinueType.UseRevive);
        } else {
            if (videoAvailable) {
                if(cantRevivesSkip >= maxCantShows) {
                    if(timeBetweenShows.TotalHours >= maxHoursBetweenReviveShows) {
                        cantRevivesSkip = 0;
                        PlayerPrefs.SetInt("buyReviveSkips", 0);
                        PlayerPrefs.SetString("LastBuyReviveShown", DateTime.Now.Ticks.ToString());
                        SetPanels(eContinueType.Both);
                    } else {
                        SetPanels(eContinueType.VideoOnly);
                    }
                } else {
                    PlayerPrefs.SetString("LastBuyReviveShown", DateTime.Now.Ticks.ToString());
                    SetPanels(eContinueType.Both);
                }
            } else {
                PlayerPrefs.SetString("LastBuyReviveShown", DateTime.Now.Ticks.ToString());
                SetPanels(eContinueType.BuyRevive);
            }
        }
	}

	private void SetPanels(eContinueType type){
		switch(type){
			case eContinueType.Both:
				// Puts the ad button on the right at rightXLocalPos and mirrors the revive button
				// on the left.
				btn_rewardedAd.SetActive(true);
				btn_rewardedAd.transform.localPosition = new Vector3(rightXLocalPos, btn_rewardedAd.transform.localPosition.y, btn_rewardedAd.transform.localPosition.z);
				btn_revive.SetActive(true);
				btn_revive.transform.localPosition = new Vector3(-rightXLocalPos, btn_revive.transform.localPosition.y, btn_revive.transform.localPosition.z);

				UpdateRevivePanel();
				break;
			case eContinueType.UseRevive:
				btn_rewardedAd.SetActive(false);
				btn_revive.SetActive(true);
				btn_revive.transform.localPosition = new Vector3(0, btn_revive.transform.localPosition.y, btn_revive.transform.localPosition.z);

				UpdateRevivePanel();
				break;
			// Uses the same layout as UseRevive; UpdateRevivePanel tells the two apart by the
			// revive stock.
			case eContinueType.BuyRevive:
				btn_rewardedAd.SetActive(false);
				btn_revive.SetActive(true);
				btn_revive.transform.localPosition = new Vector3(0, btn_revive.transform.localPosition.y, btn_revive.transform.localPosition.z);

				UpdateRevivePanel();
				break;
			case eContinueType.VideoOnly:
				btn_rewardedAd.SetActive(true);
				btn_revive.SetActive(false);
				btn_rewardedAd.transform.localPosition = new Vector3(0, btn_rewardedAd.transform.localPosition.y, btn_rewardedAd.transform.localPosition.z);
				// Only this layout hides the revive counter.
				revivesCounter.SetActive(false);

				break;
			default:
				break;
		}
	}

	private void UpdateRevivePanel(){
		if (cantRevives > 0) {
			useBtn.SetActive (true);
			buyBtn.SetActive (false);
			price.SetActive (false);
		} else {
			useBtn.SetActive (false);
			buyBtn.SetActive (true);
			price.SetActive (true);
			
		}
	}

	private void Update(){
		leerTouch ();
		UpdateTimer ();
	}

	private void leerTouch (){
		if (Input.GetKeyUp (KeyCode.Escape)) {
			// Escape drops the fractional part and a tiny bit more, e.g. 4.7 becomes 3.99999.
			// Below 1 second the timer goes negative, so the next UpdateTimer goes straight to
			// ShowReward.
			_timer = Mathf.FloorToInt (_timer) - 0.00001f;
		}
	}

	private void UpdateTimer(){
		if(!_continuePressed) {
			if (_timer > 0) {
				_timer -= Time.deltaTime;
			} else {
				ShowReward();
			}
			// Rounded for display and padded to two digits below 10, e.g. 7 shows as 07.
			int seconds = Mathf.RoundToInt (_timer);
			string s = seconds.ToString ();
			if (seconds < 10) {
				s = s.PadLeft (2, '0');
			}
			_textTimer.text = s;
		}
	}

	/// <summary>
	/// Freezes the countdown first. It then uses an owned revive at once, or starts the revive pack
	/// purchase, whose failure unfreezes the countdown.
	/// </summary>
	public void ReviveOnClick(){
		JPAnalyticsController.Instance.ButtonPress ("Continue_Revive");
		_continuePressed = true;
		if (cantRevives > 0) {
			ContinueRevive ();
		} else {
			MyStore.Instance.BuyRevivePack (BuyRevivePackCallback);
		}
	}

	private void BuyRevivePackCallback(UnityIAPTransaction t,bool success){
		if (success) {
			ContinueRevive ();
		}else{
			_continuePressed = false;
		}
	}

	private void ContinueRevive(){
		Game.Instance.SetContinue (true);
	}

	public void ContinueAd(){
		JPAnalyticsController.Instance.ButtonPress ("Continue_Ad");
		// The skip counter rises on every press, even when no ad is ready and nothing else
		// happens.
		PlayerPrefs.SetInt("buyReviveSkips", cantRevivesSkip+1);
		if (IxviRo.GetInstance ().IsRewardedAdAvailableToShow()) {
			_continuePressed = true;
			m_pressDoubleFreeCoins = true;
			loading.SetActive(true);
			IxviRo.GetInstance().ShowRewardedAd("Revive");
		} 
			
	}

	/// <summary>
	/// Reaching zero also counts as a skip of the buy offer before the game moves to the reward
	/// screen and this one is destroyed.
	/// </summary>
	private void ShowReward(){
		PlayerPrefs.SetInt("buyReviveSkips", cantRevivesSkip+1);
		Game.Instance.setShowReward();
		Destroy(gameObject);
	}

	private void SetTexts(){
		if (MyStore.Instance.getProductCount ("revives") > 0) {
			_textRevives.text = Configuration.GetPointLanguage (MyStore.Instance.getProductCount ("revives"));
		} else {
			_textRevives.text = MyStore.Instance.getProductCount ("revives").ToString ();
		}
		// Shows -- until the store has loaded the pack's localized price data.
		priceText.text = revivePack.data != null ? revivePack.data.localizedPriceString : "--";
		quantityText.SetAttribute(ServerParameters.Instance.GetIAPPackQuantity("revivepack"));
	}

		public void onAdLoadClosed() {
    }

    public void onAdWinClosed() {
    }

    public void onAdLoseClosed() {
    }

    public void onAdExitClosed() {
    }

    /// <summary>
    /// Ignored unless this screen started the ad. A granted reward continues the game. Otherwise
    /// the countdown resumes and both the parameter and panel steps run again, which also updates
    /// the HideAdTimes counter again.
    /// </summary>
    public void onAdRewardedClosed(bool shouldGiveReward) {
        if (!m_pressDoubleFreeCoins) {
            return;
        }

        m_pressDoubleFreeCoins = false;

        loading.SetActive(false);

        AnalyticsUtils.SaveEventRewardedRevive();

        if (shouldGiveReward) {
            Game.Instance.SetContinue(false);
        } else {
            _continuePressed = false;
            updateParameters();
            updatePanels();
        }
    }

	public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }
}
