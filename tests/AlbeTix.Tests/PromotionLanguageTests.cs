using System.Linq;
using AlbeTix.CrossPromotion;
using UnityEngine;
using Xunit;

public class PromotionLanguageTests
{
	// The promotion server's list, given with the host's command, whose image is a local PNG file.
	[Fact]
	public void MainMenuShowsABubbleAdWhoseClickOpensTheStore()
	{
		string url = "https://play.google.com/store/apps/details?id=com.samplegames.racer";
		// The list's fields are separated by '#' and end with one.
		Play.Start(commands: "crosspromotion 1#" + url + "#file://" + Png() + "#");
		BubbleCPView view = Object.FindObjectOfType<BubbleCPView>();
		Play.Until(() => view.bubblesInstances.Count > 0, 600);
		BubbleController bubble = view.bubblesInstances[0];
		Assert.NotNull(bubble.crossPromotionAd.image);
		Assert.Equal(BubbleMode.small, (BubbleMode)bubble.crossPromotionAd.crossPromotionMode);
		TapOn(view, bubble);
		Play.Frames(30);
		Assert.False(bubble.docked);
		// The first tap undocks the bubble. Only the second opens the store.
		TapOn(view, bubble);
		Play.Frames(70);
		Assert.Equal(new[] { url }, Engine.OpenedUrls);
		// A destroyed object compares equal to null, so this shows the bubble was removed.
		Assert.True(bubble == null);
	}

	// A bubble that overlaps a border box below it collides with the box's top, pushed up.
	[Fact]
	public void BubbleOnABorderBelowCollidesWithItsTop()
	{
		Play.Start();
		GameObject bubble = new GameObject("Bubble");
		bubble.AddComponent<CircleCollider2D>().radius = 1;
		GameObject border = new GameObject("Border");
		border.AddComponent<BoxCollider2D>();
		border.transform.position = new Vector3(0, -1.2f, 0);
		UnscaledPhysicsObject[] objects = { bubble.AddComponent<UnscaledPhysicsObject>(), border.AddComponent<UnscaledPhysicsObject>() };
		// The box's default size is 1, so its top is at -0.7 while the circle reaches -1: they
		// overlap by 0.3.
		Assert.Equal(Vector3.up, Assert.Single(objects[0].CheckCollision(objects.ToList())).normal);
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
		// Sending feedback opens no URL, so the store page is still the only one.
		Assert.Single(Engine.OpenedUrls);
	}

