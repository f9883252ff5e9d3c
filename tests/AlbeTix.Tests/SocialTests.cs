/*
 * Checks the game's Facebook and Google Play features: login and score posting, the friends
 * ranking, gifts and invites sent as app requests, calls that fail, the Facebook character reward,
 * and leaderboard, achievement and event reporting. Friends and their requests are made with
 * Play.Do commands; then the game's screens are opened and the results read back through Score,
 * Request, the store and Configuration. Start begins a session and signs in to Play Games, and
 * OpenFacebook opens the Facebook screen, the first opening also logging in. A second Play.Start,
 * with an old device or the same data path, shows what survives into a new session.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlbeTix.Facebook;
using GooglePlayGames;
using Language.Components;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
	static Game Game { get { return Game.Instance; } }

	static void Start()
	{
		Play.Start();
		// Signs in to Play Games before any step of a test, passing no callback.
		PlayGamesPlatform.Instance.Authenticate(null);
	}

	static GameObject Screen(string name) { return GameObject.Find(name + "(Clone)"); }

	static string[] Texts<T>(string screen, System.Func<T, string> text) where T : Component
	{
		// Collects the text of every T under the screen's clone whose object is active in the
		// hierarchy, so hidden labels are left out.
		return Screen(screen).GetComponentsInChildren<T>().Where(c => c.gameObject.activeInHierarchy).Select(text).ToArray();
	}

	static void OpenFacebook()
	{
		Play.Do("press Game changeGui GuiFacebook");
		// Two frames let the screen settle before anything on it is read.
		Play.Frames(2);
	}

	// A friend's gift: an app request to the player carrying the data of the game's gifts (Gift.FillSendingData).
	static void GiftFromFriend(string objectId, int stock)
	{
		// The friend is made first, with a score of 900, then sent a request whose JSON holds the
		// stock, the object id and gft 1.
		Play.Do("friend Ana 900");
		Play.Do("request Ana {\"stk\":" + stock + ",\"obj\":\"" + objectId + "\",\"gft\":1}");
	}

	static void InviteFromFriend()
	{
		Play.Do("friend Ana 900");
		// An invite carries only inv set to 1, with no object or stock.
		Play.Do("request Ana {\"inv\":1}");
	}

	[Fact]
	public void LoggingInPostsTheBestScoreKeepsTheGiftsAndClearsTheInvites()
	{
		Start();
		Configuration.Instance.reportScore(1234);
		// Opening the screen logs in, and the login posts the best score of 1234 set just before.
		OpenFacebook();
		Assert.True(Game.FacebookManager.IsLoggedIn);
		Score read = null;
		// read is used on the next line, so the callback must be answered before ReadUserScore
		// returns.
		new Score().ReadUserScore(FB.UserId, FB.AppId, s => read = s);
		Assert.Equal(1234, read.score);
		GiftFromFriend("YOUR_KEYS_OG_OBJECT_ID", 5);
		InviteFromFriend();
		Play.Start(newDevice: false); // the next session: the SDK restores the login at its start
		Assert.Equal(1234, Configuration.Instance.getBestScore());
		// The gift stays counted in the new session, though ReadAll finds no request left, the
		// invite included.
		Assert.Equal(1, Game.FacebookManager.getGiftQuantity());
		Request[] left = null;
		new Request().ReadAll(FB.UserId, FB.AccessToken, r => left = r);
		Assert.Empty(left);
	}

	[Fact]
	public void TheFriendsRankingListsThePlayerAndTheFriendsWhoPlayByScore()
	{
		Start();
		Play.Do("friend Ana 9000");
		Play.Do("friend Bob 300");
		// A friend with no score is left out of the ranking, so only three rows appear.
		Play.Do("friend Carla");
		Configuration.Instance.reportScore(4321);
		OpenFacebook();
		FBRankingItem[] rows = Screen("GuiFacebook").GetComponentsInChildren<FBRankingItem>().Where(r => r.gameObject.activeSelf).ToArray();
		// Each row joins rank, name and score from its three TextMesh children; the player is
		// listed under the user id and placed by score among the friends: 9000, 4321, 300.
		Assert.Equal(new[] { "1 Ana 9000", "2 " + FB.UserId + " 4321", "3 Bob 300" },
			rows.Select(r => string.Join(" ", new[] { "_textPuesto", "_textNombre", "_textScore" }.Select(t => r.transform.Find(t).GetComponent<TextMesh>().text))));
	}

	[Theory]
	[InlineData("YOUR_COINS_OG_OBJECT_ID", 2000, "coins")]
	[InlineData("YOUR_BOARDS_OG_OBJECT_ID", 5, "boards")]
	[InlineData("YOUR_KEYS_OG_OBJECT_ID", 5, "keys")]
	public void AReceivedGiftIsCountedAndAcceptedOnceThroughTheStore(string objectId, int stock, string product)
	{
		Start();
		GiftFromFriend(objectId, stock);
		OpenFacebook(); // logging in receives the gift; the count shows when the screen opens again
		OpenFacebook();
		// The gift notice's quantity reads 1.
		Assert.Equal("1", Screen("GuiFacebook").GetComponentInChildren<GiftNotifications>().transform.Find("quantity").GetComponent<TextMesh>().text);
		// Two taps at the screen centre, two frames apart; afterwards the product holds the gift's
		// stock, the gift count is zero and no gift item is active.
		Play.Do("tap 540 960");
		Play.Frames(2);
		Play.Do("tap 540 960");
		// Coins are read through FindCoin, the other products by name.
		Assert.Equal(stock, product == "coins" ? MyStore.Instance.FindCoin().stock : MyStore.Instance.FindProduct(product).stock);
		Assert.Equal(0, Game.FacebookManager.getGiftQuantity());
		Assert.DoesNotContain(Screen("GuiFacebook").GetComponentsInChildren<FBGiftItem>(), g => g.gameObject.activeSelf);
	}

	[Fact]
	public void OnlyTheGiftRequestsToThePlayerAreKeptEachUnderItsOwnId()
	{
		Start();
		OpenFacebook();
		GiftFromFriend("YOUR_COINS_OG_OBJECT_ID", 2000);
		InviteFromFriend();
		// A gift the player sends goes to another user and is not among the player's gifts.
		new Gift().SendWithPreviewDialog("YOUR_KEYS_OG_OBJECT_ID", 5, "gift", "gift", new[] { "friend" }, null);
		GiftFromFriend("YOUR_BOARDS_OG_OBJECT_ID", 5);
		// ReceiveGiftList reads the requests again; only the two gifts addressed to the player are
		// kept, numbered 0 and 1 in order of arrival, without the invite or the sent gift.
		Play.Do("press Game ReceiveGiftList");
		List<object> gifts = Configuration.Instance.getGiftData();
		Assert.Equal(new[] { "0:YOUR_COINS_OG_OBJECT_ID:2000", "1:YOUR_BOARDS_OG_OBJECT_ID:5" },
			gifts.Cast<Dictionary<string, object>>().Select(g => g["id"] + ":" + g["obj"] + ":" + g["stk"]));
		// Each kept gift also records its sender's name under user.
		Assert.Equal("Ana", ((Dictionary<string, object>)gifts[0])["user"]);
	}

	[Fact]
	public void FailedCallsAnswerTheirCallbacksWithFailure()
	{
		// Start does not log in to Facebook, so each call below fails.
		Start();
		var answers = new List<bool>();
		Game.FacebookManager.PublishScore(10, eCharacterType.character1, eSkinType.skin0, s => answers.Add(s));
		Game.FacebookManager.InviteFriends(s => answers.Add(s));
		new Feed().PublishWithMessageDialog((f, id, s) => answers.Add(s));
		Score[] scores = null;
		new Score().ReadFriendScoreList(FB.AppId, s => scores = s);
		// The three callbacks answer false, and the friend score list comes back empty rather than
		// null.
		Assert.Equal(new[] { false, false, false }, answers);
		Assert.Empty(scores);
		// Even logged in, reading a request id that does not exist answers false.
		Game.FacebookManager.Login(null);
		bool? read = null;
		new Request().ReadSingle("missing", (r, success) => read = success);
		Assert.False(read);
	}

	[Fact]
	public void AGiftFromAFriendOfAnEarlierStartIsListedAndAccepted()
	{
		// A unique folder under the temp path keeps this test's saved data apart and lets the
		// second start load what the first saved.
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AlbeTix.Tests", System.Guid.NewGuid().ToString("N"));
		Play.Start(dataPath: data);
		GiftFromFriend("YOUR_COINS_OG_OBJECT_ID", 2000);
		OpenFacebook();
		Play.Start(dataPath: data); // Ana is not given this start: her profile can't be read
		OpenFacebook();
		Play.Do("tap 540 960");
		// The gift received in the earlier session is still listed, and one tap accepts its 2000
		// coins.
		Assert.Equal(2000, MyStore.Instance.FindCoin().stock);
	}

	[Fact]
	public void TheFacebookScreenClosesOnceItsRankingIsRead()
	{
		Start();
		Play.Do("friend Ana 900");
		OpenFacebook();
		// DestroyWhenUpdated closes the screen once the ranking has been read; 60 frames are given
		// for that.
		Play.Do("press GuiFacebook(Clone) DestroyWhenUpdated");
		Play.Frames(60);
		Assert.False(Play.Open("GuiFacebook"));
	}

	[Fact]
	public void ReadingTheAcceptedRequestsAgainGivesEachOnce()
	{
		Start();
		Game.FacebookManager.Login(null);
		GiftFromFriend("YOUR_COINS_OG_OBJECT_ID", 2000);
		Request[] received = null;
		new Request().ReadAll(FB.UserId, FB.AccessToken, r => received = r);
		var counts = new List<int>();
		for (int i = 0; i < 2; i++)
			new Request().ReadAllAcceptedURL("https://apps.facebook.com/?request_ids=" + received[0].requestId, r => counts.Add(r.Length));
		Assert.Equal(new[] { 1, 1 }, counts);
	}

	// The selector dialogs send to the friends their filters allow: a gift to those who play, an invite to the others;
	// with no friend to pick, the player can only cancel.
	[Theory]
	[InlineData("SendGifts", false, "facebook_sendgift_failed1", null)]
	[InlineData("Invite", false, "facebook_invite_failed1", null)]
	[InlineData("SendGifts", true, "facebook_sendgift_success1", "Ana")]
	[InlineData("Invite", true, "facebook_invite_success1", "Carla")]
	public void SendingAGiftOrAnInviteGoesToTheFriendsTheDialogAllowsElseShowsTheFailure(string button, bool friends, string text, string recipient)
	{
		Start();
		if (friends)
		{
			Play.Do("friend Ana 900");
			Play.Do("friend Carla");
		}
		OpenFacebook();
		// SendGifts asks for confirmation on GuiFacebookSendGift first; Invite goes straight to
		// the friend selector.
		Play.Do("press GuiFacebook(Clone) " + button);
		if (button == "SendGifts")
			Play.Do("press GuiFacebookSendGift(Clone) Yes");
		Play.Frames(2);
		GuiFacebookSharedSuccess message = Screen("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
		Assert.Equal(!friends, message.Failed);
		// The expected text is the language value of the key, looked for among the active TextMesh
		// labels of the result screen.
		Assert.Contains(IxviRo.GetInstance().GetLanguageValue(text), Texts<TextMesh>("GuiFacebookSharedSuccess", t => t.text));
		foreach (string friend in new[] { "Ana", "Carla" })
		{
			Request[] received = null;
			new Request().ReadAll(friend, FB.AccessToken, r => received = r);
			// Each friend's own requests show who got something: the recipient one, the other
			// none; with no friends both have none.
			Assert.Equal(friend == recipient ? 1 : 0, received.Length);
		}
	}

	[Fact]
	public void SharingTheScoreUnlocksTheFacebookCharacterAndShowsSuccess()
	{
		Start();
		Configuration.Instance.LastGui = eScene.showscore;
		Play.Do("press Game addGui GuiFacebookShare");
		Play.Frames(1);
		Play.Do("press GuiFacebookShare(Clone) Yes");
		Play.Frames(2);
		Assert.True(Play.Open("GuiFacebookCharacter"));
		Assert.False(Screen("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>().Failed);
		Assert.Equal(1, MyStore.Instance.FindProductCharacter(eCharacterType.character5).stock);
		// Unlocking also leaves exactly one Player5 object in the scene.
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"), p => p.name.StartsWith("Player5"));
	}

	[Fact]
	public void ConnectingOnTheFacebookCharacterScreenGivesTheCharacter()
	{
		Start();
		Play.Do("press Game changeGui GuiFacebookCharacter");
		Play.Frames(1);
		Play.Do("press GuiFacebookCharacter(Clone) ConnectFacebook");
		// The character is given at once, before any frame passes, and frmCharacterUnlocked is
		// shown.
		Assert.Equal(1, MyStore.Instance.FindProductCharacter(eCharacterType.character5).stock);
		Assert.True(Screen("GuiFacebookCharacter").transform.Find("frmCharacterUnlocked").gameObject.activeSelf);
	}

	[Fact]
	public void ARunsScoreAndAchievementsReachGooglePlayAndItsScreensListThem()
	{
		Start();
		// Gives the first achievement progress before the run.
		Play.Do("achievement YOUR_ACHIEVEMENT_ID_1 1");
		// A best score above the run's sends the run to GuiGameOver.
		Configuration.Instance.reportScore(100000);
		Play.Do("press Game setInitGame");
		Play.Until(() => Game.GameState == eGameState.play);
		Play.Until(() => Play.Open("GuiGameOver"));
		// The score is floored and rounded to an int to match the leaderboard's text.
		int score = Mathf.RoundToInt(Mathf.Floor(Game.getScore()));
		Play.Do("press Game changeGui GuiLeaderboard");
		Play.Frames(1);
		Assert.Contains(score.ToString(), Texts<Text>("GuiLeaderboard", t => t.text));
		// The leaderboard also shows the rank 1.
		Assert.Contains("1", Texts<Text>("GuiLeaderboard", t => t.text));
		Play.Do("press Game changeGui GuiAchievements");
		Play.Frames(1);
		// Only progress labels hold a slash, one for each of the five achievements listed.
		string[] points = Texts<Text>("GuiAchievements", t => t.text).Where(t => t.Contains("/")).ToArray();
		Assert.Equal(5, points.Length);
		// The distance achievement's steps are a tenth of the final z, floored, and its label
		// shows ten times the steps over 0; e.g. z 457 gives 45 steps, shown as 450/0.
		int steps = PlayGamesPlatform.Instance.GetAchievement("YOUR_ACHIEVEMENT_ID_2").CurrentSteps;
		Assert.Equal(Mathf.FloorToInt(Play.Player.position.z * 0.1f), steps);
		Assert.Contains(points, p => p == steps * 10 + "/0");
		// The first distance achievement, its total given below the run's steps: unlocked, its steps at the total, ticked.
		Assert.Equal("10/10", points[0]);
		// Only the first achievement's tick is active.
		Assert.Equal(new[] { true, false, false, false, false }, Screen("GuiAchievements").GetComponentsInChildren<Transform>(true)
			.Where(t => t.name == "Achievement(Clone)").Select(t => t.Find("Tick").gameObject.activeSelf));
	}

	[Fact]
	public void CoinsTakenWithAMagnetAndTheDistanceThresholdCountGoogleEvents()
	{
		Start();
		Play.Do("press Game setInitGame");
		Play.Until(() => Game.GameState == eGameState.play);
		// The magnet is handed over directly, so every coin taken after it counts for the magnet
		// event.
		Game.setCollectableCollided(ePowerUpType.magnet, Play.Player.position, null);
		Play.Do("swipe left");
		Play.Until(() => Game.getCoinsCount() > 1);
		// The magnet event's count equals the run's coins, compared as uint.
		Assert.Equal((uint)Game.getCoinsCount(), GoogleServiceManager.instance.Events["YOUR_EVENT_ID_COLLECT_COIN_MAGNET"]);
		// Of the three distances around 15000, the total-distance event is counted exactly once.
		foreach (float metres in new[] { 14999f, 15000f, 15100f })
			GoogleGameEvents.AddDistance(metres);
		Assert.Equal(1u, GoogleServiceManager.instance.Events["YOUR_EVENT_ID_TOTAL_DISTANCE"]);
	}
}
