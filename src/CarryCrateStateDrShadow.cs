using UnityEngine;

/// <summary>
/// Inherits the walking state's empty hooks. Start and Update are never called on a
/// ScriptableObject.
/// </summary>
public class CarryCrateStateDrShadow : WalkingStateDrShadow {


	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
