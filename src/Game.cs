/*
 * Tracks total play time, time in the current level and the death count, stores them in
 * PlayerPrefs, and keeps a best time for each scene under the scene name plus "_Best_01". Awake
 * registers the instance, makes sure GameSettings is present and seeds the best-time key with 0.
 * Start finds the high score component, then restores the saved counters and player name. Update
 * advances both timers every frame and handles the hotkeys. SaveGame runs on G, on quit and from
 * nextLevel; only a call with completed true can replace the best time and post the level time
 * online.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Game/Manager/GameManager")]
[RequireComponent(typeof(GamePauseMenu))]
[RequireComponent(typeof(GameSettings))]
public class Game : Singleton<Game>
{
    public GameSettings Settings;

    /// <summary>
    /// Update checks this flag, so the restart key does nothing while paused.
    /// </summary>
    [HideInInspector]
    public bool isPaused;

    public float playTime;
    /// <summary>
    /// nextLevel sets this back to zero, while playTime keeps growing across levels because it is
    /// saved and loaded again.
    /// </summary>
    private float levelTime;
    public int amountOfDeaths;

    public string playerName = "AAA";

    private string lastCheckpoint;

    [HideInInspector]
    public string actualLevel;

	public HSController highScores;

	public bool gotOnlineScore;

    static Dictionary<string, int> bc;

    private void Awake()
    {
        Singleton<Game>.Instance = this;
		
        Settings = GetComponent<GameSettings>();
        if (Settings == null)
        {
            Debug.LogWarning("GameSettings added automatically, please add it manually");
            Settings = gameObject.AddComponent<GameSettings>();
        }

        // The 0 written here is what SaveGame reads as "no best time yet".
        if (!PlayerPrefs.HasKey(Application.loadedLevelName + "_Best_01"))
        {
            PlayerPrefs.SetFloat(Application.loadedLevelName + "_Best_01", 0);
            Debug.Log("no best time for " + Application.loadedLevelName + " found.");
        }
    }

	void Start(){
		if (highScores == null) {
			highScores = GetComponent<HSController>();
		}
		if (highScores == null) {
			Debug.LogError("HighscoreController is missing");
		}

		// Saved values replace the field defaults only for keys that exist, and the name stays
		// "AAA" until a PlayerName key is stored.
		LoadGame();
		if (PlayerPrefs.HasKey("PlayerName")) {
			playerName = PlayerPrefs.GetString("PlayerName");
		}
    }

    public void AddDeath()
    {
        amountOfDeaths++;
    }

    public void nextLevel()
    {
        // Passing false saves the counters without touching the best time or posting a score, and
        // the reset makes the next level's timer start from zero.
        SaveGame(false);
        levelTime = 0.0f;
    }

	public void loadOutro(){
		Application.LoadLevel("Outro");
	}

    private void Update()
    {
        playTime += Time.deltaTime;
        levelTime += Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.G))
        {
            SaveGame(false);
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            Singleton <GameCamera>.Instance.Shake(2.0f, 2.0f);
        }

        // N or joystick button 6 restarts the level by reloading the current scene.
        if (Input.GetKeyDown(KeyCode.N) || Input.GetKeyDown(KeyCode.JoystickButton6))
        {
            if (!isPaused)
            {
                Application.LoadLevel(Application.loadedLevelName);
            }
        }
    }

    private void OnApplicationQuit()
    {
        SaveGame(false);
    }

    public void SaveGame(bool completed)
    {
        // The stored best time (0 while there is none) gives way only to a faster completed run.
        float best = PlayerPrefs.GetFloat(Application.loadedLevelName + "_Best_01");
        // Example: the first completed run at 42.5 s replaces the stored 0, and a later completed
        // run at 50 s leaves 42.5 in place.
        if (completed && (best == 0 || levelTime < best))
        {
            best = levelTime;
        }
        // A best time is written back only for the scene names listed here, and every other scene
        // falls through to default.
        switch (Application.loadedLevelName)
        {
            case "L1Wald":
                PlayerPrefs.SetFloat(Application.loadedLevelName + "_Best_01", best);
                break;
            case "L2Wald":
                PlayerPrefs.SetFloat(Application.loadedLevelName + "_Best_01", best);
                break;
            case "L3Wald":
                PlayerPrefs.SetFloat(Application.loadedLevelName + "_Best_01", best);
                break;
            case "L5Wald":
                PlayerPrefs.SetFloat(Application.loadedLevelName + "_Best_01", best);
                break;
            case "L6Fabrik":
                PlayerPrefs.SetFloat(Application.loadedLevelName + "_Best_01", best);
                break;
            case "L8Fabrik":
                PlayerPrefs.SetFloat(Application.loadedLevelName + "_Best_01", best);
                break;
            case "L8FabrikS2":
                PlayerPrefs.SetFloat(Application.loadedLevelName + "_Best_01", best);
                break;

            default:
                // no highscore level
                break;
        }
        // Total time and deaths are saved for every scene, whatever the outcome.
        PlayerPrefs.SetFloat("PlayTime", playTime);
        PlayerPrefs.SetInt("Deaths", amountOfDeaths);

		if (completed && highScores != null)
		{
			// The posted value is this run's levelTime, not the stored best, and the request runs
			// as a coroutine on this component.
			StartCoroutine(highScores.PostScores(playerName, Application.loadedLevelName, levelTime));
		}
    }

    private void LoadGame()
    {
        if (PlayerPrefs.HasKey("LevelTime"))
        {
            levelTime = PlayerPrefs.GetFloat("LevelTime");
        }

        if (PlayerPrefs.HasKey("PlayTime"))
        {
            playTime = PlayerPrefs.GetFloat("PlayTime");
        }

        if (PlayerPrefs.HasKey("Deaths"))
        {
            amountOfDeaths = PlayerPrefs.GetInt("Deaths");
        }
    }

}
