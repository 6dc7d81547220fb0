/*
 * Steps through phasen: each phase instantiates its prefab at the origin, replaces the previous
 * phase's object, and restarts its auto-playing animations after a delay. Update moves on once the
 * phase's timeInPhase has passed and stops at the last phase. A respawn replays the current phase,
 * and maxPhase separates a first visit, which waits startDelay, from a replay, which waits
 * dieDelay.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Level/L8/phaseChange")]
public class phaseChange : MonoBehaviour 
{
	[System.Serializable]
	public class Phase {
		public GameObject phase;
		public float timeInPhase;
		public float startDelay;
		public float dieDelay;
	}
	
	public Phase[] phasen;
	
	public float timeInPhase;
	
	public int currentPhase;
	public int maxPhase;
	
	public void Awake() {
		timeInPhase = 0.0f;
		// Starting at -1 makes the first nextPhase call from Start step to phase 0.
		maxPhase = currentPhase = -1;
	}
	// Use this for initialization
	void Start () {
	 	StartCoroutine(nextPhase());	
	}
	
	void OnEnable() {
		Messenger.AddListener(GlobalNames.Event.PLAYER_RESPAWN, OnPlayerRespawn);
	}
	
	void OnPlayerRespawn() {
		// Stepping back one and calling nextPhase rebuilds the same phase: at phase 2 with
		// maxPhase 2 it returns to 2, and because maxPhase is not smaller, it waits dieDelay.
		currentPhase -= 1;
		
		// An earlier phase still waiting on its delay must not start the new phase's animations.
		StopAllCoroutines();
		StartCoroutine(nextPhase());
	}
	
	void OnDisable() {
		Messenger.RemoveListener(GlobalNames.Event.PLAYER_RESPAWN, OnPlayerRespawn);
	}

	GameObject currentPhaseObject;
	GameObject tempObject;
	void Update () {
		
		if(currentPhase == phasen.Length-1)
			return;
		
		timeInPhase += Time.deltaTime;
		
		if(timeInPhase > phasen[currentPhase].timeInPhase) {
			StopAllCoroutines();
			StartCoroutine(nextPhase());
		}
	
	}
	
	IEnumerator nextPhase() {
		
		currentPhase ++;
		timeInPhase = 0;
		
		tempObject = (GameObject)Instantiate(phasen[currentPhase].phase, Vector3.zero, Quaternion.identity);

		
		if(currentPhaseObject != null)
			Destroy(currentPhaseObject);
			
		currentPhaseObject = tempObject;
		tempObject = null;
		
		Animation[] animations = currentPhaseObject.GetComponentsInChildren<Animation>();
		// Clips that play automatically would start on instantiation, so they are held stopped
		// until the delay has passed.
		for(int i=0; i<animations.Length; i++)
			animations[i].Stop();
		
		yield return new WaitForEndOfFrame();
		
		if(maxPhase < currentPhase) {
			maxPhase = currentPhase;
			yield return new WaitForSeconds(phasen[currentPhase].startDelay);
		}
		else 
			yield return new WaitForSeconds(phasen[currentPhase].dieDelay);

		animations = currentPhaseObject.GetComponentsInChildren<Animation>();
		if(animations == null)
			yield break;

		for(int i=0; i<animations.Length; i++)
			if(animations[i].playAutomatically)
				animations[i].Play();

	}
}
