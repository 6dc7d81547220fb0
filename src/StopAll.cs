using UnityEngine;
using Fabric;
//Get Components e.g. Group Components attached to user Created (not necessarily existing) GameObjects
//This script utilises the FabricManager singleton to directly obtain a Fabric.GroupComponent component 
//by name while in this demo the component 'Audio_Group1',
// is one attached to user Created GameObjects, any Fabric.Component can be obtained and used with this method.
public class StopAll : MonoBehaviour {
	public bool stopAll;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Tick stopAll in the Inspector to stop Audio_Group1. The flag clears itself after one
		// stop.
		if(stopAll == true) 
		{
			Fabric.Component c = FabricManager.Instance.GetComponentByName("Audio_Group1") as GroupComponent;
			c.Stop(true, false);			
			stopAll = false;
		}
	}
	
}
