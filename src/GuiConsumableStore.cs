/*
 * Runs the in-game coin store screen for consumables and power-up upgrades. Start collects each
 * upgrade bar's Image children, then UpdateUpgradeLevels and SetTexts paint bars, buttons and
 * prices from MyStore stock and ServerParameters prices. Every successful purchase goes through
 * BuyPowerUpCallback, which repeats that same pair so the screen matches the new stock. The object
 * registers with IxviRo in Awake and unregisters in OnDestroy, and m_pressDoubleFreeCoins ties a
 * rewarded ad started here to its close event. The navigation methods record the store as the last
 * GUI, switch scene and destroy this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AlbeTix.Store;

public class GuiConsumableStore : GuiStore, IBXListener {
    /// <summary>
    /// Moved in Start to half of CheckPositionGui's vertical offset.
    /// </summary>
    [SerializeField]
	private Transform bannerPositionPivot = null;

	[Header("UpgradeButtons")]
	[SerializeField]
	private GameObject btn_buyupgradeMagnet = null;
	[SerializeField]
	private GameObject btn_buyupgradeJetPack = null;
	[SerializeField]
	private GameObject btn_buyupgradeMultiplier = null;
	[SerializeField]
	private GameObject btn_buyupgradeShoes = null;
	[SerializeField]
	private GameObject btn_buyupgradeBoard = null;

	/// <summary>
	/// Each container's direct children are the bar Images, in hierarchy order. The matching Image
	/// lists are filled from them in Start and indexed by upgrade level.
	/// </summary>
	[Header("UpgradeBars")]
	[SerializeField]
	private GameObject spr_progressJetpack = null;
	private List<Image> spr_progressJetpackBars;
	[SerializeField]
	private GameObject spr_progressMagnet = null;
	private List<Image> spr_progressMagnetBars;
	[SerializeField]
	private GameObject spr_progressMultiplier = null;
	private List<Image> spr_progressMultiplierBars;
	[SerializeField]
	private GameObject spr_progressShoes = null;
	private List<Image> spr_progressShoesBars;
	[SerializeField]
	private GameObject spr_progressBoard = null;
	private List<Image> spr_progressBoardBars;

	[Header("Animations")]
	[SerializeField]
	private Animation boardCounterAnim = null;

	[Header("Texts")]
	[SerializeField]
	private Text text_price_boards = null;
	[SerializeField]
	private Text text_cant_boards = null;
	[SerializeField]
	private Text text_price_jetpack = null;
	[SerializeField]
	private Text text_price_magnet = null;
	[SerializeField]
	private Text text_price_shoes = null;
	[SerializeField]
	private Text text_price_multiplier = null;
	[SerializeField]
	private Text text_price_upgrade_board = null;
	[SerializeField]
	private GameObject btn_freecoinsVideo = null;

	/// <summary>
	/// The first two are swapped onto an upgrade button and its first child's Image once that
	/// upgrade passes level 4. upgradeBarFilled replaces a bar's sprite for each level owned.
	/// </summary>
	[SerializeField] private Sprite btnFullUpdateSprite;
	[SerializeField] private Sprite iconFullUpdateSprite;
	[SerializeField] private Sprite upgradeBarFilled;

	/// <summary>
	/// Set only when this screen starts a rewarded ad, so onAdRewardedClosed can ignore ad close
	/// events it did not request. It is cleared on the first close it handles.
	/// </summary>
	private bool m_pressDoubleFreeCoins;

    private void Awake() {
        IxviRo.GetInstance().AddListener(this);
    }

    private void OnDestroy() {
        IxviRo.GetInstance().RemoveListener(this);
    }

    private void Start() {
		// Uses half the offset from CheckPositionGui, e.g. an offset of 80 puts the pivot at y 40.
		bannerPositionPivot.localPosition = new Vector3(0, CheckPositionGui.GetYOffset() * 0.5f, 0);
		
		// The lists must exist and be filled before UpdateUpgradeLevels runs, because it indexes
		// them by level.
		spr_progressJetpackBars = new List<Image>();
		spr_progressMagnetBars = new List<Image>();
		spr_progressMultiplierBars = new List<Image>();
		spr_progressShoesBars = new List<Image>();
		spr_progressBoardBars = new List<Image>();

		foreach(Transform bar in spr_progressJetpack.transform) {
			// GetComponent yields null for a child without an Image, and that bar would then fail
			// when it is filled.
			spr_progressJetpackBars.Add(bar.gameObject.GetComponent<Image>());
		}
		foreach(Transform bar in spr_progressMagnet.transform) {
			spr_progressMagnetBars.Add(bar.gameObject.GetComponent<Image>());
		}
		foreach (Transform bar in spr_progressMultiplier.transform) {
			spr_progressMultiplierBars.Add(bar.gameObject.GetComponent<Image>());
		}
		foreach (Transform bar in spr_progressShoes.transform) {
			spr_progressShoesBars.Add(bar.gameObject.GetComponent<Image>());
		}
		foreach(Transform bar in spr_progressBoard.transform){
			spr_progressBoardBars.Add(bar.gameObject.GetComponent<Image>());
		}

        // Order matters here. SetTexts runs last, so the price texts it writes with
        // GetPointLanguage replace the plain ones written by UpdateUpgradeLevels.
        UpdateUpgradeLevels();
		SetTexts();
	}

	/// <summary>
	/// Repeats one block per power-up. Each block reads the upgrade's stock as its level and fills
	/// that many bars. It then either marks the button as maxed or shows the price of the next
	/// level. Bars are only ever switched to the filled sprite here; none are set back.
	/// </summary>
	private void UpdateUpgradeLevels() {
		
		//------ JETPACK ------//
		float currentUpgradeJetpack = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.jetpack).stock;
		
		for(int i = 0; i < currentUpgradeJetpack; i++){
			spr_progressJetpackBars[i].sprite = upgradeBarFilled;
        }

		// Above 4 the upgrade counts as maxed: the button and its first child's Image get the full
		// sprites and the price is blanked. Otherwise the level, truncated to int, picks the
		// price, e.g. level 2 shows GetJetpackUpgradePrice(2).
		if (currentUpgradeJetpack > 4) {
			btn_buyupgradeJetPack.GetComponent<Image>().sprite = btnFullUpdateSprite;
			btn_buyupgradeJetPack.transform.GetChild(0).GetComponent<Image>().sprite = iconFullUpdateSprite;
			text_price_jetpack.text = string.Empty;
		} else {
			int priceJetpackUpdate = ServerParameters.Instance.GetJetpackUpgradePrice((int)currentUpgradeJetpack);
			text_price_jetpack.text = priceJetpackUpdate.ToString();
		}

		//------ MAGNET ------//
		float currentUpgradeMagnet = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.magnet).stock;

		for (int i = 0; i < currentUpgradeMagnet; i++) {
			spr_progressMagnetBars[i].sprite = upgradeBarFilled;
		}

		if (currentUpgradeMagnet > 4) {
			btn_buyupgradeMagnet.GetComponent<Image>().sprite = btnFullUpdateSprite;
			btn_buyupgradeMagnet.transform.GetChild(0).GetComponent<Image>().sprite = iconFullUpdateSprite;
			text_price_magnet.text = string.Empty;
		} else {
			int priceMagnetUpdate = ServerParameters.Instance.GetMagnetUpgradePrice((int)currentUpgradeMagnet);
			text_price_magnet.text = priceMagnetUpdate.ToString();
		}

		//------ SHOES ------//
		float currentUpgradeShoes = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.shoes).stock;

		for (int i = 0; i < currentUpgradeShoes; i++) {
			spr_progressShoesBars[i].sprite = upgradeBarFilled;
		}

		if (currentUpgradeShoes > 4) {
			btn_buyupgradeShoes.GetComponent<Image>().sprite = btnFullUpdateSprite;
			btn_buyupgradeShoes.transform.GetChild(0).GetComponent<Image>().sprite = iconFullUpdateSprite;
			text_price_shoes.text = string.Empty;
		} else {
			int priceShoesUpdate = ServerParameters.Instance.GetShoesUpgradePrice((int)currentUpgradeShoes);
			text_price_shoes.text = priceShoesUpdate.ToString();
		}

		//------ MULTIPLIER ------//
		float currentUpgradeMultiplier = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.scoremultiplier).stock;

		for (int i = 0; i < currentUpgradeMultiplier; i++) {
			spr_progressMultiplierBars[i].sprite = upgradeBarFilled;
		}

		if (currentUpgradeMultiplier > 4) {
			btn_buyupgradeMultiplier.GetComponent<Image>().sprite = btnFullUpdateSprite;
			btn_buyupgradeMultiplier.transform.GetChild(0).GetComponent<Image>().sprite = iconFullUpdateSprite;
			text_price_multiplier.text = string.Empty;
		} else {
			int priceMultiplierUpdate = ServerParameters.Instance.GetScoreMultiplierUpgradePrice((int)currentUpgradeMultiplier);
			text_price_multiplier.text = priceMultiplierUpdate.ToString();
		}

		//------ BOARD ------//
		float currentUpgradeBoard = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.board).stock;

		for (int i = 0; i < currentUpgradeBoard; i++) {
			spr_progressBoardBars[i].sprite = upgradeBarFilled;
		}

		if (currentUpgradeBoard > 4) {
			btn_buyupgradeBoard.GetComponent<Image>().sprite = btnFullUpdateSprite;
			btn_buyupgradeBoard.transform.GetChild(0).GetComponent<Image>().sprite = iconFullUpdateSprite;
			text_price_upgrade_board.text = string.Empty;
		} else {
			int priceBoardUpdate = ServerParameters.Instance.GetBoardUpgradePrice((int)currentUpgradeBoard);
			text_price_upgrade_board.text = priceBoardUpdate.ToString();
		}
    }

    /// <summary>
    /// Refreshes the coins, through the override that also rechecks the video button, then the
    /// owned board count and every price.
    /// </summary>
    private void SetTexts() {
        UpdateCoins();
        
        int currentStockBoards = (int)MyStore.Instance.FindProduct("boards").stock;
        // Positive counts go through GetPointLanguage formatting; zero or a negative count is
        // shown with plain ToString.
        if (currentStockBoards > 0) {
            text_cant_boards.text = Configuration.GetPointLanguage(currentStockBoards);
        } else {
            text_cant_boards.text = currentStockBoards.ToString();
        }

		showPowerUpPrices();
    }

	/// <summary>
	/// Rewrites the five upgrade prices with GetPointLanguage formatting and blanks any upgrade
	/// with stock of 5 or more. For whole-number stock this matches the above-4 test in
	/// UpdateUpgradeLevels. The board consumable price at the end is always shown.
	/// </summary>
	private void showPowerUpPrices() {
		ProductPowerUpUpgrade currentUpgradeJetpack = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.jetpack);
		
		if (currentUpgradeJetpack.stock < 5) {
			int priceJetpackUpdate = ServerParameters.Instance.GetJetpackUpgradePrice((int)currentUpgradeJetpack.stock);
			text_price_jetpack.text = Configuration.GetPointLanguage(priceJetpackUpdate);
		} else {
			text_price_jetpack.text = string.Empty;
		}

		ProductPowerUpUpgrade currentUpgradeShoes = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.shoes);
		
		if (currentUpgradeShoes.stock < 5) {
			int priceShoesUpdate = ServerParameters.Instance.GetShoesUpgradePrice((int)currentUpgradeShoes.stock);
			text_price_shoes.text = Configuration.GetPointLanguage(priceShoesUpdate);
		} else {
			text_price_shoes.text = string.Empty;
		}


		ProductPowerUpUpgrade currentUpgradeMultiplier = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.scoremultiplier);
		
		if (currentUpgradeMultiplier.stock < 5) {
			int priceMultiplierUpdate = ServerParameters.Instance.GetScoreMultiplierUpgradePrice((int)currentUpgradeMultiplier.stock);
			text_price_multiplier.text = Configuration.GetPointLanguage(priceMultiplierUpdate);
		} else {
			text_price_multiplier.text = string.Empty;
		}

		ProductPowerUpUpgrade currentUpgradeMagnet = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.magnet);
		
		if (currentUpgradeMagnet.stock < 5) {
			int priceMagnetUpdate = ServerParameters.Instance.GetMagnetUpgradePrice((int)currentUpgradeMagnet.stock);
			text_price_magnet.text = Configuration.GetPointLanguage(priceMagnetUpdate);
		} else {
			text_price_magnet.text = string.Empty;
		}

		ProductPowerUpUpgrade currentUpgradeBoard = MyStore.Instance.FindProductPowerUpUpgrade(ePowerUpType.board);
		
		if (currentUpgradeBoard.stock < 5) {
			int priceBoardUpdate = ServerParameters.Instance.GetBoardUpgradePrice((int)currentUpgradeBoard.stock);
			text_price_upgrade_board.text = Configuration.GetPointLanguage(priceBoardUpdate);
		} else {
			text_price_upgrade_board.text = string.Empty;
		}

		text_price_boards.text = Configuration.GetPointLanguage(ServerParameters.Instance.BoardsConsumablePrice);
	}

	/// <summary>
	/// Runs the base GuiStore coin refresh, then has the video button recheck whether a rewarded ad
	/// can be offered.
	/// </summary>
	public override void UpdateCoins(){
		base.UpdateCoins();
		btn_freecoinsVideo.GetComponent<ButtonVideo> ().CheckVideo ();
	}
		
	private void Update(){
		// Escape returns to the main menu only while no GuiNoCoins instance is open and
		// Configuration reports no other GUI open. Unity adds a (Clone) suffix to the names of
		// instantiated prefabs.
		if(Input.GetKeyUp(KeyCode.Escape) && GameObject.Find("GuiNoCoins(Clone)")==null) {
			if(!Configuration.Instance.getExistOtherGuis()){
				MainMenu();
			}
		}
	}

    /// <summary>
    /// When an ad is ready, the method flags it as this screen's request before showing it, so the
    /// later close event is handled here. Otherwise it only refreshes the video button. The
    /// analytics press is logged either way.
    /// </summary>
    public void FreeCoinsVideo() {
        if (IxviRo.GetInstance().IsRewardedAdAvailableToShow()) {
            m_pressDoubleFreeCoins = true;
            IxviRo.GetInstance().ShowRewardedAd("Free coins");
        } else {
            btn_freecoinsVideo.GetComponent<ButtonVideo>().CheckVideo();
        }
	JPAnalyticsController.Instance.ButtonPress ("ConsumableStore_VideoButton");
	}

	public void MainMenu(){
		// Sets Unity's global time scale to 1.1 before switching to the main menu; every
		// scaled-time update afterwards runs at that rate.
		Time.timeScale=1.1f;
		Game.Instance.setMainMenu();
		JPAnalyticsController.Instance.ButtonPress ("ConsumableStore_MainMenu");
	}

	public void GoCharacter(){
		// Records the store as the GUI to come back to before switching. Destroy is deferred to
		// the end of the frame, so the analytics call after it still runs.
		Configuration.Instance.LastGui=eScene.store;
		Game.Instance.setCharacterSelection();
		Destroy(gameObject);
		JPAnalyticsController.Instance.ButtonPress ("ConsumableStore_CharactersMenu");
	}

	public void GoBoards(){
		Configuration.Instance.LastGui=eScene.store;
		Game.Instance.setBoardSelection();
		Destroy(gameObject);
		JPAnalyticsController.Instance.ButtonPress ("ConsumableStore_BoardsMenu");
	}

	public void GoIAPStore(){
		Configuration.Instance.LastGui=eScene.store;
		Game.Instance.setStore();
		Destroy(gameObject);
		JPAnalyticsController.Instance.ButtonPress ("ConsumableStore_IAPStore");
	}

	public void BuyBoards(){
		// Buys the boards consumable at the server-set price; the result arrives in
		// BuyPowerUpCallback.
		MyStore.Instance.BuyProduct("boards",ServerParameters.Instance.BoardsConsumablePrice,BuyPowerUpCallback);
		JPAnalyticsController.Instance.ButtonPress ("ConsumableStore_BuyBoard");
	}

	/// <summary>
	/// Shared by board and upgrade purchases. On success only a boards purchase plays the counter
	/// animation. Every success plays the buy sound, repaints levels and then texts, and logs the
	/// item with its price truncated to int. Any failure opens the GuiNoCoins panel.
	/// </summary>
	private void BuyPowerUpCallback(TransactionVirtual transaction,bool success){
		if(success){
			if(transaction.product.id == "boards") {
				boardCounterAnim.Play();
			}
            Game.Instance.Sounds.PlayBuySuccess();
            UpdateUpgradeLevels();
			SetTexts();
			JPAnalyticsController.Instance.ItemBuy(transaction.product.id, (int) transaction.price);
		}else{
			Game.Instance.addGui("GuiNoCoins");
		}
	}

	/// <summary>
	/// The int comes straight from the caller and is cast to ePowerUpType, so it must match that
	/// enum's underlying values. The shared callback handles the result.
	/// </summary>
	public void BuyPowerUpUpgrade(int powerUp) {
		ePowerUpType powerUpType = (ePowerUpType)powerUp;
		MyStore.Instance.BuyPowerUpUpgrade(powerUpType, BuyPowerUpCallback);
		JPAnalyticsController.Instance.ButtonPress ("ConsumableStore_BuyUpGrade"+powerUpType.ToString());
	}

	//This method checks if the store is available to show through IAPAvailable on server
	private bool isIapAvailable() {
		return (MyStore.Instance.IAPDetailsLoadedSuccessfully() && IxviRo.GetInstance().GetIntProperty("iapguiavailable", 1) == 1);
	}

	/// <summary>
	/// The IBXListener ad callbacks other than the rewarded one need no action on this screen.
	/// </summary>
	public void onAdLoadClosed() {
    }

    public void onAdWinClosed() {
    }

    public void onAdLoseClosed() {
    }

    public void onAdExitClosed() {
    }

    /// <summary>
    /// Returns at once unless this screen started the ad. The flag is cleared before anything else,
    /// so a second close event is ignored. A granted reward opens GuiFreeCoins with the server's ad
    /// reward amount; otherwise GuiSkippedAd opens. Either way the video button rechecks
    /// availability.
    /// </summary>
    public void onAdRewardedClosed(bool shouldGiveReward) {
		if(!m_pressDoubleFreeCoins) {
			return;
		}

		m_pressDoubleFreeCoins = false;
		AnalyticsUtils.SaveEventDoubleReward();

		if (shouldGiveReward) {
			GuiFreeCoins guiFreeCoins = Game.Instance.addGui("GuiFreeCoins").GetComponent<GuiFreeCoins>();
			guiFreeCoins.RewardCoinsQuantity = ServerParameters.Instance.FreeCoinsAdReward;
		} else {
			Game.Instance.addGui("GuiSkippedAd");
		}
		btn_freecoinsVideo.GetComponent<ButtonVideo>().CheckVideo();
    }

	/// <summary>
	/// Consent changes need no action here.
	/// </summary>
	public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }
}
