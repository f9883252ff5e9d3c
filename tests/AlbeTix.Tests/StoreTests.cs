/*
 * Exercises the store: spending coins on upgrades and boards, the revive and game-over screens,
 * real-money purchases that billing answers not paid by default, rewarded videos, and what is
 * saved across starts. InConsumableStore starts a session, gives coins and opens the consumables
 * store; Run starts a run and waits for play; Caught starts a run and sets lose directly. Results
 * are read back through MyStore, PlayerPrefs and the harness log. Only PaidPurchases sets
 * AnswerPaid to true, and it puts it back in a finally block.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests
{
	static MyStore Store { get { return MyStore.Instance; } }

	/// <summary>
	/// Read from the current store on every access, so it follows each new session.
	/// </summary>
	static float Coins { get { return Store.FindCoin().stock; } }

	// A returning player with these coins, in the consumables store.
	static void InConsumableStore(float coins)
	{
		Play.Start();
		// Coins go in before the store opens, so the store screen shows them.
		Store.Give(Store.FindCoin(), coins);
		Play.Do("press Game setConsumableStore");
		Play.Frames(2);
	}

	static void Run()
	{
		Play.Do("press Game setInitGame");
		Play.Until(() => Game.Instance.GameState == eGameState.play);
	}

	[Fact]
	public void UpgradeBoughtWithCoinsIsSavedAndLengthensTheNextRunsTimer()
	{
		InConsumableStore(1500);
		Play.Do("press GuiConsumableStore(Clone) BuyPowerUpUpgrade " + (int)ePowerUpType.magnet);
		// The first magnet level costs 500: 1500 leaves 1000.
		Assert.Equal(1000, Coins);
		Assert.Equal(1, Store.FindProductPowerUpUpgrade(ePowerUpType.magnet).stock);
		// The level is saved as a string under prdupgrademagnetStock.
		Assert.Equal("1", PlayerPrefs.GetString("prdupgrademagnetStock"));
		Play.Do("press GuiConsumableStore(Clone) MainMenu");
		Run();
		// The next run's magnet timer outlasts the shoes one, which had no upgrade.
		Assert.True(Game.Instance.UpgradedMaxMagnetTimer > Game.Instance.UpgradedMaxShoesTimer);
	}

	// The price of the next level, the top level that is not sold, and too few coins opening GuiNoCoins.
	[Theory]
	[InlineData(3, 4000, 4, 0, false)]
	[InlineData(3, 3999, 3, 3999, true)]
	[InlineData(5, 100000, 5, 100000, false)]
	public void UpgradePriceByLevel(int level, int coins, int levelAfter, int coinsAfter, bool noCoins)
	{
		InConsumableStore(coins);
		Store.FindProductPowerUpUpgrade(ePowerUpType.shoes).stock = level;
		Play.Do("press GuiConsumableStore(Clone) BuyPowerUpUpgrade " + (int)ePowerUpType.shoes);
		// Level 3 to 4 costs 4000: exactly 4000 buys it and leaves 0, while 3999 buys nothing and
		// opens GuiNoCoins; at level 5 nothing is sold even with 100000, and GuiNoCoins stays
		// shut.
		Assert.Equal(levelAfter, Store.FindProductPowerUpUpgrade(ePowerUpType.shoes).stock);
		Assert.Equal(coinsAfter, Coins);
		Assert.Equal(noCoins, Play.Open("GuiNoCoins"));
	}

	[Fact]
	public void BoardsBoughtWithCoinsAreUsedByADoubleTapInARun()
	{
		InConsumableStore(300);
		Play.Do("press GuiConsumableStore(Clone) BuyBoards");
		// One board costs 300, all the coins given.
		Assert.Equal(0, Coins);
		Assert.Equal(1, Store.getProductCount("boards"));
		Play.Do("press GuiConsumableStore(Clone) MainMenu");
		Run();
		Play.Do("swipe right"); // a double tap right after a swipe
		Play.Frames(40);
		// Two taps with no frame between them make the double tap.
		Play.Do("tap 540 960");
		Play.Do("tap 540 960");
		Play.Frames(2);
		Assert.Equal(0, Store.getProductCount("boards"));
		// The board is used: its count falls to 0 and the board timer runs.
		Assert.True(Game.Instance.getBoardTimer() > 0f);
	}

	// A player without revives is caught: GuiContinue opens.
	static void Caught()
	{
		Play.Start();
		Run();
		// Sets the lose state directly instead of crashing into an obstacle.
		Game.Instance.GameState = eGameState.lose;
		Play.Until(() => Play.Open("GuiContinue"));
	}

	[Fact]
	public void WithoutRevivesTheRevivePackGoesToBillingAndIsNotPaid()
	{
		Caught();
		Play.Do("press GuiContinue(Clone) ReviveOnClick");
		// With no revives the button asks billing for revivepack, and the log records the not-paid
		// answer.
		Assert.Contains("UnityPurchasing: revivepack not paid", Play.Log);
		Assert.Equal(0, Store.getProductCount("revives"));
		Assert.True(Play.Open("GuiContinue"));
		// Nothing is granted, the continue screen stays open and the game is in wait.
		Assert.Equal(eGameState.wait, Game.Instance.GameState);
	}

	[Fact]
	public void DoubleCoinsVideoOnTheGameOverScreenGivesTheRunsCoinsAgainOnce()
	{
		Play.Start();
		// A best score above the run's, so losing leads to GuiGameOver.
		Configuration.Instance.reportScore(100000);
		Run();
		for (int i = 0; i < 3; i++)
			Game.Instance.setCollectableCollided(ePowerUpType.coin, Play.Player.position, null);
		Game.Instance.GameState = eGameState.lose;
		Play.Until(() => Play.Open("GuiGameOver"));
		// Game over has added the 3 coins to the store.
		Assert.Equal(3, Coins);
		Play.Do("press GuiGameOver(Clone) DoubleCoinsVideo");
		// The second press gives nothing more: 3 becomes 6, not 9, in both the store and the run
		// count.
		Play.Do("press GuiGameOver(Clone) DoubleCoinsVideo");
		Assert.Equal(6, Coins);
		Assert.Equal(6, Game.Instance.getCoinsCount());
		Play.Frames(120);
		// After 120 frames the DoubleCoins label shows 6.
		Assert.Equal("6", GameObject.Find("DoubleCoins").GetComponentInChildren<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void RewardedVideoOnGuiContinueContinuesTheRun()
	{
		Caught();
		Play.Do("press GuiContinue(Clone) ContinueAd");
		Assert.Contains("Analytics: event Rewarded Revive", Play.Log);
		// The ad revive is counted once, and the run goes back to play.
		Assert.Equal(1, Game.Instance.timesRevivedWithAd);
		Play.Until(() => Game.Instance.GameState == eGameState.play);
	}

	// Each real-money purchase answers not paid: nothing is granted, no purchase popup; prices stay unknown.
	[Theory]
	[InlineData("GuiIAPStore", "BuyCoinPack1", "coinspack1")]
	[InlineData("GuiIAPStore", "BuyStarterPack2", "starterpack2")]
	[InlineData("GuiIAPStore", "RemoveAds", "removeads")]
	public void RealMoneyPurchaseIsNotPaidAndGrantsNothing(string screen, string button, string product)
	{
		Play.Start();
		Play.Do("press Game changeGui " + screen);
		Play.Frames(2);
		Play.Do("press " + screen + "(Clone) " + button);
		Assert.Contains("UnityPurchasing: " + product + " not paid", Play.Log);
		Assert.Equal(0, Coins);
		Assert.Equal(0, Store.FindProduct(product).stock);
		Assert.Equal(0, Store.getProductCount("revives"));
		Assert.False(Store.IsRemoveAdsUnlocked());
		// No purchase frame or starter-pack popup appears, and the store screen stays open.
		Assert.Null(GameObject.Find("frmPurchase"));
		Assert.False(Play.Open("GuiFramePurchasedStarterPack"));
		Assert.True(Play.Open(screen));
		if (screen == "GuiIAPStore")
			Assert.Equal("--", GameObject.Find(product).transform.Find("_priceLabel").GetComponent<UnityEngine.UI.Text>().text);
	}

	// A starter pack with a day and some hours left counts down all its hours.
	[Fact]
	public void StarterPackTimerCountsTheFullDayDown()
	{
		// The remote duration of 30 makes the timer text begin with 29:, so the hours count past
		// 24 rather than wrapping into days.
		Play.Start(commands: "remote timeDurationStarterPack1 30");
		Play.Do("press Game changeGui GuiIAPStore");
		Play.Frames(2);
		Assert.StartsWith("29:", GameObject.Find("TimerStarterPack1").transform.Find("m_timerText").GetComponent<UnityEngine.UI.Text>().text);
	}

	// The stores' Boards button opens the board selection (a blank screen: no class of it is in the code).
	[Theory]
	[InlineData("GuiIAPStore")]
	[InlineData("GuiConsumableStore")]
	public void TheStoresBoardsButtonOpensTheBoardSelection(string screen)
	{
		Play.Start();
		Play.Do("press Game changeGui " + screen);
		Play.Frames(2);
		Play.Do("press " + screen + "(Clone) GoBoards");
		Play.Frames(2);
		Assert.True(Play.Open("GuiBoardSelection2"));
		// Opening the board selection closes the store.
		Assert.False(Play.Open(screen));
	}

	// Only this test's own call makes billing answer paid: each pack grants its contents once, remove-ads hides the
	// ads text, and a new device's restore gives remove-ads back without the coins again.
	[Fact]
	public void PaidPurchasesGrantTheirContentsAndAreRestored()
	{
		Play.Start();
		// The flag is static and outlasts Play.Start, so the finally block sets it back for every
		// later test.
		UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = true;
		try
		{
			Play.Do("press Game changeGui GuiIAPStore");
			Play.Frames(2);
			Play.Do("press GuiIAPStore(Clone) BuyCoinPack1");
			// Coin pack 1 gives 2500 and shows frmPurchase.
			Assert.Equal(2500, Coins);
			Assert.NotNull(GameObject.Find("frmPurchase"));
			Play.Do("press GuiIAPStore(Clone) BuyStarterPack2");
			// Starter pack 2 adds 15000 coins, 10 boards, boards 2 and 3 and character 2.
			Assert.Equal(2500 + 15000, Coins);
			Assert.Equal(10, Store.getProductCount("boards"));
			Assert.Equal(1, Store.FindProductBoard(eBoardType.board2).stock);
			Assert.Equal(1, Store.FindProductBoard(eBoardType.board3).stock);
			Assert.Equal(1, Store.FindProductCharacter(eCharacterType.character2).stock);
			Assert.True(Play.Open("GuiFramePurchasedStarterPack"));
			Play.Do("press GuiIAPStore(Clone) RemoveAds");
			Assert.Contains("UnityPurchasing: removeads paid", Play.Log);
			Play.Do("press Game changeGui GuiPushStarterPack");
			Play.Frames(2);
			Assert.True(Play.Open("GuiPushStarterPack"));
			// With remove-ads bought, the push starter pack screen has no adsText.
			Assert.Null(GameObject.Find("adsText"));
			// A new start acts as a new device: restore gives remove-ads back but not the coin
			// pack's 2500.
			Play.Start();
			Play.Do("press Game changeGui GuiIAPStore");
			Play.Frames(2);
			Play.Do("press GuiIAPStore(Clone) restoreTransactions");
			Assert.True(Store.IsRemoveAdsUnlocked());
			Assert.Equal(0, Coins);
		}
		finally
		{
			UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = false;
		}
	}

	[Theory]
	[InlineData("GuiConsumableStore", "event Rewarded DoubleReward")]
	[InlineData("GuiIAPStore", "event Rewarded Coins")]
	public void FreeCoinsVideoGrantsTheRewardOnce(string screen, string analytics)
	{
		Play.Start();
		Play.Do("press Game changeGui " + screen);
		Play.Frames(2);
		Play.Do("press " + screen + "(Clone) FreeCoinsVideo");
		// Five frames let the reward arrive; the coins then equal the server's FreeCoinsAdReward.
		Play.Frames(5);
		Assert.Equal(ServerParameters.Instance.FreeCoinsAdReward, Coins);
		Assert.True(Play.Open("GuiFreeCoins"));
		Assert.Contains("Analytics: " + analytics, Play.Log);
		Assert.Contains("Analytics: screen GuiFreeCoins", Play.Log);
		IxviRo.GetInstance().ShowRewardedAd("Other"); // a video the store did not ask for pays nothing
		Play.Frames(5);
		Assert.Equal(ServerParameters.Instance.FreeCoinsAdReward, Coins);
	}

	[Fact]
	public void StoreSurvivesARestartAndTheResetEmptiesIt()
	{
		string data = Path.Combine(Path.GetTempPath(), "AlbeTix.Tests", System.Guid.NewGuid().ToString("N"));
		Play.Start(dataPath: data);
		Store.Give(Store.FindCoin(), 2000);
		Play.Do("press Game setConsumableStore");
		Play.Frames(1);
		Play.Do("press GuiConsumableStore(Clone) BuyBoards");
		Play.Do("press GuiConsumableStore(Clone) BuyPowerUpUpgrade " + (int)ePowerUpType.jetpack);
		Play.Frames(1);
		// Reopens the same data folder as a returning device.
		Play.Start(false, data);
		// 2000 less 300 for the boards and 500 for the jetpack upgrade leaves 1200.
		Assert.Equal(1200, Coins);
		Assert.Equal(1, Store.getProductCount("boards"));
		Assert.Equal(1, Store.FindProductPowerUpUpgrade(ePowerUpType.jetpack).stock);
		// The reset empties coins, boards and upgrades, and writes the upgrade stock 0 to
		// PlayerPrefs.
		Configuration.Instance.NoUsarResetGame();
		Assert.Equal(0, Coins);
		Assert.Equal(0, Store.getProductCount("boards"));
		Assert.Equal(0, Store.FindProductPowerUpUpgrade(ePowerUpType.jetpack).stock);
		Assert.Equal("0", PlayerPrefs.GetString("prdupgradejetpackStock"));
	}
}
