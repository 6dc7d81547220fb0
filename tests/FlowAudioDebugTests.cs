using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level flow, audio zones and Fabric helpers, debug helpers (jobs 18-20).</summary>
public class FlowAudioDebugTests
{
	/// <summary>The explosion prefab's stand-in part: notes where it was spawned.</summary>
	class Boom : MonoBehaviour
	{
		public static Vector3? At;
		void Awake() { At = transform.position; }
	}

	static PlayerControllerMrLight LightMovement { get { return Player.Instance.mrLight.Movement; } }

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

		// Mr. Light walks into the light, Dr. Shadow walks on to the finish at x=40
		Play.Hold(3, KeyCode.RightArrow);
		Play.Press(KeyCode.LeftControl);
		Play.Hold(6, KeyCode.RightArrow);
		Assert.Equal(GlobalNames.Level.L2Wald, Application.loadedLevelName);
		Assert.Equal(60, Boom.At.Value.x, 1);

		// L2Wald: black and locked, then it fades in and the characters are unlocked
		Play.Run(0.3f);
		Assert.False(LightMovement.canControl);
		Assert.False(Player.Instance.drShadow.Input.canControl);
		Assert.Contains("Texture: ", GUI.Drawn);
		Play.Run(1.5f);
		Assert.True(LightMovement.canControl);
		Assert.True(Player.Instance.drShadow.Input.canControl);
		Assert.DoesNotContain("Texture: ", GUI.Drawn);
		Assert.Null(Object.FindObjectOfType(typeof(FadeInOnLevelLoad)));

		// Dr. Shadow walks into the level-end zone at x=3: fade to black, save, lock input, load L3Wald after the fade
		Play.Press(KeyCode.LeftControl);
		Play.Hold(0.2f, KeyCode.RightArrow);
		Animation fade = GameObject.Find("msh_UI_background").animation;
		Assert.True(fade.IsPlaying("menu_fadeTo100PercentBlack"));
		Assert.True(PlayerPrefs.GetFloat("L2Wald_Best_01") > 0);
		Play.Run(0.5f);
		Assert.False(Player.Instance.drShadow.Input.canControl);
		Assert.Equal(GlobalNames.Level.L2Wald, Application.loadedLevelName);
		Play.Run(0.6f);
		Assert.Equal(GlobalNames.Level.L3Wald, Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}
}
