using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Events = Fabric.EventManager;

/// <summary>Level flow, audio zones and Fabric helpers, debug helpers.</summary>
public class FlowAudioDebugTests
{
	/// <summary>On the explosion prefab: notes where it was spawned.</summary>
	class Boom : MonoBehaviour
	{
		public static Vector3? At;
		void Awake() { At = transform.position; }
	}

	[Fact]
	public void FinishLevelEndZoneAndFadeInCarryThePlayerThroughTheLevels()
	{
		Play.ExampleLevel();
		// the designer's part: the finish explodes; the next levels fade in, L2Wald has a level-end zone
		GameObject boom = new GameObject("Explosion");
		boom.AddComponent<Boom>();
		Engine.MakeAsset(boom);
		Boom.At = null;
		FinishScript finish = (FinishScript)Object.FindObjectOfType(typeof(FinishScript));
		finish.doExplosion = true;
		finish.explosion = boom;
		Engine.SceneBuilder = scene =>
		{
			Level.Build(scene);
			new GameObject("FadeIn").AddComponent<FadeInOnLevelLoad>();
			if (scene != GlobalNames.Level.L2Wald) return;
			GameObject end = Level.Box("LevelEnd", new Vector3(3, 1.5f, 0), new Vector3(2, 3, 4), true);
			end.AddComponent<FadeOutOnLevelEnd>();
			end.GetComponent<loadlevel>().nextlevel = GlobalNames.Level.L3Wald;
		};

		// Mr. Light walks through the light, Dr. Shadow walks on to the finish at x=60
		Play.Hold(2, KeyCode.RightArrow);
		Play.Press(KeyCode.LeftControl);
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.True(Play.Until(() => Application.loadedLevelName == GlobalNames.Level.L2Wald, 6));
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.Equal(60, Boom.At.Value.x, 1);

		// L2Wald: black and locked, then it fades in and the characters are unlocked
		Shadowinput shadowInput = Player.Instance.drShadow.Input;
		Play.Run(0.3f);
		Assert.False(Player.Instance.mrLight.Movement.canControl || shadowInput.canControl);
		Assert.Contains("Texture: ", GUI.Drawn);
		Play.Run(1.5f);
		Assert.True(Player.Instance.mrLight.Movement.canControl && shadowInput.canControl);
		Assert.DoesNotContain("Texture: ", GUI.Drawn);
		Assert.Null(Object.FindObjectOfType(typeof(FadeInOnLevelLoad)));

		// Dr. Shadow walks into the level-end zone at x=3: fade to black, save, lock input, load L3Wald after the fade
		Assert.True(Play.Until(() => !Player.Instance.isDying, 3)); // the lock kept Mr. Light in the dark start
		Play.Press(KeyCode.LeftControl);
		Play.Run(0.5f);
		Play.Hold(0.4f, KeyCode.RightArrow);
		Animation fade = GameObject.Find("msh_UI_background").animation;
		Assert.True(fade.IsPlaying("menu_fadeTo100PercentBlack"));
		Assert.True(PlayerPrefs.GetFloat("L2Wald_Best_01") > 0);
		Play.Run(0.5f);
		Assert.False(shadowInput.canControl);
		Assert.Equal(GlobalNames.Level.L2Wald, Application.loadedLevelName);
		Play.Run(0.6f);
		Assert.Equal(GlobalNames.Level.L3Wald, Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	static GUIText Text(string name) { return new GameObject(name).AddComponent<GUIText>(); }
	static string TextOf(string name) { return GameObject.Find(name).guiText.text; }
	static Vector2 Offset(string name) { return GameObject.Find(name).renderer.material.GetTextureOffset("_MainTex"); }

	/// <summary>Runs frames until the condition holds; returns the seconds it took.</summary>
	static float Until(System.Func<bool> done)
	{
		float start = Time.time;
		Play.Until(done, 20);
		return Time.time - start;
	}
	static float Until(string scene) { return Until(() => Application.loadedLevelName == scene); }

	[Fact]
	public void ScreensBetweenLevelsCountPlayAndLoad()
	{
		Play.EmptyWorld();
		PlayerPrefs.SetFloat("PlayTime", 125); // play time saved by an earlier session
		VideoPlayer video = null;
		// the host builds each scene: boot text, intro video, digit counter, percent text, the level, the end screen
		Engine.SceneBuilder = scene =>
		{
			if (scene == "Boot")
			{
				Text("Progress").gameObject.AddComponent<LoadIntroScene>();
				new GameObject("LevelLoading").AddComponent<LevelLoading>(); // kept through the loads the others start
			}
			else if (scene == "Intro_Scene")
			{
				GameObject screen = new GameObject("Video");
				screen.AddComponent<Camera>();
				screen.AddComponent<GUITexture>();
				screen.AddComponent<AudioSource>();
				video = screen.AddComponent<VideoPlayer>();
				video.mTex = new MovieTexture { name = "intro", duration = 2, audioClip = new AudioClip() };
				video.videoShallStartALevel = true;
				video.levelToLoad = "Counter";
			}
			else if (scene == "Counter")
			{
				for (int i = 1; i <= 3; i++) new GameObject("ProgressDummy" + i).AddComponent<MeshRenderer>();
				new GameObject("Loader").AddComponent<ProgressLoader>().LevelToLoad = "Loading";
			}
			else if (scene == "Loading")
			{
				LoadSequenceForNewLevel sequence = Text("Progress").gameObject.AddComponent<LoadSequenceForNewLevel>();
				sequence.LevelToLoad = GlobalNames.Level.L1Wald;
				sequence.percentPrefix = "Level 1: ";
			}
			else if (scene == "TheEnd") new GameObject("TheEnd").AddComponent<TheEnd>();
			else
			{
				Level.Build(scene);
				Text("Time").gameObject.AddComponent<UpdateTimeForTimePresenter>();
			}
		};
		Engine.LoadScene("Boot");
		Play.Run(1.51f);
		Assert.Equal("Loading 50%", TextOf("Progress"));
		Assert.True(Until("Intro_Scene") > 1.4f);

		// the intro plays with its sound and loads the next scene when it ends
		Play.Run(1);
		Assert.True(video.mTex.isPlaying && video.GetComponent<AudioSource>().isPlaying);
		Assert.Same(video.mTex, video.guiTexture.texture);
		Assert.InRange(Until("Counter"), 0.9f, 1.1f);

		// one percent a frame: 25% shows 2 and 5 on the digit strip (a tenth of the texture per digit)
		Play.Run(26 * Program.FrameTime);
		Assert.Equal(0.2f, Offset("ProgressDummy2").x, 3);
		Assert.Equal(0.5f, Offset("ProgressDummy3").x % 1, 3);
		Play.Run(76 * Program.FrameTime);
		Assert.True(GameObject.Find("ProgressDummy1").renderer.enabled);
		Assert.Equal(new Vector2(0.1f, 0), Offset("ProgressDummy1"));
		Assert.Equal(Vector2.zero, Offset("ProgressDummy2"));
		Assert.True(Until(() => Application.isLoadingLevel) > 0.9f);
		Assert.False(GameObject.Find("ProgressDummy3").renderer.enabled);
		Until("Loading");
		Play.Run(1.53f);
		Assert.Equal("Level 1: 50%", TextOf("Progress"));
		Assert.True(Until(GlobalNames.Level.L1Wald) > 1.4f);

		// the time display: play time and level time, mm:ss, each second
		Play.Run(1.05f);
		Assert.Equal("02:06\n00:01", TextOf("Time"));

		// holding L lists every level as a button; a click loads it and shows its progress
		Input.SetKey(KeyCode.L, true);
		Play.Run(0.1f);
		Assert.Equal(typeof(GlobalNames.Level).GetFields().Select(f => "Button: " + f.GetRawConstantValue()), GUI.Drawn);
		GUI.Click(GlobalNames.Level.L3Wald);
		List<string> drawn = new List<string>();
		for (int i = 0; i < 4; i++) { Engine.Step(Program.FrameTime); drawn.AddRange(GUI.Drawn); }
		Assert.Contains("TextArea: Loading: L3Wald0.3", drawn);
		Assert.Equal(GlobalNames.Level.L3Wald, Application.loadedLevelName);
		Input.SetKey(KeyCode.L, false);

		// a skip ends the intro at once
		Engine.LoadScene("Intro_Scene");
		Play.Run(0.5f);
		Play.Press(KeyCode.Space);
		Assert.Equal("Counter", Application.loadedLevelName);

		// the end screen loads its level a while after a key, and quits on Escape
		Engine.LoadScene("TheEnd");
		Play.Press(KeyCode.Return);
		Play.Run(19.8f);
		Assert.Equal("TheEnd", Application.loadedLevelName);
		Play.Run(0.3f);
		Assert.Equal(GlobalNames.Level.L1Wald, Application.loadedLevelName);
		Engine.LoadScene("TheEnd");
		Play.Press(KeyCode.Escape);
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	static List<string> Posted(string eventName)
	{
		return Events.Instance.Posted.Where(p => p.StartsWith(eventName + " ")).ToList();
	}

	[Fact]
	public void AudioZonesAnimationSoundsAndFabricHelpers()
	{
		Play.ExampleLevel();
		// the designer's part, added to the example's level
		Engine.BeginScene();
		AudioZoneFader fader = Level.Box("ForestZone", new Vector3(1.5f, 1, 0), new Vector3(1, 2, 4), true).AddComponent<AudioZoneFader>();
		fader.eventName = "Amb_Forest";
		fader.volumeToSet = 0.3f;
		Level.Box("RiverZone", new Vector3(3.5f, 1, 0), new Vector3(1, 2, 4), true).AddComponent<AudioZoneFadesOnly>().eventName = "Amb_River";
		GameObject flag = new GameObject("Flag");
		Animation wave = Level.Clips(flag, "wave");
		wave["wave"].clip.AddEvent(new AnimationEvent { functionName = "PostSoundEvent", time = 0.5f });
		wave.clip = wave["wave"].clip;
		flag.AddComponent<AnimationEventSound>().eventName = "SFX_Flag";
		GameObject robot = new GameObject("Robot");
		robot.transform.position = new Vector3(-30, 0, 0);
		robot.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		robot.AddComponent<Listener>();
		GameObject fabric = GameObject.Find("FabricManager");
		Level.Child(fabric, "Audio_Fabric_SFX_Test").AddComponent<Fabric.GroupComponent>();
		Level.Child(fabric, "Music").AddComponent<Fabric.Component>();
		Fabric.Component group = Level.Child(fabric, "Audio_Group1").AddComponent<Fabric.GroupComponent>();
		Fabric.Component hit = Level.Child(group.gameObject, "Audio_Hit").AddComponent<Fabric.Component>();
		GameObject track = new GameObject("Track1");
		Engine.MakeAsset(track);
		Resources.Assets["Track1"] = track;
		GameObject tools = new GameObject("AudioTools");
		tools.AddComponent<GetComponentByName>();
		LoadAsset loader = tools.AddComponent<LoadAsset>();
		loader.asset = "Track1";
		loader.targetComponent = "Music";
		StopAll stopper = tools.AddComponent<StopAll>();
		Engine.EndScene();

		// the forest zone sets its volume at start; walking through both zones fades each in and out
		Play.Run(0.1f);
		Assert.Equal(new[] { "Amb_Forest PlaySound", "Amb_Forest SetVolume", "Amb_Forest StopSoundWithFade" }, Posted("Amb_Forest"));
		Assert.Equal(0.3f, Events.Instance.Volumes["Amb_Forest"]);
		Input.SetKey(KeyCode.RightArrow, true);
		Until(() => Events.Instance.IsPlaying("Amb_Forest"));
		Assert.InRange(Player.Instance.mrLight.transform.position.x, 0.5f, 2.5f);
		Until(() => Events.Instance.IsPlaying("Amb_River"));
		Assert.False(Events.Instance.IsPlaying("Amb_Forest"));
		Until(() => !Events.Instance.IsPlaying("Amb_River"));
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.Equal(new[] { "Amb_River PlaySoundWithFade", "Amb_River StopSoundWithFade" }, Posted("Amb_River"));
		Assert.Equal("Amb_Forest StopSoundWithFade", Posted("Amb_Forest").Last());

		// the flag's clip event posted its sound; the robot walked right with the keys and jumps with Space
		Assert.Contains(new KeyValuePair<string, GameObject>("SFX_Flag", flag), Events.Instance.Playing);
		Assert.True(robot.transform.position.x > -29);
		Play.Hold(0.1f, KeyCode.Space);
		Assert.Contains(new KeyValuePair<string, GameObject>("Jump", robot), Events.Instance.Playing);
		Assert.True(robot.transform.position.y > 0.1f);

		// the Fabric helpers: mute by name, load a prefab into a component and unload it, stop a group
		Assert.Equal(0, fabric.transform.FindChild("Audio_Fabric_SFX_Test").GetComponent<Fabric.Component>()._volume);
		loader.loadAsset = true;
		Play.Run(0.04f);
		Assert.NotNull(fabric.transform.FindChild("Music").FindChild("Music_Track1"));
		loader.unloadAsset = true;
		Play.Run(0.04f);
		Assert.Null(fabric.transform.FindChild("Music").FindChild("Music_Track1"));
		group.Play();
		hit.Play();
		stopper.stopAll = true;
		Play.Run(0.04f);
		Assert.False(group.IsPlaying || hit.IsPlaying);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DebugHelpersDrawLogAndPlace()
	{
		Play.ExampleLevel();
		Engine.BeginScene();
		new GameObject("Arc_A").AddComponent<LightningSettings>();
		new GameObject("Arc_B").AddComponent<LightningSettings>();
		new GameObject("LightningManager").AddComponent<LightningManager>();
		GameObject lamp = Level.Child(GameObject.Find("SpotLight"), "Lamp");
		lamp.transform.localPosition = new Vector3(1, 0, 0);
		lamp.AddComponent<posausgbe>();
		GameObject follower = new GameObject("CheckPointFollower");
		follower.transform.position = new Vector3(50, 50, 0);
		follower.AddComponent<InitializeCheckPointFollower>();
		foreach (System.Type marker in new[] { typeof(MessengerDebug), typeof(GameInput), typeof(LightDetermination), typeof(EnableObjectMoving) })
			new GameObject("Marker").AddComponent(marker);
		Engine.EndScene();

		// every arc is a toolbar button, the selected arc draws its settings; a click selects another
		Play.Run(0.04f);
		Assert.Equal(new[] { "Button: Arc 0", "Button: Arc 1", "TextArea: Arc_A" }, GUI.Drawn);
		GUI.Click("Arc 1");
		Play.Run(0.04f);
		Assert.Equal("TextArea: Arc_B", GUI.Drawn.Last());

		// the position logger: world and local pose of its object, every frame
		int logged = Engine.Log.Count;
		Engine.Step(Program.FrameTime);
		Assert.Equal(new[] { "Log: Lamp Position: (8.0, 10.0, 0.0)", "Log: Lamp Local Position: (1.0, 0.0, 0.0)",
			"Log: Lamp Rotation: (0.0, 0.0, 0.0, 1.0)", "Log: Lamp Local Rotation: (-0.7, 0.0, 0.0, 0.7)" }, Engine.Log.Skip(logged));

		// the checkpoint follower starts at the player
		Assert.Equal(GameObject.Find("Player").transform.position, follower.transform.position);
		Assert.Empty(Engine.Errors);
	}
}
