using System.Linq;
using AlbeTix.CrossPromotion;
using UnityEngine;
using Xunit;

public class PromotionLanguageTests
{
	[Fact]
	public void MainMenuShowsABubbleAdWhoseClickOpensTheStore()
	{
		Play.Start();
		BubbleCPView view = Object.FindObjectOfType<BubbleCPView>();
		Assert.NotNull(view);
		Play.Until(() => view.bubblesInstances.Count > 0, 600);
		BubbleController bubble = view.bubblesInstances[0];
		TapOn(view, bubble);
		Play.Frames(30);
		Assert.False(bubble.docked);
		TapOn(view, bubble);
		Play.Frames(70);
		Assert.Equal(new[] { bubble.crossPromotionAd.url }, Engine.OpenedUrls);
		Assert.StartsWith("https://play.google.com/store/apps/details?id=com.samplegames.", bubble.crossPromotionAd.url);
		Assert.True(bubble == null);
	}

	[Fact]
	public void RateStarsLeadToRatingInTheStoreOrToThanksAndFeedback()
	{
		Play.Start();
		Play.Do("press Game addGui GuiRate");
		Play.Do("press GuiRate(Clone) onStar5");
		Play.Do("press GuiRate(Clone) ButtonOkGuiStarsOnClick");
		Assert.True(GameObject.Find("GuiRate(Clone)/m_guiRate").activeSelf);
		Play.Do("press GuiRate(Clone) ButtonYesRateOnClick");
		Play.Frames(1);
		Assert.False(Play.Open("GuiRate"));
		Assert.Single(Engine.OpenedUrls, u => u.StartsWith("https://play.google.com/store/apps/details?id="));
		Play.Do("press Game addGui GuiRate");
		Play.Do("press GuiRate(Clone) onStar2");
		Play.Do("press GuiRate(Clone) ButtonOkGuiStarsOnClick");
		Assert.True(GameObject.Find("GuiRate(Clone)/m_guiThanks").activeSelf);
		Play.Do("press GuiRate(Clone) ButtonYesFeedbackOnClick");
		Assert.True((bool)Field(IxviRo.GetInstance(), "m_feedbackSent"));
		Assert.Single(Engine.OpenedUrls);
	}

