using UnityEngine;
using System.Collections;

//Loads the next level (set the name of the level in the editor) after a defined time.

public class loadlevel : MonoBehaviour {

	public string nextlevel;
	public IEnumerator Loading(float time) {
	// The game is saved and vibration stopped before the wait, so both happen even if loading
	// never completes.
	Singleton<Game>.Instance.SaveGame(true);
	Singleton<Player>.Instance.newLightDeterminationScript.StopVibration();
	yield return new WaitForSeconds(time);	
	yield return Application.LoadLevelAsync(nextlevel);

	}
}
