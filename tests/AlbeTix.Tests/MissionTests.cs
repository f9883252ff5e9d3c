/*
 * Checks mission progress, completion, payment and saving by running the game with hand-written
 * saves. Returning writes a PlayerPrefs file into a new folder and starts from it. Reusing that
 * folder in a later Play.Start reloads the same save, while a plain Play.Start begins from an
 * empty one. Saved decodes the mission manager's bytes into a dictionary, whose S and P entries
 * the tests compare against the missionS_ and missionP_ prefs they seed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
	// A returning player whose save holds these PlayerPrefs ("key=value"), started up to the main menu; the host's
	// street cycle starts in the city, whose obstacle set has five coins on the left lane.
	static string Returning(params string[] prefs)
	{
		// A fresh folder per call, so no test reads another's save.
		string path = Path.Combine(Path.GetTempPath(), "AlbeTix.Tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		File.WriteAllLines(Path.Combine(path, "PlayerPrefs.txt"),
			prefs.Append("TutorialFinishedAndroid=1").Select(p => "i\t" + p.Replace('=', '\t')));
		Play.Start(false, path);
		return path;
	}

	// A run on the left lane, through its five coins.
	static void RunThroughCoins()
	{
		Play.Do("press Game setInitGame");
		Play.Frames(100);
		Play.Do("swipe left");
		// Coins collected in the run, not store coins. Store coins change only with rewards and at
		// the run's end.
		Play.Until(() => Game.Instance.getCoinsCount() >= 5);
	}

	static void RunToEnd(int max = 3000)
	{
		// A run has ended once the game is back to waiting and a best score has been saved.
		Play.Until(() => Game.Instance.GameState == eGameState.wait && Configuration.Instance.getBestScore() > 0, max);
	}

	static Dictionary<string, string> Saved()
	{
		return MilestoneSerializer.DesSerializeFromString(MilestoneSerializer.DeserializeFromByteArray(MissionManager.Instance.getByteSave()));
	}

	static string Panel(string text)
	{
		GameObject panel = GameObject.Find("GuiMissionComplete(Clone)");
		// Null while the panel's Frame is hidden, so Until can wait on a text appearing.
		return panel.transform.Find("Frame").gameObject.activeSelf ? panel.transform.Find(text).GetComponent<Text>().text : null;
	}

	static float Coins
	{
		get { return MyStore.Instance.FindCoin().stock; }
	}

	[Fact]
	public void CoinsCompleteTheMissionWhichIsShownDuringTheRunAndPaysOnce()
	{
		// Mission 0 is 45 of 50 coins in, so the run's five coins complete it.
		Returning("missionS_0=1", "missionP_0=45");
		RunThroughCoins();
		Assert.Equal("Collect 50 coins", Panel("_textMissionComplete"));
		Assert.Equal("100 coins", Panel("_textReward"));
		Assert.Equal(eGameState.play, Game.Instance.GameState);
		// Only the 100 reward is paid during the run. The five collected coins arrive at its end,
		// giving 105.
		Assert.Equal(100f, Coins);
		RunToEnd();
		Assert.Equal(105f, Coins);
		Assert.Equal("2", Saved()["S0"]);
		Assert.Equal("50", Saved()["P0"]);
	}

	[Fact]
	public void CompletingATierShowsItsRewardAndTheNextRunScoresWithTheHigherMultiplier()
	{
		Returning("missionS_0=2", "missionS_1=2", "missionS_2=1", "missionRP_0=2");
		Play.Do("press Game setInitGame");
		RunTests.RunJumping(970);
		Play.Do("swipe left"); // the host's draw spawns a magnet on the second tunnel's left lane
		Play.Until(() => Panel("_textMissionComplete") == "All missions complete!");
		Assert.Equal("Multiplier 2", Panel("_textReward"));
		// The multiplier earned applies from the next run, so it is still 1 until the restart.
		Assert.Equal(1f, Game.Instance.getScoreMultiplier());
		RunToEnd(4000);
		Play.Do("press Game setRestart");
		Assert.Equal(2f, Game.Instance.getScoreMultiplier());
		Assert.Equal("1", Saved()["S3"]);
	}

	[Fact]
	public void MissionsSurviveARestartAndRoundTripThroughBytes()
	{
		string path = Returning();
		RunThroughCoins();
		RunToEnd();
		byte[] bytes = MissionManager.Instance.getByteSave();
		Assert.Equal("5", Saved()["P0"]);
		// A zero byte would read back as a null character.
		Assert.DoesNotContain((byte)0, bytes); // no padding that reads back as null chars
		Play.Start(false, path);
		// The same folder reloads the saved bytes unchanged. A plain Start then resets progress to
		// "0" until the bytes are loaded back.
		Assert.Equal(bytes, MissionManager.Instance.getByteSave());
		Play.Start();
		Assert.Equal("0", Saved()["P0"]);
		MissionManager.Instance.LoadMissionByByte(bytes, 0, bytes.Length);
		Assert.Equal(bytes, MissionManager.Instance.getByteSave());
	}

	// Quitting the app during a run pauses it, which saves the missions: one paid in that run is not paid again.
	[Fact]
	public void QuittingDuringARunSavesItsMissionsSoAPaidOneIsNotPaidAgain()
	{
		string path = Returning("missionS_0=1", "missionP_0=45");
		RunThroughCoins();
		Assert.Equal(100f, Coins);
		// The quit lands mid-run. After the reload, the run's five coins were never added and the
		// reward is not paid twice, so coins stay at 100.
		Engine.Quit();
		Play.Start(false, path);
		Assert.Equal("2", Saved()["S0"]);
		RunThroughCoins();
		Assert.Equal(100f, Coins);
	}

	[Fact]
	public void AMissionCompletesOnceAndItsProgressStopsAtItsQuantity()
	{
		Play.Start();
		for (int i = 0; i < 60; i++)
			MissionManager.Instance.AddCoin();
		MissionManager.Instance.AddScore(1500f);
		Mission coins = MissionManager.Instance.GetNewCompletedMission();
		Mission score = MissionManager.Instance.GetNewCompletedMission();
		// Progress is capped at each mission's quantity: 60 coins give 50 and a score of 1500
		// gives 1000. The two rewards together make 200 coins.
		Assert.Equal(new[] { 50, 1000 }, new[] { coins.Progress, score.Progress });
		Assert.Equal(eMissionState.completed, coins.State);
		Assert.Null(MissionManager.Instance.GetNewCompletedMission());
		Assert.Equal(200f, Coins);
	}

	[Fact]
	public void TheNextTierUnlocksOnlyAfterTheTiersRewardIsPaidOnce()
	{
		Returning("missionS_0=2", "missionS_1=2", "missionS_2=2", "missionRS_0=1", "missionRP_0=3");
		MissionManager.Instance.ActivateGameMissions();
		Assert.Equal("0", Saved()["S3"]);
		Assert.Equal(0, MyStore.Instance.getProductCount("initialscoremultiplier"));
		// Saving twice must still pay the tier's reward once, giving a product count of 1.
		MissionManager.Instance.Save(true);
		MissionManager.Instance.Save(true);
		MissionManager.Instance.ActivateGameMissions();
		Assert.Equal("1", Saved()["S3"]);
		Assert.Equal(1, MyStore.Instance.getProductCount("initialscoremultiplier"));
	}
}
