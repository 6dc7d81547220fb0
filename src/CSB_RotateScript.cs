using UnityEngine;

/// <summary>
/// Spins this object around Rotator's position. Pressing R toggles the rotation.
/// </summary>
public class CSB_RotateScript : MonoBehaviour {

	public GameObject Rotator;
	public Vector3 axis;
	public float angle;
	private bool rotate = true;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.R))
		{
			rotate =!rotate;	
		}
		if(rotate == true)
		{
			// angle is in degrees per second. For example, 90 gives a quarter turn every second.
			transform.RotateAround (Rotator.transform.position, axis, angle * Time.deltaTime);
		}
		
			
		
		
		
	}
}
