/*
 * Sets the horizontal velocity of non-kinematic rigidbodies on pushLayers that this character
 * controller walks into.
 */
using UnityEngine;

public class PlayerPushBodies : MonoBehaviour
{
    #region fields
    private PlayerControllerMrLight playerController;
    public float pushPower = 0.5f;
    public LayerMask pushLayers = -1;
    #endregion

    void Start()
    {
        playerController = GetComponent<PlayerControllerMrLight>();
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;

        // no rigidbody
        if (body == null || body.isKinematic || hit.collider.tag == "MoveableObstacles")
        {
            return;
        }

        // only push bodies on the push layers
        LayerMask bodyLayerMask = 1 << body.gameObject.layer;
        // The default pushLayers of -1 has every bit set, so every layer is pushed.
        if ((bodyLayerMask.value & pushLayers.value) == 0)
        {
            return;
        }

        // We dont want to push objects below us
        if (hit.moveDirection.y < -0.3F)
        {
            return;
        }
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

        // Velocity is replaced, not added to; direction (0.6, 0, 0.8), pushPower 0.5, Speed 8 and
        // walkSpeed 4 give (1.2, 0, 1.6).
        body.velocity = pushDir * pushPower * Mathf.Min(playerController.Speed, playerController.walkSpeed);
    }

    void Update()
    {
    }
}
