using System.IO;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>Game manager, highscores, name entry and the pause menu, played through keys.</summary>
public class GameManagerTests
{
	const string Settings = "menu_03_optionsActivate", Main = "menu_01_gamePausedActivate", Controls = "menu_05_controllerConfigActivate";
	const KeyCode Up = KeyCode.UpArrow, Down = KeyCode.DownArrow, Left = KeyCode.LeftArrow, Right = KeyCode.RightArrow, Esc = KeyCode.Escape, Enter = KeyCode.Return;

	/// <summary>The example's level on the given server, with a pad plugged in.</summary>
	static void Boot(HighscoreServer server)
	{
		Fabric.EventManager.Reset();
		GamePad.Connected = true;
		Program.Start(server, Path.GetTempFileName());
		Engine.Step(Frame);
	}
	const float Frame = Program.FrameTime;
	static HighscoreServer NewServer() { return new HighscoreServer("YOUR_SECRET_KEY", 0); }
	static void Press(params KeyCode[] keys) { foreach (KeyCode key in keys) Play.Press(key); }
	/// <summary>Presses the keys, the last one starting a menu fade, and waits for the fade to end.</summary>
	static void Open(params KeyCode[] keys) { Press(keys); Play.Run(0.6f); }
	static void Post(string name, string level, float seconds) { Game.Instance.StartCoroutine(Game.Instance.highScores.PostScores(name, level, seconds)); }
	static float Volume(string group) { return Fabric.EventManager.Instance.Volumes[group]; }

	/// <summary>A menu part by name; the settings screen's come before the controls screen's.</summary>
	static GameObject Menu(string name) { return GameObject.Find("menuMain_Root").GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject; }
	static Vector2 Offset(string name) { return Menu(name).GetComponent<MeshRenderer>().materials[0].GetTextureOffset("_MainTex"); }
	static bool Shown(string name) { return Menu(name).activeInHierarchy; }
	static bool Drawn(string name) { return Menu(name).GetComponent<MeshRenderer>().enabled; }
	/// <summary>A glyph's cell in the 8x5 letter texture: A-Z, then 0-9.</summary>
	static Vector2 Glyph(char c) { int i = c >= 'A' ? c - 'A' : 26 + c - '0'; return new Vector2(i % 8 * 0.125f, -(i / 8) * 0.125f); }

