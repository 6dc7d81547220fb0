/*
 * Moves or aims a child spotlight toward the player while the player is inside this object's
 * trigger, and can ease it back to its starting pose afterwards. Start caches the light and its
 * initial world position and rotation. The trigger callbacks set the following flag, the target,
 * the spot angle and the enabled state, and Update reads that flag each frame to steer the light.
 */
using UnityEngine;

[AddComponentMenu("Game/Lights/FollowLight")]
public class FollowLight : MonoBehaviour {
	public bool enablesLightOnFollow = true;
	private GameObject target;
	private Light _light;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private bool isFollowing = false;
	public bool isRotating = false;
	public bool lightOffWhenNotInZone = false;
	public float angleWhenPlayerIsInZone = 0.0f;
	public float startAngle = 0.0f;
	public bool returnToStart = false;
	
	// Use this for initialization
	void Start () {
		_light = GetComponentInChildren<Light>();
		// With enablesLightOnFollow set, the light starts off and is only lit while the player is
		// inside; otherwise it stays lit throughout.
		_light.enabled = !enablesLightOnFollow;
		isFollowing = false;
		startPosition = _light.transform.position;
		startRotation = _light.transform.rotation;
		_light.spotAngle = startAngle;
		
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag("Player")) {
			isFollowing = true;
			target = other.gameObject;
			_light.spotAngle = angleWhenPlayerIsInZone;
			if (lightOffWhenNotInZone)
				_light.gameObject.SetActiveRecursively(true);
			_light.enabled = true;
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.CompareTag("Player")) {
			if (lightOffWhenNotInZone)
				_light.gameObject.SetActiveRecursively(false);
			isFollowing = false;
			_light.spotAngle = startAngle;
			
			_light.enabled = !enablesLightOnFollow;
		}
	}
	
	// Update is called once per frame
	
	void Update () {
		if (isFollowing == true) {
			if (isRotating) {
				Vector3 direction = target.transform.position - _light.transform.position;
				Quaternion look_rotation = Quaternion.LookRotation(direction, Vector3.Cross(direction, Vector3.forward));
				// The blend factor 10 * deltaTime is about 0.17 at 60 fps, so each frame covers
				// roughly a sixth of the remaining turn; Lerp clamps the factor at 1 for frames
				// longer than 0.1 s.
				_light.transform.rotation = Quaternion.Lerp(_light.transform.rotation, look_rotation, 10 * Time.deltaTime);
			} else {
				Vector3 temp = _light.transform.position;
				// Only x is taken from the target, so the light slides sideways and keeps its own
				// y and z.
				temp.x = target.transform.position.x;
				_light.transform.position = Vector3.Lerp(_light.transform.position, temp, 10 * Time.deltaTime);
			}
		} else {
			// Blending by deltaTime approaches the start pose gradually and never jumps to it.
			if (returnToStart) {
				_light.transform.rotation = Quaternion.Lerp(_light.transform.rotation, startRotation, Time.deltaTime);
				_light.transform.position = Vector3.Lerp(_light.transform.position, startPosition, Time.deltaTime);
			}
		
		}
	}
}
