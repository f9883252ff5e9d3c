/*
 * Runs a rating prompt made of four panels: a star picker, a rate request, a thanks message and a
 * feedback request. Start reads the star threshold from a remote integer property, shows the
 * starting star count, and opens the panel chosen in the inspector. When the threshold is zero, it
 * skips straight to the rate request. Confirming the stars sends ratings below the threshold to
 * thanks and ratings at or above it to the rate request. Escape maps to each panel's back action,
 * and Close destroys the prompt and reloads the game scene when the last screen was game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiRate : MonoBehaviour
{
    /// <summary>
    /// The panel to open first, set in the inspector. After that it tracks the visible panel, so
    /// Escape knows which back action to run.
    /// </summary>
    [SerializeField]
    private eGuiTypeRate m_currentGui;

    [Header("GUI Stars")]
    [SerializeField]
    private GameObject m_guiStars;
    [SerializeField]
    private GameObject m_buttonYesStars;
    [SerializeField]
    private GameObject m_buttonYesDisableStars;
    [SerializeField]
    private Image Star1;
    [SerializeField]
    private Image Star2;
    [SerializeField]
    private Image Star3;
    [SerializeField]
    private Image Star4;
    [SerializeField]
    private Image Star5;
    [SerializeField]
    private Sprite starEmpty;
    [SerializeField]
    private Sprite starFull;
    /// <summary>
    /// The starting star count shown by Start, which later holds the player's pick. A value of 0
    /// shows the disabled confirm button.
    /// </summary>
    [SerializeField]
    private int m_quantityStars;

    [Header("GUI Rate")]
    [SerializeField]
    private GameObject m_guiRate;

    [Header("GUI Thanks")]
    [SerializeField]
    private GameObject m_guiThanks;

    [Header("GUI Feedback")]
    [SerializeField]
    private GameObject m_guiFeedback;

    /// <summary>
    /// The fewest stars that lead to the rate request. This inspector value is only the fallback
    /// for the remote property read in StartGuiStars.
    /// </summary>
    [SerializeField]
    private int m_quantityForRate = 4;

    enum eGuiTypeRate
    {
        guiStars,
        guiRate,
        guiThanks,
        guiFeedback
    }

	// Use this for initialization
	private void Start ()
    {
        StartGuiStars();
        StartGuiRate();
        StartGuiThanks();
        StartGuiFeedback();

        // A threshold of 0 would send every rating to the rate request, so the star picker is
        // skipped.
        if (m_currentGui == eGuiTypeRate.guiStars && m_quantityForRate == 0)
        {
            m_currentGui = eGuiTypeRate.guiRate;
        }

        ChangeGui(m_currentGui);
 	}

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            switch (m_currentGui)
            {
                case eGuiTypeRate.guiStars:
                    GuiStarsBack();
                    break;
                case eGuiTypeRate.guiRate:
                    GuiRateBack();
                    break;
                case eGuiTypeRate.guiThanks:
                    Close();
                    break;
                case eGuiTypeRate.guiFeedback:
                    GuiFeedbackBack();
                    break;
            }
        }
    }

    private void ChangeGui(eGuiTypeRate type)
    {
        m_currentGui = type;

        // Every panel is hidden before the chosen one is shown. Since the switch covers all four
        // enum values, exactly one panel is visible.
        m_guiStars.SetActive(false);
        m_guiRate.SetActive(false);
        m_guiThanks.SetActive(false);
        m_guiFeedback.SetActive(false);

        switch (m_currentGui)
        {
            case eGuiTypeRate.guiStars:
                m_guiStars.SetActive(true);
                break;
            case eGuiTypeRate.guiRate:
                m_guiRate.SetActive(true);
                break;
            case eGuiTypeRate.guiThanks:
                m_guiThanks.SetActive(true);
                break;
            case eGuiTypeRate.guiFeedback:
                m_guiFeedback.SetActive(true);
                break;
        }
    }

    private void Close()
    {
        Destroy(this.gameObject);
        // Destroy is deferred to the end of the frame, so this check still runs. The game scene
        // reloads only when the prompt came from game over.
        if (Configuration.Instance.LastGui == (eScene.gameover))
        {
            Game.Instance.LoadSceneIngame();
        }
    }

    // Code Of GuiStars
    private void StartGuiStars()
    {
        // This must run before Start checks the threshold, because that check reads the value set
        // here.
        m_quantityForRate = IxviRo.GetInstance().GetIntProperty("quantityStarsForRate", m_quantityForRate);
        // This also logs a Rate_SetStars analytics event for the starting count, since SetStars
        // always logs one.
        SetStars(m_quantityStars);
    }

    public void GuiStarsBack()
    {
        Close();
    }

    public void onStar1()
    {
        SetStars(1);
    }

    public void onStar2()
    {
        SetStars(2);
    }

    public void onStar3()
    {
        SetStars(3);
    }

    public void onStar4()
    {
        SetStars(4);
    }

    public void onStar5()
    {
        SetStars(5);
    }

    /// <summary>
    /// Stores the count, fills that many stars from the left and empties the rest; for example, 3
    /// gives full, full, full, empty, empty. Zero swaps in the disabled confirm button. A count
    /// outside 0 to 5 keeps the enabled button and leaves the star sprites as they were.
    /// </summary>
    private void SetStars(int quantity)
    {
        JPAnalyticsController.Instance.ButtonPress("Rate_SetStars" + quantity);
        m_quantityStars = quantity;
        m_buttonYesStars.SetActive(true);
        m_buttonYesDisableStars.SetActive(false);

        switch (quantity)
        {
            case 0:
                {
                    m_buttonYesDisableStars.SetActive(true);
                    m_buttonYesStars.SetActive(false);

                    Star1.sprite = starEmpty;
                    Star2.sprite = starEmpty;
                    Star3.sprite = starEmpty;
                    Star4.sprite = starEmpty;
                    Star5.sprite = starEmpty;
                }
                break;
            case 1:
                {
                    Star1.sprite = starFull;
                    Star2.sprite = starEmpty;
                    Star3.sprite = starEmpty;
                    Star4.sprite = starEmpty;
                    Star5.sprite = starEmpty;
                }
                break;
            case 2:
                {
                    Star1.sprite = starFull;
                    Star2.sprite = starFull;
                    Star3.sprite = starEmpty;
                    Star4.sprite = starEmpty;
                    Star5.sprite = starEmpty;
                }
                break;
            case 3:
                {
                    Star1.sprite = starFull;
                    Star2.sprite = starFull;
                    Star3.sprite = starFull;
                    Star4.sprite = starEmpty;
                    Star5.sprite = starEmpty;
                }
                break;
            case 4:
                {
                    Star1.sprite = starFull;
                    Star2.sprite = starFull;
                    Star3.sprite = starFull;
                    Star4.sprite = starFull;
                    Star5.sprite = starEmpty;
                }
                break;
            case 5:
                {
                    Star1.sprite = starFull;
                    Star2.sprite = starFull;
                    Star3.sprite = starFull;
                    Star4.sprite = starFull;
                    Star5.sprite = starFull;
                }
                break;
        }
    }

    public void ButtonOkGuiStarsOnClick()
    {
        JPAnalyticsController.Instance.ButtonPress("Rate_OK");
        // With a threshold of 4, 3 stars go to thanks and 4 or 5 go to the rate request. The two
        // tests cover every value, so a panel always opens.
        if (m_quantityStars < m_quantityForRate)
        {
            ChangeGui(eGuiTypeRate.guiThanks);
        }
        else if (m_quantityStars >= m_quantityForRate)
        {
            ChangeGui(eGuiTypeRate.guiRate);
        }
    }

    // Code Of GuiRate
    private void StartGuiRate()
    {
    }

    public void GuiRateBack()
    {
        JPAnalyticsController.Instance.ButtonPress("Rate_Back");
        Close();
    }

    public void ButtonYesRateOnClick()
    {
        JPAnalyticsController.Instance.ButtonPress("Rate_Yes");
        Rate();
        Close();
    }

    private void Rate()
    {
        // Records that the player has rated before the rating page opens.
        Configuration.Instance.setPlayerLikeGame(ePlayerLikeState.rated);
        IxviRo.GetInstance().Rate("https://play.google.com/store/apps/details?id=com.example.app");
    }

    // Code Of GuiThanks
    private void StartGuiThanks()
    {
    }

    public void ButtonYesThanksOnClick()
    {
        JPAnalyticsController.Instance.ButtonPress("Rate_Close");
        Close();
    }

    // Code Of GuiFeedback
    private void StartGuiFeedback()
    {
    }

    public void GuiFeedbackBack()
    {
        Close();
    }

    public void ButtonYesFeedbackOnClick()
    {
        JPAnalyticsController.Instance.ButtonPress("Rate_Yes");
        // Sending feedback leaves the prompt open on the thanks panel instead of closing it.
        IxviRo.GetInstance().SendFeedback();
        ChangeGui(eGuiTypeRate.guiThanks);
    }
}
