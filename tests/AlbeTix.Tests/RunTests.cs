/*
 * Drives whole runs through the Play harness and checks how a run plays out, from lane changes,
 * jumps, rolls and pickups to crashes, revives, game over, records, the tutorial, pause, power-up
 * timers, the score multiplier and run speed. Each test begins with StartRun, which starts a
 * session and presses setInitGame, then waits for the HUD and for the state that fits whether the
 * tutorial is done. RunTo and RunJumping advance frames until the player passes a z, and Crash
 * waits for the lose state and then the continue screen. Game and Player are looked up again on
 * each use, so they follow the current Game.Instance after every new start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	/// <summary>
	/// Read on every access rather than cached, so after each Play.Start the singleton of the new
	/// session is the one used.
	/// </summary>
	static Game Game { get { return Game.Instance; } }
	static PlayerController Player { get { return Game.getPlayerController(); } }

	// The host's street draw puts the city's obstacle set on the second street.
	static void StartRun(bool tutorialFinished = true)
	{
		// The flag chooses whether the session starts with the tutorial done, and it also picks
		// the state the wait below expects.
		Play.Start(tutorialFinished);
		Play.Do("press Game setInitGame");
		// Waits for both the state and the open HUD, so a test's first swipe is made only once the
		// run takes input; with the tutorial pending, the state to reach is tutorial rather than
		// play.
		Play.Until(() => Game.GameState == (tutorialFinished ? eGameState.play : eGameState.tutorial) && Play.Open("GuiHud"));
	}

	static void RunTo(float z)
	{
		// Only lets frames pass until z reaches the target; it steers nothing, so the player meets
		// whatever is on the current lane.
		Play.Until(() => Play.Player.position.z >= z);
	}

	// Runs to z, jumping the barriers and holes on the player's lane.
	internal static void RunJumping(float z)
	{
		while (Play.Player.position.z < z)
		{
			// Position is sampled once per pass, so every collider below is compared against the
			// same frame.
			float px = Play.Player.position.x, pz = Play.Player.position.z;
			// A barrier or hole trigger counts when its centre is within 1.5 of the player's x,
			// which keeps it to the player's own lane with lanes 3 apart, and its near face is 2
			// to 4 units ahead; e.g. with the player at z 100, a barrier starting at z 103 asks
			// for a jump and one at z 105 does not yet.
			bool ahead = GameObject.FindGameObjectsWithTag("Obstacle").Concat(GameObject.FindGameObjectsWithTag("FracturedTrigger"))
				.Select(g => g.GetComponent<Collider>().bounds).Any(b => System.Math.Abs(b.center.x - px) < 1.5f && b.min.z - pz > 2f && b.min.z - pz < 4f);
			// A jump is asked for only while grounded; in every other case, airborne or with
			// nothing ahead, one frame passes and the loop checks again.
			if (ahead && Player.getIsGrounded())
				Play.Do("swipe up");
			else
				Play.Frames(1);
		}
	}

	// Runs on the middle lane into the city set's barrier until GuiContinue opens.
	static void Crash()
	{
		// The two waits run in order, lose state first and then the continue screen; tests that
		// need the game-over screen wait further for it.
		Play.Until(() => Game.GameState == eGameState.lose);
		Play.Until(() => Play.Open("GuiContinue"));
	}

	[Fact]
	public void ARunMovesForwardSpawnsStreetsChangesLaneJumpsRollsAndCollects()
	{
		StartRun();
		// Starting the run has closed the main menu.
		Assert.False(Play.Open("GuiMainMenu"));
		Play.Do("swipe left");
		RunTo(15);
		// One swipe left puts the player on the left lane, at x exactly -3, by z 15.
		Assert.Equal(-3f, Play.Player.position.x);
		float[] streets = Object.FindObjectsOfType<StreetController>().Select(s => s.transform.position.z).ToArray();
		// Streets are spawned ahead: at least one starts more than 50 units past the player.
		Assert.Contains(streets, z => z > Play.Player.position.z + 50);
		Play.Do("swipe up");
		Play.Frames(10);
		// Ten frames after the swipe the jump has lifted the player above 1 unit.
		Assert.True(Play.Player.position.y > 1f);
		Assert.Equal(eCharacterState.Jumping, Player.CharacterState);
		Play.Until(() => Player.getIsGrounded());
		Play.Do("swipe down");
		Play.Frames(2);
		Assert.Equal(eCharacterState.Crouching, Player.CharacterState);
		// The run goes on until the shoes power-up is taken; by then coins and score must both be
		// above zero.
		Play.Until(() => Player.ShoesTimer > 0f);
		Assert.True(Game.getCoinsCount() > 0);
		Assert.True(Game.getScore() > 0);
		Play.Frames(1);
		// Reads every HUD label, inactive ones included, one frame after the last wait so the
		// labels hold the current values.
		string[] labels = GameObject.Find("GuiHud(Clone)").GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.text).ToArray();
		// The score is shown as GetPointLanguage formats it, not as its plain digits.
		Assert.Contains(Configuration.GetPointLanguage(Game.getScore()), labels);
		Assert.Contains(Game.getCoinsCount().ToString(), labels);
		RunJumping(420);
		// By z 420 every street more than 200 units behind the player has been removed.
		Assert.DoesNotContain(Object.FindObjectsOfType<StreetController>(), s => s.transform.position.z < Play.Player.position.z - 200);
	}

	[Fact]
	public void ACrashWithAReviveContinuesTheRunAfterTheCountDown()
	{
		StartRun();
		// One revive in stock makes the continue screen's revive button use it rather than going
		// to billing.
		MyStore.Instance.FindRevives().stock = 1;
		Crash();
		Assert.Equal(eCharacterState.Lose, Player.CharacterState);
		// At the crash the guard stands at the player's position, within 0.01.
		Assert.True((Game.GuardController.transform.position - Play.Player.position).magnitude < 0.01f);
		float z = Play.Player.position.z;
		// The press uses up the single revive and opens the countdown at once, before any frame
		// passes.
		Play.Do("press GuiContinue(Clone) ReviveOnClick");
		Assert.True(Play.Open("GuiCountDown"));
		Assert.Equal(0, MyStore.Instance.getProductCount("revives"));
		Play.Until(() => Play.Open("GuiHud"));
		Assert.Equal(eGameState.play, Game.GameState);
		Play.Frames(30);
		// Thirty frames after the HUD returns, the player is running again and no more than 25
		// units behind the crash point.
		Assert.True(Play.Player.position.z > z - 25f);
		Assert.Equal(eCharacterState.Running, Player.CharacterState);
	}

	[Fact]
	public void ACrashWithoutReviveEndsInTheGameOverScreenAndAddsTheRunsCoinsToTheStore()
	{
		StartRun();
		// A best score of 100000 is out of the run's reach, so the run ends on GuiGameOver rather
		// than GuiNewRecord.
		Configuration.Instance.reportScore(100000);
		// Goes left until a coin is taken, then back to the middle lane, where Crash meets the
		// barrier.
		Play.Do("swipe left");
		Play.Until(() => Game.getCoinsCount() > 0);
		Play.Do("swipe right");
		Crash();
		int coins = Game.getCoinsCount();
		Assert.True(coins > 0);
		Play.Until(() => Play.Open("GuiGameOver"));
		// Game over has added the run's coins to the store, whose stock now equals the run's
		// count.
		Assert.Equal(coins, MyStore.Instance.FindCoin().stock);
		// A lower run score leaves the best score and the record flag unchanged.
		Assert.Equal(100000, Configuration.Instance.getBestScore());
		Assert.False(Game.NewRecord);
	}

	[Fact]
	public void ANewBestScoreIsSavedAndShownAsARecord()
	{
		StartRun();
		// A best score of 10 is beaten by any scoring run, so the record screen opens.
		Configuration.Instance.reportScore(10);
		Crash();
		Play.Until(() => Play.Open("GuiNewRecord"));
		Assert.True(Game.NewRecord);
		Assert.Equal(Game.getScore(), Configuration.Instance.getBestScore());
		// The new best is kept both in Configuration and in PlayerPrefs under BestScore.
		Assert.Equal(Game.getScore(), PlayerPrefs.GetInt("BestScore"));
		int coins = Game.getCoinsCount();
		Play.Do("press GuiNewRecord(Clone) DoubleCoinsVideo"); // the record screen doubles the run's coins as the game-over one does
		// 150 frames let the video's reward arrive before the count is read.
		Play.Frames(150);
		Assert.Equal(2 * coins, Game.getCoinsCount());
		Play.Do("press GuiNewRecord(Clone) Restart");
		Play.Until(() => Game.GameState == eGameState.play && Play.Open("GuiHud"));
		// Restart begins a new run near the start of the track.
		Assert.True(Play.Player.position.z < 20f);
	}

	[Fact]
	public void TheGameOverScreenRestartsARunOrReturnsToTheMainMenu()
	{
		StartRun();
		Configuration.Instance.reportScore(100000);
		Crash();
		Play.Until(() => Play.Open("GuiGameOver"));
		Play.Do("press GuiGameOver(Clone) Restart");
		Play.Until(() => Game.GameState == eGameState.play && Play.Open("GuiHud"));
		Assert.True(Play.Player.position.z < 20f);
		// The restarted run's score is back at zero.
		Assert.Equal(0, Game.getScore());
		Play.Do("swipe left");
		Play.Until(() => Game.getCoinsCount() > 0);
		Play.Do("swipe right");
		Crash();
		// The expected stock is the store's coins plus the second run's, read before game over
		// adds them.
		float coins = MyStore.Instance.FindCoin().stock + Game.getCoinsCount();
		Play.Until(() => Play.Open("GuiGameOver"));
		Play.Do("press GuiGameOver(Clone) MainMenu");
		Play.Frames(1);
		Assert.True(Play.Open("GuiMainMenu"));
		// Main menu puts the game in wait with score and coins cleared.
		Assert.Equal(eGameState.wait, Game.GameState);
		Assert.Equal(0, Game.getScore());
		Assert.Equal(0, Game.getCoinsCount()); // the run's coins, in the store once, are not counted again
		Assert.Equal(coins, MyStore.Instance.FindCoin().stock);
		// A run begun from the main menu also starts near the track start.
		Play.Do("press Game setInitGame");
		Play.Until(() => Game.GameState == eGameState.play && Play.Open("GuiHud"));
		Assert.True(Play.Player.position.z < 20f);
	}

	[Fact]
	public void TheFirstRunStepsThroughTheTutorialAndMarksItFinished()
	{
		StartRun(false);
		// The tutorial screen's component reports the step; each action is made only after its
		// step is reached and the player has run to the given z.
		GuiTutorial tutorial = GameObject.Find("GuiTutorial(Clone)").GetComponent<GuiTutorial>();
		Play.Until(() => tutorial.State == eTutorialState.jump);
		RunTo(22);
		Play.Do("swipe up");
		Play.Until(() => tutorial.State == eTutorialState.crouch);
		RunTo(55);
		Play.Do("swipe down");
		Play.Until(() => tutorial.State == eTutorialState.turnleft);
		Play.Do("swipe left");
		Play.Until(() => Game.GameState == eGameState.play);
		Assert.False(Play.Open("GuiTutorial"));
		Assert.True(Configuration.Instance.getTutorialFinished());
		// The finished flag is also saved as 1 in PlayerPrefs under TutorialFinishedAndroid.
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialFinishedAndroid"));
	}

	[Fact]
	public void AFailedTutorialStepMovesThePlayerBackToTryAgain()
	{
		StartRun(false);
		// With no input the first step fails; the waits follow the move back from its start to its
		// end.
		Play.Until(() => Player.IsMovinBack);
		Play.Until(() => !Player.IsMovinBack);
		// The player ends up before z 10 and the game is still in the tutorial state.
		Assert.True(Play.Player.position.z < 10f);
		Assert.Equal(eGameState.tutorial, Game.GameState);
	}

	[Theory]
	[InlineData("press GuiHud(Clone) setPause")]
	[InlineData("key Escape")]
	[InlineData("pause")]
	public void PauseStopsTheRunItsResumeGoesOnThroughTheCountDownAndItsMainMenuStartsAfresh(string pause)
	{
		StartRun();
		RunTo(10);
		// The third case sends OnApplicationPause with true to the engine, as when the app is
		// paused; the other two go through Play.Do.
		if (pause == "pause")
			Engine.Broadcast("OnApplicationPause", true);
		else
			Play.Do(pause);
		Play.Frames(1);
		Assert.Equal(eGameState.pause, Game.GameState);
		// Pause sets timeScale to 0, which is why z must not change over the next 30 frames.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Open("GuiMissions"));
		float z = Play.Player.position.z;
		Play.Frames(30);
		Assert.Equal(z, Play.Player.position.z);
		// Escape resumes the same way it paused; the other two cases resume through the missions
		// screen's Resume.
		Play.Do(pause == "key Escape" ? pause : "press GuiMissions(Clone) Resume");
		Play.Until(() => Game.GameState == eGameState.play && Play.Open("GuiHud"));
		// After the countdown the run's time scale is 1.1 again.
		Assert.Equal(1.1f, Time.timeScale);
		Play.Frames(10);
		// Ten frames after resuming, the player has moved forward by at least 0.1 and at most 10
		// units.
		Assert.InRange(Play.Player.position.z, z + 0.1f, z + 10f);
		Play.Do("press GuiHud(Clone) setPause");
		Play.Do("press GuiMissions(Clone) MainMenu");
		Assert.True(Play.Open("GuiMainMenu"));
		Assert.Equal(eGameState.wait, Game.GameState);
		Assert.Equal(0, Game.getScore());
		// Leaving to the main menu sets the time scale to 1, not the run's 1.1.
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData("left", -3f)]
	[InlineData("right", 3f)]
	public void ThePlayerStaysWithinTheThreeLanes(string direction, float x)
	{
		StartRun();
		// Three swipes the same way still end on the outer lane, at x -3 or 3: swipes past the
		// edge do not move the player.
		for (int i = 0; i < 3; i++)
			Play.Do("swipe " + direction);
		Play.Frames(30);
		Assert.Equal(x, Play.Player.position.x);
	}

	[Theory]
	[InlineData(ePowerUpType.shoes)]
	[InlineData(ePowerUpType.magnet)]
	public void APowerUpsTimerStartsAtItsMaximumAndRunsOut(ePowerUpType type)
	{
		StartRun();
		// The cast is needed for the conditional to join the two method groups into one Func.
		System.Func<float> timer = type == ePowerUpType.shoes ? Game.getShoesTimer : (System.Func<float>)Game.getMagnetTimer;
		// Hands the power-up to the game at the player's position, with no pickup on the track.
		Game.setCollectableCollided(type, Play.Player.position, null);
		// The timer starts at its maximum of 10; e.g. at 60 frames a second and time scale 1.1, 60
		// frames are 1.1 seconds, leaving about 8.9, inside 8.5 to 9.5.
		Assert.Equal(10f, timer());
		Play.Frames(60);
		Assert.InRange(timer(), 8.5f, 9.5f);
		// Up to 700 frames for the timer to reach exactly zero; then, whichever power-up ran, the
		// magnet is off and the shoes timer is zero.
		Play.Until(() => timer() == 0f, 700);
		Assert.False(Player.Magnet);
		Assert.Equal(0f, Player.ShoesTimer);
	}

	[Fact]
	public void TheScoreMultiplierDoublesTheScoreWhileItsTimerRuns()
	{
		StartRun();
		// Runs jumping to z 330, just before the swipe that takes the multiplier.
		RunJumping(330);
		Assert.Equal(1f, Game.getInGameScoreMultiplier());
		int score = Game.getScore();
		Play.Frames(60);
		// Points gained over 60 frames at multiplier 1 form the baseline.
		int single = Game.getScore() - score;
		Play.Do("swipe left"); // the host's draw spawns the score multiplier on the first tunnel's left lane
		Play.Until(() => Game.getScoreMultiplierTimer() > 0f, 300);
		Assert.Equal(2f, Game.getInGameScoreMultiplier());
		score = Game.getScore();
		Play.Frames(60);
		// At multiplier 2 the same 60 frames give twice the baseline, within 3 either way; e.g. a
		// baseline of 40 allows 77 to 83.
		Assert.InRange(Game.getScore() - score, 2 * single - 3, 2 * single + 3);
		Play.Until(() => Game.getScoreMultiplierTimer() == 0f, 700);
		// Two frames after the timer reaches zero the multiplier is back at 1.
		Play.Frames(2);
		Assert.Equal(1f, Game.getInGameScoreMultiplier());
	}

	[Fact]
	public void ASurpriseBoxInAJetPacksCoinTrailSitsOnALane()
	{
		StartRun();
		ObjectSpawner spawner = Object.FindObjectOfType<ObjectSpawner>();
		// The private field is set through reflection to 100 so the jetpack's coin trail certainly
		// holds a box.
		typeof(ObjectSpawner).GetField("_chancePercentageBox", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(spawner, 100f); // the scene's odds of a box in the trail
		Game.setCollectableCollided(ePowerUpType.jetpack, Play.Player.position, null);
		Play.Until(() => GameObject.Find("_surpriseBox(Clone)") != null, 300);
		// Contains compares floats for equality, so the box's x must be exactly 0 or ±3.1666667.
		Assert.Contains(GameObject.Find("_surpriseBox(Clone)").transform.position.x, new[] { -3.1666667f, 0f, 3.1666667f });
	}

	[Fact]
	public void TheRunSpeedGrowsWithDistanceUpToTheMaximum()
	{
		StartRun();
		float start = Game.getRunSpeedFactor();
		// 300 frames raise the speed factor above its starting value.
		Play.Frames(300);
		Assert.True(Game.getRunSpeedFactor() > start);
		// Placing the player at z 1000000 puts the distance far past where the speed is capped.
		Play.Player.position = new Vector3(0, 0, 1000000);
		Play.Frames(2);
		// Factor times base speed, and the forward velocity, both equal MaxRunSpeed to 3 decimal
		// places.
		Assert.Equal(Game.MaxRunSpeed, Game.getRunSpeedFactor() * Game.getBaseRunSpeed(), 3);
		Assert.Equal(Game.MaxRunSpeed, Player.getForwardVelocity(), 3);
	}
}
