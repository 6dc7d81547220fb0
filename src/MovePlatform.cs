using UnityEngine;

/// <summary>
/// This script uses vector3 to move a platform at a certain distance to the right of the started position.
/// This script does not yet use animation for the movement of the platform
/// This platform depends on the lightdependentswitch and is not useable in its current state
/// </summary>

public class MovePlatform : MonoBehaviour {
// movement of platform depends on lds script and is not accessible in this script

	LightDependentSwitch lightSwitch;

	// Use this for initialization
	void Start () {
	}
	

	/// <summary>
	/// Empty; the field lightSwitch is never assigned or read.
	/// </summary>
	void Update () {

	}
}
