// Drives the game as the host does: a fresh process (the game's singletons dropped, a new save folder), the host's scenes,
// frames and the player's commands. Exceptions the engine catches in game code fail the test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly List<string> Log = new List<string>();

	// The host's start, up to the main menu, after the user's commands that come before the first frame (the data the
	// stand-ins' servers hold). A returning player has finished the tutorial. A new device has no Facebook or Google Play
	// session, nor anything posted to them.
	public static void Start(bool tutorialFinished = true, string dataPath = null, bool newDevice = true, params string[] commands)
	{
		if (newDevice)
		{
			Clear(typeof(FB), null);
			Clear(typeof(GoogleGameEvents), null);
			Clear(typeof(GooglePlayGames.PlayGamesPlatform), GooglePlayGames.PlayGamesPlatform.Instance);
			GoogleServiceManager.instance.Events.Clear();
		}
		NewProcess();
		dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "AlbeTix.Tests", Guid.NewGuid().ToString("N"));
		// An existing save, such as one a test wrote, is never overwritten.
		if (tutorialFinished && !File.Exists(Path.Combine(dataPath, "PlayerPrefs.txt")))
		{
			Directory.CreateDirectory(dataPath);
			File.WriteAllText(Path.Combine(dataPath, "PlayerPrefs.txt"), "");
		}
		HostScenes.Start(dataPath);
		if (tutorialFinished)
			PlayerPrefs.SetInt("TutorialFinishedAndroid", 1);
		foreach (string command in commands)
			Commands.Run(command);
		Frames(300);
	}

	// What a new process starts without: the game's singletons and static flags.
	public static void NewProcess()
	{
		foreach (Type t in typeof(Game).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsInitOnly && !f.IsLiteral && (f.FieldType == t || t == typeof(Language.LanguageSettings) || f.FieldType == typeof(bool) && f.DeclaringType.Name == "Configuration"))
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		cControls.Reset();
		// A fixed seed makes random draws repeat at every start.
		UnityEngine.Random.InitState(1);
		Log.Clear();
		Engine.Log = line => Log.Add(line);
	}

	static void Clear(Type type, object target)
	{
		// Dictionaries are emptied in place, even readonly ones. Other readonly fields are kept.
		foreach (FieldInfo f in type.GetFields((target == null ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.Public | BindingFlags.NonPublic))
			if (f.GetValue(target) is System.Collections.IDictionary d) d.Clear();
			else if (!f.IsInitOnly) f.SetValue(target, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
	}

	public static void Frames(int n)
	{
		Engine.Frames(n);
		// Only NewProcess clears Log, so once an exception is logged every later Frames call fails
		// too.
		string fault = Log.FirstOrDefault(l => l.Contains("Exception:"));
		Assert.True(fault == null, fault);
	}

	public static string Do(string command)
	{
		string result = Commands.Run(command);
		// Zero frames only checks the log for exceptions.
		Frames(0);
		return result;
	}

	public static bool Open(string screen)
	{
		return GameObject.Find(screen + "(Clone)") != null;
	}

	public static Transform Player
	{
		get { return Game.Instance.getPlayer().transform; }
	}

	// Frames until the condition holds, at most max.
	public static void Until(Func<bool> condition, int max = 3000)
	{
		for (int i = 0; i < max && !condition(); i++)
			Frames(1);
		// Checked once more after the loop, so a condition met on the last frame passes.
		Assert.True(condition(), "condition not reached in " + max + " frames");
	}
}
