using UnityEngine;
using Fabric;
//Finds the Fabric Component called "Audio_Fabric_SFX_Test" and sets its volume to 0
public class GetComponentByName : MonoBehaviour {
	private Fabric.GroupComponent component;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The lookup repeats only while component is null. After that it is muted once, and later
		// frames skip it.
		if(component == null) {component = (Fabric.FabricManager.Instance.GetComponentByName("Audio_Fabric_SFX_Test") as Fabric.GroupComponent); component._volume = 0f;}
		
	}
	
}
