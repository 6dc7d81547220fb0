/*
 * Adds level parts to the example level at run time, drives Mr. Light and Dr. Shadow with
 * simulated keys and frame steps, and asserts on camera, switch, platform, zone and enemy state.
 * The static helpers share the Player and Game singletons. Zone places a trigger box of a given
 * width at an x. Walk holds a key until a condition holds or the player starts dying. Until steps
 * at most 500 frames, so a condition that never holds ends the loop instead of hanging. Each test
 * adds its objects and then asserts in the order the player reaches them, so each step depends on
 * where the earlier walks left him.
 */
using System;
using UnityEngine;
using Xunit;
using CamState = GlobalNames.CamState;
using SpiderState = SpyderAnimationScript.AnimationStateEnum;

/// <summary>Camera, switches, platforms, zones and enemies added to the example's level as a scene holds them, played with keys.</summary>
public class LevelPartsTests
{
	static Player P => Player.Instance;
	/// <summary>
	/// The player's x position, used as the stop condition of most walks.
	/// </summary>
	static float X => P.playerTransform.position.x;

	/// <summary>
	/// Places a box of the given width and height at x, y with depth 4, adds component T and
	/// returns it; with the defaults y 1.5 and height 3, a box centred on its position spans y 0 to
	/// 3.
	/// </summary>
	static T Zone<T>(string name, float x, float width, float y = 1.5f, float height = 3) where T : Component
		=> Level.Box(name, new Vector3(x, y, 0), new Vector3(width, height, 4), true).AddComponent<T>();

	static GameObject At(string name, float x, float y, float z = 0)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// A new object with the named clips attached through Level.Clips, returned as its Animation so
	/// tests can index clips by name.
	/// </summary>
	static Animation Clip(string name, params string[] clips) => Level.Clips(new GameObject(name), clips);

	/// <summary>
	/// Eased and physics-driven positions rarely match exactly, so positions are compared within
	/// 0.05 units, and both vectors are printed on failure.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " != " + actual);

	/// <summary>
	/// Holds the key until done holds or the player starts dying, then releases it. Stopping on
	/// isDying is what ends a walk into a death zone, as with Left(-99).
	/// </summary>
	static void Walk(KeyCode key, Func<bool> done)
	{
		Input.SetKey(key, true);
		Until(() => done() || P.isDying);
		Input.SetKey(key, false);
	}

	/// <summary>
	/// An x of -99 is never reached, so such calls end on death or at the frame cap.
	/// </summary>
	static void Left(float x) => Walk(KeyCode.LeftArrow, () => X <= x);
	static void Right(Func<bool> done) => Walk(KeyCode.RightArrow, done);
	/// <summary>
	/// LeftAlt is the key the tests use to operate a switch.
	/// </summary>
	static void Use() => Play.Press(KeyCode.LeftAlt);

	/// <summary>
	/// done is checked before each step, so a condition that already holds costs no frame.
	/// </summary>
	static void Until(Func<bool> done) { for (int i = 0; i < 500 && !done(); i++) Engine.Step(Program.FrameTime); }

	// puts Mr. Light at x and swaps to Dr. Shadow (who would die crossing the spot light)
	static void ShadowAt(float x)
	{
		// Setting the position directly means no frames pass before the swap.
		P.mrLight.transform.position = new Vector3(x, 0, 0);
		Play.Press(KeyCode.LeftControl);
	}

	// a switch: body and parts with renderers, and the face
	static T Button<T>(string name, float x) where T : Component
	{
		var button = At(name, x, 1);
		button.AddComponent<MeshRenderer>();
		for (int i = 0; i < 4; i++) Level.Child(button, "part_" + i).AddComponent<MeshRenderer>();
		Level.Face(button);
		return button.AddComponent<T>();
	}

