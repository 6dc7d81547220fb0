using UnityEngine;

[AddComponentMenu("Game/General/LinearRotation")]
public class LinearRotation : MonoBehaviour
{
	// the transform this script is attached to
	private Transform mTransform;
	
	// speed of rotation in radians per sec
	public float zRotation  = 0.0f;
	public float yRotation  = 0.0f;
	public float xRotation  = 0.0f;
	
	void Awake () 
	{
		// store transform
		mTransform = transform;
	}
	
	/// <summary>
	/// Runs in FixedUpdate, so the rate is in radians per second at a fixed timestep.
	/// </summary>
	void FixedUpdate () 
	{
		// The field names and axes do not match: xRotation turns about forward (z) and zRotation
		// about up (y).
		mTransform.RotateAroundLocal(Vector3.forward, xRotation * Time.fixedDeltaTime);
		mTransform.RotateAroundLocal(Vector3.right, yRotation * Time.fixedDeltaTime);
		mTransform.RotateAroundLocal(Vector3.up, zRotation * Time.fixedDeltaTime);
	}
}
