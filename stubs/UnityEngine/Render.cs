// Stand-in for the Unity engine's render-side components. Nothing is drawn: each keeps what the
// scripts set and gives it back (renderers and materials, lights, cameras, particles, trails,
// GUI text and textures, movie textures, audio sources).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps what scripts set on render-side components and returns it, with no drawing: Renderer's
	/// material getters make named copies of sharedMaterials once and keep reusing them until their
	/// count changes or sharedMaterial is replaced.
	/// </summary>
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		/// <summary>
		/// The body is empty in this stub; in Unity, Apply uploads the pixels set so far to the
		/// GPU.
		/// </summary>
		public void Apply() { }
	}

	/// <summary>Plays for duration seconds of the loop's real time, then stops by itself.</summary>
	public class MovieTexture : Texture
	{
		public float duration;
		bool playing;
		float endsAt;
		public bool isPlaying { get { return playing && Time.realtimeSinceStartup < endsAt; } }
		public AudioClip audioClip;
		public void Play() { if (!isPlaying) endsAt = Time.realtimeSinceStartup + duration; playing = true; }
		public void Stop() { playing = false; }
	}

	public class AudioClip : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			foreach (var p in source.floats) floats[p.Key] = p.Value;
			foreach (var p in source.colors) colors[p.Key] = p.Value;
			foreach (var p in source.offsets) offsets[p.Key] = p.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { float f; return floats.TryGetValue(property, out f) ? f : 0; }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : Vector2.zero; }
		internal override Object Clone() { return new Material(this); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material("Default-Material") };
		Material[] instances;
		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new[] { value }; instances = null; } }
		public Material[] materials
		{
			get
			{
				if (instances == null || instances.Length != sharedMaterials.Length)
				{
					instances = new Material[sharedMaterials.Length];
					for (int i = 0; i < instances.Length; i++)
						instances[i] = new Material(sharedMaterials[i]) { name = sharedMaterials[i].name + " (Instance)" };
				}
				return instances;
			}
			set { sharedMaterials = value; instances = value; }
		}
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { materials = new[] { value }; }
		}
		internal override Object Clone()
		{
			Renderer r = (Renderer)base.Clone();
			r.instances = null;
			return r;
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5; }

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float spotAngle = 30, range = 10, intensity = 1;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		/// <summary>
		/// The body is empty in this stub; in Unity, ClearParticles removes every live particle.
		/// </summary>
		public void ClearParticles() { }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement { public string text = ""; }
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.gray;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// In this stub, isPlaying stays true until Stop, even with no clip. In Unity it turns
		/// false when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
