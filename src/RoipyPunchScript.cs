/*
 * When playerShouldTrigger is set, a collider named MrLight or Shadow that enters this trigger is
 * killed through its own controller, and Roipy's punch is queued if Roipy has a
 * RoipyAnimationScript.
 */
using UnityEngine;

public class RoipyPunchScript : MonoBehaviour {

	public bool playerShouldTrigger;
	public GameObject Roipy;
	RoipyAnimationScript roipyAnimationScript;	
	
	// Use this for initialization
	void Start () {
		// Roipy must be assigned; a missing script only skips the punch.
		roipyAnimationScript = Roipy.GetComponent<RoipyAnimationScript>();
	}
	
	void OnTriggerEnter(Collider other){
	if(playerShouldTrigger){
		if(other.gameObject.name == "MrLight" ){
				other.gameObject.GetComponent<PlayerControllerMrLight>().OnDeath();
				if(roipyAnimationScript != null)
					roipyAnimationScript.doPunch();
					}
		
		if(other.gameObject.name == "Shadow" ){
				other.gameObject.GetComponent<Shadowmovement>().OnDeath();
				if(roipyAnimationScript != null)
					roipyAnimationScript.doPunch();
					}
				}
		}
}
