using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>Game manager, highscores, name entry and the pause menu, played through keys.</summary>
public class GameManagerTests
{
	const string Settings = "menu_03_optionsActivate/", Levels = "menu_09_levelSelectActivate/", Main = "menu_01_gamePausedActivate/";

	/// <summary>The example's level on the given server, with a pad plugged in.</summary>
	static void Boot(HighscoreServer server)
	{
		Fabric.EventManager.Reset();
		GamePad.Connected = true;
		Program.Start(server, Path.GetTempFileName());
		Engine.Step(Program.FrameTime);
	}

	static GameObject Menu(string path)
	{
		Transform t = GameObject.Find("menuMain_Root").transform;
		foreach (string name in path.TrimEnd('/').Split('/')) t = t.FindChild(name);
		return t.gameObject;
	}
	static Vector2 Offset(string path) { return Menu(path).GetComponent<MeshRenderer>().materials[0].GetTextureOffset("_MainTex"); }
	static bool Shown(string path) { return Menu(path).activeInHierarchy; }
	/// <summary>A glyph's cell in the 8x5 letter texture: A-Z, then 0-9.</summary>
	static Vector2 Glyph(char c) { int i = c >= 'A' ? c - 'A' : 26 + c - '0'; return new Vector2(i % 8 * 0.125f, -(i / 8) * 0.125f); }
	static void Open(params KeyCode[] keys) { foreach (KeyCode key in keys) { Play.Press(key); Play.Run(0.6f); } }
	static void Post(string name, string level, float seconds)
	{
		HSController hs = Game.Instance.highScores;
		hs.StartCoroutine(hs.PostScores(name, level, seconds));
	}

