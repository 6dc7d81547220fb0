using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Starts the highscore server stand-in, builds the level,
/// runs the frame loop and feeds it keys read from standard input, one line at a time:
/// "RightArrow 1.5" holds RightArrow for 1.5 s, "RightArrow Space 0.3" holds both, an empty line
/// runs one frame. After each line it prints a status line and any error the loop logged.
/// </summary>
public static class Program
{
	public const float FrameTime = 0.02f;

	public static int Main(string[] args)
	{
		using (HighscoreServer server = new HighscoreServer("YOUR_SECRET_KEY", 0))
		{
			Start(server, "example.prefs");
			Console.WriteLine("Keys: RightArrow LeftArrow UpArrow DownArrow Space (jump) LeftControl (switch) Escape (pause) Return (choose), then seconds to hold them.");
			Console.WriteLine(Status());
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				int errors = Engine.Errors.Count();
				Console.WriteLine(Feed(line) ?? Status());
				foreach (string error in Engine.Errors.Skip(errors))
					Console.WriteLine("  " + error.Split('\n')[0]);
			}
			if (!Engine.QuitRequested) Application.Quit();
			Engine.Step(FrameTime);
			Console.WriteLine("quit");
		}
		return 0;
	}

	/// <summary>Starts the game on the first level, with the highscores on the given server.</summary>
	public static void Start(HighscoreServer server, string prefsFile)
	{
		Engine.Reset();
		Engine.EchoLog = Environment.GetEnvironmentVariable("ECHO") != null;
		PlayerPrefs.FilePath = prefsFile;
		Level.HighscoreUrl = server.Url;
		Engine.Scenes.AddRange(typeof(GlobalNames.Level).GetFields().Select(f => (string)f.GetRawConstantValue()));
		Engine.SceneBuilder = Level.Build;
		Engine.LoadScene(GlobalNames.Level.L1Wald);
	}

	/// <summary>Holds the named keys for the given seconds; returns a message if the line is wrong.</summary>
	public static string Feed(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		float seconds;
		List<KeyCode> keys = new List<KeyCode>();
		foreach (string word in words)
		{
			KeyCode key;
			if (Number(word, out seconds)) continue;
			if (!Enum.TryParse(word, true, out key)) return "unknown key: " + word;
			keys.Add(key);
		}
		if (words.Length == 0 || !Number(words.Last(), out seconds)) seconds = FrameTime;
		foreach (KeyCode key in keys) Input.SetKey(key, true);
		Engine.Run(seconds, FrameTime);
		foreach (KeyCode key in keys) Input.SetKey(key, false);
		Engine.Step(FrameTime);
		return null;
	}

	static bool Number(string word, out float value)
	{
		return float.TryParse(word, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
	}

	public static string Status()
	{
		Game game = UnityEngine.Object.FindObjectOfType(typeof(Game)) as Game;
		Player player = UnityEngine.Object.FindObjectOfType(typeof(Player)) as Player;
		if (game == null || player == null) return "scene " + Application.loadedLevelName + " (loading)";
		return string.Format("scene {0} | play time {1:F1}s | {2} at {3} | grounded {4} | deaths {5} | paused {6} | menu {7}",
			Application.loadedLevelName, game.playTime, player.isMrLight ? "Mr. Light" : "Dr. Shadow", player.playerTransform.position,
			player.isGrounded, game.amountOfDeaths, game.isPaused, game.isPaused ? MenuEntry(game.GetComponent<GamePauseMenu>()) : "-");
	}

	/// <summary>The highlighted entry's label, read from the menu's private fields as an engine inspector would.</summary>
	static string MenuEntry(GamePauseMenu menu)
	{
		BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
		int index = (int)typeof(GamePauseMenu).GetField("selectedControlIndexForNoMouse", flags).GetValue(menu);
		Dictionary<int, string> names = (Dictionary<int, string>)typeof(GamePauseMenu).GetField("CONTROL_NAMES", flags).GetValue(menu);
		string name;
		return names.TryGetValue(index, out name) ? name : index.ToString();
	}
}
