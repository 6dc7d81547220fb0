/*
 * Remembers a crate's start pose so that reset can return it with its motion cleared. When the
 * player stands within 3 units of the start point, the crate is put 3 units along +x instead.
 */
using UnityEngine;

public class box : MonoBehaviour {

	private Vector3 startPosition;
	private Quaternion startRotation;
	
	public GameObject boxMaterial;

	private Vector3 lastPlatformPosition;
  	private Vector3 offsetPos;
  	
  	private Vector3 hitpoint;

	// Use this for initialization
	void Start () {
		startPosition = transform.position;
		startRotation = transform.rotation;
	}
	
	//Resets the crate if it misses the platform
	public void reset() {
		if(Vector3.Distance(Singleton<Player>.Instance.playerTransform.position, startPosition) <= 3f) {
			transform.position = startPosition + new Vector3(3f,0f,0f);
		} else {
			transform.position = startPosition;
		}
		transform.rotation = startRotation;
		// Zeroing both velocities stops the crate from keeping the speed of its fall after being
		// placed back.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
}
