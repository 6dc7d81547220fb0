/*
 * Plays the example level frame by frame and checks how time in the wrong medium drives
 * dissolving, sound, rumble, death and respawn, along with checkpoints, phased death zones, lifts
 * and dissolving platforms. Each test starts with ExampleLevelWith. It resets the sound event
 * manager, sets the pad state and starts the program on a fresh temp file. It then lets a lambda
 * add objects or change settings inside BeginScene/EndScene and steps one frame. Tests then
 * advance time with Play.Run, Play.Hold and Play.Until, and read state from the Player, Game and
 * EventManager instances.
 */
using System.IO;
using System.Linq;
using Fabric;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>Light and shadow exposure, death and respawn, played on the example's level.</summary>
public class ExposureDeathTests
{
	/// <summary>The example's level as Play.ExampleLevel starts it, with what <paramref name="scene"/> adds
	/// to it (objects, inspector values) built in before its first frame.</summary>
	static void ExampleLevelWith(bool padConnected, System.Action scene)
	{
		// The reset comes before Start so that checks such as Assert.Single on Posted count only
		// events posted during this test's level.
		EventManager.Reset();
		GamePad.Connected = padConnected;
		Program.Start(Play.Server, Path.GetTempFileName());
		// Whatever the lambda creates or sets belongs to the scene being built, so it is in place
		// from the level's first frame; a changed killTime, for instance, applies before any
		// exposure time accrues.
		Engine.BeginScene();
		scene();
		Engine.EndScene();
		// One frame lets the level's start-up run with the additions in place before the test's
		// own timing begins.
		Engine.Step(Program.FrameTime);
	}

	/// <summary>Runs frames until the player's dying is <paramref name="dying"/>, for at most 5 s.</summary>
	static void RunUntilDying(bool dying)
	{
		// Play.Until gives up after 5 s, so the assert fails the test on a timeout rather than
		// letting it go on in the wrong state.
		Play.Until(() => Player.Instance.isDying == dying, 5);
		Assert.Equal(dying, Player.Instance.isDying);
	}

