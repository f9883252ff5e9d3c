/*
 * Builds an on-screen list of Google Play Games achievements. Start positions the banner pivot and
 * requests the achievement descriptions. The callback clones a template row for each non-hidden
 * achievement and fills in its localized text ids, point counts, background sprites and tick mark.
 * It then asks GoogleServiceManager for the icon, which arrives through a callback. Escape or
 * BackOnClick returns to the main menu and destroys this screen.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Language.Components;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GuiAchievements : MonoBehaviour
{
	[SerializeField]
	private Transform bannerPositionPivot;
    [SerializeField]
	private GameObject m_objAchievement;
	[Header("Settings Scroll")]

	[SerializeField]
	private Transform m_containerAchievement;

	[Header("Settings Achievement")]

	[SerializeField]
	private Sprite m_bgAchievementComplete;

	[SerializeField]
	private Sprite m_bgAchievementIncomplete;

	[SerializeField]
	private Sprite m_bgPointsComplete;

	[SerializeField]
	private Sprite m_bgPointsIncomplete;

	private void Start ()
	{
		bannerPositionPivot.localPosition = new Vector3 (0, CheckPositionGui.GetYOffset () * 0.4f, 0);
		// The list is built only when this callback fires, so the container stays empty until the
		// descriptions arrive.
		PlayGamesPlatform.Instance.LoadAchievementDescriptions (LoadAchievementDescriptionsCallback);
	}
    
    private void LoadAchievementDescriptionsCallback(UnityEngine.SocialPlatforms.IAchievementDescription[] achievements)
    {
        // Clones take their active state from the template, so it is switched on while cloning and
        // off again afterwards, which keeps the template itself out of the list.
        m_objAchievement.SetActive (true);
        foreach ( UnityEngine.SocialPlatforms.IAchievementDescription achievement in achievements )
        {
           // Hidden achievements get no row at all.
           if (achievement.hidden) continue;
            
			Transform obj = Instantiate (m_objAchievement.transform);
          	// Passing false keeps the template's local layout instead of preserving its world
          	// position under the new parent.
          	obj.SetParent (m_containerAchievement, false);
            
			StringLanguageSettings title   		    = obj.Find ("Title").GetComponent<StringLanguageSettings> ();
			StringLanguageSettings description = obj.Find ("Description").GetComponent<StringLanguageSettings> ();
			Text                 cantidadPuntos     = obj.Find ("Points").GetComponent<Text> ();
			Image               spriteIcon          = obj.Find ("Icon").GetComponentInChildren<Image> ();
            GameObject             objCheck           = obj.Find ("Tick").gameObject;
			Image               bgAchievement       = obj.Find ("bg").GetComponent<Image> ();
			Image               bgPoints          = obj.Find ("BgPoints").GetComponent<Image> ();

			GameObject loadingGo = obj.Find ("Loading").gameObject;
			loadingGo.SetActive (true);

			spriteIcon.gameObject.SetActive (false);

            // Text is looked up by key built from the achievement id, so each id needs matching
            // title and description entries.
            title.SetIdString  ("text_title_" + achievement.id);
            description.SetIdString ("text_descrip_" + achievement.id);

			cantidadPuntos.font = Game.Instance.getPrefabsList().NormalFont;
			GooglePlayGames.BasicApi.Achievement ac = achievement.GetAchievement ();

			// Steps are shown scaled by ten, so 3 of 5 steps displays as "30/50".
			cantidadPuntos.text = ac.CurrentSteps * 10 + "/" + ac.TotalSteps * 10;

			if (ac.IsUnlocked) {
				bgAchievement.sprite = m_bgAchievementComplete;
				bgPoints.sprite = m_bgPointsComplete;
				objCheck.SetActive (true);
				// The Loading object stays visible and the icon hidden until this callback
				// delivers the sprite.
				GoogleServiceManager.instance.LoadUnlockedImage(ac, sprite => 
				{
					loadingGo.SetActive (false);
					spriteIcon.gameObject.SetActive (true);
					spriteIcon.sprite = sprite;
				});
			} else {
				bgAchievement.sprite = m_bgAchievementIncomplete;
				bgPoints.sprite = m_bgPointsIncomplete;
				objCheck.SetActive (false);
				GoogleServiceManager.instance.LoadRevealedImage(ac, sprite => 
				{
					loadingGo.SetActive (false);
					spriteIcon.gameObject.SetActive (true);
					spriteIcon.sprite = sprite;
				});

			}
        }
        m_objAchievement.SetActive (false);
    }
    
    
    private void Update()
    {
        leerTouch();
    }

    private void leerTouch()
    {
        //android back button
        if (Input.GetKeyUp(KeyCode.Escape)) BackOnClick();
    }

    public void BackOnClick()
    {
        Game.Instance.setMainMenu();
        // Destroy takes effect at the end of the frame, so the analytics call below still runs.
        Destroy(gameObject);

		JPAnalyticsController.Instance.ButtonPress ("Achievements_Back");
    }

}
