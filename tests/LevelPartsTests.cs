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

	/// <summary>Puts Mr. Light at x and swaps to Dr. Shadow there (walking through the spot light would kill Dr. Shadow).</summary>
	static void ShadowAt(float x)
	{
		Player.Instance.mrLight.transform.position = new Vector3(x, 0, 0);
		Play.Press(KeyCode.LeftControl);
	}

	static void Walk(KeyCode key, float x)
	{
		Input.SetKey(key, true);
		for (int i = 0; i < 500 && (key == KeyCode.LeftArrow ? Player.Instance.playerTransform.position.x > x : Player.Instance.playerTransform.position.x < x) && !Player.Instance.isDying; i++) Engine.Step(Program.FrameTime);
		Input.SetKey(key, false);
	}

	/// <summary>Holds LeftArrow until the active character is left of x.</summary>
	static void WalkLeftTo(float x)
	{
		Input.SetKey(KeyCode.LeftArrow, true);
		for (int i = 0; i < 500 && Player.Instance.playerTransform.position.x > x && !Player.Instance.isDying; i++) Engine.Step(Program.FrameTime);
		Input.SetKey(KeyCode.LeftArrow, false);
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
		WalkLeftTo(0);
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

		WalkLeftTo(-4.6f);
		Near(new Vector3(0, 5, -35), cam.newCameraOffset);
		Assert.Equal(Game.Instance.Settings.renderSettings.FogColor, RenderSettings.fogColor);
		Assert.Equal(GlobalNames.CamState.Static, cam.GetState());
		Vector3 held = cam.transform.position;
		WalkLeftTo(-6.5f);
		Near(held, cam.transform.position);
		WalkLeftTo(-7.5f);
		Assert.Equal(GlobalNames.CamState.Target, cam.GetState());
		Near(target.position + cam.cameraOffset, cam.transform.position);
		WalkLeftTo(-9.2f);
		Assert.Equal(GlobalNames.CamState.Character, cam.GetState());
		WalkLeftTo(-10.6f);
		float lockedX = cam.transform.position.x;
		WalkLeftTo(-12.2f);
		Assert.Equal(lockedX, cam.transform.position.x);
		Assert.Equal(player.position.x, follow.character.transform.position.x);
		Assert.True(follow.transform.position.x < -1);

		WalkLeftTo(-13); // into the death zone: respawn at the start, inside the modifier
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
		Walk(KeyCode.RightArrow, 28.4f); // at the switch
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
		Walk(KeyCode.LeftArrow, 20); // into the pit: respawn at the checkpoint resets the switch
		Assert.True(Player.Instance.isDying);
		for (int i = 0; i < 200 && Player.Instance.isDying; i++) Engine.Step(Program.FrameTime);
		Play.Run(0.3f);
		Assert.False(switchScript.activated);
		Assert.False(up.enabled);
		Assert.False(Player.Instance.isMrLight);
		Assert.Empty(Engine.Errors);
	}
}