	[Fact]
	public void GameManagerCountsSavesRestartsAndStoresTheBestTime()
	{
		using (HighscoreServer server = new HighscoreServer("YOUR_SECRET_KEY", 0))
		{
			Boot(server);
			Game game = Game.Instance;
			Assert.Same(game.GetComponent<GameSettings>(), game.Settings);
			Assert.Equal(1.0f, game.Settings.playerSettings.killTime);
			Assert.True(PlayerPrefs.HasKey("L1Wald_Best_01"));
			Transform cam = GameObject.Find("Main Camera").transform;
			Vector3 still = cam.position;
			Play.Press(KeyCode.K);
			Assert.True((cam.position - still).magnitude > 0.1f);
			Play.Run(3); // Mr. Light dies in the dark and respawns
			Assert.InRange(game.playTime, 3.0f, 3.1f);
			Assert.InRange(game.amountOfDeaths, 1, 5);

			Open(KeyCode.Escape);
			Play.Press(KeyCode.N); // no restart while paused
			Assert.Same(game, Game.Instance);
			Open(KeyCode.Escape);
			Play.Press(KeyCode.G);
			Assert.InRange(game.playTime - PlayerPrefs.GetFloat("PlayTime"), 0, 0.05f);
			Assert.Equal(game.amountOfDeaths, PlayerPrefs.GetInt("Deaths"));
			PlayerPrefs.SetString("PlayerName", "Q7Z");
			Play.Press(KeyCode.N);
			Game restarted = Game.Instance;
			Assert.NotSame(game, restarted);
			Assert.InRange(restarted.playTime - PlayerPrefs.GetFloat("PlayTime"), 0, 0.05f);
			Assert.Equal(game.amountOfDeaths, restarted.amountOfDeaths);
			Assert.Equal("Q7Z", restarted.playerName);

			Play.Run(1);
			restarted.SaveGame(true);
			float best = PlayerPrefs.GetFloat("L1Wald_Best_01");
			Assert.InRange(best, 1.0f, 1.1f); // the level time, counted from the restart
			Play.Run(0.1f);
			string board = new HttpClient().GetStringAsync("http://" + server.Url + "display.php?level=L1Wald").Result;
			Assert.Equal("Q7Z\t" + best.ToString(System.Globalization.CultureInfo.InvariantCulture), board);
			restarted.AddDeath();
			restarted.nextLevel();
			Assert.Equal(game.amountOfDeaths + 1, PlayerPrefs.GetInt("Deaths"));
			Play.Run(0.1f);
			restarted.SaveGame(true);
			Assert.InRange(PlayerPrefs.GetFloat("L1Wald_Best_01"), 0.05f, 0.15f);
			restarted.loadOutro();
			Engine.Step(Program.FrameTime);
			Assert.Equal("Outro", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void HighscoresAreFetchedPostedOnCompletionAndTheGameGoesOnWithoutServer()
	{
		using (HighscoreServer server = new HighscoreServer("YOUR_SECRET_KEY", 0))
		{
			Boot(server);
			Post("DDD", "L8FabrikS2", 100); Post("CCC", "L8FabrikS2", 70); Post("AAA", "L8FabrikS2", 90); Post("BBB", "L8FabrikS2", 80);
			PlayerPrefs.SetString("PlayerName", "Q7Z");
			Play.Press(KeyCode.N); // the restarted level fetches again
			Assert.True(Game.Instance.gotOnlineScore);
			ScoreEntry[] top = Game.Instance.highScores.highscores.level[6].scores;
			Assert.Equal(new[] { "CCC", "BBB", "AAA" }, top.Select(e => e.name));
			Assert.Equal(70, top[0].bestTime.TotalSeconds, 3);

			// The level ends where Mr. Light stands: the end trigger saves, posts and loads the next level.
			Play.Run(1);
			Level.Box("LevelEnd", new Vector3(0, 1, 0), new Vector3(3, 3, 3), true).AddComponent<FadeOutOnLevelEnd>().GetComponent<loadlevel>().nextlevel = "L2Wald";
			Play.Run(2);
			Assert.Equal("L2Wald", Application.loadedLevelName);
			float best = PlayerPrefs.GetFloat("L1Wald_Best_01");
			Assert.InRange(best, 1.0f, 1.1f);
			ScoreEntry posted = Game.Instance.highScores.highscores.level[0].scores[0];
			Assert.Equal("Q7Z", posted.name);
			Assert.Equal(best, posted.bestTime.TotalSeconds, 3);

			Level.HighscoreUrl = "127.0.0.1:1/";
			try
			{
				Play.Press(KeyCode.N);
				Assert.False(Game.Instance.gotOnlineScore);
				Play.Hold(1.5f, KeyCode.RightArrow);
				Assert.True(Player.Instance.mrLight.transform.position.x > 1, "x " + Player.Instance.mrLight.transform.position);
			}
			finally { Level.HighscoreUrl = server.Url; }
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void NameEntryStepsLettersMovesSlotsBlinksAndStoresTheName()
	{
		Play.EmptyWorld();
		Engine.BeginScene();
		GameObject manager = new GameObject("Game");
		manager.AddComponent<Game>();
		HSController hs = manager.AddComponent<HSController>();
		hs.addScoreURL = Play.Server.Url + "addscore.php?";
		hs.highscoreURL = Play.Server.Url + "display.php?";
		MenuBuilder.Build();
		Renderer[] slots = new Renderer[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject letter = new GameObject("Letter_" + (i + 1));
			slots[i] = letter.AddComponent<MeshRenderer>();
			letter.AddComponent<EnterName>();
		}
		new GameObject("NameEntry").AddComponent<ChangeLetters>();
		Engine.EndScene();
		Engine.Step(Program.FrameTime);

		System.Action<KeyCode> press = key => { Play.Press(key); Play.Run(0.25f); };
		press(KeyCode.UpArrow); press(KeyCode.UpArrow);     // slot 1: A, B, C
		press(KeyCode.LeftArrow); press(KeyCode.DownArrow); // slot 3 (wraps), A down to * (wraps)
		press(KeyCode.LeftArrow); press(KeyCode.UpArrow);   // slot 2: B
		Assert.Equal(Glyph('C'), slots[0].material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.875f, -0.5f), slots[2].material.GetTextureOffset("_MainTex"));
		bool[] blink = Enumerable.Range(0, 25).Select(i => { Engine.Step(Program.FrameTime); return slots[1].enabled; }).ToArray();
		Assert.Contains(true, blink);
		Assert.Contains(false, blink);
		Assert.True(slots[0].enabled && slots[2].enabled);

		Play.Press(KeyCode.Return);
		Assert.Equal("CB*", PlayerPrefs.GetString("PlayerName"));
		Assert.Equal("CB*", Game.Instance.playerName);
		press(KeyCode.UpArrow); // entry is over: no slot takes input
		Assert.Equal(Glyph('B'), slots[1].material.GetTextureOffset("_MainTex"));
		Assert.True(slots[1].enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseMenuPausesFadesOnRealTimeNavigatesAndResumes()
	{
		Boot(Play.Server);
		Play.Run(0.4f); // Mr. Light stands in the dark: the pad rumbles
		Assert.True(GamePad.LeftMotor + GamePad.RightMotor > 0);
		Play.Press(KeyCode.JoystickButton7); // Start
		Assert.True(Game.Instance.isPaused);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, GamePad.LeftMotor + GamePad.RightMotor);
		Assert.True(Shown(Main) && Shown("msh_UI_background"));
		AnimationState fade = Menu(Main).GetComponent<Animation>()["fade"];
		Assert.InRange(fade.normalizedTime, 0.01f, 0.5f);
		Play.Press(KeyCode.Escape); // locked while the fade runs
		Assert.True(Game.Instance.isPaused);
		Play.Run(0.5f);
		Assert.True(fade.normalizedTime >= 1);

		Play.Press(KeyCode.UpArrow); // wraps from Resume to Exit Game
		Assert.Equal(new Vector2(0.5f, 0), Offset(Main + "msh_menu_quitGameInactive"));
		Assert.Equal(Vector2.zero, Offset(Main + "msh_menu_resumeInactive"));
		Input.SetAxis("Vertical", -1); Engine.Step(Program.FrameTime); Engine.Step(Program.FrameTime); // held stick steps once
		Input.SetAxis("Vertical", 0); Engine.Step(Program.FrameTime);
		Assert.Equal(new Vector2(0.5f, 0), Offset(Main + "msh_menu_resumeInactive"));

		Play.Press(KeyCode.DownArrow); Play.Press(KeyCode.DownArrow);
		Open(KeyCode.Return); // Settings
		Assert.True(Shown(Settings) && !Shown(Main));
		Open(KeyCode.Escape); // back to its entry
		Assert.True(Shown(Main) && !Shown(Settings));
		Assert.Equal(new Vector2(0.5f, 0), Offset(Main + "msh_menu_optionsInactive"));

		Play.Press(KeyCode.UpArrow); Play.Press(KeyCode.UpArrow);
		Open(KeyCode.Return); // Resume
		Assert.False(Game.Instance.isPaused);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown(Main) || Shown("msh_UI_background"));
		foreach (string group in new[] { "Main_Grp_Music", "Main_Grp_SFX", "Main_Grp_Env" })
			Assert.Equal(1, Fabric.EventManager.Instance.Volumes[group]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SettingsChooseResolutionQualityAndVolumesAndApply()
	{
		int quality = QualitySettings.GetQualityLevel();
		try
		{
			Play.ExampleLevel();
			Open(KeyCode.Escape);
			Play.Press(KeyCode.DownArrow); Play.Press(KeyCode.DownArrow);
			Open(KeyCode.Return);
			// Resolutions offered: 1280x720, 1600x900, 1920x1080; digit 6 and 9 sit on the second row.
			MeshRenderer apply = Menu(Settings + "msh_menu_okayOptions").GetComponent<MeshRenderer>();
			Assert.False(apply.enabled);
			Play.Press(KeyCode.LeftArrow); // wraps to 1920x1080
			Engine.Step(Program.FrameTime); // Apply shows from the frame after the choice
			Assert.Equal(new Vector2(0.455f, -0.239f), Offset(Settings + "msh_menuResDummy_02"));
			Assert.True(apply.enabled);
			Play.Press(KeyCode.RightArrow); Play.Press(KeyCode.RightArrow); // wraps to 1280x720, on to 1600x900
			Assert.Equal(new Vector2(0, -0.239f), Offset(Settings + "msh_menuResDummy_02"));

			Play.Press(KeyCode.DownArrow);
			for (int i = 0; i < 5; i++) Play.Press(KeyCode.LeftArrow); // Good (3) down to Fastest, clamped
			Play.Press(KeyCode.RightArrow);
			Assert.Equal(Vector2.zero, Offset(Settings + "msh_menu_highInactive")); // Fast is marked
			for (int i = 0; i < 6; i++) Play.Press(KeyCode.RightArrow); // up to Fantastic (5), clamped

			Play.Press(KeyCode.DownArrow); Play.Press(KeyCode.LeftArrow); // Sound Volume 0.95
			Assert.Equal(0.95f, Fabric.EventManager.Instance.Volumes["Main_Grp_SFX"], 3);
			Assert.Equal(0.95f, Fabric.EventManager.Instance.Volumes["Main_Grp_Env"], 3);
			Play.Press(KeyCode.DownArrow); Play.Press(KeyCode.LeftArrow); Play.Press(KeyCode.LeftArrow); // Music Volume 0.9
			Assert.Equal(0.9f, Fabric.EventManager.Instance.Volumes["Main_Grp_Music"], 3);
			Assert.Equal(new Vector2(0.755f, 0), Offset(Settings + "msh_menuSoundVolumeDummy03")); // 095
			Assert.Equal(new Vector2(0.455f, -0.239f), Offset(Settings + "msh_menuMusicVolumeDummy_02")); // 090

			Play.Press(KeyCode.DownArrow);
			Open(KeyCode.Return); // Controls
			Assert.True(Shown("menu_05_controllerConfigActivate") && !Shown(Settings));
			Open(KeyCode.Escape);
			Assert.True(Shown(Settings) && !Shown("menu_05_controllerConfigActivate"));
			Play.Press(KeyCode.DownArrow);
			Open(KeyCode.Return); // Apply
			Assert.Equal(5, QualitySettings.GetQualityLevel());
			Assert.Equal(1600, Screen.width);
			Assert.Equal(900, Screen.height);
			Assert.True(Shown(Main) && !Shown(Settings));
			Open(KeyCode.Escape);
			Assert.Equal(0.9f, Fabric.EventManager.Instance.Volumes["Main_Grp_Music"], 3);
			Assert.Equal(0.95f, Fabric.EventManager.Instance.Volumes["Main_Grp_SFX"], 3);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			QualitySettings.SetQualityLevel(quality);
			Screen.SetResolution(1280, 720, false);
		}
	}
}
