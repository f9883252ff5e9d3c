/*
 * Runs the real-money store screen. It sets up the coin display, starter-pack offers and
 * language-specific badges, then starts purchases through MyStore. Purchase callbacks record
 * analytics and refresh coins, then show a confirmation popup or a starter-pack frame. As a
 * registered ad listener it starts rewarded videos and, when one closes, grants free coins through
 * another GUI. Escape closes the popup first and only otherwise leaves the store.
 */
using UnityEngine;
using AlbeTix.UnityServicesIAP;
using UnityEngine.UI;
using AlbeTix;
using UnityEngine.SocialPlatforms;
using Language.Components;


/// <summary>
/// Implements the ad listener so IxviRo can report ad closes here; only the rewarded close is acted
/// on.
/// </summary>
public class GuiIapStore : GuiStore, IBXListener
{
    [SerializeField]
    private Transform bannerPositionPivot;
    [SerializeField]
    private GameObject btn_freecoinsVideo;

    [Header("Popup")]
    [SerializeField]
    private GameObject frmPurchase;

    [Header("Texts")]
    [SerializeField]
    private StringLanguageSettings textBuyComplete;

    [Header("Others")]
    [SerializeField]
    private ReorderItems m_reorderItems;

    [Header("Setting StarterPack")]
    [SerializeField]
    private TimerStarterPack m_timerStarterPack1;
    [SerializeField]
    private TimerStarterPack m_timerStarterPack2;
    [SerializeField]
    private GameObject[] m_russianCucarda;
    [SerializeField]
    private GameObject[] m_normalCucarda;

    /// <summary>
    /// Static, so every instance shares it; OnDestroy resets it to an empty string.
    /// </summary>
    public static string buyStarterPackFrom = "";
    /// <summary>
    /// Set only when this screen starts a rewarded video, so onAdRewardedClosed ignores rewarded
    /// ads started elsewhere.
    /// </summary>
    private bool m_pressDoubleFreeCoins = false;

    /// <summary>
    /// Registration here is paired with RemoveListener in OnDestroy, so a destroyed store receives
    /// no later ad callbacks.
    /// </summary>
    private void Awake()
    {
        IxviRo.GetInstance().AddListener(this);
    }

