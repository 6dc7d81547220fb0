/*
 * Turns off a child light when colliding with the object bearing the compared name.
 */
using UnityEngine;

public class lightout : MonoBehaviour {
	void OnCollisionEnter (Collision collision) {
	    if (collision.gameObject.name == "npc_grp_roipy_referencedInScript") {
			transform.GetComponentInChildren<Light>().enabled = false;
		}
	}
}
