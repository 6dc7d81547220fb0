// Stand-in for small Unity engine services: Debug (writes to the console and keeps a log the host
// reads), Gizmos (editor only: does nothing), PlayerPrefs (kept in a file the host names),
// Resources (prefabs the host registers), Screen, QualitySettings, RenderSettings, GUI, GUILayout
// (the host reads what was drawn and clicks a button by its text), WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + ": " + message;
			Engine.Log.Add(line);
			if (Engine.EchoLog) Console.Error.WriteLine(line);
		}
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception e) { Write("Exception", e); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void Break() { Write("Log", "Debug.Break"); }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		/// <summary>Host: the file the preferences are kept in (none: kept in memory only).</summary>
		public static string FilePath;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					values = new Dictionary<string, string>();
					loadedFrom = FilePath;
					if (FilePath != null && File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}
		static void Set(string key, string value)
		{
			Values[key] = value;
			if (FilePath != null) File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static float GetFloat(string key) { float f; return Values.ContainsKey(key) && float.TryParse(Values[key], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : 0; }
		public static int GetInt(string key) { int i; return Values.ContainsKey(key) && int.TryParse(Values[key], out i) ? i : 0; }
		public static string GetString(string key) { return Values.ContainsKey(key) ? Values[key] : ""; }
		public static void DeleteAll()
		{
			Values.Clear();
			if (FilePath != null && File.Exists(FilePath)) File.Delete(FilePath);
		}
	}

	public static class Resources
	{
		/// <summary>Host: prefabs by path (see Engine.MakeAsset).</summary>
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return Assets.TryGetValue(path, out o) ? o : null; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static Resolution[] resolutions = new[] { 640, 800, 1024, 1280, 1600, 1920 }
			.Select(w => new Resolution { width = w, height = w * 9 / 16 }).ToArray();
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogStartDistance, fogEndDistance;
	}

	public static class GUI
	{
		/// <summary>What OnGUI drew in the last frame: one line per control, "Button: text" and so on.</summary>
		public static readonly List<string> Drawn = new List<string>();
		static readonly List<string> drawing = new List<string>();
		static string click;

		/// <summary>Host: the next button drawn with this text reports a click.</summary>
		public static void Click(string text) { click = text; }
		internal static void Reset() { Drawn.Clear(); drawing.Clear(); click = null; }
		internal static void NewFrame() { Drawn.Clear(); Drawn.AddRange(drawing); drawing.Clear(); }
		internal static bool Draw(string kind, string text)
		{
			drawing.Add(kind + ": " + text);
			if (kind != "Button" || click != text) return false;
			click = null;
			return true;
		}

		public static bool Button(Rect position, string text) { return Draw("Button", text); }
		public static string TextArea(Rect position, string text) { Draw("TextArea", text); return text; }
		public static void DrawTexture(Rect position, Texture image) { Draw("Texture", image == null ? "" : image.name); }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static int Toolbar(int selected, string[] texts)
		{
			for (int i = 0; i < texts.Length; i++) if (GUI.Draw("Button", texts[i])) selected = i;
			return selected;
		}
	}

	/// <summary>A real HTTP GET; a URL with no scheme is http.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> task;
		public WWW(string url)
		{
			if (!url.Contains("://")) url = "http://" + url;
			task = Get(url);
		}
		static async Task<string> Get(string url)
		{
			HttpResponseMessage r = await client.GetAsync(url).ConfigureAwait(false);
			r.EnsureSuccessStatusCode();
			return await r.Content.ReadAsStringAsync().ConfigureAwait(false);
		}
		public bool isDone { get { return task.IsCompleted; } }
		// A loop frame takes no wall time, so a coroutine waiting on a request gives it up to a
		// few seconds to answer before the frame goes on; a loopback server answers at once.
		internal bool Settle()
		{
			try { task.Wait(5000); } catch (AggregateException) { }
			return task.IsCompleted;
		}
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : ""; } }
		public string error
		{
			get { return !task.IsCompleted || task.IsCompletedSuccessfully ? null : task.Exception.GetBaseException().Message; }
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