	[Theory]
	[InlineData("10", true)]
	[InlineData("30", false)]
	public void AgeScreenSetsChildDirectedAndLoadingGoesOn(string age, bool child)
	{
		// Without Play.Start there is no save file and no tutorial flag, so loading shows the age
		// screen.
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
	public void RevokingConsentSignsOutOfGooglePlayAndRestartsTheAppOnce()
	{
		Play.Start();
		GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(null);
		Play.Do("press Game addGui GuiRevokeConsent");
		Play.Do("press GuiRevokeConsent(Clone) RevokeButton");
		Assert.False(GoogleServiceManager.instance.IsPlayerConnected());
		Assert.True(Engine.QuitCalled);
		// Reset so the second press shows whether it quits again.
		Engine.QuitCalled = false;
		Play.Do("press GuiRevokeConsent(Clone) RevokeButton"); // already revoked: nothing changes
		Assert.False(Engine.QuitCalled);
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
		// The same folder makes this a restart with the kept save.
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
		// One press moves from English to Russian.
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

	// The remote config's interstitials (an image as a local PNG file, one missing) and their size: the main menu shows
	// the one whose image downloaded, in the size's panel, and its install button opens the ad's URL and closes it.
	[Fact]
	public void MainMenuShowsTheRemoteInterstitialWhoseInstallOpensItsUrl()
	{
		string image = Png();
		string url = "https://play.google.com/store/apps/details?id=com.example.racer";
		// The first ad's image is a missing file, so only the second downloads and is shown.
		Play.Start(commands: new[] { "remote crosspromotion_insterstitial_list {\"insterstitials\":[{\"url\":\"https://play.google.com/store/apps/details?id=com.example.puzzle\",\"imageUrl\":\"file://" + image + ".missing\"},{\"url\":\"" + url + "\",\"imageUrl\":\"file://" + image + "\"}]}",
			"remote cross_promo_interstial_mode 2" });
		InterstitialCPView view = Object.FindObjectOfType<InterstitialCPView>();
		Assert.True(view.transform.Find("Big_Vertical/Horizontal/Icon").gameObject.activeInHierarchy);
		// Png's header gives width 8, so this is the downloaded image.
		Assert.Equal(8, view.transform.Find("Big_Vertical/Horizontal/Icon").GetComponent<UnityEngine.UI.Image>().sprite.texture.width);
		TapOn(view, view.transform.Find("Big_Vertical/Horizontal/InstallButton"));
		Play.Frames(1);
		Assert.Equal(new[] { url }, Engine.OpenedUrls);
		Assert.True(view == null);
		// Closing the interstitial leaves the bubble view.
		Assert.NotNull(Object.FindObjectOfType<BubbleCPView>());
		// With an event system in the scene the taps are its own: the view does not handle them too.
		new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		CrossPromotionManager.Instance.DestroyAd();
		view = (InterstitialCPView)CrossPromotionManager.Instance.InstantiateAd(AdType.Interstitial);
		Play.Frames(1);
		TapOn(view, view.transform.Find("Big_Vertical/Horizontal/InstallButton"));
		// Still only the first URL: the view did not handle this tap.
		Assert.Single(Engine.OpenedUrls);
	}

	// An interstitial asked for when its only image has failed closes itself.
	[Fact]
	public void InterstitialWithNoDownloadedImageClosesItself()
	{
		Play.Start(commands: new[] { "remote crosspromotion_insterstitial_list {\"insterstitials\":[{\"url\":\"https://play.google.com/store/apps/details?id=com.example.racer\",\"imageUrl\":\"file://" + Png() + ".missing\"}]}" });
		CrossPromotionManager.Instance.DestroyAd();
		ACPView view = CrossPromotionManager.Instance.InstantiateAd(AdType.Interstitial);
		Play.Frames(2);
		// Two frames are enough for it to destroy itself.
		Assert.True(view == null);
	}

	// An 8x4 PNG file's header, all the engine reads.
	static string Png()
	{
		string image = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AlbeTix.Tests", System.Guid.NewGuid().ToString("N") + ".png");
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(image));
		System.IO.File.WriteAllBytes(image, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 8, 0, 0, 0, 4 });
		return image;
	}

