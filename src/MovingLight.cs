/*
 * Moves the child named "Light" through the positions of children named "LightWayPoint", in child
 * order, by speed per frame while a child light is enabled. Waypoint positions are read once in
 * Start, so moving them later changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Game/Lights/MoveLight")]
public class MovingLight : MonoBehaviour {
	public float speed;	// distance moved per frame
	public bool circular; // starts wayPoint 1 again if there is no wayPoint
	private int currentWayPoint = 0;
	private int next = 1;
	private Transform moveLight;
	private List<Vector3> wayPointPositions;
	
	// Use this for initialization
	void Start () {
		wayPointPositions = new List<Vector3>();
		foreach (Transform child in transform) {
			if (child.name == "LightWayPoint") {
				wayPointPositions.Add(child.position);
			}
			if (child.name == "Light") {
				moveLight = child;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 moveDirection = wayPointPositions[currentWayPoint] - moveLight.position;
		moveDirection.Normalize();
		if (GetComponentInChildren<Light>().enabled)
			moveLight.transform.position += moveDirection * speed;
		// A waypoint counts as reached within half a step; with speed 0.2, that means within 0.1.
		if (Vector3.Distance(wayPointPositions[currentWayPoint], moveLight.position) <= speed / 2.0f) {
			if (circular)
				next = 1;
			else {
				if (currentWayPoint == wayPointPositions.Count - 1)
					next = -1;
				else if (currentWayPoint == 0)
					next = 1;
			}
			// With circular set, the modulo wraps from the last waypoint back to 0; otherwise next
			// flips at the ends, giving 0, 1, 2, 1, 0 for three waypoints.
			currentWayPoint = (currentWayPoint + next) % wayPointPositions.Count;
		}
	}
}
