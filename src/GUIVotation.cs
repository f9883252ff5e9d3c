/*
 * A voting panel that lets the player pick one of several icons for a remote experiment and
 * rewards the vote with coins. A subclass supplies one pivot per icon through InitPositions.
 * SetExperiment then places the buttons under those pivots, destroys the extra buttons and turns
 * each icon texture into a button sprite. Selecting an icon switches m_typeGUI to thanks, sends a
 * result with the icon id and its position, adds coins and refreshes the game-over texts. Escape
 * either sends a cancel result and closes, or closes directly, depending on m_typeGUI and a remote
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MeldaNex;
using Language.Components;
using System;

public abstract class GUIVotation : MonoBehaviour
{

    /// <summary>
    /// Returns one pivot per button to keep. An empty array makes SetExperiment close the panel
    /// through ExitForce instead of placing buttons.
    /// </summary>
    protected abstract UnityEngine.Transform[] InitPositions(int quantityOptions);


    /// <summary>
    /// Each entry receives m_quantityCoins through SetAttribute in SetQuantityInTexts.
    /// </summary>
    [SerializeField] private StringLanguageSettings[] m_textAsignQuantity;

    /// <summary>
    /// The amount added to the coin stock when an icon is chosen, and also the number shown in
    /// m_textAsignQuantity.
    /// </summary>
    [SerializeField] private int m_quantityCoins = 2500;

    [Header("GUI Thanks")]
    [SerializeField] protected GameObject m_buttonClose;
    [SerializeField] private GameObject m_pivotPanelThanks;

    [Header("GUI Votation")]
    [SerializeField] private GameObject m_buttonCancel;
    [SerializeField] private GameObject m_pivotPanelVotation;
    [SerializeField] private ButtonIconVotation[] m_buttons;

    /// <summary>
    /// Starts as votation, the enum's default value, until OnSelectIcon sets thanks. leerTouch
    /// reads it to choose what Escape does.
    /// </summary>
    private TypeGUI m_typeGUI;
    private string m_idExperiment;

    private bool m_ignoreBackInVotation;
    static System.Action<bool> ji; 




    // Use this for initialization
    void Start()
    {

        m_pivotPanelThanks.SetActive(false);
        // The amount is applied here and once more on the next frame by WaitForSettingTexts.
        SetQuantityInTexts();

        StartCoroutine(WaitCloseBanner());
        InitButtonCancel();
        InitButtonBack();

        AddButtonListeners();

        StartCoroutine(WaitForSettingTexts());
      
    }

    IEnumerator WaitForSettingTexts()
    {
        yield return null;
        SetQuantityInTexts();
    }

    protected virtual void InitButtonCancel()
    {
        // The remote property defaults to 1. Any value other than 0 shows the cancel button, and 0
        // hides it.
        m_buttonCancel.SetActive(IxviRo.GetInstance().GetIntProperty("activeBtnCancelGUIVotation", 1) == 0 ? false : true);

    }

    protected virtual void InitButtonBack()
    {
        // With the default of 0, Escape while voting goes to BackMenu. A nonzero value makes
        // Escape do nothing while voting.
        m_ignoreBackInVotation = IxviRo.GetInstance().GetIntProperty("ignoreBackGUIVotation", 0) == 0 ? false : true;
    }

    protected void AddButtonListeners()
    {
        for (int i = m_buttons.Length - 1; i >= 0; i--)
        {
            // The id is read once, when the listener is added, and each delegate keeps its own
            // copy.
            string id = m_buttons[i].id;
            m_buttons[i].AddListener(delegate () { OnSelectIcon(id);
                JPAnalyticsController.Instance.ButtonPress("Votation_SelectIcon");
            });
        }
    }

    public void SetExperiment(MeldaNex.Experiment experiment)
    {
        m_idExperiment = experiment.experimentId;

        // Asks the subclass for one pivot per icon URL.
        UnityEngine.Transform[] pivots = InitPositions(experiment.iconUrls.Count);

        if (pivots.Length > 0)
        {
            InitButtons(pivots);
        }
        else
        {
            ExitForce();
        }

        // Textures go to buttons in enumeration order, so the third entry goes to m_buttons[2].
        int i = 0;
        foreach (KeyValuePair<string, Texture2D> entry in experiment.iconTextures)
        {
            SetSprites(entry.Key, entry.Value, i);
            i++;
        }


    }

    IEnumerator WaitCloseBanner()
    {
        yield return null;
        IxviRo.GetInstance().EnterGame();
    }

    protected virtual void InitButtons(UnityEngine.Transform[] pivots)
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            if (i < pivots.Length)
            {
                // The button is parented to the pivot with zero local position and rotation, so it
                // sits exactly on the pivot. Its index is stored for GetButtonPosition.
                m_buttons[i].transform.parent = pivots[i];

                m_buttons[i].transform.localPosition = Vector3.zero;
                m_buttons[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
                m_buttons[i].position = i;

            }
            else
            {
                // Buttons beyond the pivot count are destroyed. For example, with 4 buttons and 3
                // pivots, m_buttons[3] is destroyed.
                Destroy(m_buttons[i].gameObject);
            }


        }
    }

    private void SetSprites(string id, Sprite sprite, int index)
    {
        m_buttons[index].SetSprite(id, sprite);
    }

    private void SetSprites(string id, Texture2D texture, int index)
    {
        // The sprite covers the whole texture, with its pivot at the centre (0.5, 0.5).
        m_buttons[index].SetSprite(id, UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), UnityEngine.Vector2.one * 0.5f));
    }


    void Update()
    {
        leerTouch();
    }

    void leerTouch()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {            
            // While voting and not ignoring Escape, it sends a cancel result and exits. While
            // voting and ignoring, nothing happens. On the thanks panel, Escape exits without
            // sending anything.
            if(!m_ignoreBackInVotation && m_typeGUI == TypeGUI.votation)
            {
                BackMenu();
            }
            else if(m_typeGUI != TypeGUI.votation)
            {
                ExitForce();
            }
        }
    }



    /// <summary>
    /// Returns the stored position of the first button whose id matches, or -1 if none matches.
    /// </summary>
    int GetButtonPosition(string id)
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            if (m_buttons[i].id == id)
            {
                return m_buttons[i].position;
            }
        }
        return -1;
    }

    public void OnSelectIcon(string id)
    {
        // The state is switched first, so a later Escape closes the panel without sending a cancel
        // result.
        m_typeGUI = TypeGUI.thanks;
        m_pivotPanelThanks.SetActive(true);
        SetQuantityInTexts();

        MeldaNex.BxServerExperimentResult result = 
            new BxServerExperimentResult.Builder().ExperimentId(m_idExperiment).
            ApkVersionCode(IxviRo.GetInstance().GetVersionCode().ToString()).
            Country(IxviRo.GetInstance().GetCountry("unknown")).
            Language(IxviRo.GetInstance().GetApplicationLanguage()).
            Package(IxviRo.GetInstance().GetPackageName()).IconId(id).
            Custom("position", GetButtonPosition(id).ToString()).
            Build();

        // The callback only logs whether sending succeeded.
        StartCoroutine(result.Send(delegate (bool success) {
            Debug.Log(string.Format("BxServerExperimentResult.Send: {0}", success.ToString()));
        }));

        // Coins are added and saved right away, without waiting for the send result.
        MyStore.Instance.FindCoin().stock += m_quantityCoins;
        MyStore.Instance.Save();

        // Finds the game-over screen by its clone name so its texts show the new coin total.
        GameObject guiGameOver = GameObject.Find("GuiGameOver(Clone)");
        guiGameOver.GetComponent<GuiGameOver>().SetTexts();
    }

    void SetQuantityInTexts()
    {
        for(int i = m_textAsignQuantity.Length - 1; i >= 0; i--)
        {
            m_textAsignQuantity[i].SetAttribute(m_quantityCoins);
        }
    }

    public void BackMenu()
    {
        // Carries the same fields as a vote, but with the custom pair "vote"="cancel" in place of
        // an icon id and position.
        MeldaNex.BxServerExperimentResult result = 
            new BxServerExperimentResult.Builder().ExperimentId(m_idExperiment).
            ApkVersionCode(IxviRo.GetInstance().GetVersionCode().ToString()).
            Country(IxviRo.GetInstance().GetCountry("unknown")).
            Language(IxviRo.GetInstance().GetApplicationLanguage()).
            Package(IxviRo.GetInstance().GetPackageName()).
            Custom("vote", "cancel").
            Build();

        StartCoroutine(result.Send(delegate (bool success) {
            Debug.Log(string.Format("BxServerExperimentResult.Send: {0}", success.ToString()));
        }));

        ExitForce();
    }

    public void ExitForce()
    {
        // Destroy takes effect at the end of the frame, so the statements below still run.
        Destroy(this.gameObject);
        GameObject guiGameOver = GameObject.Find("GuiGameOver(Clone)");
        guiGameOver.GetComponent<GuiGameOver>().onAdLoseClosed();
        IxviRo.GetInstance().ExitGame();
        JPAnalyticsController.Instance.ButtonPress("Votation_Back");
    }

    private enum TypeGUI
    {
        votation,
        thanks
    }
}
