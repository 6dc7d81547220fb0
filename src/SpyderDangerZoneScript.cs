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
	/// A collider that may trigger the spider asks for a reset when it leaves.
	/// </summary>
	void OnTriggerExit(Collider other){
		if(((playerShouldTrigger && other.CompareTag ("Player")) || (objectShouldTrigger && other.gameObject.tag == "triggeringObject")) && Spider != null)
			Spider.GetComponent<SpyderAnimationScript>().TryToReset();
		
		
	}
}
