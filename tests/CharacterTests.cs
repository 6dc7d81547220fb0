using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Keys played on the example's level plus what a scene would add (walls, lifts, zones, a
/// crate). Mr. Light keeps to the light, Dr. Shadow to x &lt; 0, out of it.</summary>
public class CharacterTests
{
	static bool Posted(string e) { return Fabric.EventManager.Instance.Posted.Contains(e + " PlaySound"); }
	static void Key(KeyCode key, bool down) { Input.SetKey(key, down); }

	static GameObject Solid(string name, Vector3 position, Vector3 size)
	{
		GameObject box = Level.Box(name, position, size, false);
		box.layer = LayerMask.NameToLayer("Env");
		return box;
	}

	/// <summary>A metal lift moving along x.</summary>
	static GameObject Lift(Vector3 position, float width, float speed)
	{
		GameObject lift = Solid("Lift", position, new Vector3(width, 0.5f, 4));
		lift.collider.sharedMaterial = new PhysicMaterial("Metal");
		lift.AddComponent<Rigidbody>().isKinematic = true;
		lift.AddComponent<LinearMovePlatform>().movement = new Vector3(speed, 0, 0);
		return lift;
	}

	[Fact]
	public void MrLightRidesJumpsOffALedgeLandsRunsAndLeavesAFadingTrail()
	{
		Play.ExampleLevel();
		// a second, high spot light over the stretch Mr. Light plays on
		GameObject spot = new GameObject("SpotLight2");
		spot.transform.position = new Vector3(14, 14, 0);
		spot.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		spot.AddComponent<Light>().type = LightType.Spot;
		spot.GetComponent<Light>().spotAngle = 60;
		spot.AddComponent<SphereCollider>().radius = 14;
		spot.AddComponent<GameplayLight>();
		GameObject lift = Lift(new Vector3(10, 2.45f, 0), 4, -0.5f);
		PlayerControllerMrLight light = Player.Instance.mrLight.Movement;
		Animation clips = light.animation;
		TrailRenderer trail = light.GetComponent<TrailRenderer>();
		light.transform.position = new Vector3(11, 2.7f, 0);

		// stands on the lift and rides it
		Play.Run(0.5f);
		Assert.True(light.controller.isGrounded && light.activePlatform == lift.transform);
		Assert.InRange(light.transform.position.x, 10.7f, 10.85f);

		// walks off its edge and can still jump just after
		Key(KeyCode.RightArrow, true);
		Assert.True(Play.Until(() => !light.controller.isGrounded, 3));
		Assert.True(light.speed < light.maxRunSpeed && clips.IsPlaying("walk") && Posted("SFX_Steps_Metal_Light_Walk"));
		Play.Run(0.06f);
		Play.Press(KeyCode.Space);
		Key(KeyCode.RightArrow, false);
		Assert.True(light.IsJumping && clips.IsPlaying("jump") && Posted("SFX_Chars_Light_Jump"));
		// falls with gravity and lands on the wooden floor
		Assert.True(Play.Until(() => light.controller.isGrounded, 3) && light.transform.position.y < 0.01f);
		Assert.True(clips.IsPlaying("land") && Posted("SFX_Steps_Wood_Land"));

		// a tap is a hop; holding Jump goes higher
		Func<float, float> jump = hold =>
		{
			float top = 0;
			Key(KeyCode.Space, true);
			Play.Run(hold);
			Key(KeyCode.Space, false);
			Play.Until(() => { top = Math.Max(top, light.transform.position.y); return light.controller.isGrounded; }, 3);
			return top;
		};
		float hop = jump(0.02f), high = jump(0.2f);
		Assert.True(hop > 0.2f && hop < 1 && high > hop + 2);

		// turns left and runs, then stops and the trail fades
		Key(KeyCode.LeftArrow, true);
		Assert.True(Play.Until(() => light.isRunning, 2));
		Play.Run(0.35f);
		Assert.InRange(light.transform.eulerAngles.y, 265, 275);
		Assert.True(clips.IsPlaying("run") && trail.enabled && trail.time == 5);
		Assert.True(Posted("SFX_Chars_Light_Start_Run") && Posted("SFX_Steps_Wood_Light_Run"));
		Key(KeyCode.LeftArrow, false);
		Play.Run(0.5f);
		Assert.True(trail.time < 5 && trail.enabled && !light.IsMoving);
		Play.Run(1);
		Assert.False(trail.enabled || Player.Instance.isDying);

		// a walking jump to the left (stick half pushed) keeps its way when the stick is let go in the air
		Game.Instance.Settings.playerSettings.killTime = 100; // out of the light
		light.transform.position = new Vector3(24, 0, 0);
		Input.SetAxis("Horizontal", -0.4f);
		Assert.True(Play.Until(() => light.speed > 4, 2));
		Key(KeyCode.Space, true);
		Play.Run(0.1f);
		Input.SetAxis("Horizontal", 0);
		Play.Run(0.1f);
		Key(KeyCode.Space, false);
		float pace = light.controller.velocity.x, slowest = -100;
		Assert.True(Play.Until(() => { if (!light.controller.isGrounded) slowest = Math.Max(slowest, light.controller.velocity.x); return light.controller.isGrounded; }, 3));
		Assert.True(pace < -4 && slowest <= pace, pace + " " + slowest);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DrShadowDashesClimbsAWallAndCeilingDropsAndRidesALift()
	{
		// Mr. Light jumps in the light and leaves it: switching then gives Dr. Shadow a dash
		Play.ExampleLevel();
		PlayerControllerMrLight light = Player.Instance.mrLight.Movement;
		Shadowmovement shadow = Player.Instance.drShadow.Movement;
		light.transform.position = new Vector3(10, 0, 0);
		Play.Hold(0.3f, KeyCode.RightArrow);
		Key(KeyCode.Space, true);
		Assert.True(Play.Until(() => shadow.dashAvailable, 1));
		Vector3 momentum = light.controller.velocity;
		Play.Press(KeyCode.LeftControl);
		Key(KeyCode.Space, false);
		Assert.True(!Player.Instance.isMrLight && Player.Instance.drShadow.ShadowModel.animation.IsPlaying("dash"));
		Assert.True(shadow.rigidbody.velocity.x > momentum.x + 9 && shadow.rigidbody.velocity.y > momentum.y + 8);
		Assert.Empty(Engine.Errors);

		// walks to a wall, up it (Up), along the ceiling (Right), drops (Jump), glues onto a lift
		Play.ExampleLevel();
		shadow = Player.Instance.drShadow.Movement;
		Animation clips = Player.Instance.drShadow.ShadowModel.animation;
		Play.Press(KeyCode.LeftControl);
		// lifted off the wooden floor, he falls back onto it with its land sound
		shadow.transform.position = new Vector3(0, 2, 0);
		Assert.True(Play.Until(() => !shadow.m_isGrounded, 0.1f) && Play.Until(() => shadow.m_isGrounded, 1));
		Assert.True(Posted("SFX_Steps_Wood_Land"));
		Play.Run(1); // the land clip ends
		Solid("Wall", new Vector3(-8, 3, 0), new Vector3(1, 6, 4));
		Solid("Ceiling", new Vector3(-4, 6.5f, 0), new Vector3(7, 1, 4));
		Lift(new Vector3(-2.5f, 2.75f, 0), 3, 0.5f);
		Key(KeyCode.LeftArrow, true);
		Play.Run(0.3f);
		Assert.True(shadow.m_isGrounded && clips.IsPlaying("walk_straight") && Posted("SFX_Steps_Wood_Shadow_Walk"));
		Assert.True(Play.Until(() => shadow.transform.up.x > 0.99f, 1.5f));
		Key(KeyCode.LeftArrow, false);
		Key(KeyCode.UpArrow, true);
		Assert.True(Play.Until(() => shadow.transform.up.y < -0.99f, 1.5f) && shadow.transform.position.y > 5.9f);
		Key(KeyCode.UpArrow, false);
		Key(KeyCode.RightArrow, true);
		Assert.True(Play.Until(() => shadow.transform.position.x > -4.2f, 1));
		Key(KeyCode.RightArrow, false);
		Play.Run(0.4f);
		Play.Press(KeyCode.Space);
		Assert.True(!shadow.m_isGrounded && clips.IsPlaying("Drop_Top") && clips.IsPlaying("drop"));
		Assert.True(Play.Until(() => shadow.m_isGlueing, 1));
		Assert.True(Play.Until(() => shadow.m_isGrounded && shadow.isOnMovingPlatform, 1));
		Assert.Equal(2, Fabric.EventManager.Instance.Posted.Count(p => p == "SFX_Steps_Wood_Land PlaySound")); // and again on the lift
		Play.Run(0.3f);
		float x = shadow.transform.position.x;
		Play.Run(0.5f);
		Assert.True((shadow.transform.position - new Vector3(x + 0.25f, 3, 0)).magnitude < 0.05f);
		Assert.StartsWith("idle", string.Join(",", Level.ShadowClips.Where(clips.IsPlaying)));
		Assert.Empty(Engine.Errors);

		// at a ledge's edge, with a wall across the gap ahead, he stays there
		Play.ExampleLevel();
		shadow = Player.Instance.drShadow.Movement;
		Play.Press(KeyCode.LeftControl);
		Solid("Ledge", new Vector3(45, 1.5f, 0), new Vector3(4, 3, 4));
		Solid("Wall", new Vector3(48.9f, 3, 0), new Vector3(1, 6, 4));
		shadow.transform.position = new Vector3(46, 3, 0);
		Play.Hold(1, KeyCode.RightArrow);
		Assert.InRange(shadow.transform.position.x, 46, 48);
		Assert.Empty(Engine.Errors);
	}

	static SwitchPlayer Zone(float x, float width, bool toLight)
	{
		SwitchPlayer zone = Level.Box("Zone", new Vector3(x, 1.5f, 0), new Vector3(width, 3, 4), true).AddComponent<SwitchPlayer>();
		zone.switchToLight = toLight;
		return zone;
	}

	[Fact]
	public void SwitchKeepsPlaceAndMomentumHasACooldownAndZonesForceIt()
	{
		Play.ExampleLevel();
		Zone(-4, 4, false);
		SwitchPlayer delayed = Zone(-10, 2, true);
		delayed.waitTimeUntilSwitch = 1;
		delayed.SwitchWithBulletTime = true;
		delayed.BulletTimeTimeScaleAdaptationSpeed = 3;
		Player player = Player.Instance;
		PlayerControllerMrLight light = player.mrLight.Movement;
		Shadowmovement shadow = player.drShadow.Movement;
		Transform shadowParts = player.drShadow.transform;

		// in the air: Dr. Shadow takes Mr. Light's place and speed
		Play.Hold(0.3f, KeyCode.RightArrow);
		Key(KeyCode.Space, true);
		Play.Run(0.1f);
		Vector3 at = light.transform.position, speed = light.controller.velocity;
		Key(KeyCode.LeftControl, true);
		Engine.Step(Program.FrameTime);
		Key(KeyCode.LeftControl, false);
		Key(KeyCode.Space, false);
		Assert.False(player.isMrLight || light.gameObject.activeSelf);
		Assert.Equal(at, shadow.transform.position);
		Assert.True(speed.y > 5 && speed.x > 0.5f && (shadow.rigidbody.velocity - speed).magnitude < 0.01f);
		Assert.True(Posted("SFX_Chars_SwitchSound2") && shadowParts.GetComponentInChildren<ParticleSystem>().isPlaying);

		// the cooldown refuses a second press, then its particles flash at 0.6 s
		Play.Press(KeyCode.LeftControl);
		Assert.False(player.isMrLight);
		Play.Run(0.58f);
		ParticleEmitter cooldown = shadowParts.FindChild(Switch.COOLDOWN_EMITTER).GetComponent<ParticleEmitter>();
		Assert.True(cooldown.emit);
		Play.Run(0.15f);
		Assert.False(cooldown.emit);

		// back to Mr. Light where Dr. Shadow is
		at = shadow.transform.position;
		Play.Press(KeyCode.LeftControl);
		Assert.True(player.isMrLight && Posted("SFX_Chars_SwitchSound"));
		Assert.Equal(at.x, light.transform.position.x, 0);

		// not while paused, not while dying
		Play.Press(KeyCode.Escape);
		Assert.True(Play.Until(() => Game.Instance.isPaused, 1));
		Play.Run(1);
		Play.Press(KeyCode.LeftControl);
		Play.Press(KeyCode.Escape);
		Assert.True(Play.Until(() => !Game.Instance.isPaused, 1));
		Assert.True(player.isMrLight);
		Assert.True(Play.Until(() => player.isDying, 2));
		Play.Press(KeyCode.LeftControl);
		Assert.True(player.isMrLight);
		Assert.True(Play.Until(() => !player.isDying, 3));

		// a zone switches at once and blocks the button while Dr. Shadow stays in it
		Key(KeyCode.LeftArrow, true);
		Assert.True(Play.Until(() => !player.isMrLight, 3));
		Key(KeyCode.LeftArrow, false);
		Play.Run(0.6f);
		Play.Press(KeyCode.LeftControl);
		Assert.False(player.isMrLight || player.switchScript.allowSwitching);
		Key(KeyCode.LeftArrow, true);
		Assert.True(Play.Until(() => player.switchScript.allowSwitching, 1));
		// out of it (his glue trigger still in it) the button switches again
		Key(KeyCode.LeftArrow, false);
		Play.Run(0.3f);
		Play.Press(KeyCode.LeftControl);
		Assert.True(player.isMrLight);
		Play.Run(0.6f);
		Play.Press(KeyCode.LeftControl);
		Assert.False(player.isMrLight);
		Key(KeyCode.LeftArrow, true);

		// the next zone eases into bullet time after half its 1 s wait, holds it 0.1 s (2 s real)
		// but not while paused, eases back and switches to Mr. Light
		Assert.True(Play.Until(() => Posted("SFX_Bullettime_Start"), 1));
		Key(KeyCode.LeftArrow, false);
		Play.Run(0.4f);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Until(() => Time.timeScale < 1, 0.2f));
		Assert.True(Play.Until(() => Time.timeScale == 0.05f, 2));
		Play.Run(1);
		Assert.Equal(0.05f, Time.timeScale);
		Play.Press(KeyCode.Escape);
		Assert.True(Play.Until(() => Game.Instance.isPaused, 1));
		Play.Run(2);
		Assert.Equal(0, Time.timeScale);
		Play.Press(KeyCode.Escape);
		Assert.True(Play.Until(() => !Game.Instance.isPaused, 1) && Time.timeScale == 0.05f && !player.isMrLight);
		Assert.True(Play.Until(() => Time.timeScale == 1, 2.5f) && Play.Until(() => player.isMrLight, 1));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DrShadowCarriesACrateThatResetsAndMrLightPushesABall()
	{
		// the level plus a crate (pivot at its bottom), a checkpoint that resets it and a ball
		GameObject crate = null, ball = null;
		Play.ExampleLevel();
		Engine.SceneBuilder = scene =>
		{
			Level.Build(scene);
			crate = Level.Box("Crate", new Vector3(-7, 0, 0), new Vector3(2, 2, 2), false);
			crate.GetComponent<BoxCollider>().center = Vector3.up;
			crate.tag = "MoveableObstacles";
			crate.layer = LayerMask.NameToLayer("crate");
			crate.AddComponent<Rigidbody>();
			crate.AddComponent<box>().boxMaterial = Level.Child(crate, "crate_msh");
			crate.GetComponent<box>().boxMaterial.AddComponent<MeshRenderer>();
			GameObject gate = Level.Box("CrateCheckpoint", new Vector3(-2, 1.5f, 0), new Vector3(1, 3, 4), true);
			Checkpoint checkpoint = gate.AddComponent<Checkpoint>();
			checkpoint.SpawnTransform = Level.Child(gate, "SpawnTransform").transform;
			checkpoint.objectsToReset = new[] { crate };
			checkpoint.spawnAsLightCharacter = false;
			ball = Level.Box("Ball", new Vector3(1.5f, 0.5f, 0), Vector3.one, false);
			ball.AddComponent<Rigidbody>();
		};
		Engine.LoadScene(GlobalNames.Level.L1Wald);
		Engine.Step(Program.FrameTime);
		Player player = Player.Instance;
		Animation clips = player.drShadow.ShadowModel.animation;

		// Mr. Light walks into the ball and pushes it
		Play.Hold(0.8f, KeyCode.RightArrow);
		Assert.True(ball.rigidbody.velocity.x > 0 && ball.transform.position.x > 1.5f);

		// Dr. Shadow walks left past the checkpoint, takes the crate in reach and carries it ahead
		Play.Press(KeyCode.LeftControl);
		Key(KeyCode.LeftArrow, true);
		Key(KeyCode.LeftAlt, true);
		Assert.True(Play.Until(() => player.carryCrateScript.shadowIsCarryingACrate, 1));
		Assert.True(crate.rigidbody.isKinematic && clips.IsPlaying("Box_take") && Posted("SFX_Chars_Shadow_Pickup_Crate"));
		Play.Run(0.2f);
		Assert.True(clips.IsPlaying("BoxWalkForward"));
		Assert.InRange(player.drShadow.transform.position.x - crate.transform.position.x, 4.3f, 4.9f);
		// carried into the death zone it goes back to its start, 3 units aside: Dr. Shadow is near
		Assert.True(Play.Until(() => crate.transform.position.x > -6.5f, 1));
		Assert.Equal(new Vector3(-4, 0, 0), crate.transform.position);
		Assert.InRange(player.playerTransform.position.x, -10, -4);
		// letting go drops it
		Key(KeyCode.LeftAlt, false);
		Engine.Step(Program.FrameTime);
		Assert.False(player.carryCrateScript.shadowIsCarryingACrate || crate.rigidbody.isKinematic);
		Assert.True(clips.IsPlaying("Box_drop") && Posted("SFX_Chars_Shadow_Drop_Crate"));

		// Dr. Shadow walks into the death zone; at the respawn the checkpoint puts the crate back
		// at its very start, as the player died far from it
		Assert.True(Play.Until(() => player.isDying, 2));
		Key(KeyCode.LeftArrow, false);
		Assert.True(Play.Until(() => !player.isDying, 2));
		Assert.Equal(new Vector3(-7, 0, 0), crate.transform.position);

		// turned to it and picked up again, a switch to Mr. Light drops it
		Play.Run(0.5f);
		Play.Press(KeyCode.LeftArrow);
		Key(KeyCode.LeftAlt, true);
		Assert.True(Play.Until(() => player.carryCrateScript.shadowIsCarryingACrate, 1));
		Play.Press(KeyCode.LeftControl);
		Key(KeyCode.LeftAlt, false);
		Assert.False(!player.isMrLight || player.carryCrateScript.shadowIsCarryingACrate || crate.rigidbody.isKinematic);
		Assert.Empty(Engine.Errors);
	}
}
