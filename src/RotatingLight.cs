/*
 * Turns this object about the z axis by speed per frame while a child light is enabled, starting
 * once Time.time passes timeOffset. Start converts speed and range from degrees to radians.
 */
using UnityEngine;

[AddComponentMenu("Game/Lights/RotatingLight")]
public class RotatingLight : MonoBehaviour {
	public float timeOffset = 0.0f;
	public float speed;
	public float range;
	public bool rotateAround = false;
	private float currentAngle = 0.0f;
	
	// Use this for initialization
	void Start () {
		speed *= Mathf.Deg2Rad;
		range *= Mathf.Deg2Rad;
	}
	
	// Update is called once per frame
	void Update () {
		if (timeOffset > Time.time)
			return;
		
		if (GetComponentInChildren<Light>().enabled) {
			currentAngle += speed;
			// Without rotateAround, speed changes sign whenever the summed angle leaves 0 to
			// range, so the object sweeps back and forth.
			if (currentAngle < 0 || currentAngle > range) {
				if (!rotateAround)
					speed = -speed;
			}
			transform.RotateAround(new Vector3(0.0f, 0.0f, 1.0f), speed);
		}
	}
}
