/*
 * While "Overview" is held, pulls the camera back along z, down to distance below its start. On
 * release, it moves the camera forward until it reaches the start z again.
 */
using UnityEngine;

public class ShowOverview : MonoBehaviour {

	public float distance = 100f;
	public float zoomSpeed = 10;
	
	private float zoom = 0.0f;
	private float zAxis;
	private float newPosition;
	private Vector3 startPosition;

	private float test;


	// Use this for initialization
	void Start () {
		startPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		newPosition = startPosition.z - distance;
	}
	
	// Update is called once per frame
	void Update () {
		checkButtonClick();
	}

	void checkButtonClick(){

		// zoom grows every frame, so each step gets larger the longer the button is held.
		zoom += Time.deltaTime * zoomSpeed;
		zAxis = transform.position.z - zoom;

		if(Input.GetButton("Overview")){
			
			transform.position = new Vector3( transform.position.x, transform.position.y , zAxis );
			if(zAxis <= newPosition) transform.position = new Vector3(transform.position.x, transform.position.y, newPosition);
		}

		else { 
			zoom -= Time.deltaTime;
			zAxis = transform.position.z + zoom;
			
			transform.position = new Vector3( transform.position.x, transform.position.y , zAxis );
			if(zAxis >= startPosition.z) {
				transform.position = new Vector3(transform.position.x, transform.position.y, startPosition.z);
				// Clearing zoom makes the next press start slow again.
				zAxis = zoom = 0f;			
			}
		}
	}
}