	[Fact]
	public void GameManagerCountsSavesRestartsAndStoresTheBestTime()
	{
		using (HighscoreServer server = NewServer())
		{
			Boot(server);
			Game game = Game.Instance;
			Assert.True(game.Settings == game.GetComponent<GameSettings>() && game.Settings.playerSettings.killTime == 1);
			Assert.True(PlayerPrefs.HasKey("L1Wald_Best_01"));
			Transform cam = GameObject.Find("Main Camera").transform;
			Vector3 still = cam.position;
			Press(KeyCode.K);
			Assert.True((cam.position - still).magnitude > 0.1f);
			Play.Run(3); // Mr. Light dies in the dark and respawns
			Assert.InRange(game.playTime, 3.0f, 3.1f);
			Assert.InRange(game.amountOfDeaths, 1, 5);

			Open(Esc);
			Press(KeyCode.N); // no restart while paused
			Assert.Same(game, Game.Instance);
			Open(Esc);
			Press(KeyCode.G);
			Assert.InRange(game.playTime - PlayerPrefs.GetFloat("PlayTime"), 0, 0.05f);
			Assert.Equal(game.amountOfDeaths, PlayerPrefs.GetInt("Deaths"));
			PlayerPrefs.SetString("PlayerName", "Q7Z");
			Press(KeyCode.N);
			Game restarted = Game.Instance;
			Assert.NotSame(game, restarted);
			Assert.InRange(restarted.playTime - PlayerPrefs.GetFloat("PlayTime"), 0, 0.05f);
			Assert.Equal(game.amountOfDeaths, restarted.amountOfDeaths);
			Assert.Equal("Q7Z", restarted.playerName);

			Play.Run(1);
			restarted.SaveGame(true);
			Assert.InRange(PlayerPrefs.GetFloat("L1Wald_Best_01"), 1.0f, 1.1f); // the level time, counted from the restart
			restarted.AddDeath();
			restarted.nextLevel();
			Assert.Equal(game.amountOfDeaths + 1, PlayerPrefs.GetInt("Deaths"));
			Play.Run(0.1f);
			restarted.SaveGame(true);
			Assert.InRange(PlayerPrefs.GetFloat("L1Wald_Best_01"), 0.05f, 0.15f);
			Press(KeyCode.G); // a save keeps the best time
			Assert.InRange(PlayerPrefs.GetFloat("L1Wald_Best_01"), 0.05f, 0.15f);
			Play.Run(0.5f);
			restarted.SaveGame(true); // and so does a slower run
			Assert.InRange(PlayerPrefs.GetFloat("L1Wald_Best_01"), 0.05f, 0.15f);
			restarted.loadOutro();
			Engine.Step(Frame);
			Assert.Equal("Outro", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void HighscoresAreFetchedPostedOnCompletionAndTheGameGoesOnWithoutServer()
	{
		using (HighscoreServer server = NewServer())
		{
			Boot(server);
			Post("DDD", "L8FabrikS2", 100); Post("CCC", "L8FabrikS2", 70); Post("AAA", "L8FabrikS2", 90); Post("BBB", "L8FabrikS2", 80);
			PlayerPrefs.SetString("PlayerName", "Q7Z");
			Press(KeyCode.N); // the restarted level fetches again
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
				Press(KeyCode.N);
				Assert.False(Game.Instance.gotOnlineScore);
				Play.Hold(1.5f, Right);
				Assert.True(Player.Instance.mrLight.transform.position.x > 1);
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
		Engine.Step(Frame);

		System.Action<KeyCode> press = key => { Press(key); Play.Run(0.25f); };
		press(Up); press(Up);     // slot 1: A, B, C
		press(Left); press(Down); // slot 3 (wraps), A down to * (wraps)
		press(Left); press(Up);   // slot 2: B
		Assert.Equal(Glyph('C'), slots[0].material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.875f, -0.5f), slots[2].material.GetTextureOffset("_MainTex"));
		bool[] blink = Enumerable.Range(0, 25).Select(i => { Engine.Step(Frame); return slots[1].enabled; }).ToArray();
		Assert.True(blink.Contains(true) && blink.Contains(false) && slots[0].enabled && slots[2].enabled);

		Press(Enter);
		Assert.Equal("CB*", PlayerPrefs.GetString("PlayerName"));
		Assert.Equal("CB*", Game.Instance.playerName);
		press(Up); // entry is over: no slot takes input
		Assert.True(slots[1].material.GetTextureOffset("_MainTex") == Glyph('B') && slots[1].enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseMenuPausesFadesOnRealTimeNavigatesAndResumes()
	{
		Boot(Play.Server);
		Play.Run(0.4f); // Mr. Light stands in the dark: the pad rumbles
		Assert.True(GamePad.LeftMotor + GamePad.RightMotor > 0);
		Press(KeyCode.JoystickButton7); // Start
		Assert.True(Game.Instance.isPaused && Time.timeScale == 0 && GamePad.LeftMotor + GamePad.RightMotor == 0);
		Assert.True(Shown(Main) && Shown("msh_UI_background"));
		AnimationState fade = Menu(Main).GetComponent<Animation>()["fade"];
		Assert.InRange(fade.normalizedTime, 0.01f, 0.5f);
		Press(Esc); // locked while the fade runs
		Assert.True(Game.Instance.isPaused);
		Play.Run(0.5f);
		Assert.True(fade.normalizedTime >= 1);

		Press(Up); // wraps from Resume to Exit Game
		Assert.Equal(new Vector2(0.5f, 0), Offset("msh_menu_quitGameInactive"));
		Assert.Equal(Vector2.zero, Offset("msh_menu_resumeInactive"));
		Input.SetAxis("Vertical", -1); Engine.Step(Frame); Engine.Step(Frame); // held stick steps once
		Input.SetAxis("Vertical", 0); Engine.Step(Frame);
		Assert.Equal(new Vector2(0.5f, 0), Offset("msh_menu_resumeInactive"));

		Open(Down, Down, Enter); // Settings
		Assert.True(Shown(Settings) && !Shown(Main));
		Open(Esc); // back to its entry
		Assert.True(Shown(Main) && !Shown(Settings));
		Assert.Equal(new Vector2(0.5f, 0), Offset("msh_menu_optionsInactive"));

		Open(Up, Up, Enter); // Resume
		Assert.True(!Game.Instance.isPaused && Time.timeScale == 1 && !Shown(Main) && !Shown("msh_UI_background"));
		Assert.True(Volume("Main_Grp_Music") == 1 && Volume("Main_Grp_SFX") == 1 && Volume("Main_Grp_Env") == 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SettingsChooseResolutionQualityAndVolumesAndApply()
	{
		int quality = QualitySettings.GetQualityLevel();
		try
		{
			Play.ExampleLevel();
			Open(Esc);
			Open(Down, Down, Enter);
			// Resolutions offered: 1280x720, 1600x900, 1920x1080; digits 6 and 9 sit on the second row.
			Assert.False(Drawn("msh_menu_okayOptions"));
			Press(Left); // wraps to 1920x1080
			Engine.Step(Frame); // Apply shows from the frame after the choice
			Assert.Equal(new Vector2(0.455f, -0.239f), Offset("msh_menuResDummy_02"));
			Assert.True(Drawn("msh_menu_okayOptions"));
			Press(Right, Right); // wraps to 1280x720, on to 1600x900
			Assert.Equal(new Vector2(0, -0.239f), Offset("msh_menuResDummy_02"));

			Press(Down, Left, Left, Left, Left, Left, Right); // quality Good (3) down to Fastest (clamped), up to Fast
			Assert.Equal(Vector2.zero, Offset("msh_menu_highInactive")); // Fast is marked
			Press(Right, Right, Right, Right, Right, Right); // up to Fantastic (5), clamped

			Press(Down, Left); // Sound Volume 0.95
			Assert.True(Volume("Main_Grp_SFX") == 0.95f && Volume("Main_Grp_Env") == 0.95f);
			Press(Down, Left, Left); // Music Volume 0.9
			Assert.Equal(0.9f, Volume("Main_Grp_Music"), 3);
			Assert.Equal(new Vector2(0.755f, 0), Offset("msh_menuSoundVolumeDummy03")); // 095
			Assert.Equal(new Vector2(0.455f, -0.239f), Offset("msh_menuMusicVolumeDummy_02")); // 090

			Open(Down, Enter); // Controls
			Assert.True(Shown(Controls) && !Shown(Settings));
			Open(Esc);
			Assert.True(Shown(Settings) && !Shown(Controls));
			Open(Down, Enter); // Apply
			Assert.Equal(new[] { 5, 1600, 900 }, new[] { QualitySettings.GetQualityLevel(), Screen.width, Screen.height });
			Assert.True(Shown(Main) && !Shown(Settings));
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			QualitySettings.SetQualityLevel(quality);
			Screen.SetResolution(1280, 720, false);
		}
	}

	[Fact]
	public void LevelSelectShowsLocksAndBestTimesLoadsALevelShowsCreditsAndExits()
	{
		using (HighscoreServer server = NewServer())
		{
			Boot(server);
			Post("KIM", "L1Wald", 50.5f); Post("BOB", "L1Wald", 61.25f); Post("ANN", "L1Wald", 70); Post("JOE", "L2Wald", 99);
			PlayerPrefs.SetFloat("L1Wald_Best_01", 83.125f); // 01:23, 125 ms shown as 2 5
			PlayerPrefs.SetFloat("L2Wald_Best_01", 0);       // reached, no time yet
			PlayerPrefs.SetString("PlayerName", "Q7Z");
			Press(KeyCode.N); // restart: the scores are fetched again
			Open(Esc);
			Open(Down, Enter); // Level Select
			Press(Left, Down); // L5Wald and L6Fabrik are locked
			Assert.Equal(Vector2.zero, Offset("msh_menu_level_01"));
			Assert.Equal(new Vector2(0.33f, 0), Offset("msh_menu_level_02"));
			Assert.Equal(new Vector2(0.66f, 0), Offset("msh_menu_level_04"));
			int[] digits = { 0, 1, 2, 3, 2, 5 }; // digits 0-5 sit in the first row of the time texture
			for (int i = 0; i < 6; i++)
				Assert.Equal(new Vector2(digits[i] * 0.125f, 0), Offset("msh_menu_personalBest0_0" + (i + 1)));
			Assert.Equal(Glyph('Q'), Offset("msh_menu_personalBestA_01"));
			Assert.Equal(Glyph('7'), Offset("msh_menu_personalBestA_02"));
			Assert.False(Drawn("msh_menu_personalBest0_07")); // no second time
			Assert.Equal(Glyph('K'), Offset("msh_menu_leaderBoardA_01"));
			Assert.Equal(new Vector2(0.625f, 0), Offset("msh_menu_leaderboard0_03")); // KIM's 50 s
			Assert.Equal(Glyph('N'), Offset("msh_menu_leaderBoardA_09"));
			Press(Right); // L2Wald: its online top three has one entry
			Assert.Equal(Glyph('J'), Offset("msh_menu_leaderBoardA_01"));
			Assert.False(Drawn("msh_menu_personalBest0_01"));
			Press(Enter);
			Play.Run(0.2f);
			Assert.Equal("L2Wald", Application.loadedLevelName);
			Assert.True(!Game.Instance.isPaused && Time.timeScale == 1);

			Open(Esc);
			Open(Up, Up, Enter); // Credits
			Assert.True(Shown("menu_07_creditsActivate") && !Shown(Main));
			Open(Esc);
			Assert.True(Shown(Main) && !Shown("menu_07_creditsActivate"));
			Assert.False(PlayerPrefs.HasKey("PlayTime"));
			Press(Down, Enter); // Exit Game
			Assert.True(Engine.QuitRequested);
			Assert.Equal(1, Time.timeScale); // OnApplicationQuit restored it
			Assert.True(PlayerPrefs.HasKey("PlayTime")); // and the game was saved
			Assert.Empty(Engine.Errors);
		}
	}
}
