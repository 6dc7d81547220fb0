// Stand-in for the Unity engine's legacy Animation: states by clip name with time, speed, wrap
// mode and layer; Play, Blend (plays beside the others), CrossFade (switches at once), queues,
// Sample, Stop; the loop advances the time and sends the clips' events by name. Clips are blank:
// only a name, a length and events.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationEvent
	{
		public string functionName;
		public float time;
		public string stringParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public float time, speed = 1, weight;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		internal bool queued;
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name && !s.queued); } }
		public IEnumerator GetEnumerator() { return states.Where(s => !s.queued).ToList().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { owner = this, name = newName, clip = clip, wrapMode = clip.wrapMode });
		}

		// Unity plays the default clip when the component comes alive; a script that plays or stops
		// the animation before its first frame overrides that, as it does in Unity.
		bool started;
		void Start()
		{
			if (playAutomatically && clip != null) Play(clip.name);
		}

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { return states.Any(s => s.name == name && s.enabled); }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { return Play(name, true); }
		// the weight is set at once: the stand-in has no fades
		public void Blend(string name) { Play(name, false); }
		bool Play(string name, bool stopLayer)
		{
			started = true;
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			if (stopLayer) foreach (AnimationState o in states.Where(o => o != s && o.layer == s.layer).ToList()) StopState(o);
			if (!s.enabled) s.time = s.speed < 0 ? s.length : 0;
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public AnimationState CrossFadeQueued(string name)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			// the queue waits for the states on the clip's layer (see Tick): none playing there, it starts now
			if (!states.Any(o => o.enabled && o.layer == s.layer)) { Play(name); return s; }
			AnimationState q = new AnimationState { owner = this, name = s.name, clip = s.clip, wrapMode = s.wrapMode, layer = s.layer, speed = s.speed, queued = true };
			states.Add(q);
			return q;
		}

		public void Stop() { started = true; foreach (AnimationState s in states.ToList()) StopState(s); }
		public void Stop(string name) { foreach (AnimationState s in states.Where(s => s.name == name).ToList()) StopState(s); }
		void StopState(AnimationState s)
		{
			if (s.queued) { states.Remove(s); return; }
			s.enabled = false;
			s.time = 0;
		}

		public void Sample() { }

		WrapMode Wrap(AnimationState s)
		{
			if (s.wrapMode != WrapMode.Default) return s.wrapMode;
			return wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode;
		}

		/// <summary>Advances the playing states by dt, fires clip events, and starts queued states.</summary>
		internal void Tick(float dt)
		{
			if (!started) { started = true; Start(); } // the loop starts only scripts: the default clip plays on the first tick
			foreach (AnimationState s in states.Where(s => s.enabled && !s.queued).ToList())
			{
				float before = s.time;
				s.time += dt * s.speed;
				float len = s.length;
				foreach (AnimationEvent e in s.clip.events)
					if (e.time > System.Math.Min(before, s.time) && e.time <= System.Math.Max(before, s.time) || (before == 0 && e.time == 0 && dt > 0))
						SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
				bool past = s.speed >= 0 ? s.time >= len : s.time <= 0;
				if (!past) continue;
				switch (Wrap(s))
				{
					case WrapMode.Loop: s.time = len > 0 ? Mathf.Repeat(s.time, len) : 0; break;
					case WrapMode.PingPong: s.speed = -s.speed; s.time = s.time > len ? 2 * len - s.time : -s.time; break;
					case WrapMode.ClampForever: s.time = Mathf.Clamp(s.time, 0, len); break;
					default:
						s.enabled = false;
						s.time = 0;
						AnimationState next = states.FirstOrDefault(q => q.queued && q.layer == s.layer);
						if (next != null)
						{
							states.Remove(next);
							AnimationState target = this[next.name];
							target.enabled = true; target.time = 0; target.weight = 1;
						}
						break;
				}
			}
		}
	}
}
