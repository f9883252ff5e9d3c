/*
 * Shows a timed banner whenever the mission system reports a newly completed mission or mission
 * reward. Update polls MissionManager only while no banner is showing and no coroutine is waiting,
 * and it checks ordinary missions before rewards. A coroutine takes the chosen item and waits
 * until fewer than two objects tagged Gui exist. It then fills in the frame, reward icon and
 * localized texts, and plays the animation and sound. A countdown in unscaled time hides
 * everything after _showTimer seconds and clears _isShowing, which lets the next completed item be
 * picked up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using SimpleJSON;
using Language.Components;

public class GuiMissionComplete : MonoBehaviour
{
    [Header("Frame")]
    [SerializeField]
    private GameObject _frame;
    [SerializeField]
    private Sprite frameMission;
    [SerializeField]
    private Sprite frameSuperMission;
    [SerializeField]
    private StringLanguageSettings _textMissionComplete;
    [SerializeField]
    private StringLanguageSettings _textReward;

    [Header("Reward")]
    [SerializeField]
    private GameObject rewards;
    [SerializeField]
    private Sprite _coin;
    [SerializeField]
    private Sprite _board;
    [SerializeField]
    private Sprite _surprise;
    
    /// <summary>
    /// Blocks polling from the moment a banner appears until init hides it again.
    /// </summary>
    private bool _isShowing;
    /// <summary>
    /// Seconds a banner stays visible. It is counted with unscaled time, so the countdown still
    /// runs while the game is paused.
    /// </summary>
    private float _showTimer = 3;
    private float timerDisable;
    private bool checkDisable;

    /// <summary>
    /// Set while a coroutine waits for other GUI screens to close, so Update does not start a
    /// second coroutine for another item.
    /// </summary>
    private bool waitShowMisions;
                
    // Use this for initialization
    void Start ()
    {
        init();
    }           
    
    /// <summary>
    /// Hides every banner part and clears _isShowing. It runs at start and again when the display
    /// timer runs out.
    /// </summary>
    private void init()
    {
        _isShowing = false;
        _textMissionComplete.gameObject.SetActive(false);
        _textReward.gameObject.SetActive(false);
        _frame.SetActive(false);
        rewards.SetActive(false);
    }
        
    // Update is called once per frame
    void Update ()
    {
        // The timer advances only after a show method sets checkDisable. Once it passes _showTimer
        // it resets to zero, so the next banner gets its full time.
        if(checkDisable){
            if(timerDisable > _showTimer)
            {
                init();
                checkDisable = false;
                timerDisable = 0f;
            }
            else
            {
                timerDisable += Time.unscaledDeltaTime;
            }
        }
        if (!waitShowMisions && !_isShowing)
        {
            Mission pMission = MissionManager.Instance.GetNewCompletedMission();
            if (pMission != null)
            {
                StartCoroutine(cShowSimpleMisionsComplete(pMission));
            }
            else
            {
                MissionReward pMisionReward = MissionManager.Instance.GetNewCompletedMissionReward();
                if (pMisionReward != null)
                {
                    print("START COROUTINE!!");
                    StartCoroutine(cShowMisionRewardComplete(pMisionReward));
                }
            }
        }
        
    }

    private void showSimpleMisionComplete(Mission pMission)
    {
        _isShowing = true;
        _frame.SetActive(true);
        _frame.GetComponent<UnityEngine.UI.Image>().sprite = frameMission;
        rewards.SetActive(true);
        string quantityRewardSymbol = string.Empty;
        // The icon follows the reward type. A type not listed here keeps whatever sprite the image
        // already had.
        switch (pMission.Reward){
            case eMissionReward.coins:
                rewards.GetComponent<UnityEngine.UI.Image>().sprite = _coin;
                break;
            case eMissionReward.boards:
                rewards.GetComponent<UnityEngine.UI.Image>().sprite = _board;
                break;
            case eMissionReward.multiplier:
                rewards.GetComponent<UnityEngine.UI.Image>().sprite = _surprise;
                quantityRewardSymbol = "X";
                break;
        }
        // Text keys are built from the enum member names; a coins reward, for example, uses the
        // key mission_reward_coins.
        _textMissionComplete.SetIdString("mission_desc_" + pMission.Type);
        _textMissionComplete.SetAttribute(pMission.Quantity);
        _textReward.SetIdString("mission_reward_" + pMission.Reward);
        // Multiplier rewards get an X prefix, so a quantity of 2 reads X2.
        _textReward.SetAttribute(quantityRewardSymbol + pMission.RewardQuantity);
        _textMissionComplete.gameObject.SetActive(true);
        _textReward.gameObject.SetActive(true);
        GetComponent<Animator>().Play("missionComplete");
        Game.Instance.Sounds.PlayMissionComplete();
        checkDisable = true;
    }
    
    private void showMisionRewardComplete(MissionReward pMisionReward)
    {
        _isShowing = true;
        _frame.SetActive(true);
        _frame.GetComponent<UnityEngine.UI.Image>().sprite = frameSuperMission;
        rewards.SetActive(true);
        switch (pMisionReward.Reward)
        {
            case eMissionReward.coins:
                rewards.GetComponent<UnityEngine.UI.Image>().sprite = _coin;
                break;
            case eMissionReward.boards:
                rewards.GetComponent<UnityEngine.UI.Image>().sprite = _board;
                break;
            case eMissionReward.multiplier:
                rewards.GetComponent<UnityEngine.UI.Image>().sprite = _surprise;
                break;
        }
        _textMissionComplete.SetIdString("mission_reward_title");
        // For multipliers the shown value depends on state. Once rewarded it is the game's current
        // multiplier; before that, the reward is added to it. For example, reward 2 with
        // multiplier 3 shows 5 before and 3 after. The multiplier is truncated to int.
        int reward = pMisionReward.RewardQuantity;
        if (pMisionReward.Reward == eMissionReward.multiplier){
            if (pMisionReward.State == eMissionRewardState.rewarded){
                reward = (int)Game.Instance.getScoreMultiplier();
            }else{
                reward += (int)Game.Instance.getScoreMultiplier();
            }
        }
        _textReward.SetIdString("mission_reward_" +  pMisionReward.Reward);
        _textReward.SetAttribute(reward);
        _textMissionComplete.gameObject.SetActive(true);
        _textReward.gameObject.SetActive(true);
        GetComponent<Animator>().Play("missionComplete");
        Game.Instance.Sounds.PlayMissionComplete();
        checkDisable = true;
    }

    private System.Collections.IEnumerator cShowSimpleMisionsComplete(Mission pMission)
    {
        waitShowMisions = true;
        while (true)
        {
            // The banner waits while two or more objects tagged Gui exist and rechecks every half
            // second.
            if (GameObject.FindGameObjectsWithTag("Gui").Length < 2)
            {
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
        showSimpleMisionComplete(pMission);
        // _isShowing stays true after this flag clears, so polling stays blocked until the banner
        // times out.
        waitShowMisions = false;
    }

    private void OnDestroy()
    {
        StopCoroutine("cShowMisionRewardComplete");
    }

    /// <summary>
    /// Uses the same wait as the mission coroutine, then shows the reward banner.
    /// </summary>
    private System.Collections.IEnumerator cShowMisionRewardComplete(MissionReward pMisionReward)
    {
        waitShowMisions = true;
        while (true)
        {
            if (GameObject.FindGameObjectsWithTag("Gui").Length < 2)
            {
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
        showMisionRewardComplete(pMisionReward);
        waitShowMisions = false;
    }
}