	[Fact]
	public void Camera()
	{
		Play.ExampleLevel();
		var cam = GameCamera.Instance;
		var player = P.playerTransform;
		// offset is the expected camera-to-player offset in character state; high is that offset
		// after the modifier raises the height to 10.
		Vector3 offset = new Vector3(0, 5, -35), high = new Vector3(0, 10, -35);
		Func<Vector3> rel = () => cam.transform.position - player.position;
		Assert.Equal(CamState.Character, cam.GetState()); // the settings' start state
		// Holding Tab later moves the overview's z from -35 to -135, and releasing Tab brings it
		// back.
		var overview = At("Overview", 0, 5, -35).AddComponent<ShowOverview>();
		new GameObject("CurrentCharacterPosition");
		var follow = new GameObject("OldCamera").AddComponent<FollowingCamera>();
		// Checked after a second: Shade sits at the player's position plus 2 in y and 5 in z.
		var adjust = new GameObject("Shade").AddComponent<AdjustZValue>();
		adjust.ValueZShouldBe = 5;
		adjust.AddValueToY = 2;

		Play.Press(KeyCode.LeftControl); // Dr. Shadow: stays alive out of the light
		Play.Run(1);
		Near(offset, rel());
		Near(player.position + new Vector3(0, 2, 5), adjust.transform.position);
		// K shakes the camera; two seconds later the offset has settled back.
		Play.Press(KeyCode.K);
		Assert.True(Vector3.Distance(offset, rel()) > 0.1f); // shakes
		Play.Run(2);
		Near(offset, rel());
		Play.Hold(0.3f, KeyCode.RightArrow);
		Assert.InRange(cam.transform.position.x - player.position.x, 0.5f, 10); // looks ahead
		Game.Instance.Settings.cameraSettings.characterCamera.maxOffsetX = 1; // walking left is faster: still 10 at most
		Left(0);
		Assert.True(cam.transform.position.x - player.position.x > -10.5f);
		// Sets the look-ahead limit to 15 for the zones walked below.
		Game.Instance.Settings.cameraSettings.characterCamera.maxOffsetX = 15;
		Input.SetKey(KeyCode.Tab, true);
		Play.Run(1);
		Assert.Equal(-135, overview.transform.position.z, 3);
		Input.SetKey(KeyCode.Tab, false);
		Play.Run(0.5f);
		Assert.Equal(-35, overview.transform.position.z, 3);

		// The zones sit in the order he meets them walking left from about x 0: the modifier from
		// -3.5 to 1.5, Static at -5, Target at -7.5, Character at -9.5, and the lock from -12.6 to
		// -10.6.
		var modifier = Zone<CameraModifier>("Modifier", -1, 5);
		modifier.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		modifier.bHeight = modifier.changeFogColor = true;
		modifier.height = 10;
		modifier.time = 0.5f;
		modifier.FogColor = Color.red;
		Zone<ChangeCameraStateTrigger>("ToStatic", -5, 0.5f).type = CamState.Static;
		var toTarget = Zone<ChangeCameraStateTrigger>("ToTarget", -7.5f, 0.5f);
		toTarget.type = CamState.Target;
		toTarget.target = At("Target", -7, 20).transform;
		Zone<ChangeCameraStateTrigger>("ToCharacter", -9.5f, 0.5f).type = CamState.Character;
		Zone<CameraLock>("Lock", -11.6f, 2).lockX = true;
		// He already stands in the modifier. The target offset jumps to high at once, while the
		// current offset eases over the modifier's 0.5 s, so y is between 5.1 and 7 after 0.1 s
		// and about 10 after 2 s.
		Play.Run(0.1f);
		Near(high, cam.newCameraOffset);
		Assert.Equal(Color.red, RenderSettings.fogColor);
		Assert.InRange(cam.cameraOffset.y, 5.1f, 7); // easing
		Play.Run(2);
		Assert.InRange(cam.cameraOffset.y, 9.8f, 10);

		// Leaving the modifier restores the default offset and the fog color from the settings;
		// each later walk ends where the next zone's state shows.
		Left(-4.6f);
		Near(offset, cam.newCameraOffset);
		Assert.Equal(Game.Instance.Settings.renderSettings.FogColor, RenderSettings.fogColor);
		Assert.Equal(CamState.Static, cam.GetState());
		Left(-7.5f);
		Assert.Equal(CamState.Target, cam.GetState());
		// In Target state the camera sits at the target plus the current offset.
		Near(toTarget.target.position + cam.cameraOffset, cam.transform.position);
		Left(-9.2f);
		Assert.Equal(CamState.Character, cam.GetState());
		Left(-10.6f);
		// Inside the lock zone, x stays fixed while he keeps walking, and the FollowingCamera's
		// character still tracks his x.
		var lockedX = cam.transform.position.x;
		Left(-12.2f);
		Assert.Equal(lockedX, cam.transform.position.x);
		Assert.Equal(X, follow.character.transform.position.x);

		Left(-99); // into the death zone: respawn in the modifier
		Until(() => !P.isDying);
		Near(high, cam.cameraOffset); // at once
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Switches()
	{
		Play.ExampleLevel();
		var button = GameObject.Find("Switch");
		var switchScript = button.GetComponent<SwitchForObject>();
		// The example level's platform clip, driven by its Switch.
		var up = GameObject.Find("Platform").animation["triggerableAnimation_up"];
		// The checkpoint at 27 resets the switch and respawns the player as Dr. Shadow, so the
		// fall into the pit at 23 brings him back here.
		var checkpoint = Zone<Checkpoint>("Checkpoint2", 27, 1);
		checkpoint.objectsToReset = new[] { button };
		checkpoint.spawnAsLightCharacter = false;
		Zone<DeathZone>("Pit", 23, 1);
		// An Animation with no clips, listed in every target array below next to the animated
		// object.
		var bare = new GameObject("Bare").AddComponent<Animation>().gameObject; // no clips
		// The gear's two clips are held together; the pause switch at 41 resumes and pauses both.
		var gear = Clip("Gear", "pauseableAnimation_turn", "pauseableAnimation_glow");
		gear.playAutomatically = false;
		var pause = Button<AnimationPauseSwitch>("PauseSwitch", 41);
		pause.objectsWithAnimation = new[] { bare, gear.gameObject };
		var sign = new GameObject("Sign").AddComponent<MeshRenderer>().gameObject.AddComponent<LoadNewMaterialOnAnimationFinished>();
		sign.objectWithTheTriggeringAnimation = gear.gameObject;
		sign.newMaterial = new Material("lit");
		// Switch A at 49 is a master switch that needs switch B at 45 to be active; B only plays
		// the hint glow, and A lowers the bridge.
		var hint = Clip("Hint", "master_anim_glow");
		var bridge = Clip("Bridge", "triggerableAnimation_down", "triggerableAnimation_glow");
		var b = Button<SwitchForObject>("SwitchB", 45);
		var a = Button<SwitchForObject>("SwitchA", 49);
		b.objectsWithHintAnimation = new[] { hint.gameObject };
		a.objectsWithAnimation = new[] { bare, bridge.gameObject };
		a.gameObject.AddComponent<MasterSwitch>().otherSwitchesWhichNeedToBeActivated = new[] { b.gameObject };
		// Colliding with the lift at 53 plays its rise clip once; the 4-wide restart zone around
		// it allows another start only after he has left.
		var lift = Zone<StartAnimationOnCollision>("Lift", 53, 3);
		lift.tag = "Player"; // the restart zone asks for it
		lift.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Level.Clips(lift.gameObject, "CollisionTriggerAnimation_rise");
		lift.objectsWithAnimation = new[] { bare, lift.gameObject };
		Zone<RestartCollisionAnimationByZone>("RestartZone", 53, 4).objectWithCollisionTriggerScript = lift.gameObject;
		var fan = Clip("Fan", "spin");
		var speed = fan.gameObject.AddComponent<animationSpeedModifyer>();
		speed.animationName = "spin";
		// animationSpeedModifyer has set the clip to speed 0.5 after 0.1 s, and it takes a new
		// speed value within the next 0.1 s.
		Play.Run(0.1f);
		Assert.Equal(0.5f, fan["spin"].speed);
		speed.speed = 2;
		Play.Run(0.1f);
		Assert.Equal(2, fan["spin"].speed);
		var turn = gear["pauseableAnimation_turn"]; // held at speed 0 until the pause switch is pressed

		// Starts as Dr. Shadow at 26 and walks right until the example's Switch can be used.
		ShadowAt(26);
		Right(() => switchScript.activationPossible);
		Use();
		Assert.True(switchScript.activated);
		Assert.Contains("SFX_Misc_Object_Switch PlaySound", Fabric.EventManager.Instance.Posted);
		Assert.False(up.enabled);
		// The platform clip starts only about a second after the press, so it is still off right
		// after it.
		Play.Run(1.1f);
		Assert.True(up.enabled);
		// A second use reverses the clip at negative speed. Uses are ignored until it has run
		// back, after which the clip is stopped and its speed is 1 again.
		Use();
		Assert.False(switchScript.activated);
		Assert.True(up.speed < 0); // runs back
		Use(); // not while it runs back
		Assert.False(switchScript.activated);
		Play.Run(0.6f);
		Assert.True(!up.enabled && up.speed == 1);
		Use();
		Play.Run(1.1f);
		Assert.True(up.enabled);
		Left(-99); // into the pit: respawn at the checkpoint resets the switch
		Until(() => !P.isDying);
		Play.Run(0.3f);
		Assert.False(switchScript.activated || up.enabled || P.isMrLight);

		Right(() => X >= 36.5f);
		Play.Run(0.4f); // slides to a stop before it
		Use(); // resume
		Play.Run(0.5f);
		// After 0.5 s the turn clip is at about 0.5 s, and the glow clip matches it.
		Assert.InRange(turn.time, 0.4f, 0.6f);
		Assert.Equal(turn.time, gear["pauseableAnimation_glow"].time);
		Use(); // pause
		var held = turn.time;
		Play.Run(0.3f);
		Assert.Equal(held, turn.time);
		// The gear's clip has not ended yet, so the sign keeps its material.
		Assert.NotEqual("lit", sign.renderer.material.name);
		// Resumes the gear, so its clip can end while he walks on to the switches.
		Use();
		// B must be active first, because A is the master switch that waits for it.
		Right(() => b.activationPossible);
		Use();
		Assert.True(b.activated && hint["master_anim_glow"].enabled);
		Right(() => a.activationPossible);
		Use();
		// As with the platform, the bridge clips start about a second after the use.
		Assert.False(bridge["triggerableAnimation_down"].enabled);
		Play.Run(1.1f);
		Assert.True(bridge["triggerableAnimation_down"].enabled && bridge["triggerableAnimation_glow"].enabled);
		Assert.Equal("lit", sign.renderer.material.name); // the gear's clip has ended

		// At 52 he stands in the lift: the rise plays and cannot start again until he has left the
		// restart zone and a second has passed.
		Right(() => X >= 52);
		Assert.True(lift.animation["CollisionTriggerAnimation_rise"].enabled && !lift.animationCanBeStarted);
		Left(47.5f);
		Play.Run(1);
		Assert.True(lift.animationCanBeStarted);

		// a continue switch behind him: turning from switch B straight to it marks only it
		var cont = Button<ContinueSwitch>("ContinueSwitch", X + 1.6f);
		var belt = Clip("Belt", "continueTriggerAnimation_run", "continueTriggerAnimation_glow");
		cont.objectsWithAnimation = new[] { bare, belt.gameObject };
		Play.Run(0.1f);
		// The new switch is behind him, so B keeps the mark until a single right press turns him
		// around.
		Assert.True(b.activationPossible);
		Play.Press(KeyCode.RightArrow);
		Play.Run(0.1f);
		Assert.True(cont.activationPossible && !b.activationPossible);
		Use();
		Play.Run(1.1f);
		Assert.True(cont.activated && belt["continueTriggerAnimation_run"].enabled && belt["continueTriggerAnimation_glow"].enabled);
		Play.Run(1); // the clips have ended
		Use(); // runs back, 0.5 s a clip
		Play.Run(0.2f);
		Use(); // not while it runs back
		Assert.False(cont.activated);
		// After a second the run-back is done, and a use activates the switch again.
		Play.Run(1);
		Use();
		Assert.True(cont.activated);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlatformsAndZones()
	{
		Play.ExampleLevel();
		Engine.BeginScene();
		// A kinematic platform at 70 whose movement of 4 on x carries it toward the portal at 78,
		// which sends it back to the Start point at 70.
		var mover = Level.Box("Mover", new Vector3(70, 1.5f, 0), new Vector3(1, 0.5f, 1), false).AddComponent<Rigidbody>();
		mover.isKinematic = true;
		mover.gameObject.AddComponent<LinearMovePlatform>().movement = new Vector3(4, 0, 0);
		var sparks = mover.gameObject.AddComponent<ParticleSystem>();
		sparks.enableEmission = false;
		// Moving at 4 units a second, the 1-wide mover enters the zone from 73 to 75 after about
		// 0.6 s and leaves it after about 1.4 s. So emission is off at 0.4 s, on at 1.0 s and off
		// again at 1.6 s.
		Zone<EmitParticlesOnTrigger>("Sparkle", 74, 2).ObjectsWithPArticlesToEmit = new[] { mover.gameObject };
		var portal = Zone<Portal>("Portal", 78, 1);
		portal.target = At("Start", 70, 1.5f).transform;
		var wheel = new GameObject("Wheel");
		// The later assert expects 0.6 × Rad2Deg degrees after 0.6 s, so a zRotation of 1 turns
		// the wheel one radian a second.
		wheel.AddComponent<LinearRotation>().zRotation = 1;
		// The arm is expected to swing about the pivot at angle degrees a second: 54 degrees in
		// 0.6 s.
		var arm = At("Arm", 51, 5).AddComponent<CSB_RotateScript>();
		arm.Rotator = At("Pivot", 50, 5);
		arm.axis = Vector3.up;
		arm.angle = 90;
		var hints = Clip("Hint", "keyBoardHint_jump");
		var hint = hints["keyBoardHint_jump"];
		// The hint zone spans 7.25 to 8.75, so Mr. Light, placed at 7.5, stands in it; the hint
		// plays after 0.5 s.
		var popup = Zone<PopupHintWithAnimation>("HintZone", 8, 1.5f);
		popup.objectsWithHintAnimations = new[] { hints.gameObject };
		popup.timeUntilHintPopsUp = 0.5f;
		// Inside the zone from 9.5 to 10.5 the step offset is 0.8, and it is back to 0.3 once he
		// is past it.
		Zone<StepOffsetZone>("Steps", 10, 1).StepOffsetToSet = 0.8f;
		// The lock zone spans x 11 to 13 but y 3 to 4, so only a jump reaches it; the lock comes
		// 0.1 s after entry.
		Zone<InputLockByZone>("Lock", 12, 2, 3.5f, 1).waitTimeUntilLock = 0.1f;
		Engine.EndScene();
		P.mrLight.transform.position = new Vector3(7.5f, 0, 0); // in the light (the dark kills him on the way)
		Play.Run(0.4f);
		Assert.False(hint.enabled || sparks.enableEmission);
		var turned = Vector3.Angle(Vector3.forward, wheel.transform.forward);
		Vector3 swung = arm.transform.position - arm.Rotator.transform.position;
		Play.Run(0.6f);
		Assert.Equal(0.6f * Mathf.Rad2Deg, Vector3.Angle(Vector3.forward, wheel.transform.forward) - turned, 1);
		Assert.Equal(0.6f * 90, Vector3.Angle(swung, arm.transform.position - arm.Rotator.transform.position), 1);
		Assert.True(hint.enabled && sparks.enableEmission);
		Play.Run(0.6f);
		Assert.False(sparks.enableEmission);

		var controller = (CharacterController)P.mrLight.collider;
		Right(() => X >= 10);
		Assert.Equal(0.8f, controller.stepOffset);
		Right(() => X >= 11.5f);
		Assert.Equal(0.3f, controller.stepOffset);
		Play.Run(0.5f);
		// Once the lock engages, both characters lose control; two seconds later he is grounded
		// and both have control again.
		Input.SetKey(KeyCode.Space, true); // jump up through the lock zone
		Until(() => !P.mrLight.Movement.canControl);
		Input.SetKey(KeyCode.Space, false);
		Assert.False(P.drShadow.Input.canControl);
		Play.Run(2);
		Assert.True(P.isGrounded && P.mrLight.Movement.canControl && P.drShadow.Input.canControl);
		Assert.False(hint.enabled); // played once

		Assert.InRange(mover.position.x, 70, 77); // sent back by the portal
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// A dynamic Roipy box tagged triggeringObject, with the five clips its script plays.
	/// </summary>
	static RoipyAnimationScript Roipy(string name, float x, float y)
	{
		var roipy = Level.Box(name, new Vector3(x, y, 0), Vector3.one, false);
		roipy.tag = "triggeringObject";
		roipy.AddComponent<Rigidbody>();
		Level.Clips(roipy, "idle", "rap_punch", "rap_fallin", "rap_landhit", "rap_beaten");
		return roipy.AddComponent<RoipyAnimationScript>();
	}

	[Fact]
	public void Enemies()
	{
		Play.ExampleLevel();
		// The spider body at (-8, 4) with its clips and eye light; it returns to idle 1 s after
		// eating.
		var body = At("npc_grp_Spyder", -8, 4);
		var clips = Level.Clips(body, "idle", "curious", "danger", "strike", "eatin");
		var eye = Level.Child(body, "Eye").AddComponent<Light>();
		var leg = At("Leg", -8, 1.5f).transform;
		var spider = body.AddComponent<SpyderAnimationScript>();
		spider.HeartParticles = Level.Child(body, "Hearts");
		spider.HeartParticles.AddComponent<ParticleEmitter>();
		spider.TimeUntilSpiderResetAfterDoEatin = 1;
		// The danger zone spans -9 to -4, and the strike zone spans -8.5 to -7.5; both take the
		// player and objects as triggers.
		var danger = Zone<SpyderDangerZoneScript>("Danger", -6.5f, 5);
		var strike = Zone<SpyderStrikeZoneScript>("Strike", -8, 1);
		danger.Spider = strike.Spider = body;
		danger.playerShouldTrigger = danger.objectShouldTrigger = strike.playerShouldTrigger = strike.objectShouldTrigger = true;
		// The boxer punches from the zone at 1. The second Roipy stays kinematic above the strike
		// zone until it is released.
		var boxer = Roipy("Roipy", 2, 2);
		var eaten = Roipy("Roipy2", -8, 9);
		eaten.rigidbody.isKinematic = true;
		eaten.gameObject.AddComponent<RoipyToSpiderParentScript>().SpiderLeg = leg;
		strike.Roipy = eaten.gameObject;
		var punch = Zone<RoipyPunchScript>("Punch", 1, 1);
		punch.Roipy = boxer.gameObject;
		punch.playerShouldTrigger = true;

		// The punch takes control from Mr. Light, plays the fall clips, and ends in the first
		// death.
		Right(() => !P.mrLight.Movement.canControl); // into Roipy's reach
		Assert.True(boxer.animation.IsPlaying("rap_punch"));
		Play.Run(0.6f); // Roipy has fallen to the floor
		Assert.True(boxer.animation.IsPlaying("rap_fallin") && boxer.animation.IsPlaying("rap_landhit") && boxer.animation.IsPlaying("rap_beaten"));
		Until(() => Game.Instance.amountOfDeaths == 1);

		// Entering the danger zone sets danger state and plays curious first, then danger about a
		// second later.
		ShadowAt(-1);
		Left(-3.7f);
		Assert.True(spider.animationStateEnum == SpiderState.danger && clips.IsPlaying("curious"));
		Play.Run(1.1f);
		Assert.True(clips.IsPlaying("danger"));
		// The leaf starts inside the zone's depth at z 1.5 and moves out along z within about 0.1
		// s. The spider stays in danger while the player is still inside.
		var leaf = Level.Box("Leaf", new Vector3(-6, 1, 1.5f), new Vector3(0.2f, 0.2f, 0.2f), false).AddComponent<Rigidbody>();
		leaf.isKinematic = true;
		leaf.gameObject.AddComponent<LinearMovePlatform>().movement = new Vector3(0, 0, 5); // blows out of the zone
		Play.Run(0.3f);
		Assert.Equal(SpiderState.danger, spider.animationStateEnum);
		Right(() => X >= -3);
		Assert.Equal(SpiderState.idle, spider.animationStateEnum);
		// Walking left until Dr. Shadow loses control ends in the strike: the spider eats with its
		// eye dark, and a second after the death it is idle with the eye lit.
		Walk(KeyCode.LeftArrow, () => !P.drShadow.Input.canControl); // into the strike
		Assert.True(spider.animationStateEnum == SpiderState.eatin && !eye.enabled);
		Until(() => Game.Instance.amountOfDeaths == 2);
		Play.Run(1);
		Assert.True(spider.animationStateEnum == SpiderState.idle && eye.enabled);

		eaten.rigidbody.isKinematic = false; // Roipy drops into the strike zone
		Play.Run(1.5f);
		// While eating Roipy, the spider emits hearts, and Roipy is pinned to the leg's position.
		Assert.True(spider.RoipyIsGettingEaten && spider.HeartParticles.particleEmitter.emit);
		Assert.Equal(leg.position, eaten.transform.position);
		Play.Run(1.5f);
		Assert.Equal(SpiderState.eatin, spider.animationStateEnum); // no reset while Roipy is eaten
		Assert.Empty(Engine.Errors);
	}
}
