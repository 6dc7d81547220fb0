/*
 * Takes control away from both characters while a Player-tagged collider is inside this trigger,
 * after waitTimeUntilLock seconds when that value is positive. Control comes back when the player
 * leaves or the component is disabled.
 */
using UnityEngine;
using System.Collections;

public class InputLockByZone : MonoBehaviour {
	
	public float waitTimeUntilLock = 0.0f;
	
	public InputLockByZone() {
	
	}
	
	/// <summary>
	/// Disabling the zone restores control, so a lock cannot outlast the component.
	/// </summary>
	void OnDisable() {
		Singleton<Player>.Instance.mrLight.Movement.canControl = true;
		Singleton<Player>.Instance.drShadow.Input.canControl = true;
	}
	
	IEnumerator lockInput(){
	
		yield return new WaitForSeconds(waitTimeUntilLock);
		Singleton<Player>.Instance.mrLight.Movement.canControl = false;
		Singleton<Player>.Instance.drShadow.Input.canControl = false;
		yield return 0;
	}
	
	void OnTriggerStay(Collider other) {
	
		if(other.gameObject.CompareTag("Player")) {

			// OnTriggerStay starts a new delayed lock every physics step while inside (leaving
			// cancels those still waiting); a negative wait never locks.
			if(waitTimeUntilLock > 0.0f)
				StartCoroutine(lockInput());
			else if(waitTimeUntilLock == 0.0f){
				Singleton<Player>.Instance.mrLight.Movement.canControl = false;
				Singleton<Player>.Instance.drShadow.Input.canControl = false;
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.CompareTag("Player")) {
			// Waiting locks are stopped before control is restored, or one of them could lock the
			// player after leaving.
			StopAllCoroutines();
			Singleton<Player>.Instance.mrLight.Movement.canControl = true;
			Singleton<Player>.Instance.drShadow.Input.canControl = true;
		}
	}
}
