using UnityEngine;

/// <summary>
/// Simple character controller that moves with the input axes
/// and posts the Fabric "Jump" event when the character jumps.
/// </summary>
/// 
public class Listener : MonoBehaviour 
{
	public float speed = 6.0f;
    public float jumpSpeed = 8.0f;
    public float moveSpeed = 8.0f;
    public float gravity = 20.0f;
    private Vector3 moveDirection = Vector3.zero;
	
	void Update()
	{
        // Fetched every frame, so this object must carry a CharacterController.
        CharacterController controller = GetComponent<CharacterController>();
        // Steering and jumping work only on the ground. In the air the last horizontal velocity
        // carries on.
        if (controller.isGrounded) {
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;
            if (Input.GetButton("Jump"))
            {
                // Posted on every grounded frame the button is held. In practice that is the frame
                // the jump leaves the ground.
                moveDirection.y = jumpSpeed;
                Fabric.EventManager.Instance.PostEvent("Jump", this.gameObject);                     
            }
        }
        // Apply gravity. Gravity is multiplied by deltaTime twice (once here, and once below
        // when the moveDirection is multiplied by deltaTime). This is because gravity should be applied
        // as an acceleration (ms^-2)
        moveDirection.y -= gravity * Time.deltaTime;
        // apply character motion
        controller.Move(moveDirection * Time.deltaTime);

	}
}
