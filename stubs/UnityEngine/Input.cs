// Stand-in for the Unity engine's Input: the host holds keys (SetKey) and stick axes (SetAxis)
// before a frame; down/up are worked out per frame. Buttons and axes map to keys as Unity's
// default input settings do, plus the game's own "Overview" button.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5,
		Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
		Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button5,
		Joystick4Button6, Joystick4Button7, Joystick4Button8, Joystick4Button9,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> stick = new Dictionary<string, float>(), smoothed = new Dictionary<string, float>();
		/// <summary>Names of the connected joysticks, as the host sets them.</summary>
		public static string[] JoystickNames = new string[0];

		static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
		{
			{ "Jump", new[] { KeyCode.Space, KeyCode.JoystickButton3 } },
			{ "Fire1", new[] { KeyCode.LeftControl, KeyCode.JoystickButton0 } },
			{ "Fire2", new[] { KeyCode.LeftAlt, KeyCode.JoystickButton1 } },
			{ "Fire3", new[] { KeyCode.LeftShift, KeyCode.JoystickButton2 } },
			{ "Overview", new[] { KeyCode.Tab, KeyCode.JoystickButton4 } },
		};
		static readonly Dictionary<string, KeyCode[]> axes = new Dictionary<string, KeyCode[]>
		{
			{ "Horizontal", new[] { KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D } },
			{ "Vertical", new[] { KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W } },
		};

		/// <summary>Host: holds or releases a key from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		/// <summary>Host: sets a joystick axis ("Horizontal", "Vertical") from the next frame on.</summary>
		public static void SetAxis(string axis, float value) { stick[axis] = value; }

		internal static void Reset() { held.Clear(); now.Clear(); before.Clear(); stick.Clear(); smoothed.Clear(); JoystickNames = new string[0]; }
		internal static void NewFrame()
		{
			before.Clear(); before.UnionWith(now);
			now.Clear(); now.UnionWith(held);
			foreach (KeyCode k in held)
				if (k >= KeyCode.Joystick1Button0) now.Add(KeyCode.JoystickButton0 + ((int)k - 350) % 20);
			foreach (string axis in axes.Keys)
			{
				float target = GetAxisRaw(axis), v;
				smoothed.TryGetValue(axis, out v);
				float step = 3 * Time.deltaTime / Math.Max(Time.timeScale, 1e-6f);
				if (target != 0 && Math.Sign(target) != Math.Sign(v)) v = 0; // snap on reverse
				v = target == 0 ? Mathf.Sign(v) * Math.Max(0, Math.Abs(v) - step) : Mathf.Clamp(v + Math.Sign(target) * step, -Math.Abs(target), Math.Abs(target));
				smoothed[axis] = v;
			}
		}

		static KeyCode Named(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "space": return KeyCode.Space;
				case "return": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
			}
			// Other names go through Enum.Parse on the KeyCode member names, ignoring case. So
			// Unity's spaced key names such as "left shift" throw here, where Unity accepts them.
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		public static bool GetKey(KeyCode key) { return now.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Named(name)); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Named(name)); }
		public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }

		static KeyCode[] Button(string name)
		{
			KeyCode[] keys;
			if (!buttons.TryGetValue(name, out keys)) throw new ArgumentException("Input Button " + name + " is not setup.");
			return keys;
		}
		public static bool GetButton(string name) { return Button(name).Any(GetKey); }
		public static bool GetButtonDown(string name) { return Button(name).Any(GetKeyDown); }
		public static bool GetButtonUp(string name) { return Button(name).Any(GetKeyUp); }

		public static float GetAxisRaw(string name)
		{
			KeyCode[] keys;
			if (!axes.TryGetValue(name, out keys)) throw new ArgumentException("Input Axis " + name + " is not setup.");
			float v = 0, s;
			if (GetKey(keys[0]) || GetKey(keys[1])) v -= 1;
			if (GetKey(keys[2]) || GetKey(keys[3])) v += 1;
			if (stick.TryGetValue(name, out s) && Math.Abs(s) > Math.Abs(v)) v = s;
			return v;
		}
		public static float GetAxis(string name)
		{
			GetAxisRaw(name);
			float v;
			smoothed.TryGetValue(name, out v);
			return v;
		}
		public static string[] GetJoystickNames() { return JoystickNames; }
	}
}
