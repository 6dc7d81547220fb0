/*
 * Escape quits the application at once. Space, Jump, Return or joystick button 8 schedule loading
 * levelToLoad after timeAfterApplicationQuits seconds, and each press schedules another load.
 */
using UnityEngine;

public class TheEnd : MonoBehaviour {

	public float timeAfterApplicationQuits = 20.0f;
	public string levelToLoad = "L1Wald";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.Escape)) {
			// Drops pending loads before quitting.
			CancelInvoke();
			Application.Quit();
		}
		
		if (Input.GetKeyDown("space") || Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton8)) {
			Invoke("Quit", timeAfterApplicationQuits);
		}
	}
	
	void Quit()
	{
		Application.LoadLevel(levelToLoad);
	}
}