    void Start()
    {
        // Moves the banner pivot down or up by half of the GUI vertical offset.
        bannerPositionPivot.localPosition = new Vector3(0, CheckPositionGui.GetYOffset() * 0.5f, 0);

        MyStore.Instance.LoadIAPDetails();
        SetFontToTexts();
        frmPurchase.SetActive(false);
        SetTexts();

        // Unavailable starter packs are removed from the list by their item key; available ones
        // get a countdown to their end date.
        if (!Configuration.Instance.StarterPack1Available())
        {
            m_reorderItems.RemoveItems("starterPack");
        }
        else
        {
            m_timerStarterPack1.Setting(Configuration.Instance.GetDateToFinishStarterPack1());
        }

        if (!Configuration.Instance.StarterPack2Available())
        {
            m_reorderItems.RemoveItems("superStarterPack");
        }
        else
        {
            m_timerStarterPack2.Setting(Configuration.Instance.GetDateToFinishStarterPack2());
        }

        // Russian shows the Russian badge objects and hides the normal ones; any other language
        // does the reverse. Null array entries are skipped.
        if(Language.LanguageSettings.currentLanguage == Language.SystemLanguage.Russian)
        {
            for(int i=0;i<m_russianCucarda.Length;i++)
            {
                if(m_russianCucarda[i] != null)
                    m_russianCucarda[i].SetActive(true);
            }
            for (int i = 0; i < m_normalCucarda.Length; i++)
            {
                if (m_normalCucarda[i] != null)
                    m_normalCucarda[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < m_russianCucarda.Length; i++)
            {
                if (m_russianCucarda[i] != null)
                    m_russianCucarda[i].SetActive(false);
            }
            for (int i = 0; i < m_normalCucarda.Length; i++)
            {
                if (m_normalCucarda[i] != null)
                    m_normalCucarda[i].SetActive(true);
            }
        }

        // Reordering runs last so it works on the list after any starter packs were removed.
        ReorderItemsByPlayer();
    }

    void OnDestroy()
    {
        IxviRo.GetInstance().RemoveListener(this);
        buyStarterPackFrom = "";
    }

    private void ReorderItemsByPlayer()
    {
        m_reorderItems.ReorderByPlayerStat("uncategorized");
    }

    private void SetFontToTexts()
    {
        if ( Language.LanguageSettings.currentLanguage == Language.SystemLanguage.Russian)
        {
            text_coins.font= Game.Instance.getPrefabsList().RussianFont;
        }
        else
        {
            text_coins.font = Game.Instance.getPrefabsList().NormalFont;
        }
    }

    /// <summary>
    /// Refreshes the base coin display, then rechecks the free-coins video button; both the button
    /// and its ButtonVideo component may be absent.
    /// </summary>
    public override void UpdateCoins()
    {
        base.UpdateCoins();

        if (btn_freecoinsVideo != null)
        {
            ButtonVideo buttonVideo = btn_freecoinsVideo.GetComponent<ButtonVideo>();
            if (buttonVideo != null)
            {
                buttonVideo.CheckVideo();
            }
        }
    }

    //Funcion para volver atrás en el GUI
    public void Back()
    {
        // Clears the coins-tab flag before returning to the main menu.
        Configuration.Instance.OpenStoreCoinsTab = false;

        Time.timeScale = 1.1f;

            Game.Instance.setMainMenu();
            JPAnalyticsController.Instance.ButtonPress("IAPStore_Back");
    }

    //Funcion para ir al GUI
    public void GoCharacter()
    {
        // Stores the store as LastGui before switching screens and destroying this one.
        Configuration.Instance.LastGui = eScene.store;
        Game.Instance.setCharacterSelection();
        Destroy(gameObject);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_CharactersMenu");
    }

    public void GoBoards()
    {
        Configuration.Instance.LastGui = eScene.store;
        Game.Instance.setBoardSelection();
        Destroy(gameObject);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BoardsMenu");

    }

    public void GoConsumables()
    {
        Configuration.Instance.LastGui = eScene.store;
        Game.Instance.setConsumableStore();
        Destroy(gameObject);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_ConsumablesMenu");
    }

	/// <summary>
	/// Shared by the coin packs and the revive pack; on failure nothing happens and no popup
	/// appears.
	/// </summary>
	void BuyCoinPackSuccess(UnityIAPTransaction transaction, bool success)
	{
        if (success)
        {
            AnalyticsUtils.SaveEventIAP(transaction.product.id);
            
            Game.Instance.Sounds.PlayBuySuccess();
            SetTexts();
            frmPurchase.SetActive(true);
		}
	}

    public void OnTapJoy()
    {
        if(ServerParameters.Instance.TapjoyStoreEnabled && IxviRo.GetInstance().IsOfferwallAvailable())
        {
            IxviRo.GetInstance().ShowOfferwallAd();
        }
    }

	//Funcion para comprar el pack de monedas 1
	public void BuyCoinPack1()
	{
        // The popup text id is set before the purchase starts, because the success callback only
        // shows the popup and does not set its text.
        textBuyComplete.SetIdString("text_Descrip_PackCoins1");
        MyStore.Instance.BuyCoinsPack(1, BuyCoinPackSuccess);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BuyCoinsPack1");
    }
    
    //Funcion para comprar el pack de monedas 2
    public void BuyCoinPack2()
	{
        textBuyComplete.SetIdString("text_Descrip_PackCoins2");
        MyStore.Instance.BuyCoinsPack(2, BuyCoinPackSuccess);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BuyCoinsPack2");
    }

    //Funcion para comprar el pack de monedas 3
    public void BuyCoinPack3()
    {
        textBuyComplete.SetIdString("text_Descrip_PackCoins4");
        MyStore.Instance.BuyCoinsPack(3, BuyCoinPackSuccess);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BuyCoinsPack4");
    }

    //Funcion para comprar el pack de monedas 4
    public void BuyCoinPack4()
    {
        textBuyComplete.SetIdString("text_Descrip_PackCoins5");
        MyStore.Instance.BuyCoinsPack(4, BuyCoinPackSuccess);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BuyCoinsPack5");
    }

    //Funcion para comprar el pack de monedas 5
    public void BuyCoinPack5()
    {
        textBuyComplete.SetIdString("text_Descrip_PackCoins6");
        MyStore.Instance.BuyCoinsPack(5, BuyCoinPackSuccess);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BuyCoinsPack6");
    }

    //Funcion para comprar el pack de monedas 6
    public void BuyCoinPack6()
    {
        textBuyComplete.SetIdString("text_Descrip_PackCoins3");
        MyStore.Instance.BuyCoinsPack(6, BuyCoinPackSuccess);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BuyCoinsPack3");
    }

    public void BuyRevivePack()
    {
        textBuyComplete.SetIdString("text_title_revivepack");
        MyStore.Instance.BuyRevivePack(BuyCoinPackSuccess);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BuyRevivePack");
    }

    public void BuyStarterPack1()
    {
        textBuyComplete.SetIdString("text_title_starterpack1");
        MyStore.Instance.BuyStarterPack("starterpack1", StarterPack1Callback);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BuyStarterPack1");
    }
    public void BuyStarterPack2()
    {
        textBuyComplete.SetIdString("text_title_starterpack2");
        MyStore.Instance.BuyStarterPack("starterpack2", StarterPack2Callback);
        JPAnalyticsController.Instance.ButtonPress("IAPStore_BuyStarterPack2");
    }

    /// <summary>
    /// On success this starter pack is removed from the list and a dedicated purchased frame opens
    /// instead of the usual popup.
    /// </summary>
    void StarterPack1Callback(UnityIAPTransaction transaction, bool success)
    {
        if (success)
        {
            AnalyticsUtils.SaveEventIAP(transaction.product.id);
            
            m_reorderItems.RemoveItems("starterPack");

            GameObject frm = Game.Instance.addGui("GuiFramePurchasedStarterPack");
            frm.GetComponent<GuiFramePurchasedStarterPack>().Init("starterpack1");

            ReorderItemsByPlayer();
        }
    }

    void StarterPack2Callback(UnityIAPTransaction transaction, bool success)
    {
        if (success)
        {
            AnalyticsUtils.SaveEventIAP(transaction.product.id);
            
            m_reorderItems.RemoveItems("superStarterPack");

            GameObject frm = Game.Instance.addGui("GuiFramePurchasedStarterPack");
            frm.GetComponent<GuiFramePurchasedStarterPack>().Init("starterpack2");

            // Re-sorts after removing the bought pack so the remaining items close the gap.
            ReorderItemsByPlayer();
        }
    }

    void UnlockAllSuccess(UnityIAPTransaction transaction, bool success)
    {
        if (success)
        {
            Debug.Log("buy unlock all success");
            SetTexts();
            frmPurchase.SetActive(true);
        }
    }

    //Función para comprarse el removeads
    public void RemoveAds()
	{
        MyStore.Instance.BuyRemoveAds(RemoveAdsSuccess);
    }

	void RemoveAdsSuccess(UnityIAPTransaction transaction, bool success)
	{
		if (success)
		{
            frmPurchase.SetActive(true);
            SetTexts();
			Debug.Log("buy remove ads success");
		}
	}

	//Funcion para cerrar el panel de compra correcta
	public void CloseFrmPurchase()
	{
		frmPurchase.SetActive(false);

        SetTexts();
        JPAnalyticsController.Instance.ButtonPress("IAPStore_ClosePurchasePopup");
    }
		
	//Funcion para restaurar las compras realizadas
	private void restoreTransactions()
	{
        MyStore.Instance.restoreTransactions(restoreTransactionsCallback);
	}

	private void restoreTransactionsCallback(AlbeTix.Store.Product p, float f)
	{
	}

	//Función para ver el vídeo de monedas gratis
	public void FreeCoinsVideo()
	{
        // The flag is set just before the ad is shown, so the later close callback knows this
        // screen requested it. When no ad is ready, only the button's state is refreshed.
        if (IxviRo.GetInstance().IsRewardedAdAvailableToShow())
        {
            m_pressDoubleFreeCoins = true;
            IxviRo.GetInstance().ShowRewardedAd("Free coins");
        }
        else
        {
            btn_freecoinsVideo.GetComponent<ButtonVideo>().CheckVideo();
        }
        JPAnalyticsController.Instance.ButtonPress("IAPStore_VideoButton");
    }

    private void SetTexts()
    {
        UpdateCoins();
	}

    //Función para damunts de l'update
    void Update()
    {
        // Escape first closes an open purchase popup; it leaves the store only when no other GUI
        // is open.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (frmPurchase.activeSelf)
            {
                CloseFrmPurchase();
            }
			else if (!Configuration.Instance.getExistOtherGuis())
            {
                Back();
            }
        }
    }

