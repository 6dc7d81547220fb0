/*
 * Level.Build puts a whole playable scene together in code. It adds a Game object with highscore
 * URLs, the audio manager and the pause menu, a camera and the two-part player. It then adds a
 * floor, a spotlight, a checkpoint, a death zone, a switch that targets a platform, and a finish
 * that loads the next scene. Box, Child, Clips and Face are the shared helpers that create each
 * object at its place. Wood is one shared instance that goes to the floor, the player movement and
 * the shadow's ground check alike.
 */
using UnityEngine;

/// <summary>
/// Does the scene's part: builds a small level in code, with the objects, names and components the
/// scripts look up. The same builder serves every scene name.
/// </summary>
public static class Level
{
	/// <summary>Where HSController finds the highscore server (the stand-in's URL).</summary>
	public static string HighscoreUrl = "127.0.0.1:1/";

	/// <summary>
	/// BuildPlayer adds these to MrLight as blank clips. The walk and run names are indexed again
	/// for step events, so each of those must stay in this list, or the indexer gives null and the
	/// clip access throws.
	/// </summary>
	public static readonly string[] LightClips = { "Fall", "InAir_dying", "Jump_peak", "Light_spawn", "brake", "dying_01", "dying_02",
		"dying_03", "dying_04", "idle", "idle_02", "idle_03", "idle_04", "idle_05", "idle_06", "idle_07", "idle_08", "idle_09",
		"idle_10", "jump", "land", "run", "walk", "walk_02", "walk_03", "walk_04" };
	/// <summary>
	/// Added to DrShadowModel; "walk_straight" must stay listed because BuildPlayer indexes it to
	/// attach the shadow's step event.
	/// </summary>
	public static readonly string[] ShadowClips = { "BoxWalkBackward", "BoxWalkForward", "Box_drop", "Box_idle", "Box_idle02",
		"Box_take", "Button_push", "Drop_Top", "Drop_wall_downward", "Drop_wall_upward", "InAir_dying", "Shadow_spawn", "dash",
		"drop", "dying_01", "dying_02", "dying_03", "idle", "idle_02", "idle_03", "idle_04", "idle_05", "idle_06", "idle_07",
		"idle_08", "land", "undash", "walk_straight" };

	/// <summary>
	/// One instance, handed to the floor collider, movement.woodMaterial and
	/// groundedScript.woodMaterial, so all three hold the same object.
	/// </summary>
	public static readonly PhysicMaterial Wood = new PhysicMaterial("Wood");

	/// <summary>
	/// The scene argument is read only at the end, to pick the finish's next scene; every other
	/// object is the same whatever the scene.
	/// </summary>
	public static void Build(string scene)
	{
		GameObject game = new GameObject("Game");
		game.AddComponent<Game>();
		HSController hs = game.AddComponent<HSController>();
		hs.addScoreURL = HighscoreUrl + "addscore.php?";
		hs.highscoreURL = HighscoreUrl + "display.php?";
		new GameObject("FabricManager").AddComponent<Fabric.FabricManager>();
		MenuBuilder.Build();

		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<GameCamera>();

		BuildPlayer(new Vector3(0, 1, 0));

		// Centre y -0.5 and height 1 put the top surface at y 0; width 120 around x 20 spans x -40
		// to 80, under the start, checkpoint, switch and finish.
		GameObject floor = Box("Floor", new Vector3(20, -0.5f, 0), new Vector3(120, 1, 10), false);
		floor.layer = LayerMask.NameToLayer("Env");
		floor.collider.sharedMaterial = Wood;

		GameObject spot = new GameObject("SpotLight");
		spot.transform.position = new Vector3(7, 10, 0);
		// Points the spot's forward axis straight down from (7, 10, 0) at the floor.
		spot.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		Light light = spot.AddComponent<Light>();
		light.type = LightType.Spot;
		light.spotAngle = 60;
		SphereCollider reach = spot.AddComponent<SphereCollider>();
		// The trigger sphere around the light reaches the player's start: from (7, 10, 0) to (0,
		// 1, 0) is sqrt(49 + 81), about 11.4, inside 12.
		reach.radius = 12;
		reach.isTrigger = true;
		spot.AddComponent<GameplayLight>();

		GameObject checkpoint = Box("Checkpoint", new Vector3(20, 1.5f, 0), new Vector3(1, 3, 4), true);
		// Child places SpawnTransform at the checkpoint's own position, (20, 1.5, 0).
		checkpoint.AddComponent<Checkpoint>().SpawnTransform = Child(checkpoint, "SpawnTransform").transform;

		// Spans x -17 to -13, so walking left from the start reaches it at about x -13.
		GameObject death = Box("DeathZone", new Vector3(-15, 0.5f, 0), new Vector3(4, 3, 10), true);
		death.AddComponent<DeathZone>();

		// Top at y 3.25 over x 33 to 37; its one clip is the name the switch's targets are
		// expected to play.
		GameObject platform = Box("Platform", new Vector3(35, 3, 0), new Vector3(4, 0.5f, 4), false);
		platform.layer = LayerMask.NameToLayer("Env");
		Clips(platform, "triggerableAnimation_up");
		GameObject button = Box("Switch", new Vector3(30, 1, 0), new Vector3(2, 2, 4), true);
		button.AddComponent<MeshRenderer>();
		// Three renderer children, switch_part_0 to switch_part_2, beside the switch's own
		// renderer.
		for (int i = 0; i < 3; i++) Child(button, "switch_part_" + i).AddComponent<MeshRenderer>();
		button.AddComponent<SwitchForObject>().objectsWithAnimation = new[] { platform };
		// Adds the Button-tagged plate the switch is found by.
		Face(button);
		new GameObject("SwitchHandling").AddComponent<GameSwitchHandling>();

		GameObject finish = Box("Finish", new Vector3(60, 1.5f, 0), new Vector3(2, 3, 4), true);
		FinishScript finishScript = finish.AddComponent<FinishScript>();
		finishScript.doExplosion = false;
		finishScript.loadNewSceneOnFinish = true;
		// L1Wald leads to L2Wald; any other scene, L2Wald included, leads back to L1Wald, so
		// finishing alternates between the two.
		finishScript.SceneToLoad = scene == GlobalNames.Level.L1Wald ? GlobalNames.Level.L2Wald : GlobalNames.Level.L1Wald;
	}

