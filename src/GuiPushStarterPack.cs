/*
 * Shows a starter pack offer panel. It picks one of two configured packs, fills in the title,
 * descriptions, icon and countdown, and fetches the localized price in the background. Start
 * chooses the pack through GetStarterPackToShow, which also saves in PlayerPrefs which pack comes
 * next, so the two packs take turns between showings. If neither pack may be shown, the panel
 * closes at once. Buying goes through the store with a callback; on success, it switches to the
 * purchase confirmation screen for the same pack id.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using AlbeTix.UnityServicesIAP;
using Language.Components;

public class GuiPushStarterPack : MonoBehaviour
{
    [SerializeField]
    private Transform bannerPositionPivot;

    [Header("Text")]
    [SerializeField]
    private StringLanguageSettings m_titleText;
    [SerializeField]
    private StringLanguageSettings m_descriptionUpperText;
    [SerializeField]
    private StringLanguageSettings m_descriptionLowerText;
    [SerializeField]
    private Text m_priceText;

    [Header("Serializable")]
    [SerializeField]
    private Image m_iconImage;
    [SerializeField]
    private ItemStarterPack m_startersPack1;
    [SerializeField]
    private ItemStarterPack m_startersPack2;
    [SerializeField]
    private TimerStarterPack m_timerStarterPack;
    [SerializeField]
    private GameObject adsText;

    [Serializable]
    public class ItemStarterPack
    {
        [SerializeField]
        public string id;
        [SerializeField]
        public Sprite sprite;
    }

    /// <summary>
    /// Holds the pack id chosen in Start, or an empty string when no pack may be shown. The buy
    /// button uses it, and it is passed on to the confirmation screen.
    /// </summary>
    private string m_currentStarterPack;
    private int m_indexStarterPackSelected = -1;
    private int m_indextFramePurchased = -1;

    private void Start()
    {
        // Moves the banner vertically by half the offset that CheckPositionGui reports, with x and
        // z set to zero.
        bannerPositionPivot.localPosition = new Vector3(0, CheckPositionGui.GetYOffset() * 0.5f, 0f);

        m_currentStarterPack = GetStarterPackToShow();
        // This runs before the pack branch, so the ads note is hidden even when the panel then
        // closes through Back.
        if (MyStore.Instance.FindProduct(eIAP.removeads.ToString()).stock > 0)
        {
            adsText.SetActive(false);
        }

        if (m_currentStarterPack == m_startersPack1.id)
        {
            ShowStarterPack1();
        }
        else if (m_currentStarterPack == m_startersPack2.id)
        {
            ShowStarterPack2();
        }
        else
        {
            // Reached when GetStarterPackToShow returns an empty string because neither pack is
            // enabled.
            Back();
        }
    }

    private void ShowStarterPack1()
    {
        Init(m_startersPack1);
        m_timerStarterPack.Setting(Configuration.Instance.GetDateToFinishStarterPack1());
    }

    private void ShowStarterPack2()
    {
        Init(m_startersPack2);
        m_timerStarterPack.Setting(Configuration.Instance.GetDateToFinishStarterPack2());
    }

    private string GetStarterPackToShow()
    {
        // The default is the first pack's id, so on a first run pack 1 is tried first.
        string indexNexStarterPackString = PlayerPrefs.GetString("indexNextStarterPack", m_startersPack1.id);
        bool isShowPushStarterPack1 = Configuration.Instance.IsShowPopupStarterPack1();
        bool isShowPushStarterPack2 = Configuration.Instance.IsShowPopupStarterPack2();

        // With both packs enabled, a saved pack 1 id returns pack 1 and saves pack 2. The next
        // call fails this test and returns pack 2, saving pack 1 again. If only one pack is
        // enabled, the later branches return that pack every time.
        if (indexNexStarterPackString.Equals(m_startersPack1.id) && isShowPushStarterPack1)
        {
            PlayerPrefs.SetString("indexNextStarterPack", m_startersPack2.id);
            return m_startersPack1.id;
        }
        else if (isShowPushStarterPack2)
        {
            PlayerPrefs.SetString("indexNextStarterPack", m_startersPack1.id);
            return m_startersPack2.id;
        }
        else if (isShowPushStarterPack1)
        {
            PlayerPrefs.SetString("indexNextStarterPack", m_startersPack2.id);
            return m_startersPack1.id;
        }

        // Neither pack is enabled, and the saved next id is left as it was.
        return string.Empty;
    }

    private void Init(ItemStarterPack startersPack)
    {
        // The store entry for this id is cast to StarterPackProduct. Its name and description
        // serve as language string ids, and the description id gets the suffixes _1 and _2 for the
        // upper and lower text.
        var storeStarterPack = ((StarterPackProduct)MyStore.Instance.FindProduct(startersPack.id));

        m_titleText.SetIdString(storeStarterPack.name);
        m_descriptionUpperText.SetIdString(storeStarterPack.description + "_1");
        m_descriptionLowerText.SetIdString(storeStarterPack.description + "_2");
        m_iconImage.sprite = startersPack.sprite;

        StartCoroutine(UpdateProductDetailsAsync(startersPack.id));
    }

    /// <summary>
    /// Shows "--" at first, then checks once a second until the store product has its data, and
    /// writes its localized price. If no product is found, "--" stays.
    /// </summary>
    private IEnumerator UpdateProductDetailsAsync(string id)
    {
        m_priceText.text = "--";
        var product = MyStore.Instance.FindProductIAP(id);
        if (product != null)
        {
            while (product.data == null)
                yield return new WaitForSeconds(1);
            m_priceText.text = product.data.localizedPriceString;
        }
    }

    private void Update()
    {
        leerTouch();
    }

    private void leerTouch()
    {
        // Escape, which Unity also raises for the Android back key, acts like the back button,
        // including its analytics event.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ButtonBackOnClick();
        }
    }

    private void Back()
    {
        // Destroy takes effect at the end of the frame, so the calls after it here and in
        // ButtonBackOnClick still run.
        Destroy(gameObject);
        Game.Instance.setMainMenu();
    }

    // Code Of Buttons
    public void ButtonBuyStarterPAckOnClick()
    {
        // Only a successful transaction has any effect in the callback.
        MyStore.Instance.BuyStarterPack(m_currentStarterPack, BuyStarterPackCallback);
        JPAnalyticsController.Instance.ButtonPress("PushStarterPack_Buy");
    }

    private void BuyStarterPackCallback(UnityIAPTransaction transaction, bool success)
    {
        if (success)
        {
            AnalyticsUtils.SaveEventIAP(transaction.product.id);
            // The pack id is read before changeGui switches screens, then handed to the
            // confirmation screen's Init.
            var id = m_currentStarterPack;
            var gui = Game.Instance.changeGui(eGui.GuiFramePurchasedStarterPack.ToString());
            var guiFramePurchasedStarterPack = gui.GetComponent<GuiFramePurchasedStarterPack>();
            guiFramePurchasedStarterPack.Init(id);
        }
    }

    public void ButtonBackOnClick()
    {
        Back();
        JPAnalyticsController.Instance.ButtonPress("PushStarterPack_Back");
    }

    public void ButtonGoToStore()
    {
        Game.Instance.changeGui(eGui.GuiIAPStore.ToString());
    }
}