    public void onAdLoadClosed()
    {
    }

    public void onAdWinClosed()
    {
    }

    public void onAdLoseClosed()
    {
    }

    public void onAdExitClosed()
    {
    }

    /// <summary>
    /// Returns unless this screen started the ad, and clears the flag first so a repeated callback
    /// is not handled twice.
    /// </summary>
    public void onAdRewardedClosed(bool shouldGiveReward)
    {
        if (!m_pressDoubleFreeCoins)
            return;

        m_pressDoubleFreeCoins = false;

        // The event is logged whether or not the reward is granted.
        AnalyticsUtils.SaveEventRewardedCoins();

        if (shouldGiveReward)
        {
            GameObject gui_freeCoins = Game.Instance.addGui("GuiFreeCoins");
            GuiFreeCoins freeCoins = gui_freeCoins.GetComponent<GuiFreeCoins>();

            // The reward amount comes from server parameters and is handed to the free-coins GUI,
            // which the store does not manage further.
            freeCoins.RewardCoinsQuantity = ServerParameters.Instance.FreeCoinsAdReward;
        }
        else
        {
            Game.Instance.addGui("GuiSkippedAd");
            UpdateCoins();
        }

        // Refreshes the video button after either outcome so its availability matches the ad
        // state.
        btn_freecoinsVideo.GetComponent<ButtonVideo>().CheckVideo();
    }

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }
}
