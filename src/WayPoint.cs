/*
 * Draws the icon file named by icon at this object's position in the scene view.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour {
	
	public string icon = "enemyWalkpoint.png";
	
	void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, icon);
	}
}
