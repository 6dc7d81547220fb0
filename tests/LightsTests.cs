/*
 * Builds lights into an empty engine, an empty world or the example level, steps frames, and
 * checks how each light reacts to time, to a character's position and to moving triggers. The
 * events posted to the Fabric event manager are compared to check which sounds each light played.
 * Each test ends by asserting that the engine logged no errors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LightsTests
{
	[Fact]
	public void PulsatingLightTogglesItsChildLightEveryInterval()
	{
		Engine.Reset();
		GameObject lamp = new GameObject("Lamp");
		PulsatingLight pulse = lamp.AddComponent<PulsatingLight>();
		pulse.TimeBetweenPulse = 0.5f;
		GameObject bulb = new GameObject("Bulb");
		bulb.transform.parent = lamp.transform;
		Light light = bulb.AddComponent<Light>();

		// With a 0.5 s interval stepped in 0.1 s frames, the light is still on at 0.4 s, off by
		// 0.6 s and on again by 1.1 s.
		Engine.Run(0.4f, 0.1f);
		Assert.True(light.enabled);
		Engine.Run(0.2f, 0.1f);
		Assert.False(light.enabled);
		Engine.Run(0.5f, 0.1f);
		Assert.True(light.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FollowLightTurnsOnAndFollowsMrLightInItsZoneThenGoesOffAndReturns()
	{
		Fabric.EventManager.Reset();
		Program.Start(Play.Server, Path.GetTempFileName());
		Engine.BeginScene(); // the example's level with a follow light left of the start
		// A kill time of 100 keeps Mr. Light alive in the dark while he walks to the zone and
		// back.
		Game.Instance.Settings.playerSettings.killTime = 100;
		// The zone spans x -12 to -4, left of the start.
		GameObject zone = Level.Box("FollowZone", new Vector3(-8, 2, 0), new Vector3(8, 4, 4), true);
		FollowLight follow = zone.AddComponent<FollowLight>();
		follow.angleWhenPlayerIsInZone = 40;
		follow.startAngle = 20;
		follow.returnToStart = true;
		follow.lightOffWhenNotInZone = true;
		zone.AddComponent<FollowLightSound>();
		GameObject lamp = Level.Child(zone, "Lamp");
		lamp.transform.position = new Vector3(-8, 8, 0);
		Light light = lamp.AddComponent<Light>();
		light.type = LightType.Spot;
		Engine.EndScene();
		Engine.Step(Program.FrameTime);
		Fabric.EventManager sound = Fabric.EventManager.Instance;
		Transform mrLight = Player.Instance.mrLight.transform;
		// Before he enters, the light is off at the start angle of 20.
		Assert.False(light.enabled);
		Assert.Equal(20, light.spotAngle);

		// Walking left brings him into the zone: the light turns on, widens to 40 and follows his
		// x while keeping its height of 8.
		Play.Hold(1.2f, KeyCode.LeftArrow);
		Play.Run(0.5f);
		Assert.InRange(mrLight.position.x, -11, -4);
		Assert.True(light.enabled && lamp.activeSelf);
		Assert.Equal(40, light.spotAngle);
		Assert.Equal(mrLight.position.x, lamp.transform.position.x, tolerance: 0.1);
		Assert.Equal(8, lamp.transform.position.y);

		// Leaving the zone switches the light off and restores 20. returnToStart then pulls the
		// lamp back toward -8, at least halving its distance within a second.
		Play.Hold(1.2f, KeyCode.RightArrow);
		Assert.True(mrLight.position.x > -3);
		Assert.False(light.enabled || lamp.activeSelf);
		Assert.Equal(20, light.spotAngle);
		float away = Mathf.Abs(lamp.transform.position.x + 8);
		Play.Run(1);
		Assert.True(Mathf.Abs(lamp.transform.position.x + 8) < away * 0.5f);
		// Exactly one on sound and one off sound were posted, in that order.
		Assert.Equal(new[] { "SFX_Misc_Followlight_On PlaySound", "SFX_Misc_Followlight_Off PlaySound" }, sound.Posted.Where(p => p.Contains("Followlight")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LightsMoveTurnSwitchWithTheirTriggersAndLightASwitch()
	{
		Play.EmptyWorld();
		Engine.BeginScene();
		GameObject mover = new GameObject("MovingLamp"); // runs between its waypoints, 0.1 a frame
		Level.Child(mover, "LightWayPoint").transform.position = new Vector3(0, 5, 0);
		Level.Child(mover, "LightWayPoint").transform.position = new Vector3(4, 5, 0);
		GameObject moving = Level.Child(mover, "Light");
		moving.transform.position = new Vector3(0, 5, 0);
		moving.AddComponent<Light>();
		mover.AddComponent<MovingLight>().speed = 0.1f;
		GameObject swing = new GameObject("SwingingLamp"); // 3 degrees a frame, turns back past 10
		swing.AddComponent<Light>();
		RotatingLight rotating = swing.AddComponent<RotatingLight>();
		rotating.speed = 3;
		rotating.range = 10;
		GameObject spot = new GameObject("Spot"); // on while the lift's sensor is in its zone, over a light switch
		spot.transform.position = new Vector3(20, 8, 0);
		spot.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		Light spotLight = spot.AddComponent<Light>();
		spotLight.type = LightType.Spot;
		spotLight.spotAngle = 60;
		spotLight.enabled = false;
		GameObject lightSwitch = Level.Box("LightSwitch", new Vector3(20, 1, 0), Vector3.one, false);
		lightSwitch.AddComponent<MeshRenderer>();
		LightDependentSwitch switchScript = lightSwitch.AddComponent<LightDependentSwitch>();
		ActivateAnimation opener = lightSwitch.AddComponent<ActivateAnimation>(); // opens a door while lit
		Animation door = Level.Clips(new GameObject("Door"), "open_left", "open_right");
		opener.ANIMATION_PREFIX = "open";
		opener.objectsWhichShouldBeAnimated = new[] { new GameObject("Bare").AddComponent<Animation>().gameObject, door.gameObject };
		// The sensor at 26 moves 4 a second on x, so its front reaches the zone's edge at 29 after
		// about 0.6 s and its back leaves at 31 after about 1.4 s. While it is inside, the spot is
		// on, and so is the switch under it.
		TurnOnTheLight turnOn = Level.Box("LightZone", new Vector3(30, 1, 0), new Vector3(2, 2, 2), true).AddComponent<TurnOnTheLight>();
		GameObject sensor = Level.Box("LiftSensor", new Vector3(26, 1, 0), Vector3.one, true);
		sensor.AddComponent<Rigidbody>().isKinematic = true;
		sensor.AddComponent<LinearMovePlatform>().movement = new Vector3(4, 0, 0);
		turnOn.triggerableLight = new[] { sensor };
		turnOn.lights = new[] { spotLight };
		GameObject lantern = Level.Box("Lantern", new Vector3(40, 0.5f, 0), Vector3.one, false); // goes out when Roipy falls on it
		lantern.AddComponent<lightout>();
		Light flame = Level.Child(lantern, "Flame").AddComponent<Light>();
		// The Roipy box falls from y 3 onto the lantern at 40; by 0.9 s the flame is out.
		Level.Box("npc_grp_roipy_referencedInScript", new Vector3(40, 3, 0), Vector3.one, false).AddComponent<Rigidbody>();
		Engine.EndScene();
		Fabric.EventManager sound = Fabric.EventManager.Instance;
		Material outline = lightSwitch.renderer.material;

		Play.Run(0.06f);
		// After 0.06 s the swing stands at 9 degrees; after 0.12 s it is upright again.
		Assert.Equal(9, swing.transform.eulerAngles.z, 1);
		Play.Run(0.06f);
		Assert.Equal(0, Vector3.Angle(Vector3.up, swing.transform.up), 1);
		Play.Run(0.38f);
		Assert.InRange(moving.transform.position.x, 2, 3);
		Assert.True(flame.enabled);
		Assert.False(switchScript.Enabled);
		Play.Run(0.4f); // Roipy has landed, the sensor is in the zone
		Assert.False(flame.enabled);
		Assert.True(spotLight.enabled);
		Assert.True(switchScript.Enabled);
		Assert.True(door["open_left"].enabled && door["open_right"].enabled);
		// The switch's outline is 0.01 while it is lit and 0 once the spot is off.
		Assert.Equal(0.01f, outline.GetFloat("_Outline"));
		Play.Run(0.4f);
		Assert.InRange(moving.transform.position.x, 1, 2.5f); // back from the far waypoint
		Play.Run(0.3f); // the sensor has left
		Assert.False(spotLight.enabled);
		Assert.False(switchScript.Enabled);
		Assert.Equal(0, outline.GetFloat("_Outline"));
		// Only the active sound and the inactive sound were posted, once each.
		Assert.Equal(new[] { "SFX_Misc_Lightswitch_Active PlaySound", "SFX_Misc_Lightswitch_Inactive PlaySound" }, sound.Posted);
		Assert.Empty(Engine.Errors);
	}
}
