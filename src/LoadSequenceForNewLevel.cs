using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a percentage that is based on time, not on real load progress, and starts the async load
/// after waitTimeSeconds.
/// </summary>
public class LoadSequenceForNewLevel : MonoBehaviour {	
	float startTime;
	public string LevelToLoad;
	public AsyncOperation loadOp;
	public string percentPrefix;
	GUIText text;
	public float waitTimeSeconds = 3;

	// Use this for initialization
	IEnumerator Start () {
		text = GetComponent<GUIText>();
		startTime = Time.time;
		yield return new WaitForSeconds(waitTimeSeconds);
		loadOp = Application.LoadLevelAsync(LevelToLoad); // tell unity to start loading the next level
			
		yield return loadOp; 
    }
	
	// Update is called once per frame
	void Update () {
		// calculate percentage as whole number
		int percent = (int)((Time.time-startTime) / waitTimeSeconds *100);
		if(percent>=100)
			percent=100;
		string percentString = percentPrefix + percent + "%";
		text.text = percentString;
	}
}