	// Downloads fail here: the manager keeps the default type (no interstitial is ready); a bubble view shows no ad, a
	// banner waits for one.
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
			Assert.Empty(bubbles.bubblesInstances);
		else
			Assert.False(((UnityEngine.UI.Image)Field(view, "m_Image")).gameObject.activeSelf);
	}

	// A device language the game lacks falls back to the configured default; a supported one is taken.
	[Theory]
	[InlineData(SystemLanguage.French, Language.SystemLanguage.English, "Sound")]
	[InlineData(SystemLanguage.Spanish, Language.SystemLanguage.Spanish, "Sonido")]
	public void LanguageFallsBackToTheDefault(SystemLanguage device, Language.SystemLanguage expected, string sound)
	{
		// This is static and set before the start, so it is reset in finally. Tests run one at a
		// time, and this relies on that.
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

	// The remote config's "iconpoll" (ExperimentBatchSerializer of KVOExperimentSerializer lines): two running experiments
	// of three icons (local PNG files, a header is all the engine reads) and one that has ended; a poll shown may come back
	// at once, and the rating is due at the first game over. The poll opens on the game-over screen of a later session.
	// The ended one's icon URLs hold "???", so their Base64, the cache's file name, has a slash.
	static GUIVotation OpenPoll()
	{
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AlbeTix.Tests", System.Guid.NewGuid().ToString("N"));
		Play.Start(dataPath: data);
		// The first start makes the data folder that the icon files are written to. The second
		// start is the later session.
		string polls = string.Join(",", Experiment(data, "exp1", "2024", "2099"), Experiment(data, "exp2", "2024", "2099"), Experiment(data, "ended???", "2020", "2021"));
		Play.Start(dataPath: data, commands: new[] { "remote iconpoll " + polls, "remote iconExperimentTimeInterval 0", "remote first_rate_frequency 0" });
		return GameOver();
	}

	static string Experiment(string folder, string id, string from, string to)
	{
		string experiment = "{\"expid\":\"" + id + "\",\"startdate\":\"01/01/" + from + " 00:00\",\"enddate\":\"01/01/" + to + " 00:00\",\"iconsort\":\"0\"";
		foreach (string icon in new[] { "a", "b", "c" })
		{
			// Files are named by experiment and icon, e.g. exp1b.png, so the three experiments'
			// icons never clash.
			string file = System.IO.Path.Combine(folder, id + icon + ".png");
			System.IO.File.WriteAllBytes(file, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 4, 0, 0, 0, 4 });
			experiment += ",\"iconurl" + icon + "\":\"file://" + file + "\"";
		}
		return experiment + "}";
	}

	static GUIVotation GameOver()
	{
		Play.Do("press Game changeGui GuiGameOver");
		Play.Frames(2);
		GameObject poll = GameObject.Find("GUIIconVotation(Clone)");
		return poll == null ? null : poll.GetComponent<GUIVotation>();
	}

	static string[] Sent()
	{
		return Play.Log.Where(l => l.StartsWith("BxServerExperimentResult would send")).ToArray();
	}

	[Fact]
	public void IconPollShowsTheIconsSendsTheVoteOnceAndClosingAsksForARating()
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
		Assert.True(Play.Open("GuiRate"));
	}

	[Fact]
	public void IconPollCancelIsSentOnceThenTheOtherExperimentShowsButNotTheEndedOne()
	{
		OpenPoll();
		Play.Do("press GUIIconVotation(Clone) BackMenu");
		Play.Frames(1);
		Assert.Contains("\"vote\":\"cancel\"", Assert.Single(Sent()));
		Assert.False(Play.Open("GUIIconVotation"));
		Assert.True(Play.Open("GuiGameOver"));
		Play.Do("press Game changeGui GuiNewRecord"); // the record screen opens none, though one is due
		Play.Frames(2);
		Assert.False(Play.Open("GUIIconVotation"));
		GameOver();
		Play.Do("press GUIIconVotation(Clone) BackMenu");
		// Splitting on quotes gives the first field's value at index 3:
		// {"experimentId":"exp1",...} gives exp1. So the id must be the first field sent.
		Assert.Equal(new[] { "exp1", "exp2" }, Sent().Select(l => l.Split('"')[3]).OrderBy(id => id));
		// Both running experiments are answered and the ended one is never shown, so no poll
		// opens.
		Assert.Null(GameOver());
	}

	// The cache keeps the running experiments' icons only.
	[Fact]
	public void IconPollCacheDeletesTheEndedExperimentsIcons()
	{
		OpenPoll();
		string cache = System.IO.Path.Combine(Application.persistentDataPath, "icon_poll", "cache", "icon");
		// Two running experiments of three icons each. AllDirectories also counts a name whose
		// slash made a subfolder.
		Assert.Equal(6, System.IO.Directory.GetFiles(cache, "*", System.IO.SearchOption.AllDirectories).Length);
	}

	// A tap where the view's camera shows the bubble or button.
	static void TapOn(ACPView view, Component target)
	{
		Vector3 p = target.transform.position - view.camera.transform.position;
		// The orthographic camera shows orthographicSize times aspect on each side. An offset of 0
		// maps to Screen.width / 2, and one of that half-width maps to Screen.width.
		float x = (p.x / (view.camera.orthographicSize * view.camera.aspect) + 1) / 2 * Screen.width;
		float y = (p.y / view.camera.orthographicSize + 1) / 2 * Screen.height;
		// Invariant culture keeps '.' as the decimal separator whatever the machine's culture.
		Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", x, y));
	}

	static object Field(object o, string name)
	{
		// GetField finds only fields declared on the object's own type, not a base class's private
		// ones. A missing one gives null, and GetValue then throws.
		return o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
	}
}
