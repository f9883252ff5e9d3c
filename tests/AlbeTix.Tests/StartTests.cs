/*
 * Starts the host in a new process with a fresh data folder and follows loading into SceneIngame
 * and the main menu. It checks the frame rate and time scale set at load, that the loading percent
 * grows, that Main holds its controllers, and that the menu opens in wait with the player at the
 * origin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoadingStepsThroughItsStatesAndOpensTheMainMenuInSceneIngame()
	{
		Play.NewProcess();
		HostScenes.Start(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AlbeTix.Tests", System.Guid.NewGuid().ToString("N")));
		Play.Frames(3);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(1.1f, Time.timeScale);
		TextMesh percent = GameObject.Find("Main").GetComponentInChildren<TextMesh>();
		string early = percent.text;
		Play.Frames(5);
		// The percent is the first space-separated word of the text, parsed as an int.
		Assert.True(int.Parse(percent.text.Split(' ')[0]) > int.Parse(early.Split(' ')[0]));
		Play.Until(() => SceneManager.GetActiveScene().name == "SceneIngame");
		Transform main = GameObject.Find("Main").transform;
		Assert.NotNull(main.Find("PrefabsList"));
		Assert.NotNull(main.Find("MaterialsController"));
		Assert.NotNull(main.Find("SoundManager"));
		Play.Until(() => Play.Open("GuiMainMenu"));
		Assert.Equal(eGameState.wait, Game.Instance.GameState);
		Assert.Equal(Vector3.zero, GameObject.FindWithTag("Player").transform.position);
		Assert.NotNull(GameObject.Find("Gorila(Clone)"));
		Assert.NotNull(GameObject.Find("Jaula(Clone)"));
	}
}
