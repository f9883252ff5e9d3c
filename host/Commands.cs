// The player's commands: frames, swipe, tap, key, press OBJECT METHOD [ARG], state; and the data the stand-ins' servers
// would hold: remote KEY VALUE, crosspromotion LIST, friend NAME [SCORE], request FRIEND DATA, achievement ID TOTAL_STEPS.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>
	/// Every swipe starts here and ends 300 pixels away.
	/// </summary>
	static readonly Vector2 Centre = new Vector2(540f, 960f);

	public static string Run(string line)
	{
		// Repeated spaces give no empty words; a missing word or a bad number throws, and Program
		// prints the message. Program never passes a blank line, whose w would be empty.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "frames": Engine.Frames(int.Parse(w[1])); return "";
			case "swipe": Swipe(w[1]); return "";
			case "tap": Tap(new Vector2(float.Parse(w[1]), float.Parse(w[2]))); return "";
			// Key names match case-insensitively, so "space" gives KeyCode.Space.
			case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1], true)); Engine.Frame(); return "";
			// Words after the method name join back into one argument: "press Shop Buy red board"
			// calls Buy("red board").
			case "press": return Press(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
			case "state": return State();
			case "remote": IxviRo.GetInstance().SetRemoteValue(w[1], string.Join(" ", w.Skip(2))); return "";
			case "crosspromotion": HostScenes.CrossPromotionList = string.Join(" ", w.Skip(1)); return "";
			case "friend": FB.AddFriend(w[1], w.Length > 2 ? long.Parse(w[2]) : (long?)null); return "";
			case "request": FB.RequestFrom(w[1], string.Join(" ", w.Skip(2))); return "";
			case "achievement": GooglePlayGames.PlayGamesPlatform.Instance.SetAchievementTotalSteps(w[1], int.Parse(w[2])); return "";
			default: throw new ArgumentException("unknown command " + w[0]);
		}
	}

	static void Swipe(string direction)
	{
		// An unknown direction throws before any touch is set. "left" gives d = (-1, 0), so the
		// touch moves from (540, 960) to (240, 960).
		Vector2 d = direction == "left" ? Vector3.left : direction == "right" ? Vector3.right
			: direction == "up" ? Vector3.up : direction == "down" ? Vector3.down : throw new ArgumentException(direction);
		Input.SetTouches(new Touch { position = Centre, phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches(new Touch { position = Centre + d * 300f, phase = TouchPhase.Moved, deltaPosition = d * 300f });
		Engine.Frame();
		Input.SetTouches(new Touch { position = Centre + d * 300f, phase = TouchPhase.Ended });
		Engine.Frame();
	}

	/// <summary>
	/// Sets both touch and mouse, so scripts reading either see the press in one frame and the
	/// release in the next.
	/// </summary>
	static void Tap(Vector2 at)
	{
		Input.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
		Input.SetMouse(at, true);
		Engine.Frame();
		Input.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
		Input.SetMouse(at, false);
		Engine.Frame();
	}

	// A UI button press: calls the handler its onClick would call on that object.
	public static string Press(string objectName, string method, string arg)
	{
		GameObject go = GameObject.Find(objectName);
		if (go == null)
			throw new ArgumentException("no active object " + objectName);
		// Only components on go itself count, not those of its children; the first one with a
		// matching method is the only one called.
		foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == go))
		{
			// Matched by name and parameter count only (none without arg, one with it); among
			// overloads with the same count, the first that GetMethods returns wins.
			MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1))
				.FirstOrDefault();
			if (m == null)
				continue;
			object[] args = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			object result = m.Invoke(mb, args);
			return result is UnityEngine.Object o && o != null ? "= " + o.name + "\n" : "";
		}
		throw new ArgumentException("no method " + method + " on " + objectName);
	}

	/// <summary>
	/// Enums parse by name, ignoring case; other types use ChangeType with the invariant culture,
	/// so "1.5" reads as one and a half under any locale.
	/// </summary>
	static object Convert(string arg, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, arg, true);
		return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// One fact a line; the game, bubble and store lines appear only when those objects exist, and
	/// the best score always comes last.
	/// </summary>
	public static string State()
	{
		var s = new StringBuilder();
		s.AppendLine("scene: " + SceneManager.GetActiveScene().name);
		s.AppendLine("gui: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Gui").Select(g => g.name)));
		// the open screens' texts, as the player reads them, and the mission-complete panel's over them
		foreach (GameObject gui in GameObject.FindGameObjectsWithTag("Gui").Append(GameObject.Find("GuiMissionComplete(Clone)")).Where(g => g != null))
			foreach (var text in gui.GetComponentsInChildren<Text>().Select(t => (t.name, t.text)).Concat(gui.GetComponentsInChildren<TextMesh>().Select(t => (t.name, t.text))))
				if (text.text.Trim().Length > 0)
					s.AppendLine("  " + gui.name + " " + text.name + ": " + text.text.Replace("\n", " "));
		Game game = Game.Instance;
		if (game != null)
		{
			s.AppendLine("state: " + game.GameState + "  score: " + game.getScore() + "  coins: " + game.getCoinsCount());
			GameObject player = GameObject.FindWithTag("Player");
			if (player != null)
				s.AppendLine("player: " + player.transform.position);
		}
		AlbeTix.CrossPromotion.BubbleCPView bubbles = UnityEngine.Object.FindObjectOfType<AlbeTix.CrossPromotion.BubbleCPView>();
		if (bubbles != null && bubbles.bubblesInstances?.Count > 0)
			s.AppendLine("bubbles: " + string.Join(", ", bubbles.bubblesInstances.Select(b => b.crossPromotionAd.url + (b.docked ? " docked" : " undocked"))));
		if (MyStore.Instance != null)
			s.AppendLine("store coins: " + MyStore.Instance.FindCoin().stock + "  boards: " + MyStore.Instance.getProductCount("boards") + "  revives: " + MyStore.Instance.getProductCount("revives"));
		s.AppendLine("best score: " + Configuration.Instance.getBestScore());
		return s.ToString();
	}
}
