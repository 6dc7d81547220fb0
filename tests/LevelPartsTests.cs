using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>Level parts (camera, switches, platforms and zones, enemies) run in the example's level or a built scene.</summary>
public class LevelPartsTests
{
	readonly ITestOutputHelper o;
	public LevelPartsTests(ITestOutputHelper o) { this.o = o; }

	static T Zone<T>(string name, float x, float width) where T : Component
	{
		return Level.Box(name, new Vector3(x, 1.5f, 0), new Vector3(width, 3, 4), true).AddComponent<T>();
	}

	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected.x + "," + expected.y + "," + expected.z + " != " + actual.x + "," + actual.y + "," + actual.z); }

	/// <summary>A face tagged Button on the switch's left side, which Dr. Shadow's look-ray finds.</summary>
	static void Face(GameObject button, bool solid)
	{
		GameObject face = Level.Child(button, "Face");
		face.transform.position = button.transform.position + new Vector3(-1.05f, 0, 0);
		face.tag = "Button";
		BoxCollider box = face.AddComponent<BoxCollider>();
		box.size = new Vector3(0.1f, 2, 2);
		box.isTrigger = !solid;
	}

	/// <summary>A wall switch as a scene holds it: a body and four parts with renderers, and a see-through Button face.</summary>
	static T Button<T>(string name, float x) where T : Component
	{
		GameObject button = new GameObject(name);
		button.transform.position = new Vector3(x, 1, 0);
		button.AddComponent<MeshRenderer>();
		for (int i = 0; i < 4; i++) Level.Child(button, "part_" + i).AddComponent<MeshRenderer>();
		Face(button, false);
		return button.AddComponent<T>();
	}

	static Animation Clip(string name, string clip, float length)
	{
		Animation animation = new GameObject(name).AddComponent<Animation>();
		animation.AddClip(new AnimationClip(clip, length), clip);
		return animation;
	}

	/// <summary>Puts Mr. Light at x and swaps to Dr. Shadow there (walking through the spot light would kill Dr. Shadow).</summary>
	static void ShadowAt(float x)
	{
		Player.Instance.mrLight.transform.position = new Vector3(x, 0, 0);
		Play.Press(KeyCode.LeftControl);
	}

	static float X { get { return Player.Instance.playerTransform.position.x; } }

	/// <summary>Holds the key until done (or the player dies).</summary>
	static void Walk(KeyCode key, System.Func<bool> done)
	{
		Input.SetKey(key, true);
		for (int i = 0; i < 500 && !done() && !Player.Instance.isDying; i++) Engine.Step(Program.FrameTime);
		Input.SetKey(key, false);
	}


	[Fact]
	public void CameraFollowsEasesSwitchesStatesLocksChangesFogAndShakes()
	{
		Play.ExampleLevel();
		GameCamera cam = GameCamera.Instance;
		Transform player = Player.Instance.playerTransform;
		Assert.Equal(GlobalNames.CamState.Character, cam.GetState());
		GameObject overview = new GameObject("Overview");
		overview.transform.position = new Vector3(0, 5, -35);
		overview.AddComponent<ShowOverview>();
		new GameObject("CurrentCharacterPosition");
		FollowingCamera follow = new GameObject("OldCamera").AddComponent<FollowingCamera>();
		AdjustZValue adjust = new GameObject("Shade").AddComponent<AdjustZValue>();
		adjust.ValueZShouldBe = 5;
		adjust.AddValueToY = 2;

		Play.Press(KeyCode.LeftControl); // Dr. Shadow: stays alive out of the light
		Play.Run(1);
		Near(new Vector3(0, 5, -35), cam.transform.position - player.position);
		Near(new Vector3(player.position.x, player.position.y + 2, 5), adjust.transform.position);
		Play.Press(KeyCode.K);
		Assert.True(Vector3.Distance(new Vector3(0, 5, -35), cam.transform.position - player.position) > 0.1f);
		Play.Run(2);
		Near(new Vector3(0, 5, -35), cam.transform.position - player.position);
		Play.Hold(0.3f, KeyCode.RightArrow);
		Assert.InRange(cam.transform.position.x - player.position.x, 0.5f, 10); // looks ahead
		Walk(KeyCode.LeftArrow, () => X <= 0);
		Input.SetKey(KeyCode.Tab, true);
		Play.Run(1);
		Assert.Equal(-135, overview.transform.position.z, 3);
		Input.SetKey(KeyCode.Tab, false);
		Play.Run(0.5f);
		Assert.Equal(-35, overview.transform.position.z, 3);

		CameraModifier modifier = Zone<CameraModifier>("Modifier", -1, 5);
		modifier.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		modifier.bHeight = true;
		modifier.height = 10;
		modifier.time = 0.5f;
		modifier.changeFogColor = true;
		modifier.FogColor = Color.red;
		Zone<ChangeCameraStateTrigger>("ToStatic", -5, 0.5f).type = GlobalNames.CamState.Static;
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(-7, 20, 0);
		ChangeCameraStateTrigger toTarget = Zone<ChangeCameraStateTrigger>("ToTarget", -7.5f, 0.5f);
		toTarget.type = GlobalNames.CamState.Target;
		toTarget.target = target;
		Zone<ChangeCameraStateTrigger>("ToCharacter", -9.5f, 0.5f).type = GlobalNames.CamState.Character;
		Zone<CameraLock>("Lock", -11.6f, 2).lockX = true;

		Play.Run(0.1f);
		Near(new Vector3(0, 10, -35), cam.newCameraOffset);
		Assert.Equal(Color.red, RenderSettings.fogColor);
		Assert.InRange(cam.cameraOffset.y, 5.1f, 7); // easing, not there yet
		Play.Run(2);
		Assert.InRange(cam.cameraOffset.y, 9.8f, 10);

		Walk(KeyCode.LeftArrow, () => X <= -4.6f);
		Near(new Vector3(0, 5, -35), cam.newCameraOffset);
		Assert.Equal(Game.Instance.Settings.renderSettings.FogColor, RenderSettings.fogColor);
		Assert.Equal(GlobalNames.CamState.Static, cam.GetState());
		Vector3 held = cam.transform.position;
		Walk(KeyCode.LeftArrow, () => X <= -6.5f);
		Near(held, cam.transform.position);
		Walk(KeyCode.LeftArrow, () => X <= -7.5f);
		Assert.Equal(GlobalNames.CamState.Target, cam.GetState());
		Near(target.position + cam.cameraOffset, cam.transform.position);
		Walk(KeyCode.LeftArrow, () => X <= -9.2f);
		Assert.Equal(GlobalNames.CamState.Character, cam.GetState());
		Walk(KeyCode.LeftArrow, () => X <= -10.6f);
		float lockedX = cam.transform.position.x;
		Walk(KeyCode.LeftArrow, () => X <= -12.2f);
		Assert.Equal(lockedX, cam.transform.position.x);
		Assert.Equal(player.position.x, follow.character.transform.position.x);
		Assert.True(follow.transform.position.x < -1);

		Walk(KeyCode.LeftArrow, () => X <= -13); // into the death zone: respawn at the start, inside the modifier
		Assert.True(Player.Instance.isDying);
		for (int i = 0; i < 200 && Player.Instance.isDying; i++) Engine.Step(Program.FrameTime);
		Near(new Vector3(0, 10, -35), cam.cameraOffset);
		Assert.Equal(GlobalNames.CamState.Character, cam.GetState());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DrShadowPressesTheLevelsSwitchAndItRewindsOnSecondPressAndAtCheckpointReset()
	{
		Play.ExampleLevel();
		GameObject button = GameObject.Find("Switch");
		SwitchForObject switchScript = button.GetComponent<SwitchForObject>();
		AnimationState up = GameObject.Find("Platform").animation["triggerableAnimation_up"];
		Face(button, true);
		new GameObject("SwitchHandling").AddComponent<GameSwitchHandling>();
		Checkpoint checkpoint = Zone<Checkpoint>("Checkpoint2", 27, 1);
		checkpoint.objectsToReset = new[] { button };
		checkpoint.spawnAsLightCharacter = false;
		checkpoint.SpawnTransform = checkpoint.transform;
		Zone<DeathZone>("Pit", 23, 1);
		Play.Run(0.1f);

		ShadowAt(26);
		Walk(KeyCode.RightArrow, () => X >= 28.4f); // at the switch
		Assert.True(switchScript.activationPossible);
		Play.Press(KeyCode.LeftAlt);
		Assert.True(switchScript.activated);
		Assert.Contains(Fabric.EventManager.Instance.Posted, e => e.StartsWith("SFX_Misc_Object_Switch"));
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
		Walk(KeyCode.LeftArrow, () => X <= 20); // into the pit: respawn at the checkpoint resets the switch
		Assert.True(Player.Instance.isDying);
		for (int i = 0; i < 200 && Player.Instance.isDying; i++) Engine.Step(Program.FrameTime);
		Play.Run(0.3f);
		Assert.False(switchScript.activated);
		Assert.False(up.enabled);
		Assert.False(Player.Instance.isMrLight);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseAndMasterSwitchesCollisionAnimationsSpeedsAndMaterialsFollowTheirSettings()
	{
		Play.ExampleLevel();
		new GameObject("SwitchHandling").AddComponent<GameSwitchHandling>();
		Animation gear = Clip("Gear", "pauseableAnimation_turn", 1.5f);
		gear.playAutomatically = false;
		Animation gate = Clip("Gate", "continueTriggerAnimation_open", 1);
		ContinueSwitch go = Button<ContinueSwitch>("ContinueSwitch", -10.45f);
		go.objectsWithAnimation = new[] { gate.gameObject };
		AnimationPauseSwitch pause = Button<AnimationPauseSwitch>("PauseSwitch", -7.95f);
		pause.objectsWithAnimation = new[] { gear.gameObject };
		LoadNewMaterialOnAnimationFinished sign = new GameObject("Sign").AddComponent<LoadNewMaterialOnAnimationFinished>();
		sign.gameObject.AddComponent<MeshRenderer>();
		sign.objectWithTheTriggeringAnimation = gear.gameObject;
		sign.newMaterial = new Material("lit");
		Animation hint = Clip("Hint", "master_anim_glow", 1), bridge = Clip("Bridge", "triggerableAnimation_down", 1);
		SwitchForObject b = Button<SwitchForObject>("SwitchB", -3.95f);
		b.objectsWithHintAnimation = new[] { hint.gameObject };
		SwitchForObject a = Button<SwitchForObject>("SwitchA", 0.05f);
		a.objectsWithAnimation = new[] { bridge.gameObject };
		a.gameObject.AddComponent<MasterSwitch>().otherSwitchesWhichNeedToBeActivated = new[] { b.gameObject };
		Animation lift = Clip("Lift", "CollisionTriggerAnimation_rise", 1);
		lift.tag = "Player";
		lift.transform.position = new Vector3(3, 1.5f, 0);
		lift.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		lift.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		lift.GetComponent<BoxCollider>().size = new Vector3(3, 3, 4);
		StartAnimationOnCollision onContact = lift.gameObject.AddComponent<StartAnimationOnCollision>();
		onContact.objectsWithAnimation = new[] { lift.gameObject };
		Zone<RestartCollisionAnimationByZone>("RestartZone", 3, 4).objectWithCollisionTriggerScript = lift.gameObject;
		Animation fan = Clip("Fan", "spin", 1);
		animationSpeedModifyer speed = fan.gameObject.AddComponent<animationSpeedModifyer>();
		speed.animationName = "spin";
		Animation door = Clip("Door", "open_door", 1);
		GameObject lamp = new GameObject("Lamp"); // under the level's spot light
		lamp.transform.position = new Vector3(10, 1, 0);
		lamp.AddComponent<MeshRenderer>();
		ActivateAnimation opens = lamp.AddComponent<ActivateAnimation>();
		opens.objectsWhichShouldBeAnimated = new[] { door.gameObject };
		opens.ANIMATION_PREFIX = "open";
		Play.Run(0.1f);

		Assert.Equal(0.5f, fan["spin"].speed);
		speed.speed = 2;
		Play.Run(0.1f);
		Assert.Equal(2, fan["spin"].speed);
		Assert.True(door["open_door"].enabled);
		AnimationState turn = gear["pauseableAnimation_turn"];
		Assert.True(turn.enabled);
		Assert.Equal(0, turn.time);

		ShadowAt(-12.5f);
		Walk(KeyCode.RightArrow, () => go.activationPossible);
		Play.Press(KeyCode.LeftAlt);
		Play.Run(1.1f);
		Assert.True(gate["continueTriggerAnimation_open"].enabled);
		Play.Press(KeyCode.LeftAlt);
		Play.Run(0.6f);
		Assert.False(gate["continueTriggerAnimation_open"].enabled);
		Assert.False(go.activated);
		Walk(KeyCode.RightArrow, () => pause.activationPossible);
		Play.Press(KeyCode.LeftAlt); // resume
		Play.Run(0.5f);
		Assert.InRange(turn.time, 0.4f, 0.6f);
		Play.Press(KeyCode.LeftAlt); // pause
		float held = turn.time;
		Play.Run(0.3f);
		Assert.Equal(held, turn.time);
		Assert.Equal("Default-Material (Instance)", sign.renderer.material.name);
		Play.Press(KeyCode.LeftAlt);

		Walk(KeyCode.RightArrow, () => b.activationPossible);
		Play.Press(KeyCode.LeftAlt);
		Assert.True(b.activated);
		Assert.True(hint["master_anim_glow"].enabled);
		Walk(KeyCode.RightArrow, () => a.activationPossible);
		Play.Press(KeyCode.LeftAlt);
		Assert.False(bridge["triggerableAnimation_down"].enabled);
		Play.Run(1.1f);
		Assert.True(bridge["triggerableAnimation_down"].enabled);
		Assert.Equal("lit", sign.renderer.material.name);

		Walk(KeyCode.RightArrow, () => X >= 1.5f);
		Assert.True(lift["CollisionTriggerAnimation_rise"].enabled);
		Assert.False(onContact.animationCanBeStarted);
		Walk(KeyCode.LeftArrow, () => X <= -1.5f);
		Play.Run(1);
		Assert.True(onContact.animationCanBeStarted);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlatformsMoveAndTurnAndZonesChangeStepLockInputShowHintsAndEmit()
	{
		Play.ExampleLevel();
		Engine.BeginScene();
		Rigidbody mover = Level.Box("Mover", new Vector3(70, 1.5f, 0), new Vector3(1, 0.5f, 1), false).AddComponent<Rigidbody>();
		mover.isKinematic = true;
		mover.gameObject.AddComponent<LinearMovePlatform>().movement = new Vector3(4, 0, 0);
		ParticleSystem sparks = mover.gameObject.AddComponent<ParticleSystem>();
		sparks.enableEmission = false;
		Zone<EmitParticlesOnTrigger>("Sparkle", 74, 2).ObjectsWithPArticlesToEmit = new[] { mover.gameObject };
		Portal portal = Zone<Portal>("Portal", 78, 1);
		portal.target = new GameObject("Start").transform;
		portal.target.position = new Vector3(70, 1.5f, 0);
		GameObject wheel = new GameObject("Wheel");
		wheel.AddComponent<LinearRotation>().zRotation = 1;
		GameObject arm = new GameObject("Arm");
		arm.transform.position = new Vector3(51, 5, 0);
		CSB_RotateScript turn = arm.AddComponent<CSB_RotateScript>();
		turn.Rotator = new GameObject("Pivot");
		turn.Rotator.transform.position = new Vector3(50, 5, 0);
		turn.axis = Vector3.up;
		turn.angle = 90;
		Animation hint = Clip("Hint", "keyBoardHint_jump", 1);
		PopupHintWithAnimation popup = Zone<PopupHintWithAnimation>("HintZone", 8, 1.5f);
		popup.objectsWithHintAnimations = new[] { hint.gameObject };
		popup.timeUntilHintPopsUp = 0.5f;
		Zone<StepOffsetZone>("Steps", 10, 1).StepOffsetToSet = 0.8f;
		InputLockByZone inputLock = Level.Box("Lock", new Vector3(12, 3.5f, 0), new Vector3(2, 1, 4), true).AddComponent<InputLockByZone>();
		inputLock.waitTimeUntilLock = 0.1f;
		Engine.EndScene();
		Player.Instance.mrLight.transform.position = new Vector3(7.5f, 0, 0); // in the light: from the start Mr. Light dies in the dark before he gets there
		Play.Run(0.4f);

		Assert.False(hint["keyBoardHint_jump"].enabled);
		Assert.False(sparks.enableEmission);
		float turned = Vector3.Angle(Vector3.forward, wheel.transform.forward);
		Vector3 swung = arm.transform.position - turn.Rotator.transform.position;
		Play.Run(0.6f);
		Assert.Equal(0.6f * Mathf.Rad2Deg, Vector3.Angle(Vector3.forward, wheel.transform.forward) - turned, 1);
		Assert.Equal(0.6f * 90, Vector3.Angle(swung, arm.transform.position - turn.Rotator.transform.position), 1);
		Assert.True(hint["keyBoardHint_jump"].enabled);
		Assert.True(sparks.enableEmission);
		Play.Run(0.6f);
		Assert.False(sparks.enableEmission);
		CharacterController controller = (CharacterController)Player.Instance.mrLight.collider;
		Walk(KeyCode.RightArrow, () => X >= 10);
		Assert.Equal(0.8f, controller.stepOffset);
		Walk(KeyCode.RightArrow, () => X >= 11.5f);
		Assert.Equal(0.3f, controller.stepOffset);
		Play.Run(0.5f);
		Input.SetKey(KeyCode.Space, true);
		for (int i = 0; i < 50 && Player.Instance.mrLight.Movement.canControl; i++) Engine.Step(Program.FrameTime);
		Input.SetKey(KeyCode.Space, false);
		Assert.False(Player.Instance.mrLight.Movement.canControl);
		Assert.False(Player.Instance.drShadow.Input.canControl);
		Play.Run(2);
		Assert.True(Player.Instance.isGrounded);
		Assert.True(Player.Instance.mrLight.Movement.canControl);
		Assert.True(Player.Instance.drShadow.Input.canControl);
		Assert.False(hint["keyBoardHint_jump"].enabled); // played once

		Assert.InRange(mover.position.x, 70, 77); // sent back by the portal
		Vector3 armAt = arm.transform.position;
		Play.Press(KeyCode.R);
		Assert.Equal(1, Vector3.Distance(armAt, turn.Rotator.transform.position), 3);
		Play.Run(0.2f);
		Assert.Equal(armAt, arm.transform.position);
		Assert.Empty(Engine.Errors);
	}
}