	[Theory]
	[InlineData("10", true)]
	[InlineData("30", false)]
	public void AgeScreenSetsChildDirectedAndLoadingGoesOn(string age, bool child)
	{
		Play.NewProcess();
		HostScenes.Start(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AlbeTix.Tests", System.Guid.NewGuid().ToString("N")));
		Play.Frames(2);
		Play.Do("press GuiAgeAndGender OnAgeSet " + age);
		Play.Do("press GuiAgeAndGender OnMale");
		Play.Do("press GuiAgeAndGender OnAccept");
		Play.Frames(1);
		Assert.Equal(child, (bool)Field(IxviRo.GetInstance(), "m_childDirected"));
		Assert.Equal(int.Parse(age), PlayerPrefs.GetInt("age"));
		Assert.Null(GameObject.Find("GuiAgeAndGender"));
		Play.Until(() => Play.Open("GuiMainMenu"));
	}

	[Fact]
	public void RevokeConsentRevokesThroughIxviRo()
	{
		Play.Start();
		Play.Do("press Game addGui GuiRevokeConsent");
		Play.Do("press GuiRevokeConsent(Clone) RevokeButton");
		Assert.False((bool)Field(IxviRo.GetInstance(), "m_consent"));
		Play.Do("press GuiRevokeConsent(Clone) CancelButton");
		Play.Frames(1);
		Assert.False(Play.Open("GuiRevokeConsent"));
	}

	[Fact]
	public void SoundSettingTurnsSoundAndMusicOffAndIsKept()
	{
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AlbeTix.Tests", System.Guid.NewGuid().ToString("N"));
		Play.Start(dataPath: data);
		Play.Do("press Game changeGui GuiSettings");
		Play.Do("press GuiSettings(Clone) Sound");
		Assert.Equal(0f, Game.Instance.Music.GetComponent<AudioSource>().volume);
		Assert.True(GameObject.Find("GuiSettings(Clone)/_soundOff").activeSelf);
		Play.Start(dataPath: data);
		Assert.False(Configuration.Instance.getSound());
		Assert.Equal(0f, Game.Instance.Music.GetComponent<AudioSource>().volume);
		Play.Do("press Game changeGui GuiSettings");
		Play.Do("press GuiSettings(Clone) Sound");
		Assert.Equal(1f, Game.Instance.Music.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void LanguageSwitchChangesTheOpenScreensTextsFontsAndTheNextScreensSprite()
	{
		Play.Start();
		Play.Do("press Game changeGui GuiSettings");
		Play.Frames(1);
		TextMesh sound = GameObject.Find("GuiSettings(Clone)/text_sound").GetComponent<TextMesh>();
		Assert.Equal("Sound", sound.text);
		Assert.Equal("m_fontNormal", sound.font.name); // the label's LanguageText's own fonts and materials
		Play.Do("press GuiSettings(Clone) ChangeLanguage");
		Play.Frames(1);
		Assert.Equal("ru", IxviRo.GetInstance().GetApplicationLanguage());
		Assert.Equal(Language.SystemLanguage.Russian, Language.LanguageSettings.currentLanguage);
		Assert.Equal("Звук", sound.text);
		Assert.Equal("m_fontRussian", sound.font.name);
		Assert.StartsWith("m_materialRussian", sound.GetComponent<MeshRenderer>().sharedMaterial.name);
		// ChangeSpriteForLanguage and GuiPause's fonts apply when a screen starts: the pause screen Back opens.
		Play.Do("press GuiSettings(Clone) Back");
		Play.Frames(1);
		Assert.Equal("pause_Russian", GameObject.Find("GuiMissions(Clone)/Title").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Same(Game.Instance.getPrefabsList().RussianFont, GameObject.Find("GuiMissions(Clone)/text_pause").GetComponent<TextMesh>().font);
	}

	// Downloads fail here: the manager keeps the default type (no interstitial is ready); a bubble shows the ad without
	// its image, a banner waits for one.
	[Theory]
	[InlineData(AdType.Bubble)]
	[InlineData(AdType.Banner)]
	public void AdChoiceByModeWithFailedDownloads(AdType type)
	{
		Play.Start();
		CrossPromotionManager manager = CrossPromotionManager.Instance;
		Assert.Equal(AdType.Bubble, manager.GetAdTypeToShow());
		Assert.Equal(0, manager.adsDownloaded);
		manager.DestroyAd();
		ACPView view = manager.InstantiateAd(type);
		Play.Frames(60);
		Assert.Equal(type, view.adType);
		if (view is BubbleCPView bubbles)
			Assert.Equal(BubbleMode.small, (BubbleMode)bubbles.bubblesInstances.Single().crossPromotionAd.crossPromotionMode);
		else
			Assert.False(((UnityEngine.UI.Image)Field(view, "m_Image")).gameObject.activeSelf);
	}

	// A device language the game lacks falls back to the configured default; a supported one is taken.
	[Theory]
	[InlineData(SystemLanguage.French, Language.SystemLanguage.English, "Sound")]
	[InlineData(SystemLanguage.Spanish, Language.SystemLanguage.Spanish, "Sonido")]
	public void LanguageFallsBackToTheDefault(SystemLanguage device, Language.SystemLanguage expected, string sound)
	{
		Application.systemLanguage = device;
		try
		{
			Play.Start();
			Assert.Equal(expected, Language.LanguageSettings.currentLanguage);
			Assert.Equal(sound, IxviRo.GetInstance().GetLanguageValue("sound_text"));
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
	}

	// GuiGameOver hands IconPollManager's experiment to the poll; remote config has none here, so the test hands one on the same way.
	static GUIVotation OpenPoll()
	{
		Play.Start();
		Play.Do("press Game changeGui GuiGameOver");
		Play.Frames(1);
		var experiment = new MeldaNex.Experiment { experimentId = "exp7" };
		foreach (string icon in new[] { "a", "b", "c" })
		{
			experiment.iconUrls.Add(icon, "http://example.invalid/" + icon + ".png");
			experiment.iconTextures.Add(icon, new Texture2D(4, 4));
		}
		GUIVotation poll = Game.Instance.addGui("GUIIconVotation").GetComponent<GUIVotation>();
		poll.SetExperiment(experiment);
		Play.Frames(2);
		return poll;
	}

	static string[] Sent()
	{
		return Play.Log.Where(l => l.StartsWith("BxServerExperimentResult would send")).ToArray();
	}

	[Fact]
	public void IconPollShowsTheIconsAndSendsTheVoteOnce()
	{
		GUIVotation poll = OpenPoll();
		ButtonIconVotation[] icons = poll.GetComponentsInChildren<ButtonIconVotation>();
		Assert.Equal(new[] { "a", "b", "c" }, icons.Select(b => b.id));
		Assert.All(icons, b => Assert.True(b.GetComponentInChildren<UnityEngine.UI.Button>().interactable));
		float coins = MyStore.Instance.FindCoin().stock;
		icons[1].GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
		Assert.Contains("\"iconId\":\"b\"", Assert.Single(Sent()));
		Assert.Equal(coins + 2500, MyStore.Instance.FindCoin().stock);
		Play.Do("key Escape");
		Play.Frames(1);
		Assert.False(Play.Open("GUIIconVotation"));
		Assert.Single(Sent());
	}

	[Fact]
	public void IconPollCancelIsSentOnceAndClosesThePoll()
	{
		OpenPoll();
		Play.Do("press GUIIconVotation(Clone) BackMenu");
		Play.Frames(1);
		Assert.Contains("\"vote\":\"cancel\"", Assert.Single(Sent()));
		Assert.False(Play.Open("GUIIconVotation"));
		Assert.True(Play.Open("GuiGameOver"));
	}

	// A tap where the view's camera shows the bubble.
	static void TapOn(ACPView view, BubbleController bubble)
	{
		Vector3 p = bubble.transform.position - view.camera.transform.position;
		float x = (p.x / (view.camera.orthographicSize * view.camera.aspect) + 1) / 2 * Screen.width;
		float y = (p.y / view.camera.orthographicSize + 1) / 2 * Screen.height;
		Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", x, y));
	}

	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
	}
}
