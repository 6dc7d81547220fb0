using UnityEngine;

public class SpyderDangerZoneScript : MonoBehaviour {
	public GameObject Spider;
	
	public bool playerShouldTrigger;
	public bool objectShouldTrigger;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
	if(playerShouldTrigger && other.CompareTag ("Player") && Spider != null){
		Spider.GetComponent<SpyderAnimationScript>().doCuriousDanger();	 }
		
		
	if(objectShouldTrigger && other.gameObject.tag == "triggeringObject" && Spider != null){
		Spider.GetComponent<SpyderAnimationScript>().doCuriousDanger();	 }
		}		
	
	/// <summary>
	/// Any collider leaving asks for a reset, with no tag or Spider null check.
	/// </summary>
	void OnTriggerExit(Collider other){
		Spider.GetComponent<SpyderAnimationScript>().TryToReset();
		
		
	}
}