	/// <summary>
	/// Builds Player with three children: MrLight, Shadow and DrShadowModel. PlayerStateManager is
	/// added last, once the objects it is given exist.
	/// </summary>
	static void BuildPlayer(Vector3 position)
	{
		GameObject player = new GameObject("Player");
		player.transform.position = position;
		player.AddComponent<Player>();
		player.AddComponent<CarryCrate>();
		player.AddComponent<BulletTime>();
		player.AddComponent<LightDetermination>();

		GameObject mrLight = Child(player, "MrLight");
		// Both character children carry the Player tag.
		mrLight.tag = "Player";
		CharacterController controller = mrLight.AddComponent<CharacterController>();
		controller.center = new Vector3(0, 1, 0);
		controller.radius = 0.4f;
		// Clips returns the Animation so the loop below can index the walk and run states.
		Animation lightClips = Clips(mrLight, LightClips);
		// the step sounds are events on the walk and run clips
		foreach (string walk in new[] { "walk", "walk_02", "walk_03", "walk_04", "run" })
			lightClips[walk].clip.AddEvent(new AnimationEvent { functionName = walk == "run" ? "PostEventLightRun" : "PostEventLightWalk", time = 0.5f });
		mrLight.AddComponent<TrailRenderer>();
		PlayerControllerMrLight movement = mrLight.AddComponent<PlayerControllerMrLight>();
		// the values a level designer sets in the inspector
		movement.maxWalkSpeed = 5;
		// The remaining fields are tuning numbers, set as they stand.
		movement.maxRunSpeed = 10;
		movement.accelerationTimeWalkToRun = 1;
		movement.maxJumpHeight = 12;
		movement.minJumpHeight = 8;
		movement.maxJumpSpeedStandingJump = 5;
		movement.ghostJumpTime = 0.15f;
		movement.fallSpeedWhenPlayerFallsOffPlatform = 12;
		movement.decelerationWhenReleasingRunButtonWhileJumping = 10;
		movement.inAirAcceleration = 10;
		movement.inAirAccelerationStandingJump = 5;
		movement.gravity = 30;
		movement.inAirTurnSpeed = 3;
		movement.rotationSmoothing = 10;
		movement.trailDisappearSpeed = 0.1f;
		movement.woodMaterial = Wood;
		// The four other materials are made once here and passed by reference to the shadow's
		// ground check below.
		movement.weedsMaterial = new PhysicMaterial("Weeds");
		movement.stoneMaterial = new PhysicMaterial("Stone");
		movement.metalMaterial = new PhysicMaterial("Metal");
		movement.mudMaterial = new PhysicMaterial("Mud");
		mrLight.AddComponent<PlayerAnimationLight>();
		mrLight.AddComponent<SoundTriggerLight>();
		mrLight.AddComponent<MrLight>();
		mrLight.AddComponent<PlayerPushBodies>();
		Child(mrLight, "Head").transform.localPosition = new Vector3(0, 1.8f, 0);
		Child(mrLight, "Foot").transform.localPosition = new Vector3(0, 0.2f, 0);
		// The mesh sits one level deeper, under geometry_grp, with two materials.
		Child(Child(mrLight, "geometry_grp"), "Light_msh").AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material("Light_body"), new Material("Light_head") };
		Child(mrLight, "Particles_Light_A").AddComponent<ParticleEmitter>();
		// The child names come from Switch's constants, so they match whatever code looks them up
		// by those names.
		Child(mrLight, Switch.COOLDOWN_EMITTER).AddComponent<ParticleEmitter>();
		Child(mrLight, Switch.SWITCH_EMITTERMRLIGHT).AddComponent<ParticleSystem>();

