// Stand-in for the Unity engine's player loop. Not a Unity API: the host (the example, a test)
// builds objects, sets the input and calls Engine.Step to run one frame. Script messages are
// called by name, private ones too, in Unity's order: Awake/OnEnable on add, Start before the
// first Update, FixedUpdate (with the physics step), Update, Invoke, coroutines, animation,
// LateUpdate, OnGUI, end-of-frame coroutines, then destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Coroutine : UnityEngine.Coroutine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waitFor;
			public float resumeAt;
			public bool done;
		}
		internal class Invocation { public string methodName; public float time; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly HashSet<Object> keep = new HashSet<Object>();
		static readonly HashSet<GameObject> assets = new HashSet<GameObject>();
		static readonly List<KeyValuePair<float, Object>> delayed = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static float fixedAccumulator;
		static string pendingLevel;
		internal static AsyncOperation pendingOperation;

		/// <summary>The host's scene builder: called with the scene name on every LoadLevel.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Scene names in build order, for LoadLevel(int) and OnLevelWasLoaded's index.</summary>
		public static List<string> Scenes = new List<string>();
		/// <summary>Everything logged through Debug, as "Error: ...", "Warning: ..." or "Log: ...".</summary>
		public static readonly List<string> Log = new List<string>();
		public static bool EchoLog = true;
		public static bool QuitRequested;

		public static IEnumerable<string> Errors { get { return Log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")); } }

		/// <summary>Clears the whole world, time, input and log: a fresh start for a test.</summary>
		public static void Reset()
		{
			// The old world goes as a scene does, so its scripts get OnDisable/OnDestroy (and drop listeners).
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) Destroy(go, 0);
			objects.Clear(); keep.Clear(); assets.Clear(); delayed.Clear(); Log.Clear();
			fixedAccumulator = 0; building = 0; pendingLevel = null; Physics.Reset(); pendingOperation = null; QuitRequested = false;
			Time.Reset(); Input.Reset(); GUI.Reset(); Application.loadedLevelName = "";
			Scenes.Clear(); SceneBuilder = null;
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed && !IsAsset(g)).ToList(); }
		static bool IsAsset(GameObject g) { return assets.Contains(g.transform.root.gameObject); }

		/// <summary>Takes an object out of the scene as a prefab: it gets no messages, Instantiate copies it.</summary>
		public static void MakeAsset(GameObject go) { assets.Add(go); }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => !g.destroyed && !IsAsset(g) && g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
		}

		// ---- messages ----
		static MethodInfo Find(Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name + withArg;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				MethodInfo[] all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod).ToArray();
				m = all.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? all.FirstOrDefault();
			}
			methods[key] = m;
			return m;
		}

		internal static object Invoke(object target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name, arg != null);
			if (m == null) return null;
			return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
		}

		/// <summary>Calls a message if the object has it; a coroutine message is started; exceptions are logged.</summary>
		internal static bool Call(object target, string name, object arg, bool startCoroutines)
		{
			MethodInfo m = Find(target.GetType(), name, arg != null);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator && target is MonoBehaviour && startCoroutines)
					StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static void SendAll(string name, object arg)
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled || name == "OnApplicationQuit") Call(b, name, arg, true);
		}

		static int building;
		/// <summary>Host: objects built until EndScene get Awake/OnEnable only then, as in a loaded scene.</summary>
		public static void BeginScene() { building++; }
		public static void EndScene()
		{
			if (--building > 0) return;
			foreach (MonoBehaviour b in Behaviours()) if (!b.awoken) Wake(b);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || building > 0 || IsAsset(c.gameObject) || !c.gameObject.activeInHierarchy) return;
			Wake(b);
		}
		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null, true); }
			if (b.isActiveAndEnabled) Call(b, "OnEnable", null, true);
		}

		internal static void ActivationChanged(List<Behaviour> before, List<Behaviour> after)
		{
			if (building > 0) return;
			foreach (MonoBehaviour b in before.Except(after).OfType<MonoBehaviour>())
			{
				b.coroutines.Clear();
				if (b.awoken) Call(b, "OnDisable", null, false);
			}
			foreach (MonoBehaviour b in after.Except(before).OfType<MonoBehaviour>())
				if (!IsAsset(b.gameObject)) Wake(b);
		}

		internal static void EnabledChanged(Behaviour b, bool wasActive)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || building > 0 || IsAsset(b.gameObject)) return;
			if (!wasActive && b.isActiveAndEnabled) Wake(m);
			else if (wasActive && !b.isActiveAndEnabled) Call(m, "OnDisable", null, false);
		}

		// ---- objects ----
		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			// A positive delay only queues the object for a later frame's end; with a zero delay
			// the object, its children and its components get OnDisable/OnDestroy and are flagged
			// and removed right here. Unity's Object.Destroy with no delay still waits until after
			// the current Update loop.
			if (t > 0) { delayed.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); return; }
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform tr in go.transform.SelfAndDescendants().Reverse().ToList())
				{
					foreach (Component c in tr.gameObject.components.ToList()) DestroyComponent(c);
					tr.gameObject.destroyed = true;
					objects.Remove(tr.gameObject);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component) { DestroyComponent((Component)obj); ((Component)obj).gameObject.components.Remove((Component)obj); }
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.isActiveAndEnabled && b.awoken) Call(b, "OnDisable", null, false);
				if (b.awoken) Call(b, "OnDestroy", null, false);
				b.coroutines.Clear();
			}
			c.destroyed = true;
		}

		internal static void DontDestroyOnLoad(Object obj)
		{
			Component c = obj as Component;
			keep.Add(c != null ? c.transform.root.gameObject : ((GameObject)obj).transform.root.gameObject);
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : original as GameObject;
			if (source == null) return original.Clone();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
				foreach (FieldInfo f in AllFields(pair.Value.GetType()))
				{
					Object v = f.GetValue(pair.Value) as Object;
					Object mapped;
					if (!ReferenceEquals(v, null) && map.TryGetValue(v, out mapped)) f.SetValue(pair.Value, mapped);
				}
			copy.name = source.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
			return comp != null ? map[comp] : copy;
		}
		static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof(Object).IsAssignableFrom(f.FieldType) && f.Name != "<gameObject>k__BackingField") yield return f;
		}
		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.layer = source.layer; go.tag = source.tag; go.activeSelfField = source.activeSelfField;
			map[source] = go;
			Transform st = source.transform, t = go.transform;
			t.SetParent(parent, false);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[st] = t;
			foreach (Component c in source.components.Skip(1))
			{
				Component cc = (Component)c.Clone();
				cc.gameObject = go;
				if (cc is MonoBehaviour) ((MonoBehaviour)cc).ResetRuntime();
				go.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children.ToList()) CloneTree(child.gameObject, t, map);
			return go;
		}

		// ---- coroutines ----
		internal static UnityEngine.Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			Advance(c);
			return c;
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is WWW) return ((WWW)w).Settle();
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Any other yielded value, null included, resumes in the next frame's main coroutine
			// pass. No case here waits for the fixed step, which is what Unity's
			// WaitForFixedUpdate does.
			return true;
		}

		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitFor = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			c.done = true;
			c.owner.coroutines.Remove(c);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour b in Behaviours())
				foreach (Coroutine c in b.coroutines.ToList())
					if (b.coroutines.Contains(c) && Ready(c, endOfFrame)) Advance(c);
		}

		// ---- the frame ----
		/// <summary>Runs one frame of dt seconds of real time.</summary>
		public static void Step(float dt)
		{
			Input.NewFrame();
			GUI.NewFrame();
			Time.BeginFrame(dt);

			foreach (MonoBehaviour b in Behaviours())
				if (b.isActiveAndEnabled && !b.started) { b.started = true; Call(b, "Start", null, true); }

			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			// Nothing caps how many fixed steps one frame may run: a long dt runs as many
			// FixedUpdate and physics steps as fit, for example a dt of 1 with a fixedDeltaTime of
			// 0.02 runs 50. Unity limits this catch-up by Time.maximumDeltaTime.
			while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled && b.started) Call(b, "FixedUpdate", null, false);
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled && b.started) Call(b, "Update", null, false);
			foreach (MonoBehaviour b in Behaviours())
				foreach (Invocation i in b.invokes.Where(i => i.time <= Time.time).ToList())
				{
					b.invokes.Remove(i);
					Call(b, i.methodName, null, true);
				}
			RunCoroutines(false);
			foreach (Animation a in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animation>()).ToList())
				if (a.enabled) a.Tick(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled && b.started) Call(b, "LateUpdate", null, false);
			// OnGUI runs exactly once per frame here, with no GUI events behind it. Unity calls it
			// once per GUI event, usually several times a frame.
			foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) Call(b, "OnGUI", null, false);
			RunCoroutines(true);

			foreach (KeyValuePair<float, Object> d in delayed.Where(d => d.Key <= Time.time).ToList())
			{
				delayed.Remove(d);
				Destroy(d.Value, 0);
			}
			if (pendingOperation != null) pendingOperation.Tick();
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadScene(l); }
			if (QuitRequested) SendAll("OnApplicationQuit", null);
		}

		/// <summary>Runs frames of dt seconds for the given time.</summary>
		public static void Run(float seconds, float dt)
		{
			for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += dt) Step(dt);
		}

		internal static void RequestLoad(string level) { pendingLevel = level; }

		/// <summary>Host: loads a scene at once (Application.LoadLevel loads at the end of the frame).</summary>
		public static void LoadScene(string level)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !keep.Contains(g) && !assets.Contains(g)).ToList())
				Destroy(go, 0);
			Application.loadedLevelName = level;
			Time.timeSinceLevelLoad = 0;
			BeginScene();
			if (SceneBuilder != null) SceneBuilder(level);
			EndScene();
			SendAll("OnLevelWasLoaded", Math.Max(0, Scenes.IndexOf(level)));
		}
	}
}
