/*
 * Holds this object on the spider's leg once parentToSpiderLeg is called: each frame it snaps to
 * SpiderLeg when within 3 units and otherwise stays where it is.
 */
using UnityEngine;

public class RoipyToSpiderParentScript : MonoBehaviour {
	
	bool doParenting;
	public Transform SpiderLeg;
	GameObject Spider;
	SpyderAnimationScript spyderAnimationScript;
	
	// Use this for initialization
	void Start () {
	Spider = GameObject.Find("npc_grp_Spyder");
	spyderAnimationScript = Spider.GetComponent<SpyderAnimationScript>();
	
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	if(doParenting)
	{
		if(Vector3.Distance(transform.position, SpiderLeg.position) < 3.0f)
			transform.position = SpiderLeg.position;
	}
	
	}
	
	public void parentToSpiderLeg()
	{
	doParenting = true;
	// This also sets the spider flag that makes TryToReset return early.
	spyderAnimationScript.RoipyIsGettingEaten = true;
	}
}
