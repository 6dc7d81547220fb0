using UnityEngine;

/// <summary>
/// Moves forever at a constant velocity, given in units per second by movement.
/// </summary>
[RequireComponent (typeof(Rigidbody))]
[RequireComponent (typeof(Collider))]
[AddComponentMenu("Game/Platform/Linearmoving")]
public class LinearMovePlatform : MonoBehaviour
{
	/// <summary>
	/// Linear move platform.
	/// 
	/// platform moves around a track (linear) infinetly
	/// </summary>

	private Transform Transform;
	public Vector3 movement = Vector3.zero;
	
	void Awake()
	{
		Transform = transform;
		
		// tag should be "move" to indicate that this should be moved/parented
		tag = "move";
	}
	
	void FixedUpdate()
	{
		// Moving the transform directly ignores the Rigidbody's physics.
		Transform.position += movement * Time.fixedDeltaTime;
	}
}
