/*
 * Runs an in-game pause menu built from scene meshes: Update watches for pause and back inputs,
 * redraws the visible menu each frame by shifting texture offsets on child meshes, and then lets
 * menuKeyBoardControl move a numeric selection id and run the chosen action. Opening and closing
 * are animated by PauseAnimationControl components, and the fade-finished callbacks that arrive
 * through Messenger complete each transition by clearing inputLock and switching which of
 * controlsMainSection and the show flags is set. Pausing sets Time.timeScale to zero and keeps the
 * old value for resuming. Resolution and quality changes are staged and only take effect through
 * the Apply entry, while volume changes are posted to Fabric at once. Digits and letters are drawn
 * by selecting cells of atlas textures through the offset tables built in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using Fabric;

/// <summary>
/// Needs a scene with a GameObject named menuMain_Root and the named child menus, because Awake
/// looks them up by name. Game.Instance, Player.Instance, EventManager.Instance and
/// FabricManager.Instance are read later without checks.
/// </summary>
public class GamePauseMenu : MonoBehaviour {
/// <summary>
/// When set in the Inspector, Awake deletes every PlayerPrefs key. That also removes the stored
/// best times and the PlayerName that the level menu reads.
/// </summary>
public bool clearSaves;
	/// <summary>
	/// Edge gate for stick and arrow navigation. Each pressed* helper uses it up on the first
	/// reading beyond 0.5, and Update re-arms it only once both axes drop below 0.4, so holding a
	/// direction moves the cursor one step.
	/// </summary>
	private bool enableCursorChange = true;
	private int mainMenuPoints = 4;

	private bool activation;
	/// <summary>
	/// True while the top-level pause entries (ids 0 to 4) are the active section. The transitions
	/// in this class set only one of this flag and the four show flags at a time.
	/// </summary>
	private bool controlsMainSection = true;
	/// <summary>
	/// Blocks Escape/start-button toggling and activation while a fade runs. It is set before each
	/// FadeIn or FadeOut and cleared by the fade-finished callbacks, or directly by activation
	/// cases that start no animation.
	/// </summary>
	private bool inputLock;
	
	/// <summary>
	/// This flag and qualitySettingHasToBeApplied mark staged changes. viewControlSubSettings
	/// recomputes them every frame by comparing the browsed index with the live setting, and they
	/// unhide the Apply entry and let navigation reach id 60.
	/// </summary>
	private bool resolutionSettingHasToBeApplied;
	/// <summary>
	/// Holds Screen.resolutions without its first three entries, which Start removes. Both
	/// resolution indices point into this list, not into Screen.resolutions.
	/// </summary>
	private List<Resolution> supportedResolutions = new List<Resolution>();
	/// <summary>
	/// Filled from QualitySettings.names, so an index here is a quality level number that
	/// SetQualityLevel accepts.
	/// </summary>
	private string[] possibleQualities;

	
	private bool qualitySettingHasToBeApplied;
	
	/// <summary>
	/// Index of the resolution last applied, or the one found current at Start.
	/// selectedResolutionIndex is the one being browsed, and the two differ only while a change is
	/// pending.
	/// </summary>
	private int actualResolutionIndex;
	private int selectedQualityLevelIndex;
	private int selectedResolutionIndex;
	
	/// <summary>
	/// Volumes run from 0 to 1 in steps of 0.05 and show as 0 to 100. They are posted to the Fabric
	/// groups on every change and again on unpause.
	/// </summary>
	private float savedSoundVolume;
	private float savedMusicVolume;
	
	/// <summary>
	/// Time scale captured when pausing; it is restored on resume and on quit.
	/// </summary>
	private float savedTimeScale;
	
	/// <summary>
	/// Records which submenu is open; the fade-out callback reads these flags to decide where to
	/// return.
	/// </summary>
	private bool showSettingsSubMenu;
	private bool showLevelsSubMenu;
	private bool showCreditsSubMenu;
	private bool showcontrolsSubMenu;
	
	/// <summary>
	/// Current selection id and the key into CONTROL_NAMES: 0 to 4 on the main menu, 10 to 60 in
	/// steps of 10 in settings, 81 to 87 for levels. An id with no entry there makes the dictionary
	/// lookups throw KeyNotFoundException.
	/// </summary>
	private int selectedControlIndexForNoMouse;

	/// <summary>
	/// UV offsets for digits 0 to 9, indexed by the digit itself, into the texture used for
	/// resolution and volume numbers.
	/// </summary>
	private List<Vector2> numberoffsetsResolution = new List<Vector2>();
	/// <summary>
	/// UV offsets for digits 0 to 9, indexed by the digit, used for the minute, second and
	/// millisecond digits of best times and leaderboard rows.
	/// </summary>
	private List<Vector2> numberoffsetsBestTimes = new List<Vector2>();

	/// <summary>
	/// Maps each character to a UV cell in an 8 by 5 glyph atlas with 0.125 steps, built in Awake.
	/// Drawing a name with any character not added there throws.
	/// </summary>
	private Dictionary<char,Vector2> keyOffsets = new Dictionary<char, Vector2>();

	/// <summary>
	/// Maps selection ids to names. The names are matched in the switch statements, used as
	/// PlayerPrefs key prefixes and passed as scene names to LoadLevelAsync, so each string must
	/// stay identical across those uses.
	/// </summary>
	private Dictionary<int,string> CONTROL_NAMES = new Dictionary<int, string>();
	
	private GameObject mainMenu;
	private GameObject levelSubMenu;
	private GameObject settingsSubmenu;
	private GameObject creditsSubMenu;
	private GameObject controlsSubMenu;
	private GameObject fadePlane;
	
	private Transform menuTransform;
	
	private Game GameManager;

	/// <summary>
	/// Three leaderboard rows shown in the level menu. They are set per level to built-in times and
	/// names, then replaced by online scores when Game reports them.
	/// </summary>
	private System.TimeSpan developerBestTime1;
	private System.TimeSpan developerBestTime2;
	private System.TimeSpan developerBestTime3;

	private string developerBestTimeName1;
	private string developerBestTimeName2;
	private string developerBestTimeName3;

	/// <summary>
	/// Entry for the selected level from GameManager.highScores; only the online leaderboard reads
	/// it.
	/// </summary>
	private LevelScores tempLevelScores;
	
	/// <summary>
	/// Runs before Start. It resolves the menu objects by name and hides them all, then fills the
	/// digit and glyph offset tables that every later draw call indexes.
	/// </summary>
	void Awake()
	{
		if (clearSaves)
			PlayerPrefs.DeleteAll ();
		
		// If no object named menuMain_Root exists, only a message is logged. The FindChild calls
		// below need the root and each named child to be present.
		if (GameObject.Find ("menuMain_Root")) {
			menuTransform = GameObject.Find ("menuMain_Root").transform;
		} else
			Debug.Log("menu object not found!!");
		
		// Every menu starts hidden; togglePause and the activation handlers switch them on when
		// needed.
		mainMenu = menuTransform.FindChild ("menu_01_gamePausedActivate").gameObject;
		mainMenu.SetActiveRecursively (false);
		
		levelSubMenu = menuTransform.FindChild ("menu_09_levelSelectActivate").gameObject;
		levelSubMenu.SetActiveRecursively (false);
		
		settingsSubmenu = menuTransform.FindChild ("menu_03_optionsActivate").gameObject;
		settingsSubmenu.SetActiveRecursively (false);
		
		creditsSubMenu = menuTransform.FindChild ("menu_07_creditsActivate").gameObject;
		creditsSubMenu.SetActiveRecursively (false);
		
		controlsSubMenu = menuTransform.FindChild ("menu_05_controllerConfigActivate").gameObject;
		controlsSubMenu.SetActiveRecursively (false);
		
		fadePlane = menuTransform.FindChild ("msh_UI_background").gameObject;
		fadePlane.SetActiveRecursively (false);

		Vector2 tempVec = new Vector2();

		tempVec.x = -0.0070f;
		tempVec.y = 0.000f;
		// Inserting at the next free position acts like Add, so the entries fill positions 0 to 9
		// and a digit value can index the list directly. Digits 0 to 5 share one atlas row and 6
		// to 9 sit 0.239 lower.
		numberoffsetsResolution.Insert (0, tempVec);
		tempVec.x = 0.147f;
		numberoffsetsResolution.Insert (1, tempVec);
		tempVec.x = 0.295f;
		numberoffsetsResolution.Insert (2, tempVec);
		tempVec.x = 0.450f;
		numberoffsetsResolution.Insert (3, tempVec);
		tempVec.x = 0.604f;
		numberoffsetsResolution.Insert (4, tempVec);
		tempVec.x = 0.755f;
		numberoffsetsResolution.Insert (5, tempVec);
		tempVec.x = 0.000f;
		tempVec.y = -0.239f;
		numberoffsetsResolution.Insert (6, tempVec);
		tempVec.x = 0.145f;
		tempVec.y = -0.239f;
		numberoffsetsResolution.Insert (7, tempVec);
		tempVec.x = 0.297f;
		tempVec.y = -0.239f;
		numberoffsetsResolution.Insert (8, tempVec);
		tempVec.x = 0.455f;
		tempVec.y = -0.239f;
		numberoffsetsResolution.Insert (9, tempVec);

		// A fresh zero vector starts the second table. Here digits 0 to 5 sit at y 0, and 6 to 9
		// sit at y -0.125 with x starting again at -0.25.
		tempVec = new Vector2();
		
		tempVec.x = 0.00f;
		tempVec.y = 0.000f;
		numberoffsetsBestTimes.Insert (0, tempVec);
		tempVec.x = 0.125f;
		numberoffsetsBestTimes.Insert (1, tempVec);
		tempVec.x = 0.25f;
		numberoffsetsBestTimes.Insert (2, tempVec);
		tempVec.x = 0.375f;
		numberoffsetsBestTimes.Insert (3, tempVec);
		tempVec.x = 0.500f;
		numberoffsetsBestTimes.Insert (4, tempVec);
		tempVec.x = 0.625f;
		numberoffsetsBestTimes.Insert (5, tempVec);
		tempVec.x = -0.250f;
		tempVec.y = -0.125f;
		numberoffsetsBestTimes.Insert (6, tempVec);
		tempVec.x = -0.125f;
		numberoffsetsBestTimes.Insert (7, tempVec);
		tempVec.x = 0.000f;
		numberoffsetsBestTimes.Insert (8, tempVec);
		tempVec.x = 0.125f;
		numberoffsetsBestTimes.Insert (9, tempVec);

		// Starts at character code 65, which is 'A' in ASCII. The loops walk the atlas left to
		// right and top to bottom, assigning A to Z and then 0 to 9.
		int index = 65;
		
		// Rows y = 0, -0.125, -0.25, -0.375, -0.5 and columns x = 0 to 0.875 give 8 cells per row.
		// The first three rows get A-H, I-P and Q-X, the fourth gets Y and Z followed by 0 to 5,
		// and the fifth gets 6 to 9 in its first four cells. Steps of 0.125 are exact in binary,
		// so the float bounds reach every cell.
		for (float y = 0; y >= -0.5; y -= 0.125f) {
			for (float x = 0; x <= (1.0 - 0.125); x += 0.125f) {
				keyOffsets.Add ((char)index, new Vector2 (x, y));
				index += 1;
				// After 'Z' (90) the code jumps to '0' (48), so the digits continue in the next
				// cell of the same row.
				if (index > 90) {
					index = 48;
				}
				// 58 is the code after '9'. The break ends the fifth row after x 0.375, and the
				// outer loop then exits because y would fall below -0.5.
				if (index == 58) {
					break;
				}
			}
		}
		// The last four cells of the bottom row hold the extra symbols. Dictionary.Add throws on a
		// duplicate key, so any new character needs its own key and a free cell.
		keyOffsets.Add ('_', new Vector2 (0.500f, -0.5f));
		keyOffsets.Add (':', new Vector2 (0.625f, -0.5f));
		keyOffsets.Add (' ', new Vector2 (0.750f, -0.5f));
		keyOffsets.Add ('*', new Vector2 (0.875f, -0.5f));
	}

	/// <summary>
	/// Subscribes to the fade-complete events broadcast through Messenger. OnDisable removes the
	/// same handlers, so a disabled menu gets no transition callbacks.
	/// </summary>
	void OnEnable()
	{
		Messenger.AddListener(GlobalNames.Event.MENU_ANIMATION_FADEIN_FINISHED, animationFadeInFinished);
		Messenger.AddListener(GlobalNames.Event.MENU_ANIMATION_FADEOUT_FINISHED, animationFadeOutFinished);		
	}

	void OnDisable()
	{
		Messenger.RemoveListener(GlobalNames.Event.MENU_ANIMATION_FADEIN_FINISHED, animationFadeInFinished);
		Messenger.RemoveListener(GlobalNames.Event.MENU_ANIMATION_FADEOUT_FINISHED, animationFadeOutFinished);
	}


	// Use this for initialization
	void Start () {
	
		//prepare mainMenu 
		CONTROL_NAMES.Add (0,"Resume");
		// Ids are grouped by screen: 0 to 4 for the main entries, tens from 10 to 60 for settings
		// rows, 70 for vibration and 81 to 87 for levels. menuKeyBoardControl steps between
		// neighbours with plain integer cases on these values.
		CONTROL_NAMES.Add (1,"Level Select");
		CONTROL_NAMES.Add (2, "Settings");
		CONTROL_NAMES.Add (3, "Credits");
		CONTROL_NAMES.Add (4, "Exit Game");
		
		CONTROL_NAMES.Add (10, "Resolution");
		CONTROL_NAMES.Add (20, "Quality");
		// This exact spelling is also the case label in viewControlSubSettings; changing one
		// without the other stops that row from highlighting.
		CONTROL_NAMES.Add (30, "Sonud Volume");
		CONTROL_NAMES.Add (40, "Music Volume");
		CONTROL_NAMES.Add (50, "Controls");
		CONTROL_NAMES.Add (60, "Apply");
		
		CONTROL_NAMES.Add (70, "Enable Vibration");
		
		// These names are the scene names loaded on activation and the prefixes of the PlayerPrefs
		// keys ending in _Best_01, _Best_02 and _Best_03.
		CONTROL_NAMES.Add (81, "L1Wald");
		CONTROL_NAMES.Add (82, "L2Wald");
		CONTROL_NAMES.Add (83, "L3Wald");
		CONTROL_NAMES.Add (84, "L5Wald");
		CONTROL_NAMES.Add (85, "L6Fabrik");
		CONTROL_NAMES.Add (86, "L8Fabrik");
		CONTROL_NAMES.Add (87, "L8FabrikS2");

			
		//prepare settings
		possibleQualities = QualitySettings.names;
		// Copied into a list so entries can be removed without touching Screen.resolutions.
		supportedResolutions.AddRange(Screen.resolutions);

		selectedQualityLevelIndex = QualitySettings.GetQualityLevel();
		// Drops the first three reported modes, which needs at least three to exist. Every index
		// into supportedResolutions is relative to this trimmed list.
		supportedResolutions.RemoveRange(0,3);
		
		// Looks for the current screen size among the remaining modes, and the first match on
		// width and height wins. With no match both indices stay 0, so the first listed mode is
		// shown and counted as applied.
		for (int i = 0; i < supportedResolutions.Count; i++) {
			if (supportedResolutions [i].width == Screen.currentResolution.width) {
				if (supportedResolutions [i].height == Screen.currentResolution.height) {
					selectedResolutionIndex = actualResolutionIndex=i;
					break;
				}
			}
		}
		

		// Gives OnApplicationQuit a real value to restore even if the game is never paused.
		savedTimeScale = Time.timeScale;
		
		controlsMainSection = true;
		
		
		// Volumes start at full. Nothing here reads them from storage, so they reset each time
		// this component starts.
		savedSoundVolume = 1f;
		savedMusicVolume = 1f;

		// Cached for the leaderboard lookups in viewControlSubLevels.
		GameManager = Game.Instance;

		// Zero placeholders, built from days, hours, minutes, seconds and milliseconds.
		// viewControlSubLevels overwrites them whenever it draws a leaderboard mesh.
		developerBestTime1 = new System.TimeSpan(0,0,0,0,0);
		developerBestTime2 = new System.TimeSpan(0,0,0,0,0);
		developerBestTime3 = new System.TimeSpan(0,0,0,0,0);

		developerBestTimeName1 = "AAA";
		developerBestTimeName2 = "AAA";
		developerBestTimeName3 = "AAA";

		// Keeps the field non-null before a level is picked.
		tempLevelScores = new LevelScores();
	}

	/// <summary>
	/// Either starts closing the pause menu or opens it. Closing only resets the navigation state
	/// and starts fade-outs; the real unpause (time scale, isPaused, volumes) happens in
	/// animationFadeOutFinished once the animation reports completion. Opening takes effect at once
	/// and locks input until the fade-in event arrives.
	/// </summary>
	void togglePause()
	{
		if (Game.Instance.isPaused) {
			// Clearing every submenu flag and setting controlsMainSection routes the coming
			// fade-out callback into its unpause branch alone. Resetting the index puts the cursor
			// on Resume for the next opening.
			showSettingsSubMenu = false;
			showLevelsSubMenu = false;
			showCreditsSubMenu = false;
			showcontrolsSubMenu = false;
			controlsMainSection = true;
			selectedControlIndexForNoMouse = 0;
			inputLock = true;
			mainMenu.GetComponent<PauseAnimationControl> ().FadeOut ();
			fadePlane.GetComponent<PauseAnimationControl> ().FadeOut ();
		} else{
			Game.Instance.isPaused = true;
			// Stored before zeroing, so resuming restores whatever scale gameplay had rather than
			// a fixed 1.
			savedTimeScale = Time.timeScale;
			Time.timeScale = 0;
			// Stops vibration through the player's light script when pausing.
			Player.Instance.newLightDeterminationScript.StopVibration();
			mainMenu.SetActiveRecursively (true);
			fadePlane.SetActiveRecursively (true);
			inputLock = true;
			mainMenu.GetComponent<PauseAnimationControl> ().FadeIn ();
			fadePlane.GetComponent<PauseAnimationControl> ().FadeIn ();
		}
	}

	// Update is called once per frame
	void Update () {
		// Escape or joystick button 7 counts only while input is unlocked, but joystick button 1
		// counts whenever the game is paused, even mid-animation. In the main section the input
		// toggles the pause menu; in any submenu it goes back one level.
		if (((Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton7)) && !inputLock) || (Input.GetKeyDown(KeyCode.JoystickButton1) && Game.Instance.isPaused))
				 {
				 if (controlsMainSection)
					togglePause();
				 else if(showCreditsSubMenu||showLevelsSubMenu||showSettingsSubMenu||showcontrolsSubMenu)
					backAction();
				 }
		
		// All menu drawing and navigation runs only while paused. Drawing comes before input
		// handling, so a selection change appears from the next frame.
		if (Game.Instance.isPaused) {
			
			// Hysteresis: a step needs more than 0.5 on an axis, and re-arming needs both axes
			// under 0.4.
			if (Mathf.Abs (Input.GetAxisRaw ("Horizontal")) < 0.4f && Mathf.Abs (Input.GetAxisRaw ("Vertical")) < 0.4f) 
			{
				enableCursorChange = true;
			}
			
			// These are separate ifs, but only one flag is set at a time, so at most one view runs
			// per frame. The credits screen has no per-frame view.
			if (controlsMainSection) 
			{
				viewControlMainSection ();
			}
			
			if (showLevelsSubMenu) 
			{
				viewControlSubLevels();
			}
			
			if (showSettingsSubMenu) 
			{
				viewControlSubSettings();
			}
			
			if (showcontrolsSubMenu) 
			{
				viewControlSubControls();
			}
			
			
			
			// review keyboard controls
			menuKeyBoardControl();
			
		}
	}
	
	/// <summary>
	/// Messenger calls this when a PauseAnimationControl reports that a fade-in ended; it unlocks
	/// input.
	/// </summary>
	void animationFadeInFinished()
	{
		inputLock = false;
	}
	
	/// <summary>
	/// Finishes the transition started by togglePause or backAction, choosing the step from the
	/// section flags. Some blocks set flags that later blocks test, so their order matters: the
	/// controls block sets showSettingsSubMenu after the settings block was checked, and the
	/// submenu blocks set controlsMainSection after the unpause block.
	/// </summary>
	void animationFadeOutFinished()
	{
		// Unpause branch: hides the menu, restores the saved time scale and reapplies the chosen
		// volumes to the Fabric groups.
		if (controlsMainSection) 
		{
			mainMenu.SetActiveRecursively (false);
			fadePlane.SetActiveRecursively (false);
			Time.timeScale = savedTimeScale;
			Game.Instance.isPaused = false;
			// The sound volume is applied to both the SFX and the environment groups, as the
			// settings row also does.
			EventManager.Instance.PostEvent ("Main_Grp_Music", EventAction.SetVolume, savedMusicVolume);
			EventManager.Instance.PostEvent ("Main_Grp_SFX", EventAction.SetVolume, savedSoundVolume);
			EventManager.Instance.PostEvent ("Main_Grp_Env", EventAction.SetVolume, savedSoundVolume);
		}
		
		if (showLevelsSubMenu) 
		{
			levelSubMenu.SetActiveRecursively (false);
			mainMenu.SetActiveRecursively(true);
			
			// Returning to the main menu puts the cursor on the entry that opened the submenu: 1
			// for levels, 2 for settings, 3 for credits.
			selectedControlIndexForNoMouse = 1;
			showLevelsSubMenu = false;
			controlsMainSection = true;
		}
		
		if (showSettingsSubMenu) 
		{
			settingsSubmenu.SetActiveRecursively (false);
			mainMenu.SetActiveRecursively(true);
			
			selectedControlIndexForNoMouse = 2;
			showSettingsSubMenu = false;
			controlsMainSection = true;
		}
		
		if (showCreditsSubMenu) 
		{
			creditsSubMenu.SetActiveRecursively (false);
			mainMenu.SetActiveRecursively(true);
			
			selectedControlIndexForNoMouse = 3;
			showCreditsSubMenu = false;
			controlsMainSection = true;
		}
		
		// Closing the controls view returns to settings, not to the main menu. The selection id is
		// left unchanged, so it stays on the Controls row (50).
		if (showcontrolsSubMenu) 
		{
			controlsSubMenu.SetActiveRecursively (false);
			settingsSubmenu.SetActiveRecursively(true);
			// Settings is switched back on without replaying its fade-in, so its animation is
			// jumped to the finished state.
			settingsSubmenu.GetComponent<PauseAnimationControl>().SetAnimationToEndState();
			
			showcontrolsSubMenu = false;
			showSettingsSubMenu = true;
		}
		
		// Every fade-out, including the unpause, ends by unlocking input.
		inputLock = false;
	}
	
	/// <summary>
	/// On exit, restores the time scale saved at pause or Start and stops the Fabric audio manager.
	/// </summary>
	void OnApplicationQuit() {
		Time.timeScale = savedTimeScale;
		FabricManager.Instance.Stop();
	}

	
	
	
	
	
	
	
	
	/// <summary>
	/// Highlights the main entry named by the current id. Every child mesh is reset to offset
	/// (0,0), then the chosen one gets x offset 0.5, which selects the other half of its texture.
	/// An id outside 0 to 4 throws in the lookup.
	/// </summary>
	void viewControlMainSection()
	{
		// The switch is on the name, not the id, so these cases depend on the strings added in
		// Start.
		switch (CONTROL_NAMES[selectedControlIndexForNoMouse]) {
		case "Resume":
			// Every child with a MeshRenderer is reset each frame, which clears the previous
			// highlight whichever it was.
			foreach (Transform child in mainMenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			mainMenu.transform.FindChild ("msh_menu_resumeInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		case "Level Select":
			foreach (Transform child in mainMenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			mainMenu.transform.FindChild ("msh_menu_newGameInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		case "Settings":
			foreach (Transform child in mainMenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			mainMenu.transform.FindChild ("msh_menu_optionsInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		case "Credits":
			foreach (Transform child in mainMenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			mainMenu.transform.FindChild ("msh_menu_creditsInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		case "Exit Game":
			foreach (Transform child in mainMenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			mainMenu.transform.FindChild ("msh_menu_quitGameInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		}
	}
	
	
	
	
	/// <summary>
	/// Redraws the settings screen every frame: the Apply entry's visibility, the row highlight,
	/// the quality marker, the four-digit width and height of the browsed resolution, and the two
	/// volume readouts. It also recomputes both pending flags that navigation and Apply read.
	/// </summary>
	void viewControlSubSettings()
	{
		//Apply button
		if (qualitySettingHasToBeApplied || resolutionSettingHasToBeApplied ) {
			// Apply is shown only while a resolution or quality change is staged. The flags read
			// here still hold the values computed in the previous frame.
			settingsSubmenu.transform.FindChild ("msh_menu_okayOptions").gameObject.GetComponent<MeshRenderer>().enabled = true;
		} else {
			settingsSubmenu.transform.FindChild ("msh_menu_okayOptions").gameObject.GetComponent<MeshRenderer>().enabled = false;
		}
		
		// Same reset-then-highlight pattern as the main menu. The Apply case highlights
		// msh_menu_okayOptions, the mesh the renderer toggle above shows or hides.
		switch (CONTROL_NAMES[selectedControlIndexForNoMouse]) { 
		case "Resolution":
			foreach (Transform child in settingsSubmenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			settingsSubmenu.transform.FindChild ("msh_menu_resolutionInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		case "Quality":
			foreach (Transform child in settingsSubmenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			settingsSubmenu.transform.FindChild ("msh_menu_graphicsQualityInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		case "Sonud Volume":
			foreach (Transform child in settingsSubmenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			settingsSubmenu.transform.FindChild ("msh_menu_soundVolumeInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		case "Music Volume":
			foreach (Transform child in settingsSubmenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			settingsSubmenu.transform.FindChild ("msh_menu_musicVolumeInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		case "Controls":
			foreach (Transform child in settingsSubmenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			settingsSubmenu.transform.FindChild ("msh_menu_controllerConfigInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		case "Apply":
			foreach (Transform child in settingsSubmenu.transform) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
				}
			}
			settingsSubmenu.transform.FindChild ("msh_menu_okayOptions").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (1.0f / 2, 0));
			break;
		}
		
		
		// pre validation for graphic quality 
		if ((possibleQualities[selectedQualityLevelIndex]).CompareTo(possibleQualities[1]) == 0) {
			// The quality marker gets offset (0,0) when the browsed quality's name equals the name
			// at index 1 of QualitySettings.names, and y -0.06 otherwise. This needs at least two
			// quality levels.
			settingsSubmenu.transform.FindChild ("msh_menu_highInactive").GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex",new Vector2(0,0));
		}else{
			settingsSubmenu.transform.FindChild ("msh_menu_highInactive").GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex",new Vector2(0,-0.06f));
		}
		
		// A quality change is pending when the browsed level differs from the one QualitySettings
		// currently reports.
		if (QualitySettings.GetQualityLevel() != selectedQualityLevelIndex) {
			qualitySettingHasToBeApplied = true;
		} else {
			qualitySettingHasToBeApplied = false;
		}
		
		//Resolution Configuration
		
		settingsSubmenu.transform.FindChild ("msh_menuResDummy_01").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [supportedResolutions [selectedResolutionIndex].width / 1000]);
		// Width digits come from integer division: for 1920, 1920/1000 = 1, 1920/100%10 = 9,
		// 1920/10%10 = 2 and 1920%10 = 0. The first digit has no %10, so sizes must stay below
		// 10000 to index the ten-entry table.
		settingsSubmenu.transform.FindChild ("msh_menuResDummy_02").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [supportedResolutions [selectedResolutionIndex].width / 100%10]);
		settingsSubmenu.transform.FindChild ("msh_menuResDummy_03").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [supportedResolutions [selectedResolutionIndex].width / 10%10]);
		settingsSubmenu.transform.FindChild ("msh_menuResDummy_04").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [(supportedResolutions [selectedResolutionIndex].width) % 10]);
		
		// Height uses the same four-digit split; 1080 gives 1, 0, 8, 0.
		settingsSubmenu.transform.FindChild ("msh_menuResDummy_05").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [supportedResolutions [selectedResolutionIndex].height / 1000]);
		settingsSubmenu.transform.FindChild ("msh_menuResDummy_06").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [supportedResolutions [selectedResolutionIndex].height / 100%10]);
		settingsSubmenu.transform.FindChild ("msh_menuResDummy_07").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [supportedResolutions [selectedResolutionIndex].height / 10%10]);
		settingsSubmenu.transform.FindChild ("msh_menuResDummy_08").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [(supportedResolutions [selectedResolutionIndex].height) % 10]);
		
		// Any browse away from the applied mode offers Apply, and browsing back to it withdraws
		// the offer.
		if (actualResolutionIndex != selectedResolutionIndex) {
			resolutionSettingHasToBeApplied = true;
		} else {
			resolutionSettingHasToBeApplied = false;
		}
		
		
		// SoundVolume
		if (Mathf.RoundToInt (savedSoundVolume * 100) < 100) {
			// The volume readout has three digits, with a leading 1 only at 100 and 0 otherwise.
			// For 0.35, RoundToInt(35.0) is 35 and the digits read 0, 3, 5; for 1.0 they read 1,
			// 0, 0. Rounding absorbs float drift from repeated 0.05 steps.
			settingsSubmenu.transform.FindChild ("msh_menuSoundVolumeDummy_01").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [0]);
		} else {
			settingsSubmenu.transform.FindChild ("msh_menuSoundVolumeDummy_01").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [1]);
		}
		// Below 100 the tens digit is value/10. At 100 that quotient would be 10, past the table,
		// so 0 is drawn instead.
		if (Mathf.RoundToInt (savedSoundVolume * 100) < 100) {
			settingsSubmenu.transform.FindChild ("msh_menuSoundVolumeDummy02").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [Mathf.RoundToInt (savedSoundVolume * 100) / 10]);
		} else {
			settingsSubmenu.transform.FindChild ("msh_menuSoundVolumeDummy02").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [0]);
		}
		// The units digit is value%10 in both cases.
		settingsSubmenu.transform.FindChild ("msh_menuSoundVolumeDummy03").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [Mathf.RoundToInt (savedSoundVolume * 100) % 10]);
		
		
		// MusicVolume
		if (Mathf.RoundToInt (savedMusicVolume * 100) < 100) {
			// The music readout follows the same three-digit rule as the sound volume.
			settingsSubmenu.transform.FindChild ("msh_menuMusicVolumeDummy_01").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [0]);
		} else {
			settingsSubmenu.transform.FindChild ("msh_menuMusicVolumeDummy_01").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [1]);
		}
		if (Mathf.RoundToInt (savedMusicVolume * 100) < 100) {
			settingsSubmenu.transform.FindChild ("msh_menuMusicVolumeDummy_02").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [Mathf.RoundToInt (savedMusicVolume * 100) / 10]);
		} else {
			settingsSubmenu.transform.FindChild ("msh_menuMusicVolumeDummy_02").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [0]);
		}
		settingsSubmenu.transform.FindChild ("msh_menuMusicVolumeDummy_03").GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsResolution [Mathf.RoundToInt (savedMusicVolume * 100) % 10]);
	}
	
	
	/// <summary>
	/// Redraws the controls screen: Apply visibility from the staged flags, the Controls heading
	/// reset to its plain offset, and the same quality marker as settings. It does not recompute
	/// the staged flags, so they keep their values from the last settings frame.
	/// </summary>
	void viewControlSubControls()
	{
		//Apply button
		if (qualitySettingHasToBeApplied || resolutionSettingHasToBeApplied ) {
			controlsSubMenu.transform.FindChild ("msh_menu_okayOptions").gameObject.GetComponent<MeshRenderer>().enabled = true;
		} else {
			controlsSubMenu.transform.FindChild ("msh_menu_okayOptions").gameObject.GetComponent<MeshRenderer>().enabled = false;
		}
		
		// Offset (0,0) is the plain look that the other menus' reset loops also use.
		controlsSubMenu.transform.FindChild ("msh_menu_controllerConfigInactive").gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
		
		
		
		
		// pre validation for graphic quality 
		if ((possibleQualities[selectedQualityLevelIndex]).CompareTo(possibleQualities[1]) == 0) {
			controlsSubMenu.transform.FindChild ("msh_menu_highInactive").GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex",new Vector2(0,0));
		}else{
			controlsSubMenu.transform.FindChild ("msh_menu_highInactive").GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex",new Vector2(0,-0.06f));
		}
	}
	
	
	/// <summary>
	/// Draws the level grid and, for the selected level, three personal-best rows and three
	/// leaderboard rows, all by walking levelSubMenu's children and matching names. Each child's
	/// name must be at least 15 characters long, because the Substring(0, 15) checks run on every
	/// child.
	/// </summary>
	void viewControlSubLevels()
	{
		
		foreach (Transform child in levelSubMenu.transform) {
			// Each level tile uses one of three cells of its texture: x 0 when selected, 0.33 when
			// that level has a stored first best time, and 0.66 otherwise. The seven blocks differ
			// only in tile name and in the id 81 to 87.
			if (child.name.CompareTo ("msh_menu_level_01") == 0) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					if (selectedControlIndexForNoMouse == 81) {
						child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
					} else {
						if (PlayerPrefs.HasKey (CONTROL_NAMES [81] + "_Best_01")) {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.33f, 0));
						} else {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.66f, 0));
						}
					}
				}
			}
			if (child.name.CompareTo ("msh_menu_level_02") == 0) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					if (selectedControlIndexForNoMouse == 82) {
						child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
					} else {
						if (PlayerPrefs.HasKey (CONTROL_NAMES [82] + "_Best_01")) {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.33f, 0));
						} else {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.66f, 0));
						}
					}
				}
			}
			if (child.name.CompareTo ("msh_menu_level_03") == 0) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					if (selectedControlIndexForNoMouse == 83) {
						child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
					} else {
						if (PlayerPrefs.HasKey (CONTROL_NAMES [83] + "_Best_01")) {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.33f, 0));
						} else {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.66f, 0));
						}
					}
				}
			}
			if (child.name.CompareTo ("msh_menu_level_04") == 0) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					if (selectedControlIndexForNoMouse == 84) {
						child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
					} else {
						if (PlayerPrefs.HasKey (CONTROL_NAMES [84] + "_Best_01")) {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.33f, 0));
						} else {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.66f, 0));
						}
					}
				}
			}
			if (child.name.CompareTo ("msh_menu_level_05") == 0) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					if (selectedControlIndexForNoMouse == 85) {
						child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
					} else {
						if (PlayerPrefs.HasKey (CONTROL_NAMES [85] + "_Best_01")) {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.33f, 0));
						} else {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.66f, 0));
						}
					}
				}
			}
			if (child.name.CompareTo ("msh_menu_level_06") == 0) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					if (selectedControlIndexForNoMouse == 86) {
						child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
					} else {
						if (PlayerPrefs.HasKey (CONTROL_NAMES [86] + "_Best_01")) {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.33f, 0));
						} else {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.66f, 0));
						}
					}
				}
			}
			if (child.name.CompareTo ("msh_menu_level_07") == 0) {
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					if (selectedControlIndexForNoMouse == 87) {
						child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0, 0));
					} else {
						if (PlayerPrefs.HasKey (CONTROL_NAMES [87] + "_Best_01")) {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.33f, 0));
						} else {
							child.gameObject.GetComponent<MeshRenderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2 (0.66f, 0));
						}
					}
				}
			}

			
			// Personal-best meshes share the prefix msh_menu_person. The times are read per child,
			// so the three PlayerPrefs reads repeat for each matching child.
			if (child.gameObject.name.Substring (0, 15).CompareTo ("msh_menu_person") == 0) {
				// GetFloat returns 0 for a missing key, so 0 means no time. The > 0 checks also
				// treat negative values as missing.
				float bestTime1 = 0;
				float bestTime2 = 0;
				float bestTime3 = 0;
				if (PlayerPrefs.GetFloat (CONTROL_NAMES [selectedControlIndexForNoMouse] + "_Best_01") > 0) {
					bestTime1 = PlayerPrefs.GetFloat (CONTROL_NAMES [selectedControlIndexForNoMouse] + "_Best_01");
				}
				if (PlayerPrefs.GetFloat (CONTROL_NAMES [selectedControlIndexForNoMouse] + "_Best_02") > 0) {
					bestTime2 = PlayerPrefs.GetFloat (CONTROL_NAMES [selectedControlIndexForNoMouse] + "_Best_02");
				}
				if (PlayerPrefs.GetFloat (CONTROL_NAMES [selectedControlIndexForNoMouse] + "_Best_03") > 0) {
					bestTime3 = PlayerPrefs.GetFloat (CONTROL_NAMES [selectedControlIndexForNoMouse] + "_Best_03");
				}
				
				// Each matching renderer is switched back on every frame, so the hiding below
				// follows the level now selected rather than staying from an earlier one.
				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().enabled = true;
				}
				
				// Row 1 uses digit meshes 0_01 to 0_06 and letter meshes A_01 to A_03; rows 2 and
				// 3 continue the numbering from 07 and 13.
				if (bestTime1 > 0) {
					// Draws minutes, seconds and the last two digits of the milliseconds. For
					// 125.25 seconds, Minutes is 2, Seconds 5 and Milliseconds 250, drawn as 0 2,
					// 0 5, 5 0. Minutes past 59 roll into Hours, which are not shown.
					System.TimeSpan t = System.TimeSpan.FromSeconds( bestTime1 );
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_01") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Minutes / 10 % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_02") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Minutes % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_03") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Seconds / 10 % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_04") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Seconds % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_05") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Milliseconds / 10 % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_06") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Milliseconds % 10]);
					}
					// The name is drawn only when PlayerName exists. It must have at least three
					// characters, each a key of keyOffsets, or the lookups throw.
					if (PlayerPrefs.HasKey ("PlayerName")) {
						string pName = PlayerPrefs.GetString ("PlayerName");
						if (child.gameObject.name.CompareTo ("msh_menu_personalBestA_01") == 0) {
							child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [0]]);
						}
						if (child.gameObject.name.CompareTo ("msh_menu_personalBestA_02") == 0) {
							child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [1]]);
						}
						if (child.gameObject.name.CompareTo ("msh_menu_personalBestA_03") == 0) {
							child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [2]]);
						}
					}
				} else {
					// With no first best time every personal-best mesh is hidden, including those
					// of rows 2 and 3, because this branch does not check the mesh name.
					child.gameObject.GetComponent<MeshRenderer>().enabled = false;
				}
				
				// Rows 2 and 3 hide only their own meshes and points when their time is missing,
				// so row 1 stays visible when only one time is recorded.
				if (bestTime2 > 0) {
					System.TimeSpan t = System.TimeSpan.FromSeconds( bestTime2 );
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_07") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Minutes / 10 % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_08") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Minutes % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_09") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Seconds / 10 % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_10") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Seconds % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_11") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Milliseconds / 10 % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_12") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Milliseconds % 10]);
					}
					if (PlayerPrefs.HasKey ("PlayerName")) {
						string pName = PlayerPrefs.GetString ("PlayerName");
						if (child.gameObject.name.CompareTo ("msh_menu_personalBestA_04") == 0) {
							child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [0]]);
						}
						if (child.gameObject.name.CompareTo ("msh_menu_personalBestA_05") == 0) {
							child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [1]]);
						}
						if (child.gameObject.name.CompareTo ("msh_menu_personalBestA_06") == 0) {
							child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [2]]);
						}
					}
				} else {
					// The listed names are this row's six digits, three letters and two point
					// meshes.
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_07") == 0 ||
			    child.gameObject.name.CompareTo ("msh_menu_personalBest0_08") == 0 ||
			    child.gameObject.name.CompareTo ("msh_menu_personalBest0_09") == 0 ||
			    child.gameObject.name.CompareTo ("msh_menu_personalBest0_10") == 0 ||
			    child.gameObject.name.CompareTo ("msh_menu_personalBest0_11") == 0 ||
			    child.gameObject.name.CompareTo ("msh_menu_personalBest0_12") == 0 ||
			    child.gameObject.name.CompareTo ("msh_menu_personalBestA_04") == 0 ||
			    child.gameObject.name.CompareTo ("msh_menu_personalBestA_05") == 0 ||
			    child.gameObject.name.CompareTo ("msh_menu_personalBestA_06") == 0 || 
			    child.gameObject.name.CompareTo ("msh_menu_personalBestPoint_03") == 0 || 
			    child.gameObject.name.CompareTo ("msh_menu_personalBestPoint_04") == 0) {
					child.gameObject.GetComponent<MeshRenderer>().enabled = false;
					}
				}
				
				if (bestTime3 > 0) {
					System.TimeSpan t = System.TimeSpan.FromSeconds( bestTime3 );
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_13") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Minutes / 10 % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_14") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Minutes % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_15") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Seconds / 10 % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_16") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Seconds % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_17") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Milliseconds / 10 % 10]);
					}
					
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_18") == 0) {
						child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[t.Milliseconds % 10]);
					}
					if (PlayerPrefs.HasKey ("PlayerName")) {
						string pName = PlayerPrefs.GetString ("PlayerName");
						if (child.gameObject.name.CompareTo ("msh_menu_personalBestA_07") == 0) {
							child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [0]]);
						}
						if (child.gameObject.name.CompareTo ("msh_menu_personalBestA_08") == 0) {
							child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [1]]);
						}
						if (child.gameObject.name.CompareTo ("msh_menu_personalBestA_09") == 0) {
							child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [2]]);
						}
					}
				} else {
					if (child.gameObject.name.CompareTo ("msh_menu_personalBest0_13") == 0 ||
					child.gameObject.name.CompareTo ("msh_menu_personalBest0_14") == 0 ||
					child.gameObject.name.CompareTo ("msh_menu_personalBest0_15") == 0 ||
					child.gameObject.name.CompareTo ("msh_menu_personalBest0_16") == 0 ||
					child.gameObject.name.CompareTo ("msh_menu_personalBest0_17") == 0 ||
					child.gameObject.name.CompareTo ("msh_menu_personalBest0_18") == 0 ||
					child.gameObject.name.CompareTo ("msh_menu_personalBestA_07") == 0 ||
					child.gameObject.name.CompareTo ("msh_menu_personalBestA_08") == 0 ||
					child.gameObject.name.CompareTo ("msh_menu_personalBestA_09") == 0 ||
						child.gameObject.name.CompareTo ("msh_menu_personalBestPoint_05") == 0 || 
						child.gameObject.name.CompareTo ("msh_menu_personalBestPoint_06") == 0) {
						child.gameObject.GetComponent<MeshRenderer>().enabled = false;
					}
				}
			}

			// Leaderboard meshes share the prefix msh_menu_leader. For each such child the
			// selected level's rows are set again, and the child is drawn if its name matches one
			// of the 18 digit or 9 letter slots.
			if (child.gameObject.name.Substring (0, 15).CompareTo ("msh_menu_leader") == 0) {

				if (child.gameObject.GetComponent<MeshRenderer>()) {
					child.gameObject.GetComponent<MeshRenderer>().enabled = true;
				}

				// Built-in times and three-letter names for each level id. TimeSpan(0,0,m,s,ms)
				// takes days, hours, minutes, seconds and milliseconds, so (0,0,1,17,54) is 1 min
				// 17 s 54 ms and draws as 0 1, 1 7, 5 4. The index into highScores is the id minus
				// 81.
				switch(selectedControlIndexForNoMouse){
				case 81:
					tempLevelScores=GameManager.highScores.highscores.level[0];
					developerBestTime1 =new System.TimeSpan(0,0,0,47,26);
					developerBestTime2 =new System.TimeSpan(0,0,0,47,52);
					developerBestTime3 =new System.TimeSpan(0,0,0,47,59);

					developerBestTimeName1 = "KXA";
					developerBestTimeName2 = "KXB";
					developerBestTimeName3 = "KXC";

					break;
				case 82:
					tempLevelScores=GameManager.highScores.highscores.level[1];
					developerBestTime1 =new System.TimeSpan(0,0,1,17,54);
					developerBestTime2 =new System.TimeSpan(0,0,1,20,27);
					developerBestTime3 =new System.TimeSpan(0,0,1,27,15);

					developerBestTimeName1 = "KXB";
					developerBestTimeName2 = "KXD";
					developerBestTimeName3 = "KXC";
					
					break;
				case 83:
					tempLevelScores=GameManager.highScores.highscores.level[2];
					developerBestTime1 =new System.TimeSpan(0,0,1,46,22);
					developerBestTime2 =new System.TimeSpan(0,0,1,47,08);
					developerBestTime3 =new System.TimeSpan(0,0,1,47,15);

					developerBestTimeName1 = "KXB";
					developerBestTimeName2 = "KXA";
					developerBestTimeName3 = "KXD";
					
					break;
				case 84:
					tempLevelScores=GameManager.highScores.highscores.level[3];
					developerBestTime1 =new System.TimeSpan(0,0,1,22,58);
					developerBestTime2 =new System.TimeSpan(0,0,2,05,16);
					developerBestTime3 =new System.TimeSpan(0,0,2,31,24);

					developerBestTimeName1 = "KXB";
					developerBestTimeName2 = "KXA";
					developerBestTimeName3 = "KXC";
					
					break;
				case 85:
					tempLevelScores=GameManager.highScores.highscores.level[4];
					developerBestTime1 =new System.TimeSpan(0,0,1,33,12);
					developerBestTime2 =new System.TimeSpan(0,0,2,09,29);
					developerBestTime3 =new System.TimeSpan(0,0,2,19,05);

					developerBestTimeName1 = "KXB";
					developerBestTimeName2 = "KXA";
					developerBestTimeName3 = "KXD";
					
					break;
				case 86:
					tempLevelScores=GameManager.highScores.highscores.level[5];
					developerBestTime1 =new System.TimeSpan(0,0,1,36,53);
					developerBestTime2 =new System.TimeSpan(0,0,2,47,56);
					developerBestTime3 =new System.TimeSpan(0,0,3,53,21);

					developerBestTimeName1 = "KXA";
					developerBestTimeName2 = "KXB";
					developerBestTimeName3 = "KXE";
					
					break;
				case 87:
					tempLevelScores=GameManager.highScores.highscores.level[6];
					developerBestTime1 =new System.TimeSpan(0,0,2,18,83);
					developerBestTime2 =new System.TimeSpan(0,0,2,19,19);
					developerBestTime3 =new System.TimeSpan(0,0,2,19,53);

					developerBestTimeName1 = "KXA";
					developerBestTimeName2 = "KXD";
					developerBestTimeName3 = "KXB";
					
					break;

				}

				// Each online name must be three glyph-table characters; a level with fewer than three
				// online scores shows the missing rows blank (see ScoreEntry).
				if (GameManager.gotOnlineScore) 
				{
					// When online scores are available they replace all three built-in rows, using
					// entries 0 to 2 of the level's score list.
					developerBestTime1 = tempLevelScores.scores[0].bestTime;
					developerBestTime2 = tempLevelScores.scores[1].bestTime;
					developerBestTime3 = tempLevelScores.scores[2].bestTime;					

					developerBestTimeName1 = tempLevelScores.scores[0].name;
					developerBestTimeName2 = tempLevelScores.scores[1].name;
					developerBestTimeName3 = tempLevelScores.scores[2].name;

				}


				// Same minute, second and two-digit millisecond split as the personal bests,
				// applied to the three leaderboard TimeSpans.
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_01") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime1.Minutes / 10 % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_02") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime1.Minutes % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_03") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime1.Seconds / 10 % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_04") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime1.Seconds % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_05") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime1.Milliseconds / 10 % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_06") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime1.Milliseconds % 10]);
				}
				// pName is reused for each row's name; positions 0 to 2 must exist and be
				// keyOffsets keys.
				string pName = developerBestTimeName1;
				if (child.gameObject.name.CompareTo ("msh_menu_leaderBoardA_01") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [0]]);
				}
				if (child.gameObject.name.CompareTo ("msh_menu_leaderBoardA_02") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [1]]);
				}
				if (child.gameObject.name.CompareTo ("msh_menu_leaderBoardA_03") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [2]]);
				}

				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_07") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime2.Minutes / 10 % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_08") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime2.Minutes % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_09") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime2.Seconds / 10 % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_10") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime2.Seconds % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_11") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime2.Milliseconds / 10 % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_12") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime2.Milliseconds % 10]);
				}
				pName = developerBestTimeName2;
				if (child.gameObject.name.CompareTo ("msh_menu_leaderBoardA_04") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [0]]);
				}
				if (child.gameObject.name.CompareTo ("msh_menu_leaderBoardA_05") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [1]]);
				}
				if (child.gameObject.name.CompareTo ("msh_menu_leaderBoardA_06") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [2]]);
				}

				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_13") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime3.Minutes / 10 % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_14") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime3.Minutes % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_15") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime3.Seconds / 10 % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_16") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime3.Seconds % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_17") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime3.Milliseconds / 10 % 10]);
				}
				
				if (child.gameObject.name.CompareTo ("msh_menu_leaderboard0_18") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", numberoffsetsBestTimes[developerBestTime3.Milliseconds % 10]);
				}
				pName = developerBestTimeName3;
				if (child.gameObject.name.CompareTo ("msh_menu_leaderBoardA_07") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [0]]);
				}
				if (child.gameObject.name.CompareTo ("msh_menu_leaderBoardA_08") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [1]]);
				}
				if (child.gameObject.name.CompareTo ("msh_menu_leaderBoardA_09") == 0) {
					child.GetComponent<MeshRenderer>().material.SetTextureOffset ("_MainTex", keyOffsets [pName [2]]);
				}



			}
		}
		
	}

	
	/// <summary>
	/// Starts leaving the open submenu by locking input and fading it out; animationFadeOutFinished
	/// then does the switch. For settings it also drops staged changes by copying the live
	/// resolution and quality back into the browsed indices. Apply updates the live values first,
	/// so going back after Apply undoes nothing.
	/// </summary>
	void backAction()
	{
		inputLock = true;
		if (showLevelsSubMenu) 
		{
				levelSubMenu.GetComponent<PauseAnimationControl>().FadeOut();
		}
		
		if (showSettingsSubMenu) 
		{
				settingsSubmenu.GetComponent<PauseAnimationControl>().FadeOut();
			// Only the browsed indices are reset; the live settings change only through Apply.
			if (selectedResolutionIndex!=actualResolutionIndex) 
			{
				selectedResolutionIndex = actualResolutionIndex;
			}
			if (selectedQualityLevelIndex != QualitySettings.GetQualityLevel())
			{
				selectedQualityLevelIndex = QualitySettings.GetQualityLevel();
			}
		}
		
		if (showCreditsSubMenu) 
		{
				creditsSubMenu.GetComponent<PauseAnimationControl>().FadeOut();
		}
		
		if (showcontrolsSubMenu) 
		{
				controlsSubMenu.GetComponent<PauseAnimationControl>().FadeOut();
		}
		
	}
	
	/// <summary>
	/// Moves the selection id on pressed* edges for whichever section is open, then handles the
	/// activate key. Navigation runs even while input is locked; only activation checks inputLock.
	/// </summary>
	void menuKeyBoardControl()
	{
		
		
		
		//selection of menu things
		if (controlsMainSection) 
		{
			// Main entries form a loop 0-1-2-3-4: up from 0 wraps to 4, and down from 4 wraps to
			// 0.
			if (pressedUp()) 
			{
				switch(selectedControlIndexForNoMouse){
				case 0:
					selectedControlIndexForNoMouse = 4;
					break;
				case 1:
					selectedControlIndexForNoMouse = 0;
					break;
				case 2:
					selectedControlIndexForNoMouse = 1;
					break;
				case 3:
				case 4:
					selectedControlIndexForNoMouse--;
					break;
				}
			}
			
			if (pressedDown()) 
			{
				switch(selectedControlIndexForNoMouse){
				case 0:
					selectedControlIndexForNoMouse = 1;
					break;
				case 1:
				case 2:
					selectedControlIndexForNoMouse++;
					break;
				case 3:
					selectedControlIndexForNoMouse = 4;
					break;
				case 4:
					selectedControlIndexForNoMouse = 0;
					break;
				}
			}
		}
		
		//selection of settings
		if (showSettingsSubMenu) 
		{
			// Settings rows cycle from 10 to 50, and Apply (60) is placed between 50 and 10 only
			// while a change is staged.
			if (pressedUp()) 
			{
				switch(selectedControlIndexForNoMouse){
				case 10:
					if (qualitySettingHasToBeApplied || resolutionSettingHasToBeApplied){
						selectedControlIndexForNoMouse = 60;
					}else{
						selectedControlIndexForNoMouse = 50;
					}
					break;
				case 20:
					selectedControlIndexForNoMouse=10;
					break;
				case 30:
					selectedControlIndexForNoMouse=20;
					break;
				case 40:
					selectedControlIndexForNoMouse=30;
					break;
				case 50:
					selectedControlIndexForNoMouse=40;
					break;
				case 60:
					selectedControlIndexForNoMouse=50;
					break;
				}
			}
			if (pressedDown()) 
			{
				switch(selectedControlIndexForNoMouse){
				case 10:
					selectedControlIndexForNoMouse = 20;
					break;
				case 20:
					selectedControlIndexForNoMouse = 30;
					break;
				case 30:
					selectedControlIndexForNoMouse = 40;
					break;
				case 40:
					selectedControlIndexForNoMouse = 50;
					break;
				case 50:
					if (qualitySettingHasToBeApplied || resolutionSettingHasToBeApplied){
						selectedControlIndexForNoMouse = 60;
					}else{
						selectedControlIndexForNoMouse = 10;
					}
					break;
				case 60:
					selectedControlIndexForNoMouse = 10;
					break;
				}
			}
			
			//selection configuration of settings
			if (pressedRight()) {
				// Right and left change the focused row's value: resolution wraps around the list,
				// quality stops at both ends, and volumes move by 0.05 within 0 to 1.
				switch (selectedControlIndexForNoMouse) {
				case 10:
					++selectedResolutionIndex;
					if (selectedResolutionIndex > supportedResolutions.Count-1) {
						selectedResolutionIndex = 0;
					}
					
					break;
				case 20:
					if (selectedQualityLevelIndex < possibleQualities.Length - 1) {
						selectedQualityLevelIndex++;
					}
					break;
				// Volume changes are posted to Fabric immediately rather than staged, so they need
				// no Apply.
				case 40:
					
					// A value that reaches or passes 1 is set to exactly 1.
					savedMusicVolume = savedMusicVolume + 5.0f / 100.0f;
					if (savedMusicVolume >= 1.0f)
						savedMusicVolume = 1.0f;
					EventManager.Instance.PostEvent ("Main_Grp_Music", EventAction.SetVolume, savedMusicVolume);
					break;
				// The sound volume drives both the SFX and the environment groups.
				case 30:
					savedSoundVolume = savedSoundVolume + 5.0f / 100.0f;
					if (savedSoundVolume >= 1.0f)
						savedSoundVolume = 1.0f;
					EventManager.Instance.PostEvent ("Main_Grp_SFX", EventAction.SetVolume, savedSoundVolume);
					EventManager.Instance.PostEvent ("Main_Grp_Env", EventAction.SetVolume, savedSoundVolume);
					break;
				}
			}
			
			if (pressedLeft()) {
				switch (selectedControlIndexForNoMouse) {
				case 10:
					// Resolution browsing wraps, so left from index 0 goes to the last mode.
					--selectedResolutionIndex;
					if (selectedResolutionIndex < 0) {
						selectedResolutionIndex = supportedResolutions.Count-1;
					}
					break;
				case 20:
					if (selectedQualityLevelIndex > 0) {
						selectedQualityLevelIndex--;
					}
					break;
				case 40:
					savedMusicVolume = savedMusicVolume - 5.0f / 100.0f;
					if (savedMusicVolume < 0)
						savedMusicVolume = 0;
					EventManager.Instance.PostEvent ("Main_Grp_Music", EventAction.SetVolume, savedMusicVolume);
					break;
				case 30:
					savedSoundVolume = savedSoundVolume - 5.0f / 100.0f;
					if (savedSoundVolume < 0)
						savedSoundVolume = 0;
					EventManager.Instance.PostEvent ("Main_Grp_SFX", EventAction.SetVolume, savedSoundVolume);
					EventManager.Instance.PostEvent ("Main_Grp_Env", EventAction.SetVolume, savedSoundVolume);
					break;
				}
			}
		}
		
		//level selection
		if (showLevelsSubMenu) {
			// Levels sit in two rows, 81 to 84 and 85 to 87. Up and down pair 81 with 85, 82 with
			// 86 and 83 with 87, and 84 has no vertical partner. A move happens only if the target
			// level has a stored _Best_01 key; otherwise the cursor stays where it is.
			if (pressedUp() || pressedDown()) {
				switch (selectedControlIndexForNoMouse) {
				case 81:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[85] + "_Best_01")){
						selectedControlIndexForNoMouse=85;
					}
					break;
				case 82:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[86] + "_Best_01")){
						selectedControlIndexForNoMouse=86;
					}
					break;
				case 83:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[87] + "_Best_01")){
						selectedControlIndexForNoMouse=87;
					}
					break;
				case 85:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[81] + "_Best_01")){
						selectedControlIndexForNoMouse=81;
					}
					break;
				case 86:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[82] + "_Best_01")){
						selectedControlIndexForNoMouse=82;
					}
					break;
				case 87:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[83] + "_Best_01")){
						selectedControlIndexForNoMouse=83;
					}
					break;
				}
			}
			// Left and right wrap within a row, 81, 82, 83, 84 on the first and 85, 86, 87 on the
			// second, with the same stored-time condition on the target.
			if (pressedLeft()) {
				switch (selectedControlIndexForNoMouse) {
				case 81:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[84] + "_Best_01")){
						selectedControlIndexForNoMouse=84;
					}
					break;
				case 82:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[81] + "_Best_01")){
						selectedControlIndexForNoMouse=81;
					}
					break;
				case 83:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[82] + "_Best_01")){
						selectedControlIndexForNoMouse=82;
					}
					break;
				case 84:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[83] + "_Best_01")){
						selectedControlIndexForNoMouse=83;
					}
					break;
				case 85:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[87] + "_Best_01")){
						selectedControlIndexForNoMouse=87;
					}
					break;
				case 86:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[85] + "_Best_01")){
						selectedControlIndexForNoMouse=85;
					}
					break;
				case 87:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[86] + "_Best_01")){
						selectedControlIndexForNoMouse=86;
					}
					break;
				}
			}
			if (pressedRight()) {
				switch (selectedControlIndexForNoMouse) {
				case 81:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[82] + "_Best_01")){
						selectedControlIndexForNoMouse=82;
					}
					break;
				case 82:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[83] + "_Best_01")){
						selectedControlIndexForNoMouse=83;
					}
					break;
				case 83:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[84] + "_Best_01")){
						selectedControlIndexForNoMouse=84;
					}
					break;
				case 84:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[81] + "_Best_01")){
						selectedControlIndexForNoMouse=81;
					}
					break;
				case 85:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[86] + "_Best_01")){
						selectedControlIndexForNoMouse=86;
					}
					break;
				case 86:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[87] + "_Best_01")){
						selectedControlIndexForNoMouse=87;
					}
					break;
				case 87:
					if (PlayerPrefs.HasKey(CONTROL_NAMES[85] + "_Best_01")){
						selectedControlIndexForNoMouse=85;
					}
					break;
				}
			}
		}
		
		// Activation locks input first. Cases that start a fade leave it locked until the fade
		// callback, cases that load a scene or quit also leave it locked, and cases that do
		// nothing unlock it again.
		if (pressedActivate()) {
			inputLock = true;
			// The id is turned into its name before the switch, so one switch handles activation
			// from every section.
			switch(CONTROL_NAMES[selectedControlIndexForNoMouse]){
			case "Resume":
				togglePause();
				break;
			case "Level Select":
				mainMenu.SetActiveRecursively(false);
				levelSubMenu.SetActiveRecursively(true);
				levelSubMenu.GetComponent<PauseAnimationControl>().FadeIn();
				
				// The level grid opens with level 81 selected.
				selectedControlIndexForNoMouse = 81;
				controlsMainSection = false;
				showLevelsSubMenu = true;
				break;
				
			// Settings opens only when no change is staged, and its first row (10) becomes
			// selected.
			case "Settings":
				if (!resolutionSettingHasToBeApplied && !qualitySettingHasToBeApplied) 
				{
					mainMenu.SetActiveRecursively(false);
					settingsSubmenu.SetActiveRecursively(true);
					settingsSubmenu.GetComponent<PauseAnimationControl>().FadeIn();
					
					selectedControlIndexForNoMouse = 10;
					controlsMainSection = false;
					showSettingsSubMenu = true;
				}
				break;
				
			case "Credits":
				// Activating again on the open credits screen only unlocks input. The selection id
				// is still 3 there, so it maps back to Credits.
				if (showCreditsSubMenu) 
				{
					inputLock = false;
					break;
			}
				
				mainMenu.SetActiveRecursively(false);
				creditsSubMenu.SetActiveRecursively(true);
				creditsSubMenu.GetComponent<PauseAnimationControl>().FadeIn();
				
				controlsMainSection = false;
				showCreditsSubMenu = true;
				break;
				
			case "Exit Game":
				// quit the game
				Application.Quit();
				break;
				
			// Settings is swapped for the controls screen without fading settings out. The id
			// stays at 50, and the way back goes through the controls block in
			// animationFadeOutFinished.
			case "Controls":
				if (showcontrolsSubMenu) 
				{
					inputLock = false;
					break;
			}
				settingsSubmenu.SetActiveRecursively(false);
				controlsSubMenu.SetActiveRecursively(true);
				controlsSubMenu.GetComponent<PauseAnimationControl>().FadeIn();
				
				showSettingsSubMenu = false;
				showcontrolsSubMenu = true;
				break;
				
				
				// apply the installed resolution/quality
			case "Apply":
				// Apply clears each pending flag before applying, then reuses backAction to close
				// settings. actualResolutionIndex is updated before SetResolution, which requests
				// fullscreen, so backAction keeps the new selection.
				if (qualitySettingHasToBeApplied) {
					qualitySettingHasToBeApplied = false;
					QualitySettings.SetQualityLevel (selectedQualityLevelIndex);
				}
				if (resolutionSettingHasToBeApplied) {
					resolutionSettingHasToBeApplied = false;
					actualResolutionIndex = selectedResolutionIndex;
					Screen.SetResolution (supportedResolutions [selectedResolutionIndex].width, supportedResolutions [selectedResolutionIndex].height, true);
				}
				
				backAction();
				break;
			
			// Level entries restore a time scale of 1 before loading the scene asynchronously;
			// isPaused is not changed here.
			case "L1Wald":
				Time.timeScale = 1.0f;
				Application.LoadLevelAsync("L1Wald");
				break;
			case "L2Wald":
				Time.timeScale = 1.0f;
				Application.LoadLevelAsync("L2Wald");
				break;
			case "L3Wald":
				Time.timeScale = 1.0f;
				Application.LoadLevelAsync("L3Wald");
				break;
			case "L5Wald":
				Time.timeScale = 1.0f;
				Application.LoadLevelAsync("L5Wald");
				break;
			case "L6Fabrik":
				Time.timeScale = 1.0f;
				Application.LoadLevelAsync("L6Fabrik");
				break;
			case "L8Fabrik":
				Time.timeScale = 1.0f;
				Application.LoadLevelAsync("L8Fabrik");
				break;
			case "L8FabrikS2":
				Time.timeScale = 1.0f;
				Application.LoadLevelAsync("L8FabrikS2");
				break;
			// Ids whose name has no case here, such as the settings rows 10 to 50, only release
			// the lock.
			default:
				inputLock = false;
				break;
			}
		}
	}
	
	/// <summary>
	/// Edge detector for the vertical axis: it returns true once when the axis passes 0.5 and uses
	/// up enableCursorChange, then returns false until Update re-arms it. All four helpers share
	/// that flag, so the first one that fires in a frame blocks the others.
	/// </summary>
	bool pressedUp()
	{
		if ( Input.GetAxisRaw ("Vertical") > 0.5f && enableCursorChange) {
			enableCursorChange = false;
			return true;
		}
		return false;
	}
	
	bool pressedDown()
	{
		// Same as pressedUp, for a downward push below -0.5.
		if ( Input.GetAxisRaw ("Vertical") < -0.5f && enableCursorChange) {
			enableCursorChange = false;
			return true;
		}
		return false;
	}
	
	
	bool pressedLeft()
	{
		// Left edge: the horizontal axis below -0.5, under the same shared gate.
		if ( Input.GetAxisRaw ("Horizontal") < -0.5f && enableCursorChange) {
			enableCursorChange = false;
			return true;
		}
		return false;
	}
	
	bool pressedRight()
	{
		// Right edge: the horizontal axis above 0.5, under the same shared gate.
		if ( Input.GetAxisRaw ("Horizontal") > 0.5f && enableCursorChange) {
			enableCursorChange = false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True on the frame Return or joystick button 0 goes down, and ignored while inputLock is held
	/// during a fade.
	/// </summary>
	bool pressedActivate()
	{
		if (!inputLock) {
			return Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.JoystickButton0);
		}
		else
			return false;
	}
}
