/*
 * Plays the bonus stages, surprise boxes, daily gift and prize odds through the host's frames and
 * commands, starting each test from a fresh process with the random generator seeded at 1. The
 * helpers set up the save and the run: InChinaStage needs 11 recorded runs and the tutorial flag,
 * and RunToTheTunnel times two jumps by the player's z. Prize checks read the store before and
 * after an Accept press. They read it through Store, which packs coin stock and "boards" stock
 * into one number, and through Unlocked, which counts owned boards and characters.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests
{
	// A returning player past the runs the China portal waits for, who has done the bonus tutorial, in the China stage.
	static void InChinaStage()
	{
		// Start and the run counter must come first: the portal is checked against the recorded
		// runs when the run starts.
		Play.Start();
		for (int i = 0; i < 11; i++)
			Configuration.Instance.addGameRun();
		PlayerPrefs.SetInt("tutoBonusC", 1);
		Play.Do("press Game setInitGame");
		Play.Until(() => Play.Open("guiStartBonusStage"), 1500);
	}

	// A run that jumps the city's two barriers on the middle lane into the tunnel, where its surprise box lies and, past 3 runs, the Downtown entrance.
	static void RunToTheTunnel()
	{
		Play.Do("press Game setInitGame");
		// Each jump fires once the player has passed the barrier's z, so each swipe lands just
		// before its barrier.
		foreach (float z in new[] { 193f, 313f })
		{
			Play.Until(() => Play.Player.position.z > z, 1500);
			Play.Do("swipe up");
		}
	}

	static float Store()
	{
		// Coins count as units and "boards" stock as millions, so one difference tells both apart.
		// Adding 2500 coins gives 2500, while one more board gives 1000000.
		return MyStore.Instance.FindCoin().stock + MyStore.Instance.FindProduct("boards").stock * 1e6f;
	}

	static float Unlocked()
	{
		// Boards 0 to 29 and characters 1 to 14. A prize that unlocks one of them raises this by
		// exactly 1.
		return Enumerable.Range(0, 30).Sum(i => (float)MyStore.Instance.FindProductBoard((eBoardType)i).stock)
			+ Enumerable.Range(1, 14).Sum(i => (float)MyStore.Instance.FindProductCharacter((eCharacterType)i).stock);
	}

	[Fact]
	public void ThePortalOpensTheChinaStageWhosePrizeBoxReturnsToTheRunAndGivesItsPrizeOnceAfterIt()
	{
		InChinaStage();
		Assert.True(Game.Instance.IsBonus);
		// The stage is placed far below the run's z, so a negative z shows the player is in the
		// stage and a positive one that the player is back in the run.
		Assert.True(Play.Player.position.z < -1000);
		Play.Until(() => Play.Open("guiFinishBonusStage"), 600);
		Play.Until(() => !Game.Instance.IsBonus, 300);
		Assert.True(Play.Player.position.z > 0);
		Assert.Equal(eGameState.play, Game.Instance.GameState);
		Assert.Equal(eTypeBonusStage.bonusChina, Game.Instance.lastBonus);

		// The stage's prize box opens on top of the resumed run. The two frames let the screen
		// start before its Open button is pressed.
		Play.Until(() => Play.Open("GuiBonusSurpriseBox"), 3000);
		Play.Frames(2);
		Play.Do("press GuiBonusSurpriseBox(Clone) Open");
		Play.Frames(90);
		Assert.NotNull(GameObject.Find("_acceptButton"));
		float before = Store();
		float unlocked = Unlocked();
		Play.Do("press GuiBonusSurpriseBox(Clone) Accept");
		float gain = Store() - before;
		// A coin prize must be one of the three amounts. Otherwise nothing may reach Store and
		// exactly one board or character must be unlocked.
		Assert.True(new[] { 1000f, 2500f, 5000f }.Contains(gain) || gain == 0 && Unlocked() == unlocked + 1, "prize " + gain);
		Play.Frames(10);
		Assert.False(Play.Open("GuiBonusSurpriseBox"));
		Assert.True(Play.Open("GuiGameOver") || Play.Open("GuiNewRecord"));
	}

	// A first China stage teaches its moves: it freezes at the jump until the player swipes up, then is marked learnt.
	[Fact]
	public void TheFirstChinaStageRunsItsTutorialUntilThePlayerJumps()
	{
		Play.Start();
		for (int i = 0; i < 11; i++)
			Configuration.Instance.addGameRun();
		Play.Do("press Game setInitGame");
		// The tutorial freezes time. Thirty frames later it is still frozen, so only the swipe
		// releases it.
		Play.Until(() => Play.Open("GuiTutorialBonusStage") && Time.timeScale < 0.1f, 2000);
		Play.Frames(30);
		Assert.True(Time.timeScale < 0.1f);
		Play.Do("swipe up");
		Play.Until(() => Time.timeScale > 1f, 5);
		Play.Until(() => PlayerPrefs.GetInt("tutoBonusC") == 1, 300);
		Assert.Equal(eGameState.play, Game.Instance.GameState);
		Play.Until(() => Play.Open("guiFinishBonusStage"), 300);
	}

	// Staying on the stage's lane reaches its prize box; leaving it falls off and fails the stage.
	[Theory]
	[InlineData(eTypeBonusStage.bonusChina, "left")]
	[InlineData(eTypeBonusStage.bonusDowntown, "right")]
	[InlineData(eTypeBonusStage.bonusDowntown, null)]
	public void AStageEndsWithTheFinishedScreenAtItsPrizeOrTheFailedOneOffIt(eTypeBonusStage stage, string swipe)
	{
		// Downtown needs only 4 recorded runs but must be entered from the tunnel. China opens
		// from the start of a run.
		if (stage == eTypeBonusStage.bonusChina)
			InChinaStage();
		else
		{
			Play.Start();
			for (int i = 0; i < 4; i++)
				Configuration.Instance.addGameRun();
			PlayerPrefs.SetInt("tutoBonusC", 1);
			RunToTheTunnel();
			Play.Until(() => Play.Open("guiStartBonusStage"), 600);
		}
		Assert.Equal(stage, Game.Instance.lastBonus);
		Play.Until(() => Play.Open("GuiHud"), 300);
		// A null swipe stays on the lane. Either side swipe leaves the stage's lane in its case,
		// and those cases expect the failed screen and no prize.
		if (swipe != null)
			Play.Do("swipe " + swipe);
		string shown = swipe == null ? "guiFinishBonusStage" : "guiFinishFailedBonusStage";
		Play.Until(() => Play.Open(shown), 600);
		Assert.Equal(swipe == null, Game.Instance.bonusSurpriseCollected);
		Play.Until(() => !Game.Instance.IsBonus, 300);
		Assert.Equal(eGameState.play, Game.Instance.GameState);
		Assert.True(Play.Player.position.z > 0);
	}

	[Fact]
	public void TheSurpriseBoxOfARunOpensGuiRewardsThatGivesItsPrizeOnce()
	{
		Play.Start();
		RunToTheTunnel();
		Play.Until(() => Game.Instance.SurpriseCollected, 300);
		Play.Until(() => Play.Open("GuiRewards"), 3000);
		SurpriseController shown = GameObject.Find("GuiRewards(Clone)").GetComponentsInChildren<SurpriseController>().Single();
		Assert.Equal(Game.Instance.SurpriseType, shown.SurpriseType);
		float before = Store();
		Play.Do("press GuiRewards(Clone) Accept");
		// A prize whose type name starts with "coins" adds Cantidad coins. Any other type is
		// expected as Cantidad boards, which is why it is scaled by 1e6 to match Store.
		Assert.Equal(shown.Cantidad * (shown.SurpriseType.ToString().StartsWith("coins") ? 1 : 1e6f), Store() - before);
		Play.Frames(10);
		Assert.False(Play.Open("GuiRewards"));
	}

	// The bonus box opened until its prize is a board: the box shows that board and accepting unlocks it.
	[Fact]
	public void TheBonusBoxsBoardPrizeShowsItsBoardAndUnlocksIt()
	{
		Play.Start();
		float unlocked = Unlocked();
		eBoardType? shown = null;
		// Up to 50 boxes are opened and every one accepted, stopping at the first whose opened box
		// holds a BoardController.
		for (int i = 0; i < 50 && shown == null; i++)
		{
			Play.Do("press Game addGui GuiBonusSurpriseBox");
			Play.Frames(2);
			Play.Do("press GuiBonusSurpriseBox(Clone) Open");
			Play.Frames(40);
			shown = GameObject.Find("GuiBonusSurpriseBox(Clone)").GetComponentInChildren<BoardController>()?._boardType;
			Play.Do("press GuiBonusSurpriseBox(Clone) Accept");
			Play.Frames(10);
		}
		Assert.NotNull(shown);
		// The count is compared across all boxes opened, so exactly one unlock in total is
		// expected.
		Assert.Equal(unlocked + 1, Unlocked());
		Assert.Equal(1f, MyStore.Instance.FindProductBoard(shown.Value).stock);
	}

	[Fact]
	public void TheDailyGiftIsGivenOncePerDay()
	{
		Play.Start();
		Play.Do("press Game addGui GuiDayGift");
		float before = Store();
		Play.Do("press DailyGift1234(Clone) AcceptGift");
		// 1500 coins. The second accept below must add nothing, so the gain is still 1500 from the
		// first.
		Assert.Equal(1500f, Store() - before);
		Play.Frames(2);
		Assert.False(Play.Open("GuiDayGift"));
		Play.Do("press Game addGui GuiDayGift");
		Play.Do("press DailyGift1234(Clone) AcceptGift");
		Assert.Equal(1500f, Store() - before);
		Assert.False(DailyRewardTimeSet.Instance.IsGiftAvailable);
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(2, 1)]
	public void TheNextDayGivesTheNextGiftAndAMissedDayStartsAgain(int daysAgo, int day)
	{
		Play.Start();
		DailyRewardTimeSet.Instance.SetGiftGiven();
		// The last gift date is moved back. One day ago continues to day 2, while two days ago has
		// missed a day and restarts at day 1.
		PlayerPrefs.SetString("dailyGiftDate", DateTime.Today.AddDays(-daysAgo).Ticks.ToString());
		Assert.True(DailyRewardTimeSet.Instance.IsGiftAvailable);
		Assert.Equal(day, new SurpriseManager().getDayNumber());
	}

	[Fact]
	public void TheBoxPicksThePrizesInProportionToTheirOdds()
	{
		Play.Start();
		GameObject box = Game.Instance.getPrefabsList().getGui("GuiBonusSurpriseBox");
		ProbabilityBonusSurpriseBox odds = box.GetComponent<ProbabilityBonusSurpriseBox>();
		var draws = Enumerable.Range(0, 4000).Select(_ => odds.getItemRandom()).ToList();
		foreach (var item in odds.Items)
			Assert.InRange(draws.Count(d => d == item.typeSurpriseBonus) / 4000f, item.probablityReal - 0.03f, item.probablityReal + 0.03f);
		var surprises = Enumerable.Range(0, 4000).Select(_ => new SurpriseManager().CalcSurprise()).ToList();
		Assert.InRange(surprises.Count(s => s == eSurpriseType.coins1) / 4000f, 0.27f, 0.34f);
	}
}
