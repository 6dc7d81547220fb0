/*
 * Strike trigger for the spider. A player collider named MrLight or Shadow makes the spider strike
 * and is killed on every entry. A triggeringObject causes a strike only once, passing false so the
 * reset timer does not start, and hands Roipy to the spider's leg.
 */
using UnityEngine;

public class SpyderStrikeZoneScript : MonoBehaviour {
	public GameObject Spider;
	public GameObject Roipy;

	public bool playerShouldTrigger;
	public bool objectShouldTrigger;
	/// <summary>
	/// Set on the first object strike and not cleared in this class, so later objects are ignored.
	/// </summary>
	bool doEatingWasTriggered;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnTriggerEnter(Collider other){
	if(playerShouldTrigger && Spider != null){
		if(other.gameObject.name == "MrLight" ){
			Spider.GetComponent<SpyderAnimationScript>().doStrikeEatin(true);	
			other.gameObject.GetComponent<PlayerControllerMrLight>().OnDeath();
			}
		
		if(other.gameObject.name == "Shadow" ){
			Spider.GetComponent<SpyderAnimationScript>().doStrikeEatin(true);		
			other.gameObject.GetComponent<Shadowmovement>().OnDeath();
				}
			}
			
	if(objectShouldTrigger && !doEatingWasTriggered && other.gameObject.tag == "triggeringObject" ){
		doEatingWasTriggered = true;
		if(Spider != null)
			Spider.GetComponent<SpyderAnimationScript>().doStrikeEatin(false);	
		if(Roipy != null)
			Roipy.GetComponent<RoipyToSpiderParentScript>().parentToSpiderLeg();	 }
		}
	
		
}
