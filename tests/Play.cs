using System.IO;
using UnityEngine;

/// <summary>
/// Test helper doing the host's part: starts the example's level (the scene the start builds)
/// with a fresh highscore server and preferences file, and holds keys for a while.
/// </summary>
public static class Play
{
	static HighscoreServer server;
	public static HighscoreServer Server { get { return server ?? (server = new HighscoreServer("YOUR_SECRET_KEY", 0)); } }

	/// <summary>A fresh world with the example's level loaded and its first frame run.</summary>
	public static void ExampleLevel()
	{
		Fabric.EventManager.Reset();
		XInputDotNetPure.GamePad.Connected = false;
		Program.Start(Server, Path.GetTempFileName());
		Engine.Step(Program.FrameTime);
	}

	/// <summary>A fresh, empty world for a test that builds its own objects.</summary>
	public static void EmptyWorld()
	{
		Engine.Reset();
		Engine.EchoLog = false;
		Fabric.EventManager.Reset();
		PlayerPrefs.FilePath = Path.GetTempFileName();
	}

	/// <summary>Runs frames for the given seconds of real time.</summary>
	public static void Run(float seconds) { Engine.Run(seconds, Program.FrameTime); }

	/// <summary>Holds the keys for the given seconds, then releases them for one frame.</summary>
	public static void Hold(float seconds, params KeyCode[] keys)
	{
		foreach (KeyCode key in keys) Input.SetKey(key, true);
		Run(seconds);
		foreach (KeyCode key in keys) Input.SetKey(key, false);
		Engine.Step(Program.FrameTime);
	}

	/// <summary>Runs frames until the condition holds, for at most the given seconds; says whether it holds.</summary>
	public static bool Until(System.Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += Program.FrameTime) Engine.Step(Program.FrameTime);
		return done();
	}

	/// <summary>Presses the keys for one frame.</summary>
	public static void Press(params KeyCode[] keys) { Hold(Program.FrameTime, keys); }
}
