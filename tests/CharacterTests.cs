using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The two characters, the switch between them and the crates, played from the example's level
/// (plus the few objects a scene would add: walls, a lift, switch zones, a crate) with keys.
/// Mr. Light stays in the spot light at x 7..13; Dr. Shadow stays out of it.
/// </summary>
public class CharacterTests
{
	static bool Posted(string e) { return Fabric.EventManager.Instance.Posted.Contains(e + " PlaySound"); }

	/// <summary>Runs frames until the condition holds (at most the given seconds); says whether it held.</summary>
	static bool Until(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds; t += Program.FrameTime)
		{
			if (done()) return true;
			Engine.Step(Program.FrameTime);
		}
		return done();
	}

	static GameObject Solid(string name, Vector3 position, Vector3 size)
	{
		GameObject box = Level.Box(name, position, size, false);
		box.layer = LayerMask.NameToLayer("Env");
		return box;
	}

	static GameObject Lift(Vector3 position, float width, float speed)
	{
		GameObject lift = Solid("Lift", position, new Vector3(width, 0.5f, 4));
		lift.collider.sharedMaterial = new PhysicMaterial("Metal");
		lift.AddComponent<Rigidbody>().isKinematic = true;
		lift.AddComponent<LinearMovePlatform>().movement = new Vector3(speed, 0, 0);
		return lift;
	}

	/// <summary>A second spot light, high over x 14, as a level lights the stretch Mr. Light plays on.</summary>
	static void SpotLight(float x)
	{
		GameObject spot = new GameObject("SpotLight2");
		spot.transform.position = new Vector3(x, 14, 0);
		spot.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		Light light = spot.AddComponent<Light>();
		light.type = LightType.Spot;
		light.spotAngle = 60;
		spot.AddComponent<SphereCollider>().radius = 14;
		spot.AddComponent<GameplayLight>();
	}

	[Fact]
	public void MrLightRidesALiftGhostJumpsLandsJumpsHigherWhenHeldRunsAndLeavesAFadingTrail()
	{
		Play.ExampleLevel();
		SpotLight(14);
		GameObject lift = Lift(new Vector3(10, 2.45f, 0), 4, -0.5f);
		PlayerControllerMrLight light = Player.Instance.mrLight.Movement;
		Animation clips = light.animation;
		TrailRenderer trail = light.GetComponent<TrailRenderer>();
		light.transform.position = new Vector3(11, 2.7f, 0);

		// stands on the lift and rides it
		Play.Run(0.5f);
		Assert.True(light.controller.isGrounded);
		Assert.Equal(lift.transform, light.activePlatform);
		Assert.InRange(light.transform.position.x, 10.7f, 10.85f);

		// walks off its right edge and jumps just after leaving it
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.True(Until(() => !light.controller.isGrounded, 3));
		Assert.True(light.speed < light.maxRunSpeed && clips.IsPlaying("walk") && Posted("SFX_Steps_Metal_Light_Walk"));
		Play.Run(0.06f);
		float ledge = light.transform.position.y;
		Play.Press(KeyCode.Space);
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.True(light.IsJumping && clips.IsPlaying("jump") && Posted("SFX_Chars_Light_Jump"));
		Play.Run(0.1f);
		Assert.True(light.transform.position.y > ledge + 0.3f);
		// falls with gravity and lands on the wooden floor
		Assert.True(Until(() => light.controller.isGrounded, 3));
		Assert.Equal(0, light.transform.position.y, 2);
		Assert.True(clips.IsPlaying("land") && Posted("SFX_Steps_Wood_Land"));

		// a tap is a hop; holding Jump goes higher
		Func<float, float> jump = hold =>
		{
			float top = 0;
			Input.SetKey(KeyCode.Space, true);
			Play.Run(hold);
			Input.SetKey(KeyCode.Space, false);
			Until(() => { top = Math.Max(top, light.transform.position.y); return light.controller.isGrounded; }, 3);
			return top;
		};
		float hop = jump(0.02f), high = jump(0.2f);
		Assert.InRange(hop, 0.2f, 1);
		Assert.True(high > hop + 2);

		// turns left and runs (the ramp goes on from the first walk), then stops and the trail fades
		Input.SetKey(KeyCode.LeftArrow, true);
		Assert.True(Until(() => light.isRunning, 2));
		Play.Run(0.35f);
		Assert.InRange(light.transform.eulerAngles.y, 265, 275);
		Assert.True(clips.IsPlaying("run") && trail.enabled && trail.time == 5);
		Assert.True(Posted("SFX_Chars_Light_Start_Run") && Posted("SFX_Steps_Wood_Light_Run"));
		Input.SetKey(KeyCode.LeftArrow, false);
		Play.Run(0.5f);
		Assert.True(trail.time < 5 && trail.enabled && !light.IsMoving);
		Play.Run(1);
		Assert.False(trail.enabled);
		Assert.False(Player.Instance.isDying);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DrShadowDashesWalksUpAWallAlongTheCeilingDropsAndRidesALift()
	{
		// Mr. Light jumps in the light and leaves it: switching then gives Dr. Shadow a dash
		Play.ExampleLevel();
		PlayerControllerMrLight light = Player.Instance.mrLight.Movement;
		Shadowmovement shadow = Player.Instance.drShadow.Movement;
		light.transform.position = new Vector3(10, 0, 0);
		Play.Hold(0.3f, KeyCode.RightArrow);
		Input.SetKey(KeyCode.Space, true);
		Assert.True(Until(() => shadow.dashAvailable, 1));
		Vector3 momentum = light.controller.velocity;
		Play.Press(KeyCode.LeftControl);
		Input.SetKey(KeyCode.Space, false);
		Assert.False(Player.Instance.isMrLight);
		Assert.True(Player.Instance.drShadow.ShadowModel.animation.IsPlaying("dash"));
		Assert.True(shadow.rigidbody.velocity.x > momentum.x + 9 && shadow.rigidbody.velocity.y > momentum.y + 8);
		Assert.Empty(Engine.Errors);

		// away from the light: walks left to a wall, up it (Up), along the ceiling (Right), drops
		// (Jump) and glues onto a lift that carries it
		Play.ExampleLevel();
		shadow = Player.Instance.drShadow.Movement;
		Animation clips = Player.Instance.drShadow.ShadowModel.animation;
		Solid("Wall", new Vector3(-8, 3, 0), new Vector3(1, 6, 4));
		Solid("Ceiling", new Vector3(-4, 6.5f, 0), new Vector3(7, 1, 4));
		Lift(new Vector3(-2.5f, 2.75f, 0), 3, 0.5f);
		Play.Press(KeyCode.LeftControl);
		Input.SetKey(KeyCode.LeftArrow, true);
		Play.Run(0.3f);
		Assert.True(shadow.m_isGrounded && clips.IsPlaying("walk_straight") && Posted("SFX_Steps_Wood_Shadow_Walk"));
		Assert.True(Until(() => shadow.transform.up.x > 0.99f, 1.5f));
		Input.SetKey(KeyCode.LeftArrow, false);
		Input.SetKey(KeyCode.UpArrow, true);
		Assert.True(Until(() => shadow.transform.up.y < -0.99f, 1.5f));
		Assert.Equal(6, shadow.transform.position.y, 1);
		Input.SetKey(KeyCode.UpArrow, false);
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.True(Until(() => shadow.transform.position.x > -4.2f, 1));
		Input.SetKey(KeyCode.RightArrow, false);
		Play.Run(0.4f);
		Assert.True(shadow.m_isGrounded && shadow.transform.position.y > 5.9f);
		Play.Press(KeyCode.Space);
		Assert.True(!shadow.m_isGrounded && clips.IsPlaying("Drop_Top") && clips.IsPlaying("drop"));
		Assert.True(Until(() => shadow.m_isGlueing, 1));
		Assert.True(Until(() => shadow.m_isGrounded && shadow.isOnMovingPlatform, 1));
		Assert.True(Posted("SFX_Steps_Wood_Land"));
		Play.Run(0.3f);
		float x = shadow.transform.position.x;
		Play.Run(0.5f);
		Assert.Equal(x + 0.25f, shadow.transform.position.x, 1);
		Assert.Equal(3, shadow.transform.position.y, 1);
		Assert.StartsWith("idle", string.Join(",", Level.ShadowClips.Where(clips.IsPlaying)));
		Assert.False(Player.Instance.isDying);
		Assert.Empty(Engine.Errors);
	}

	static SwitchPlayer Zone(float x, bool toLight)
	{
		SwitchPlayer zone = Level.Box("SwitchZone", new Vector3(x, 1.5f, 0), new Vector3(2, 3, 4), true).AddComponent<SwitchPlayer>();
		zone.switchToLight = toLight;
		return zone;
	}

	[Fact]
	public void SwitchSwapsInPlaceKeepsMomentumWaitsForCooldownIsRefusedWhilePausedDyingOrBlockedAndZonesForceIt()
	{
		Play.ExampleLevel();
		Zone(-4, false);
		SwitchPlayer delayed = Zone(-10, true);
		delayed.waitTimeUntilSwitch = 1;
		delayed.SwitchWithBulletTime = true;
		delayed.BulletTimeTimeScaleAdaptationSpeed = 3;
		Player player = Player.Instance;
		PlayerControllerMrLight light = player.mrLight.Movement;
		Shadowmovement shadow = player.drShadow.Movement;
		ParticleSystem switchParticles = player.drShadow.transform.FindChild(Switch.SWITCH_EMITTERDRSHADOW).GetComponent<ParticleSystem>();
		ParticleEmitter cooldownParticles = player.drShadow.transform.FindChild(Switch.COOLDOWN_EMITTER).GetComponent<ParticleEmitter>();

		// in the air: Dr. Shadow takes Mr. Light's place and speed
		Play.Hold(0.3f, KeyCode.RightArrow);
		Input.SetKey(KeyCode.Space, true);
		Play.Run(0.1f);
		Vector3 at = light.transform.position, speed = light.controller.velocity;
		Input.SetKey(KeyCode.LeftControl, true);
		Engine.Step(Program.FrameTime);
		Input.SetKey(KeyCode.LeftControl, false);
		Input.SetKey(KeyCode.Space, false);
		Assert.False(player.isMrLight);
		Assert.False(light.gameObject.activeSelf);
		Assert.Equal(at, shadow.transform.position);
		Assert.True(speed.y > 5 && speed.x > 0.5f && (shadow.rigidbody.velocity - speed).magnitude < 0.01f);
		Assert.True(Posted("SFX_Chars_SwitchSound2") && switchParticles.isPlaying);

		// the cooldown refuses a second press, then its particles flash at 0.6 s
		Play.Press(KeyCode.LeftControl);
		Assert.False(player.isMrLight);
		Play.Run(0.58f);
		Assert.True(cooldownParticles.emit);
		Play.Run(0.15f);
		Assert.False(cooldownParticles.emit);

		// back to Mr. Light where Dr. Shadow is
		at = shadow.transform.position;
		Play.Press(KeyCode.LeftControl);
		Assert.True(player.isMrLight && Posted("SFX_Chars_SwitchSound"));
		Assert.Equal(at.x, light.transform.position.x, 0);

		// not while paused, not while dying
		Play.Press(KeyCode.Escape);
		Assert.True(Until(() => Game.Instance.isPaused, 1));
		Play.Run(1);
		Play.Press(KeyCode.LeftControl);
		Play.Press(KeyCode.Escape);
		Assert.True(Until(() => !Game.Instance.isPaused, 1));
		Assert.True(player.isMrLight);
		Assert.True(Until(() => player.isDying, 2));
		Play.Press(KeyCode.LeftControl);
		Assert.True(player.isMrLight);
		Assert.True(Until(() => !player.isDying, 3));

		// a zone switches at once and blocks the button while Dr. Shadow stays in it
		Input.SetKey(KeyCode.LeftArrow, true);
		Assert.True(Until(() => !player.isMrLight, 3));
		Input.SetKey(KeyCode.LeftArrow, false);
		Play.Run(0.6f);
		Play.Press(KeyCode.LeftControl);
		Assert.False(player.isMrLight || player.switchScript.allowSwitching);
		Input.SetKey(KeyCode.LeftArrow, true);
		Assert.True(Until(() => player.switchScript.allowSwitching, 1));

		// the next zone eases into bullet time, holds it for its 0.1 s (2 s real), waits while
		// paused, eases back and then switches to Mr. Light
		Assert.True(Until(() => Time.timeScale < 1, 1));
		Input.SetKey(KeyCode.LeftArrow, false);
		Assert.True(Posted("SFX_Bullettime_Start"));
		Assert.True(Until(() => Time.timeScale == 0.05f, 2));
		Play.Run(1);
		Assert.Equal(0.05f, Time.timeScale);
		Play.Press(KeyCode.Escape);
		Assert.True(Until(() => Game.Instance.isPaused, 1));
		Play.Run(2);
		Assert.Equal(0, Time.timeScale);
		Play.Press(KeyCode.Escape);
		Assert.True(Until(() => !Game.Instance.isPaused, 1));
		Assert.Equal(0.05f, Time.timeScale);
		Assert.False(player.isMrLight);
		Assert.True(Until(() => Time.timeScale == 1, 2.5f));
		Assert.True(Until(() => player.isMrLight, 1));
		Assert.Empty(Engine.Errors);
	}
}