	/// <summary>
	/// Joins the names of all enabled states with "/": one clip gives its name, none gives an empty
	/// string, and overlapping states give both, which is why some checks use StartsWith.
	/// </summary>
	static string Playing(Animation animation)
	{
		return string.Join("/", animation.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name));
	}

	[Fact]
	public void MrLightDissolvesInTheDarkAndDiesThenIsSafeInTheSpotWhereDrShadowDissolves()
	{
		// The pad is connected here because this test reads the rumble motors.
		ExampleLevelWith(true, () => { });
		Player player = Player.Instance;
		NewDetermination exposure = player.newLightDeterminationScript;
		Material body = player.mrLight.lightMaterialBody;
		EventManager sound = EventManager.Instance;

		// 0.6 s is below the 1 s killTime, so these checks see the dissolving stage before death.
		Play.Run(0.6f); // the start is dark: dissolving, humming, rumbling
		Assert.InRange(body.GetFloat("_AlphaThreshold"), 0.25f, 0.4f);
		Assert.True(sound.IsPlaying("SFX_Chars_Light_Wrong_Medium"));
		Assert.InRange(GamePad.RightMotor, 0.1f, 0.4f);
		// 0.6 + 0.6 = 1.2 s in the dark, past killTime.
		Play.Run(0.6f); // past killTime (1 s)
		Assert.True(player.isDying);
		// The arrow is held from the dying state on, so the walk right begins once the respawn is
		// done.
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.Contains("SFX_Chars_Wrong_Medium_Death PlaySound", sound.Posted);
		// The counter restarted at respawn, so it holds only the short time since then, between
		// 0.01 and 0.2 s.
		Play.Run(1.2f); // respawned at the start, the exposure starts over
		Assert.False(player.isDying);
		Assert.Equal(1, Game.Instance.amountOfDeaths);
		Assert.InRange(exposure.timeInFalseMedium, 0.01f, 0.2f);
		// Once in the right medium, the counter, dissolve threshold, hum and both motors all
		// return to zero.
		Play.Run(0.8f); // head and foot in the spot's cone
		Assert.InRange(player.mrLight.transform.position.x, 2.5f, 11.5f);
		Assert.Equal(0, exposure.timeInFalseMedium);
		Assert.Equal(0, body.GetFloat("_AlphaThreshold"));
		Assert.False(sound.IsPlaying("SFX_Chars_Light_Wrong_Medium"));
		Assert.Equal(0, GamePad.LeftMotor + GamePad.RightMotor);

		// Releasing the arrow first keeps the switched-to Dr. Shadow inside the spot, where light
		// is his wrong medium.
		Input.SetKey(KeyCode.RightArrow, false);
		Play.Press(KeyCode.LeftControl); // Dr. Shadow in the spot is hurt
		Play.Run(0.5f);
		Assert.False(player.isMrLight);
		Assert.True(player.drShadow.shadowRoboMaterialArms.GetFloat("_AlphaThreshold") > 0.1f);
		Assert.True(sound.IsPlaying("SFX_Chars_Light_Wrong_Medium"));
		// 0.5 + 0.7 = 1.2 s in the light passes the 1 s killTime, so the second character dies as
		// well.
		Play.Run(0.7f);
		Assert.True(player.isDying);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MrLightIsExposedWhenEnvBlocksTheSpotOrTheSpotIsDestroyed()
	{
		// killTime 100 keeps the player alive, so the counter can be seen rising and resetting
		// with no death in between.
		ExampleLevelWith(false, () => Game.Instance.Settings.playerSettings.killTime = 100);
		NewDetermination exposure = Player.Instance.newLightDeterminationScript;
		// 1.5 s of walking and 0.5 s standing leaves Mr. Light inside the spot, with the counter
		// at zero.
		Play.Hold(1.5f, KeyCode.RightArrow);
		Play.Run(0.5f);
		Assert.Equal(0, exposure.timeInFalseMedium);
		float x = Player.Instance.mrLight.transform.position.x;
		// A solid plank on the Env layer, 4 units above him, lies between him and the light; the
		// counter starting to grow shows that Env geometry blocks the light test.
		GameObject plank = Level.Box("Plank", new Vector3(x, 4, 0), new Vector3(3, 0.2f, 4), false);
		plank.layer = LayerMask.NameToLayer("Env");
		Play.Run(0.1f);
		Assert.True(exposure.timeInFalseMedium > 0);
		Object.Destroy(plank);
		Play.Run(0.1f);
		Assert.Equal(0, exposure.timeInFalseMedium);
		// With the spot gone he is in the dark, and the check still runs without engine errors.
		Object.Destroy(GameObject.Find("SpotLight"));
		Play.Run(0.1f);
		Assert.True(exposure.timeInFalseMedium > 0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DyingInADeathZoneOrPastACheckpointRespawnsThereAsItsCharacterWithResets()
	{
		Checkpoint checkpoint = null;
		GameObject crate = null, rocks = null;
		ExampleLevelWith(false, () =>
		{
			// killTime 3 is longer than the 2.2 s walk into the death zone, so the first death
			// comes from the zone, not from darkness.
			Game.Instance.Settings.playerSettings.killTime = 3;
			GameObject.Find("DeathZone").AddComponent<DeathZoneVoidSound>();
			checkpoint = GameObject.Find("Checkpoint").GetComponent<Checkpoint>();
			// With this false, a respawn at this checkpoint uses Dr. Shadow, as checked after the
			// second death.
			checkpoint.spawnAsLightCharacter = false;
			checkpoint.checkpointAnimationObject = Level.Child(checkpoint.gameObject, "checkpoint_grp");
			Level.Clips(checkpoint.checkpointAnimationObject, "Checkpoint_W_activation", "Checkpoint_W_active");
			checkpoint.checkpointParticles = Level.Child(checkpoint.gameObject, "checkpoint_particles");
			checkpoint.checkpointParticles.AddComponent<ParticleEmitter>();
			// The crate starts at y 5 and falls to 0.5 under its rigidbody; because it is in
			// objectsToReset, it is back at 5 after the respawn.
			crate = Level.Box("Crate", new Vector3(27, 5, 0), Vector3.one, false);
			crate.AddComponent<Rigidbody>();
			crate.AddComponent<box>();
			rocks = new GameObject("Rocks");
			rocks.AddComponent<Animation>().AddClip(new AnimationClip("CollisionTriggerAnimation_fall", 10), "CollisionTriggerAnimation_fall");
			// The trap trigger at x 22 lies just past the checkpoint at x 20. Walking through it
			// starts the rocks' fall clip, and the checkpoint reset later stops that clip and
			// rewinds it to 0.
			GameObject trap = Level.Box("RockTrap", new Vector3(22, 1.5f, 0), new Vector3(1, 3, 4), true);
			trap.AddComponent<StartAnimationOnCollision>().objectsWithAnimation = new[] { rocks };
			checkpoint.objectsToReset = new[] { crate, trap };
		});
		Player player = Player.Instance;
		GameCamera camera = Singleton<GameCamera>.Instance;
		EventManager sound = EventManager.Instance;

		Play.Hold(2.2f, KeyCode.LeftArrow); // into the death zone at x=-15
		Assert.True(player.isDying);
		Assert.Equal(GlobalNames.CamState.Static, camera.GetState());
		Assert.StartsWith("dying_0", Playing(player.mrLight.animation));
		Assert.Single(sound.Posted, "SFX_Misc_Empty_Impact PlaySound");
		RunUntilDying(false);
		Assert.Equal(1, Game.Instance.amountOfDeaths);
		Assert.True(player.isMrLight);
		Assert.Equal(0, player.newLightDeterminationScript.timeInFalseMedium); // 1.8 s in the dark before, starts over
		Assert.Equal(0, player.mrLight.transform.position.x, 1);
		Assert.StartsWith("Light_spawn", Playing(player.mrLight.animation));
		Assert.Equal(GlobalNames.CamState.Character, camera.GetState());

		Play.Hold(2.8f, KeyCode.RightArrow); // through the spot, past the checkpoint at x=20
		Assert.Same(checkpoint, player.currentCheckpoint);
		Assert.Equal("Checkpoint_W_activation", Playing(checkpoint.checkpointAnimationObject.animation));
		Assert.True(checkpoint.checkpointParticles.GetComponent<ParticleEmitter>().emit);
		Assert.Equal(0.5f, crate.transform.position.y, 1);
		Assert.Equal("CollisionTriggerAnimation_fall", Playing(rocks.animation));
		// Past the spot the darkness lasts the 3 s killTime, and the respawn then happens at the
		// checkpoint.
		RunUntilDying(true); // dark past the spot for killTime
		RunUntilDying(false);
		Assert.Equal(2, Game.Instance.amountOfDeaths);
		Assert.False(player.isMrLight);
		Assert.Equal(20, player.drShadow.transform.position.x, 1);
		Assert.Equal(5, crate.transform.position.y, 1);
		Assert.Equal(GlobalNames.CamState.Character, camera.GetState());
		// Two more seconds show there is no further death and the rocks stay stopped. The
		// checkpoint sound is posted once, despite both passing and respawning there.
		Play.Run(2);
		Assert.Equal("", Playing(rocks.animation));
		Assert.Equal(0, rocks.animation["CollisionTriggerAnimation_fall"].time);
		Assert.Equal(2, Game.Instance.amountOfDeaths);
		Assert.Single(sound.Posted, "SFX_Misc_Checkpoint_Active PlaySound");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PhasesCycleAndTheArcDeathZoneKillsOnlyWhileActiveThenItsPhaseIsRebuilt()
	{
		phaseChange phases = null;
		ExampleLevelWith(false, () =>
		{
			Game.Instance.Settings.playerSettings.killTime = 100;
			GameObject first = new GameObject("PhaseA"), arc = new GameObject("PhaseB");
			// Both phase objects become prefabs that phaseChange instantiates, which is why the
			// checks look for the "(Clone)" names.
			Engine.MakeAsset(first);
			Engine.MakeAsset(arc);
			L8S2AnimatedDeathzone zone = arc.AddComponent<L8S2AnimatedDeathzone>();
			// Transition times of 0.5 s against the 1 s clips make the deactivation clip run at
			// speed 1 / 0.5 = 2, as asserted at the end.
			zone.activationTimeSeconds = zone.deactivationTimeSeconds = 0.5f;
			AnimationClip cycle = new AnimationClip("arc_cycle", 4) { wrapMode = WrapMode.Loop };
			cycle.AddEvent(new AnimationEvent { time = 1, functionName = "prepareToActivate" });
			cycle.AddEvent(new AnimationEvent { time = 3, functionName = "prepareToDeactivate" });
			arc.AddComponent<Animation>().AddClip(cycle, cycle.name);
			arc.animation.clip = cycle;
			GameObject blitz = Level.Child(arc, "blitz");
			blitz.tag = "Todeszone_Blitz";
			Level.Clips(blitz, "deathZoneArcInactive_1", "deathZoneArcActivation_1", "deathZoneArcActive_1", "deathZoneArcDeactivation_1");
			// The main trigger spans the start, so the player standing still is inside it when the
			// zone turns active.
			GameObject main = Level.Box("main", new Vector3(0, 1.5f, 0), new Vector3(4, 3, 4), true); // around the start
			main.transform.parent = arc.transform;
			main.tag = "Todeszone_Main";
			main.AddComponent<DeathZone>();
			phases = new GameObject("Phases").AddComponent<phaseChange>();
			phases.phasen = new[] {
				new phaseChange.Phase { phase = first, timeInPhase = 1, startDelay = 1.2f }, // still waiting when the arc comes
				new phaseChange.Phase { phase = arc, timeInPhase = 100, startDelay = 0.5f, dieDelay = 1 } };
		});
		Player player = Player.Instance;
		EventManager sound = EventManager.Instance;
		Assert.Equal(0, phases.currentPhase);
		Assert.NotNull(GameObject.Find("PhaseA(Clone)"));
		// PhaseA's timeInPhase of 1 s has ended by 1.1 s, so its clone is gone and phase 1 is
		// current.
		Play.Run(1.1f);
		Assert.Equal(1, phases.currentPhase);
		Assert.Null(GameObject.Find("PhaseA(Clone)"));
		GameObject arcPhase = GameObject.Find("PhaseB(Clone)");
		// Phase B starts at about 1 s, and its cycle starts 0.5 s later. The activation event
		// comes 1 s into the cycle, at about 2.5 s, so at 2.8 s only the activation sound is
		// playing. With the 0.5 s activation time the zone kills by 3.2 s.
		Play.Run(1.7f); // arc starts 0.5 s after the phase; activation 1 s into its cycle
		Assert.False(player.isDying);
		Assert.True(sound.IsPlaying("SFX_Deathzone_Activation"));
		Play.Run(0.4f);
		Assert.True(player.isDying);
		Assert.Equal("deathZoneArcActive_1", Playing(arcPhase.transform.Find("blitz").animation));
		Assert.Equal(new[] { "SFX_Deathzone_Active" }, sound.Playing.Where(p => p.Value == arcPhase).Select(p => p.Key));
		// The death destroys the arc clone and instantiates a new one; the old reference then
		// compares equal to null under Unity's destroyed-object equality.
		RunUntilDying(false); // rebuilds the arc phase
		Assert.Equal(1, phases.currentPhase);
		Assert.True(arcPhase == null);
		arcPhase = GameObject.Find("PhaseB(Clone)");
		Assert.NotNull(arcPhase);
		Play.Hold(1.0f, KeyCode.RightArrow); // out of the zone
		Play.Run(4.0f); // dieDelay 1 s, active at 2.5 s into the arc, deactivated at 4 s
		Assert.False(player.isDying);
		Assert.Equal(1, Game.Instance.amountOfDeaths);
		Assert.False(arcPhase.GetComponentInChildren<DeathZone>().deathZoneIsActive);
		Assert.Equal(new[] { "SFX_Deathzone_Inactive" }, sound.Playing.Where(p => p.Value == arcPhase).Select(p => p.Key));
		Assert.Equal(2, arcPhase.transform.Find("blitz").animation["deathZoneArcDeactivation_1"].speed); // its 1 s in the 0.5 s
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ALiftKeepsMrLightOnItAndADissolvingPlatformGivesWayAndComesBack()
	{
		GameObject lift = null, platform = null;
		ExampleLevelWith(false, () =>
		{
			Game.Instance.Settings.playerSettings.killTime = 100;
			// The kinematic lift rises from y 0.5 to 1.5 over the 1.0 s of runs before the height
			// check, moving 1 unit in y and 0.5 in x per second.
			lift = Level.Box("Lift", new Vector3(0, 0.5f, 0), new Vector3(4, 0.5f, 4), false); // under the start
			lift.AddComponent<Rigidbody>().isKinematic = true;
			lift.AddComponent<LinearMovePlatform>().movement = new Vector3(0.5f, 1, 0);
			// The trigger reaches from the lift's top face at +0.25 up to +1.25, just where a
			// rider stands.
			BoxCollider zone = Level.Child(lift, "AntiFalltrough").AddComponent<BoxCollider>(); // above the lift's top
			zone.center = new Vector3(0, 0.75f, 0);
			zone.size = new Vector3(4, 1, 4);
			zone.isTrigger = true;
			zone.gameObject.AddComponent<AntiFalltrough>().achtungNichtInL3PreventVerticalFallthrough = true;
			// The small bird starts inside the zone and moves out of it. An unchanged carried
			// distance afterwards shows that one body leaving does not drop the player.
			GameObject bird = Level.Box("Bird", new Vector3(0, 1.2f, 1.5f), new Vector3(0.2f, 0.2f, 0.2f), false); // flies out of the zone
			bird.AddComponent<Rigidbody>().isKinematic = true;
			bird.AddComponent<LinearMovePlatform>().movement = new Vector3(0, 1, 1);
			platform = Level.Box("DissolvingMesh", new Vector3(-5, 0.1f, 0), new Vector3(4, 0.2f, 4), false);
			platform.AddComponent<MeshRenderer>();
			Level.Clips(platform, "L8_platformColorStand", "L8_platformColorRegeneration", "L8_platformColorCollapse");
			DisolvingPlatform dissolving = Level.Box("DissolvingPlatform", new Vector3(-5, 0.7f, 0), new Vector3(4, 1, 4), true).AddComponent<DisolvingPlatform>();
			dissolving.platform = platform;
			dissolving.timeToDisolve = dissolving.timeDisolved = 0.5f;
			dissolving.resetTime = 1;
		});
		Transform mrLight = Player.Instance.mrLight.transform;
		// Runs 0.3 s and returns how far Mr. Light moved in x during it.
		System.Func<float> carried = () => { float x = mrLight.position.x; Play.Run(0.3f); return mrLight.position.x - x; };
		Play.Run(0.2f);
		float early = carried();
		Play.Run(0.2f); // the bird leaves the zone
		Assert.Equal(early, carried(), 2); // carried on as before
		// Standing on the lift puts his y at its centre plus half its 0.5 height.
		Assert.Equal(lift.transform.position.y + 0.25f, mrLight.position.y, 2);
		Assert.Equal(1.5f, lift.transform.position.y, 1);

		Play.Hold(1.1f, KeyCode.LeftArrow); // off the lift onto the platform
		Play.Run(0.1f);
		// 0.2 is the platform's top: its centre 0.1 plus half its 0.2 height.
		Assert.Equal(0.2f, mrLight.position.y, 2);
		Assert.Equal("L8_platformColorStand", Playing(platform.animation));
		// After the 0.5 s timeToDisolve the collider is off and he drops to the ground at 0.
		Play.Run(0.4f);
		Assert.False(platform.collider.enabled);
		Assert.Equal("L8_platformColorCollapse", Playing(platform.animation));
		Assert.Equal(0, mrLight.position.y, 2);
		Play.Run(1.5f); // collapse clip (1 s) + timeDisolved
		Assert.True(platform.collider.enabled);
		Assert.Empty(Engine.Errors);
	}
}
