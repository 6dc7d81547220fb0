/*
 * Shows a loading percentage in its GUIText and starts loading Intro_Scene asynchronously after
 * waitTimeSeconds.
 */
using UnityEngine;
using System.Collections;

public class LoadIntroScene : MonoBehaviour {
	
	public float waitTimeSeconds = 3.0f;
	public AsyncOperation loadOp;
	private GUIText text;

	// Use this for initialization
	IEnumerator Start () {
	
		text = GetComponent<GUIText>();
		
		yield return new WaitForSeconds(waitTimeSeconds);
		
		loadOp = Application.LoadLevelAsync("Intro_Scene");
	}
	
	void Update() {
		// The percentage is Time.time over the wait, capped at 100: with a 3 second wait, a
		// Time.time of 1.5 gives 50.
		int progressPercent = (int)(Time.time/waitTimeSeconds*100);
		
		if(progressPercent >= 100)
			progressPercent = 100;
		
		string progress = "Loading " + progressPercent + "%";
		
		text.text = progress;
	}
}
