// Stand-in for the Fabric audio middleware: no sound is made. EventManager keeps which events
// play on which object, the volumes and the parameters; FabricManager finds its Fabric.Components
// by name under it, loads prefabs into them, unloads them and stops all. Only what the game calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fabric
{
	public enum EventAction { PlaySound, StopSound, PlaySoundWithFade, StopSoundWithFade, SetVolume, SetParameter }

	public class EventManager
	{
		static EventManager instance;
		public static EventManager Instance { get { return instance ?? (instance = new EventManager()); } }
		/// <summary>Host: forgets all events (a new run).</summary>
		public static void Reset() { instance = null; }

		/// <summary>Every event posted, as "name action".</summary>
		public readonly List<string> Posted = new List<string>();
		/// <summary>Events playing, with the object they play on (null: no object).</summary>
		public readonly List<KeyValuePair<string, GameObject>> Playing = new List<KeyValuePair<string, GameObject>>();
		public readonly Dictionary<string, float> Volumes = new Dictionary<string, float>();
		public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

		public bool IsPlaying(string eventName) { return Playing.Any(p => p.Key == eventName); }

		public bool PostEvent(string eventName, GameObject parentGameObject) { return PostEvent(eventName, EventAction.PlaySound, null, parentGameObject); }
		public bool PostEvent(string eventName, EventAction action, GameObject parentGameObject) { return PostEvent(eventName, action, null, parentGameObject); }
		public bool PostEvent(string eventName, EventAction action, object parameter) { return PostEvent(eventName, action, parameter, null); }
		public bool PostEvent(string eventName, EventAction action, object parameter, GameObject parentGameObject)
		{
			Posted.Add(eventName + " " + action);
			switch (action)
			{
				case EventAction.PlaySound:
				case EventAction.PlaySoundWithFade:
					Playing.Add(new KeyValuePair<string, GameObject>(eventName, parentGameObject));
					break;
				case EventAction.StopSound:
				case EventAction.StopSoundWithFade:
					Playing.RemoveAll(p => p.Key == eventName && (parentGameObject == null || p.Value == parentGameObject));
					break;
				case EventAction.SetVolume:
					Volumes[eventName] = System.Convert.ToSingle(parameter);
					break;
				case EventAction.SetParameter:
					Parameters[eventName] = parameter;
					break;
			}
			return true;
		}
	}

	public class Component : MonoBehaviour
	{
		public float _volume = 1;
		public bool IsPlaying { get; private set; }
		public void Play() { IsPlaying = true; }
		public void Stop(bool stopInstances, bool forceStop)
		{
			IsPlaying = false;
			foreach (Component c in GetComponentsInChildren<Component>()) c.IsPlaying = false;
		}
	}

	public class GroupComponent : Component { }

	public class FabricManager : MonoBehaviour
	{
		public static FabricManager Instance { get; private set; }
		void Awake() { Instance = this; }

		public Component GetComponentByName(string name)
		{
			return GetComponentsInChildren<Component>().FirstOrDefault(c => c.name == name);
		}

		public bool LoadAsset(GameObject asset, string componentName)
		{
			Component target = GetComponentByName(componentName);
			if (target == null) return false;
			asset.name = componentName + "_" + asset.name.Replace("(Clone)", "");
			asset.transform.parent = target.transform;
			return true;
		}

		public bool UnloadAsset(string name)
		{
			Transform t = transform.GetComponentsInChildren<Transform>().FirstOrDefault(c => c.name == name);
			if (t == null) return false;
			Destroy(t.gameObject);
			return true;
		}

		public void Stop()
		{
			EventManager.Instance.Playing.Clear();
			foreach (Component c in GetComponentsInChildren<Component>()) c.Stop(true, true);
		}
	}
}
