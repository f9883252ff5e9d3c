/*
 * Shows a Google Play Games leaderboard. On start it shows a loading indicator and asks for ten
 * all-time public scores centred on the player. LoadScore stores each score by user ID and asks
 * for those users' profiles. LoadUsers then builds one row per profile, filling it through
 * LeaderboardItem, and hides the loading indicator. m_scoreInfo is the state the two callbacks
 * share, so LoadScore must finish before LoadUsers can read it. Back leaves the screen, whether
 * reached by a button or the Escape key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.UI;
using Language.Components;

public class GuiLeaderboard : MonoBehaviour {

    [SerializeField]   
    private Transform bannerPositionPivot;

    [SerializeField]
    private GameObject m_leaderboardContainer;

    [SerializeField]
    private GameObject m_objLeaderboard;

    [SerializeField]
    private GameObject m_objOwnLeaderboard;

    [SerializeField]
    private GameObject m_loading;

    /// <summary>
    /// Filled by LoadScore and read by LoadUsers to pair each returned profile with its rank and
    /// score value.
    /// </summary>
    private IDictionary<string, IScore> m_scoreInfo = new Dictionary<string, IScore>();

    void Start () {
        bannerPositionPivot.localPosition = new Vector3(0f, CheckPositionGui.GetYOffset() * 0.4f, 0f);
        // The indicator stays visible until LoadUsers has built every row.
        m_loading.SetActive(true);        
        PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID", LeaderboardStart.PlayerCentered, 10, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, LoadScore);
    }

    void Update () {
        leerTouch();
    }

    private void leerTouch()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Back();
        }
    }
                
    /// <summary>
    /// While time is running it returns to the main menu. When time is stopped (timeScale 0) it
    /// keeps the game paused and reopens the GuiMissions screen from the PrefabsList object
    /// instead. In both cases this leaderboard object is then destroyed.
    /// </summary>
    public void Back() {
        JPAnalyticsController.Instance.ButtonPress("Leaderboards_Back");
        if (Time.timeScale > 0)
        {
           Game.Instance.setMainMenu();
        }
        else
        {                                                                    
            Time.timeScale = 0;
            Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiMissions"));
        }
        Destroy(gameObject);        
    }

    private void LoadScore(LeaderboardScoreData data)
    {
        IScore[] scores = data.Scores;

        string[] usersId = new string[scores.Length];
        for (int i = 0; i < scores.Length; i++)
        {
            usersId[i] = scores[i].userID;
            // Dictionary.Add throws on a repeated key, so each user ID must appear only once in a
            // result set.
            m_scoreInfo.Add(usersId[i], scores[i]);
        }

        PlayGamesPlatform.Instance.LoadUsers(usersId, LoadUsers);
    }

    private void LoadUsers(IUserProfile[] users)
    {
        string userID = GoogleServiceManager.instance.GetUserID();
        for (int i = 0; i < users.Length; i++)
        {
            // The signed-in player's row uses the separate own-player prefab. Passing false to
            // SetParent keeps the prefab's local layout rather than its world position.
            GameObject objInstance = Instantiate(userID == users[i].id ? m_objOwnLeaderboard : m_objLeaderboard);
            objInstance.transform.SetParent(m_leaderboardContainer.transform, false);

            LeaderboardItem itemScript = new LeaderboardItem(objInstance);
            // Indexing throws if a returned profile ID was not among the loaded scores.
            itemScript.Load(users[i].userName, m_scoreInfo[users[i].id].rank.ToString(), m_scoreInfo[users[i].id].value.ToString());
        }

        m_loading.SetActive(false);
    }

    /// <summary>
    /// Wraps one row's three Text children, found by the child names Username, Position and Score,
    /// and fills them.
    /// </summary>
    private class LeaderboardItem
    {
        private Text m_userName;
        private Text m_position;
        private Text m_Score;
        private int maxUsernameChars = 14;  // amount of longest chars to be printed for the username
        private char[] russianChars = new char[] { 'Б', 'Г', 'Д', 'Ё', 'Ж', 'З', 'И', 'Й', 'Л', 'П', 'У', 'Ф', 'Ц', 'Ч', 'Ш', 'Щ', 'Ъ', 'Ы', 'Э', 'Ю', 'Я' };  // chars for which we'll need to use a special font

        public LeaderboardItem(GameObject go)
        {
            m_userName = go.transform.Find("Username").GetComponent<Text>();
            m_position = go.transform.Find("Position").GetComponent<Text>();
            m_Score = go.transform.Find("Score").GetComponent<Text>();

            // Activates the instance in case the prefab is stored inactive.
            go.SetActive(true);
        }

        public void Load(string username,  string position, string score)
        {            
            // One matching character is enough to switch the whole name to the alternate font.
            bool isRussian = false;
            foreach (Char c in username)
            {
                int i = Array.IndexOf(russianChars, c);                
                if (i > -1)
                {
                    isRussian = true;
                    break;
                }
            }
            if (isRussian)
            {
                m_userName.font = Game.Instance.getPrefabsList().RussianFont;
            }else{
                m_userName.font =Game.Instance.getPrefabsList().NormalFont;                
            }

            m_userName.text = username;
            // For example, a 20-character name keeps only its first 14 characters.
            if (m_userName.text.Length > maxUsernameChars)
                m_userName.text = m_userName.text.Substring(0, maxUsernameChars);
            
            // The existing Position and Score texts act as format templates with a {0} slot, so a
            // template "#{0}" with position "3" becomes "#3". The template is overwritten, so Load
            // is meant to run once per row.
            m_position.text = string.Format(m_position.text, position);
            m_Score.text = string.Format(m_Score.text, score);
        }
    }
}
