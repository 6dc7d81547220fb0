/*
 * Toggles a child light every TimeBetweenPulse seconds. timeOffset pre-fills the timer, so an
 * offset of 0.5 with an interval of 2 makes the first toggle come after 1.5 seconds.
 */
using UnityEngine;

[AddComponentMenu("Game/Lights/PulsatingLight")]
public class PulsatingLight : MonoBehaviour {
	public float TimeBetweenPulse;
	public float timeOffset = 0.0f;
	private float timeSinceLastPulse = 0.0f;
	
	// Use this for initialization
	void Start () {
		timeSinceLastPulse = timeOffset;
	}
	
	// Update is called once per frame
	void Update () {
		timeSinceLastPulse += Time.deltaTime;
		if (timeSinceLastPulse >= TimeBetweenPulse) {
			timeSinceLastPulse = 0.0f;
			GetComponentInChildren<Light>().enabled = !GetComponentInChildren<Light>().enabled;
		}
	}
}