		GameObject shadow = Child(player, "Shadow");
		shadow.tag = "Player";
		// This Rigidbody is the one later given to states.characterRigidbody.
		shadow.AddComponent<Rigidbody>();
		CapsuleCollider capsule = shadow.AddComponent<CapsuleCollider>();
		capsule.center = new Vector3(0, 1, 0);
		capsule.radius = 0.4f;
		shadow.AddComponent<Shadow>();
		// Shadowmovement is fetched, not added: the two sets below need it present once Shadow is
		// on the object, or they throw.
		Shadowmovement shadowMovement = shadow.GetComponent<Shadowmovement>();
		shadowMovement.TimeGlueIsAvailableAfterDrop = 0.5f;
		shadowMovement.rotationSpeedWhileGlueing = 200;
		Child(shadow, "Head").transform.localPosition = new Vector3(0, 1.8f, 0);
		Child(shadow, "Foot").transform.localPosition = new Vector3(0, 0.2f, 0);
		Child(shadow, "Particles_Shadow").AddComponent<ParticleEmitter>();
		Child(shadow, Switch.COOLDOWN_EMITTER).AddComponent<ParticleEmitter>();
		Child(shadow, Switch.SWITCH_EMITTERDRSHADOW).AddComponent<ParticleSystem>();
		GameObject glue = Child(shadow, "Glue");
		SphereCollider glueCollider = glue.AddComponent<SphereCollider>();
		// The glue trigger sits 1.3 up with radius 2, so it reaches about 3.3 above the shadow's
		// feet.
		glueCollider.center = new Vector3(0.0f, 1.3f, 0.0f);
		glueCollider.radius = 2.0f;
		glueCollider.isTrigger = true;
		glue.AddComponent<ShadowGlue>();
		GameObject grounded = Child(shadow, "Grounded");
		SphereCollider groundedCollider = grounded.AddComponent<SphereCollider>();
		// as far as Shadowmovement's one-unit down ray: a fall touches the floor before the ray grounds him
		groundedCollider.radius = 1.0f;
		groundedCollider.isTrigger = true;
		// Gets the same five material instances the movement holds.
		ShadowGrounded groundedScript = grounded.AddComponent<ShadowGrounded>();
		groundedScript.woodMaterial = Wood;
		groundedScript.weedsMaterial = movement.weedsMaterial;
		groundedScript.stoneMaterial = movement.stoneMaterial;
		groundedScript.metalMaterial = movement.metalMaterial;
		groundedScript.mudMaterial = movement.mudMaterial;

		GameObject model = Child(player, "DrShadowModel");
		// The model is a sibling of Shadow, not its child; walk_straight fires PostEventShadowWalk
		// at 0.5 s into its 1 s clip.
		Clips(model, ShadowClips)["walk_straight"].clip.AddEvent(new AnimationEvent { functionName = "PostEventShadowWalk", time = 0.5f });
		model.AddComponent<PlayerAnimationShadow>();
		model.AddComponent<SoundTriggerShadow>();
		Child(model, "shadow_robo").AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material("robo_legs"), new Material("robo_arms"), new Material("robo_body") };
		Child(model, "shadow_shadow").AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material("shadow_shadow");

		// Gets both characters, the shadow's rigidbody and the capsule built above.
		PlayerStateManager states = player.AddComponent<PlayerStateManager>();
		states.mrLight = mrLight;
		states.drShadow = shadow;
		states.characterRigidbody = shadow.rigidbody;
		states.characterCollider = capsule;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Resetting after parenting puts the child exactly at the parent's world position.
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	/// <summary>A trigger tagged Button on the switch's left, where Dr. Shadow's look-ray finds it.</summary>
	public static void Face(GameObject button)
	{
		// The switch's left face is at x - 1; the plate is 0.1 thick at x - 1.05, so it spans x -
		// 1.1 to x - 1.0, just outside it.
		GameObject face = Box("Face", button.transform.position + new Vector3(-1.05f, 0, 0), new Vector3(0.1f, 2, 2), true);
		// Parented after placing, so it keeps the world position worked out above.
		face.transform.parent = button.transform;
		face.tag = "Button";
	}

	/// <summary>
	/// Only a box collider, no renderer; trigger decides whether it blocks or only detects.
	/// </summary>
	public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject box = new GameObject(name);
		box.transform.position = position;
		BoxCollider collider = box.AddComponent<BoxCollider>();
		collider.size = size;
		collider.isTrigger = trigger;
		return box;
	}

	/// <summary>Blank clips (missing art is a placeholder): only the names the scripts play.</summary>
	public static Animation Clips(GameObject go, params string[] names)
	{
		// Reuses an existing Animation, so repeated calls on one object add to one component.
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		// Each clip is 1 s long and is stored under its own name.
		foreach (string name in names) animation.AddClip(new AnimationClip(name, 1.0f), name);
		return animation;
	}
}
