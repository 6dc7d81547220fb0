using UnityEngine;

/// <summary>Builds the pause menu hierarchy that GamePauseMenu looks up by name (the scene holds it in the game).</summary>
public static class MenuBuilder
{
	/// <summary>
	/// Returns the root object "menuMain_Root". Each screen gets a fade clip driven by
	/// PauseAnimationControl; each button, digit and letter is a mesh with one material whose
	/// texture offset the menu moves. Clips are blank placeholders.
	/// </summary>
	public static GameObject Build()
	{
		GameObject root = new GameObject("menuMain_Root");

		// Main menu: the buttons in the order of the cursor, 0 (Resume) to 4 (Exit Game).
		GameObject mainMenu = Panel(root, "menu_01_gamePausedActivate");
		Leaf(mainMenu, "msh_menu_resumeInactive");
		Leaf(mainMenu, "msh_menu_newGameInactive");
		Leaf(mainMenu, "msh_menu_optionsInactive");
		Leaf(mainMenu, "msh_menu_creditsInactive");
		Leaf(mainMenu, "msh_menu_quitGameInactive");

		// Settings: the rows 10 to 60, the quality marker, then the digits of the resolution
		// (width then height) and of the two volumes.
		GameObject settings = Panel(root, "menu_03_optionsActivate");
		Leaf(settings, "msh_menu_resolutionInactive");
		Leaf(settings, "msh_menu_graphicsQualityInactive");
		Leaf(settings, "msh_menu_highInactive");
		Leaf(settings, "msh_menu_soundVolumeInactive");
		Leaf(settings, "msh_menu_musicVolumeInactive");
		Leaf(settings, "msh_menu_controllerConfigInactive");
		Leaf(settings, "msh_menu_okayOptions");
		for (int i = 1; i <= 8; i++)
			Leaf(settings, "msh_menuResDummy_" + Two(i));
		// The sound volume digits are named as GamePauseMenu looks them up: only the first has
		// an underscore before its number.
		Leaf(settings, "msh_menuSoundVolumeDummy_01");
		Leaf(settings, "msh_menuSoundVolumeDummy02");
		Leaf(settings, "msh_menuSoundVolumeDummy03");
		for (int i = 1; i <= 3; i++)
			Leaf(settings, "msh_menuMusicVolumeDummy_" + Two(i));

		// Controls screen: shown over the settings, with its own Apply and quality marker.
		GameObject controls = Panel(root, "menu_05_controllerConfigActivate");
		Leaf(controls, "msh_menu_controllerConfigInactive");
		Leaf(controls, "msh_menu_highInactive");
		Leaf(controls, "msh_menu_okayOptions");

		// Credits: only faded in and out, nothing in it is looked up.
		Panel(root, "menu_07_creditsActivate");

		// Level select: every child name is at least 15 characters long, because the menu
		// compares the first 15 of each. Tiles 01-07 are the levels 81-87. The personal best and
		// the leaderboard hold three rows of six digits (mm ss ms) and three letters each.
		GameObject levels = Panel(root, "menu_09_levelSelectActivate");
		for (int i = 1; i <= 7; i++)
			Leaf(levels, "msh_menu_level_" + Two(i));
		for (int i = 1; i <= 18; i++)
			Leaf(levels, "msh_menu_personalBest0_" + Two(i));
		for (int i = 1; i <= 9; i++)
			Leaf(levels, "msh_menu_personalBestA_" + Two(i));
		for (int i = 1; i <= 6; i++)
			Leaf(levels, "msh_menu_personalBestPoint_" + Two(i));
		for (int i = 1; i <= 18; i++)
			Leaf(levels, "msh_menu_leaderboard0_" + Two(i));
		for (int i = 1; i <= 9; i++)
			Leaf(levels, "msh_menu_leaderBoardA_" + Two(i));

		// The background plane: faded with the main menu on pause, and faded to black by
		// FadeOutOnLevelEnd at the end of a level.
		GameObject background = Panel(root, "msh_UI_background");
		background.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material("msh_UI_background") };
		background.GetComponent<Animation>().AddClip(new AnimationClip("menu_fadeTo100PercentBlack", 1.0f), "menu_fadeTo100PercentBlack");

		return root;
	}

	/// <summary>A child holding a fade clip and the PauseAnimationControl that plays it.</summary>
	static GameObject Panel(GameObject parent, string name)
	{
		GameObject screen = Child(parent, name);
		AnimationClip clip = new AnimationClip("fade", 0.5f);
		Animation anim = screen.AddComponent<Animation>();
		anim.playAutomatically = false;
		anim.AddClip(clip, clip.name);
		screen.AddComponent<PauseAnimationControl>().animations = new[] { clip };
		return screen;
	}

	/// <summary>A child with a mesh renderer holding one material.</summary>
	static GameObject Leaf(GameObject parent, string name)
	{
		GameObject mesh = Child(parent, name);
		mesh.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(name) };
		return mesh;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static string Two(int n)
	{
		return n < 10 ? "0" + n : n.ToString();
	}
}
