using System;
using UnityEngine;
using Xunit;
using SpiderState = SpyderAnimationScript.AnimationStateEnum;

/// <summary>Level parts (camera, switches, platforms and zones, enemies) added to the example's level as a scene holds them, played with keys.</summary>
public class LevelPartsTests
{
	static Player P { get { return Player.Instance; } }
	static float X { get { return P.playerTransform.position.x; } }

	static T Zone<T>(string name, float x, float width, float y = 1.5f, float height = 3) where T : Component
	{
		return Level.Box(name, new Vector3(x, y, 0), new Vector3(width, height, 4), true).AddComponent<T>();
	}

	static Animation Clip(string name, string clip, float length = 1)
	{
		var animation = new GameObject(name).AddComponent<Animation>();
		animation.AddClip(new AnimationClip(clip, length), clip);
		return animation;
	}

	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " != " + actual); }

	/// <summary>Holds the key until done (or the player dies).</summary>
	static void Walk(KeyCode key, Func<bool> done)
	{
		Input.SetKey(key, true);
		Until(() => done() || P.isDying);
		Input.SetKey(key, false);
	}

	static void Until(Func<bool> done) { for (int i = 0; i < 500 && !done(); i++) Engine.Step(Program.FrameTime); }

	/// <summary>Puts Mr. Light at x and swaps to Dr. Shadow there (the way from the start crosses the spot light, which kills Dr. Shadow).</summary>
	static void ShadowAt(float x)
	{
		P.mrLight.transform.position = new Vector3(x, 0, 0);
		Play.Press(KeyCode.LeftControl);
	}

	/// <summary>A face tagged Button on the switch's left (a trigger), which Dr. Shadow's look-ray finds.</summary>
	static void Face(GameObject button)
	{
		var face = Level.Child(button, "Face");
		face.transform.localPosition = new Vector3(-1.05f, 0, 0);
		face.tag = "Button";
		face.AddComponent<BoxCollider>().size = new Vector3(0.1f, 2, 2);
		face.collider.isTrigger = true;
	}

	/// <summary>A switch as a scene holds it: body and four parts with renderers, and the face.</summary>
	static T Button<T>(string name, float x) where T : Component
	{
		var button = new GameObject(name);
		button.transform.position = new Vector3(x, 1, 0);
		button.AddComponent<MeshRenderer>();
		for (int i = 0; i < 4; i++) Level.Child(button, "part_" + i).AddComponent<MeshRenderer>();
		Face(button);
		return button.AddComponent<T>();
	}

	[Fact]
	public void CameraFollowsEasesSwitchesStatesLocksChangesFogAndShakes()
	{
		Play.ExampleLevel();
		var cam = GameCamera.Instance;
		var player = P.playerTransform;
		Vector3 offset = new Vector3(0, 5, -35);
		Assert.Equal(GlobalNames.CamState.Character, cam.GetState());
		var overview = new GameObject("Overview").AddComponent<ShowOverview>();
		overview.transform.position = offset;
		new GameObject("CurrentCharacterPosition");
		var follow = new GameObject("OldCamera").AddComponent<FollowingCamera>();
		var adjust = new GameObject("Shade").AddComponent<AdjustZValue>();
		adjust.ValueZShouldBe = 5;
		adjust.AddValueToY = 2;

		Play.Press(KeyCode.LeftControl); // Dr. Shadow: stays alive out of the light
		Play.Run(1);
		Near(offset, cam.transform.position - player.position);
		Near(player.position + new Vector3(0, 2, 5), adjust.transform.position);
		Play.Press(KeyCode.K);
		Assert.True(Vector3.Distance(offset, cam.transform.position - player.position) > 0.1f); // shakes
		Play.Run(2);
		Near(offset, cam.transform.position - player.position);
		Play.Hold(0.3f, KeyCode.RightArrow);
		Assert.InRange(cam.transform.position.x - player.position.x, 0.5f, 10); // looks ahead
		Walk(KeyCode.LeftArrow, () => X <= 0);
		Input.SetKey(KeyCode.Tab, true);
		Play.Run(1);
		Assert.Equal(-135, overview.transform.position.z, 3);
		Input.SetKey(KeyCode.Tab, false);
		Play.Run(0.5f);
		Assert.Equal(-35, overview.transform.position.z, 3);

		var modifier = Zone<CameraModifier>("Modifier", -1, 5);
		modifier.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		modifier.bHeight = modifier.changeFogColor = true;
		modifier.height = 10;
		modifier.time = 0.5f;
		modifier.FogColor = Color.red;
		Zone<ChangeCameraStateTrigger>("ToStatic", -5, 0.5f).type = GlobalNames.CamState.Static;
		var toTarget = Zone<ChangeCameraStateTrigger>("ToTarget", -7.5f, 0.5f);
		toTarget.type = GlobalNames.CamState.Target;
		toTarget.target = new GameObject("Target").transform;
		toTarget.target.position = new Vector3(-7, 20, 0);
		Zone<ChangeCameraStateTrigger>("ToCharacter", -9.5f, 0.5f).type = GlobalNames.CamState.Character;
		Zone<CameraLock>("Lock", -11.6f, 2).lockX = true;
		Play.Run(0.1f);
		Near(new Vector3(0, 10, -35), cam.newCameraOffset);
		Assert.Equal(Color.red, RenderSettings.fogColor);
		Assert.InRange(cam.cameraOffset.y, 5.1f, 7); // easing
		Play.Run(2);
		Assert.InRange(cam.cameraOffset.y, 9.8f, 10);

		Walk(KeyCode.LeftArrow, () => X <= -4.6f);
		Near(offset, cam.newCameraOffset);
		Assert.Equal(Game.Instance.Settings.renderSettings.FogColor, RenderSettings.fogColor);
		Assert.Equal(GlobalNames.CamState.Static, cam.GetState());
		Vector3 held = cam.transform.position;
		Walk(KeyCode.LeftArrow, () => X <= -6.5f);
		Near(held, cam.transform.position);
		Walk(KeyCode.LeftArrow, () => X <= -7.5f);
		Assert.Equal(GlobalNames.CamState.Target, cam.GetState());
		Near(toTarget.target.position + cam.cameraOffset, cam.transform.position);
		Walk(KeyCode.LeftArrow, () => X <= -9.2f);
		Assert.Equal(GlobalNames.CamState.Character, cam.GetState());
		Walk(KeyCode.LeftArrow, () => X <= -10.6f);
		var lockedX = cam.transform.position.x;
		Walk(KeyCode.LeftArrow, () => X <= -12.2f);
		Assert.Equal(lockedX, cam.transform.position.x);
		Assert.Equal(X, follow.character.transform.position.x);
		Assert.True(follow.transform.position.x < -1);

		Walk(KeyCode.LeftArrow, () => false); // into the death zone: respawn at the start, inside the modifier
		Until(() => !P.isDying);
		Near(new Vector3(0, 10, -35), cam.cameraOffset); // at once
		Assert.Equal(GlobalNames.CamState.Character, cam.GetState());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DrShadowPressesTheLevelsSwitchWhichRewindsOnSecondPressAndAtCheckpointReset()
	{
		Play.ExampleLevel();
		var button = GameObject.Find("Switch");
		var switchScript = button.GetComponent<SwitchForObject>();
		var up = GameObject.Find("Platform").animation["triggerableAnimation_up"];
		Face(button);
		new GameObject("SwitchHandling").AddComponent<GameSwitchHandling>();
		var checkpoint = Zone<Checkpoint>("Checkpoint2", 27, 1);
		checkpoint.objectsToReset = new[] { button };
		checkpoint.spawnAsLightCharacter = false;
		checkpoint.SpawnTransform = checkpoint.transform;
		Zone<DeathZone>("Pit", 23, 1);
		Play.Run(0.1f);

		ShadowAt(26);
		Walk(KeyCode.RightArrow, () => switchScript.activationPossible);
		Play.Press(KeyCode.LeftAlt);
		Assert.True(switchScript.activated);
		Assert.Contains("SFX_Misc_Object_Switch PlaySound", Fabric.EventManager.Instance.Posted);
		Assert.False(up.enabled);
		Play.Run(1.1f);
		Assert.True(up.enabled);
		Play.Press(KeyCode.LeftAlt);
		Assert.False(switchScript.activated);
		Assert.True(up.speed < 0); // runs back
		Play.Run(0.6f);
		Assert.False(up.enabled);
		Assert.Equal(1, up.speed);

		Play.Press(KeyCode.LeftAlt);
		Play.Run(1.1f);
		Assert.True(up.enabled);
		Walk(KeyCode.LeftArrow, () => false); // into the pit: respawn at the checkpoint resets the switch
		Until(() => !P.isDying);
		Play.Run(0.3f);
		Assert.False(switchScript.activated);
		Assert.False(up.enabled);
		Assert.False(P.isMrLight);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseAndMasterSwitchesCollisionAnimationsSpeedsAndMaterialsFollowTheirSettings()
	{
		Play.ExampleLevel();
		new GameObject("SwitchHandling").AddComponent<GameSwitchHandling>();
		var gear = Clip("Gear", "pauseableAnimation_turn", 1.5f);
		gear.playAutomatically = false;
		var pause = Button<AnimationPauseSwitch>("PauseSwitch", -7.95f);
		pause.objectsWithAnimation = new[] { gear.gameObject };
		var sign = new GameObject("Sign").AddComponent<LoadNewMaterialOnAnimationFinished>();
		sign.gameObject.AddComponent<MeshRenderer>();
		sign.objectWithTheTriggeringAnimation = gear.gameObject;
		sign.newMaterial = new Material("lit");
		var hint = Clip("Hint", "master_anim_glow");
		var bridge = Clip("Bridge", "triggerableAnimation_down");
		var b = Button<SwitchForObject>("SwitchB", -3.95f);
		var a = Button<SwitchForObject>("SwitchA", 0.05f);
		b.objectsWithHintAnimation = new[] { hint.gameObject };
		a.objectsWithAnimation = new[] { bridge.gameObject };
		a.gameObject.AddComponent<MasterSwitch>().otherSwitchesWhichNeedToBeActivated = new[] { b.gameObject };
		var lift = Zone<StartAnimationOnCollision>("Lift", 3, 3);
		lift.tag = "Player"; // RestartCollisionAnimationByZone reacts to a Player-tagged collider that is the lift's
		lift.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Level.Clips(lift.gameObject, "CollisionTriggerAnimation_rise");
		lift.objectsWithAnimation = new[] { lift.gameObject };
		Zone<RestartCollisionAnimationByZone>("RestartZone", 3, 4).objectWithCollisionTriggerScript = lift.gameObject;
		var fan = Clip("Fan", "spin");
		animationSpeedModifyer speed = fan.gameObject.AddComponent<animationSpeedModifyer>();
		speed.animationName = "spin";
		Play.Run(0.1f);
		Assert.Equal(0.5f, fan["spin"].speed);
		speed.speed = 2;
		Play.Run(0.1f);
		Assert.Equal(2, fan["spin"].speed);
		var turn = gear["pauseableAnimation_turn"];
		Assert.True(turn.enabled && turn.time == 0); // held

		ShadowAt(-12.5f);
		Walk(KeyCode.RightArrow, () => pause.activationPossible);
		Play.Press(KeyCode.LeftAlt); // resume
		Play.Run(0.5f);
		Assert.InRange(turn.time, 0.4f, 0.6f);
		Play.Press(KeyCode.LeftAlt); // pause
		var held = turn.time;
		Play.Run(0.3f);
		Assert.Equal(held, turn.time);
		Assert.NotEqual("lit", sign.renderer.material.name);
		Play.Press(KeyCode.LeftAlt);

		Walk(KeyCode.RightArrow, () => b.activationPossible);
		Play.Press(KeyCode.LeftAlt);
		Assert.True(b.activated && hint["master_anim_glow"].enabled);
		Walk(KeyCode.RightArrow, () => a.activationPossible);
		Play.Press(KeyCode.LeftAlt);
		Assert.False(bridge["triggerableAnimation_down"].enabled);
		Play.Run(1.1f);
		Assert.True(bridge["triggerableAnimation_down"].enabled);
		Assert.Equal("lit", sign.renderer.material.name); // the gear's clip has ended

		Walk(KeyCode.RightArrow, () => X >= 1.5f);
		Assert.True(lift.animation["CollisionTriggerAnimation_rise"].enabled);
		Assert.False(lift.animationCanBeStarted);
		Walk(KeyCode.LeftArrow, () => X <= -1.5f);
		Play.Run(1);
		Assert.True(lift.animationCanBeStarted);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlatformsMoveAndTurnAndZonesChangeStepLockInputShowHintsAndEmit()
	{
		Play.ExampleLevel();
		Engine.BeginScene();
		var mover = Level.Box("Mover", new Vector3(70, 1.5f, 0), new Vector3(1, 0.5f, 1), false).AddComponent<Rigidbody>();
		mover.isKinematic = true;
		mover.gameObject.AddComponent<LinearMovePlatform>().movement = new Vector3(4, 0, 0);
		var sparks = mover.gameObject.AddComponent<ParticleSystem>();
		sparks.enableEmission = false;
		Zone<EmitParticlesOnTrigger>("Sparkle", 74, 2).ObjectsWithPArticlesToEmit = new[] { mover.gameObject };
		var portal = Zone<Portal>("Portal", 78, 1);
		portal.target = new GameObject("Start").transform;
		portal.target.position = new Vector3(70, 1.5f, 0);
		var wheel = new GameObject("Wheel");
		wheel.AddComponent<LinearRotation>().zRotation = 1;
		CSB_RotateScript arm = new GameObject("Arm").AddComponent<CSB_RotateScript>();
		arm.transform.position = new Vector3(51, 5, 0);
		arm.Rotator = new GameObject("Pivot");
		arm.Rotator.transform.position = new Vector3(50, 5, 0);
		arm.axis = Vector3.up;
		arm.angle = 90;
		var hints = Clip("Hint", "keyBoardHint_jump");
		var hint = hints["keyBoardHint_jump"];
		var popup = Zone<PopupHintWithAnimation>("HintZone", 8, 1.5f);
		popup.objectsWithHintAnimations = new[] { hints.gameObject };
		popup.timeUntilHintPopsUp = 0.5f;
		Zone<StepOffsetZone>("Steps", 10, 1).StepOffsetToSet = 0.8f;
		Zone<InputLockByZone>("Lock", 12, 2, 3.5f, 1).waitTimeUntilLock = 0.1f;
		Engine.EndScene();
		P.mrLight.transform.position = new Vector3(7.5f, 0, 0); // in the light (from the start, the dark kills him on the way)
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
		Walk(KeyCode.RightArrow, () => X >= 10);
		Assert.Equal(0.8f, controller.stepOffset);
		Walk(KeyCode.RightArrow, () => X >= 11.5f);
		Assert.Equal(0.3f, controller.stepOffset);
		Play.Run(0.5f);
		Input.SetKey(KeyCode.Space, true); // jump up through the lock zone
		Until(() => !P.mrLight.Movement.canControl);
		Input.SetKey(KeyCode.Space, false);
		Assert.False(P.drShadow.Input.canControl);
		Play.Run(2);
		Assert.True(P.isGrounded && P.mrLight.Movement.canControl && P.drShadow.Input.canControl);
		Assert.False(hint.enabled); // played once

		Assert.InRange(mover.position.x, 70, 77); // sent back by the portal
		Vector3 armAt = arm.transform.position;
		Play.Press(KeyCode.R);
		Play.Run(0.2f);
		Assert.Equal(armAt, arm.transform.position);
		Assert.Empty(Engine.Errors);
	}

	static RoipyAnimationScript Roipy(string name, float x, float y)
	{
		var roipy = Level.Box(name, new Vector3(x, y, 0), Vector3.one, false);
		roipy.tag = "triggeringObject";
		roipy.AddComponent<Rigidbody>();
		Level.Clips(roipy, "idle", "rap_punch", "rap_fallin", "rap_landhit", "rap_beaten");
		return roipy.AddComponent<RoipyAnimationScript>();
	}

	[Fact]
	public void SpiderWatchesStrikesAndEatsAndRoipyPunches()
	{
		Play.ExampleLevel();
		Engine.BeginScene();
		var spider = new GameObject("npc_grp_Spyder").AddComponent<SpyderAnimationScript>();
		spider.transform.position = new Vector3(-8, 4, 0);
		var clips = Level.Clips(spider.gameObject, "idle", "curious", "danger", "strike", "eatin");
		var eye = Level.Child(spider.gameObject, "Eye").AddComponent<Light>();
		var leg = Level.Child(spider.gameObject, "Leg").transform;
		leg.localPosition = new Vector3(0, -2.5f, 0);
		spider.HeartParticles = Level.Child(spider.gameObject, "Hearts");
		spider.HeartParticles.AddComponent<ParticleEmitter>();
		spider.TimeUntilSpiderResetAfterDoEatin = 1;
		var danger = Zone<SpyderDangerZoneScript>("Danger", -6.5f, 5);
		var strike = Zone<SpyderStrikeZoneScript>("Strike", -8, 1);
		danger.Spider = strike.Spider = spider.gameObject;
		danger.playerShouldTrigger = danger.objectShouldTrigger = strike.playerShouldTrigger = strike.objectShouldTrigger = true;
		var boxer = Roipy("Roipy", 2, 2);
		var eaten = Roipy("Roipy2", -8, 9);
		eaten.rigidbody.isKinematic = true;
		eaten.gameObject.AddComponent<RoipyToSpiderParentScript>().SpiderLeg = leg;
		strike.Roipy = eaten.gameObject;
		var punch = Zone<RoipyPunchScript>("Punch", 1, 1);
		punch.Roipy = boxer.gameObject;
		punch.playerShouldTrigger = true;
		Engine.EndScene();

		Walk(KeyCode.RightArrow, () => !P.mrLight.Movement.canControl); // into Roipy's reach
		Assert.True(boxer.animation.IsPlaying("rap_punch"));
		Play.Run(0.6f); // Roipy has fallen to the floor
		Assert.True(boxer.animation.IsPlaying("rap_fallin") && boxer.animation.IsPlaying("rap_landhit") && boxer.animation.IsPlaying("rap_beaten"));
		Until(() => Game.Instance.amountOfDeaths == 1);

		ShadowAt(-1);
		Walk(KeyCode.LeftArrow, () => X <= -3.7f);
		Assert.Equal(SpiderState.danger, spider.animationStateEnum);
		Assert.True(clips.IsPlaying("curious"));
		Play.Run(1.1f);
		Assert.True(clips.IsPlaying("danger"));
		Walk(KeyCode.RightArrow, () => X >= -3);
		Assert.Equal(SpiderState.idle, spider.animationStateEnum);
		Walk(KeyCode.LeftArrow, () => !P.drShadow.Input.canControl); // into the strike
		Assert.Equal(SpiderState.eatin, spider.animationStateEnum);
		Assert.False(eye.enabled);
		Until(() => Game.Instance.amountOfDeaths == 2);
		Play.Run(1);
		Assert.Equal(SpiderState.idle, spider.animationStateEnum);
		Assert.True(eye.enabled);

		eaten.rigidbody.isKinematic = false; // Roipy drops into the strike zone
		Play.Run(1.5f);
		Assert.True(spider.RoipyIsGettingEaten && spider.HeartParticles.particleEmitter.emit);
		Assert.Equal(leg.position, eaten.transform.position);
		Play.Run(3);
		Assert.Equal(SpiderState.eatin, spider.animationStateEnum);
		Assert.Empty(Engine.Errors);
	}
}
