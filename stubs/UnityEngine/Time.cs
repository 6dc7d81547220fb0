// Stand-in for the Unity engine's Time and Application: the clocks come from the host's frame
// steps, not the wall clock; scenes load through the host's scene builder (see Engine.cs).
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; private set; }
		public static float fixedTime { get; internal set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;

		internal static void Reset()
		{
			deltaTime = time = fixedTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
			timeScale = 1; fixedDeltaTime = 0.02f;
		}
		internal static void BeginFrame(float dt)
		{
			realtimeSinceStartup += dt;
			deltaTime = Math.Min(dt, maximumDeltaTime) * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get { return Engine.pendingOperation != null; } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.Scenes[index]); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.pendingOperation = new AsyncOperation(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.Scenes[index]); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	/// <summary>An asynchronous scene load: progresses over a few frames, then loads the scene.</summary>
	public class AsyncOperation : YieldInstruction
	{
		readonly string level;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		internal AsyncOperation(string level) { this.level = level; }
		internal void Tick()
		{
			progress = Math.Min(0.9f, progress + 0.3f);
			if (progress < 0.9f) return;
			progress = 1; isDone = true;
			Engine.pendingOperation = null;
			Engine.LoadScene(level);
		}
	}
}
