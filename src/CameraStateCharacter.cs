/*
 * Camera state that follows the player on each late update. The base class eases the shared
 * offset, and this state then adds a horizontal lead that scales with the player's velocity. The
 * followed point is smoothed toward the player, but it only moves down as the player falls, or up
 * when the player is grounded, so jumps don't raise the camera. lastCameraTargetPosition carries
 * the smoothed point between frames, and Enter snaps it and the rig to the player.
 */
using UnityEngine;

public class CameraStateCharacter : CameraState {

    CharacterCameraSettings settings;

    // movement offset
    private float offsetFactorX;

    private Vector3 movementOffset = Vector3.zero;
    private Vector3 tempMovementOffset = Vector3.zero;

    // Target Camera position for next frame 
    private Vector3 targetCameraPosition;
    // Target of the last frame position
    private Vector3 lastCameraTargetPosition;

    private Vector3 cameraPosition;

    public override void Init(GameCamera master)
    {
        settings = Singleton<Game>.Instance.Settings.cameraSettings.characterCamera;
    }

    public override void Enter(GameCamera master)
    {
        master.Transform.position = lastCameraTargetPosition = targetCameraPosition = Singleton<Player>.Instance.playerTransform.position;

        movementOffset = Vector3.zero;
    }

    public override void ExecuteLate(GameCamera master)
    {
        base.ExecuteLate(master);
        // Calculate movement offset
        offsetFactorX = Singleton<Player>.Instance.velocity.x / settings.maxOffsetX;
        // Clamps velocity over maxOffsetX to the range -1 to 1. For example, velocity.x 12 with
        // maxOffsetX 8 gives 1.5, which is cut to 1, so the lead becomes 10 units.
        if (offsetFactorX > 1f)
        {
            offsetFactorX = 1f;
        }
        else if (offsetFactorX < -1f)
        {
            offsetFactorX = -1f;
        }

        tempMovementOffset.x = offsetFactorX*10;

        // Only adjust the offset if character has an velocity
        if (offsetFactorX > 0.1f || offsetFactorX < -0.1f)
        {
            // When the factor is within 0.1 of zero, the previous lead is held rather than eased
            // back, so stopping keeps the last lead.
            movementOffset = Vector3.Lerp(movementOffset, tempMovementOffset,
                  Time.deltaTime * (settings.movementOffsetSmoothingFactor));
        }

        targetCameraPosition.x = Singleton<Player>.Instance.playerTransform.position.x;

        if (Singleton<Player>.Instance.playerTransform.position.y < lastCameraTargetPosition.y)
        {
            targetCameraPosition.y = Singleton<Player>.Instance.playerTransform.position.y;
        }
        else if (Singleton<Player>.Instance.isGrounded)
        {
            targetCameraPosition.y = Singleton<Player>.Instance.playerTransform.position.y;
        }

        // Eases from last frame's point. With deltaTime 0.016 and SmoothingFactor 5, t is 0.08,
        // which closes 8% of the gap per frame.
        targetCameraPosition = Vector3.Lerp(lastCameraTargetPosition, targetCameraPosition,
                                      Time.deltaTime * settings.SmoothingFactor);
            
        // When an axis is locked, cameraPosition keeps its previous value on that axis, which
        // starts at zero.
        if (!settings.lockX)
        {
            cameraPosition.x = targetCameraPosition.x + movementOffset.x +
                               master.cameraOffset.x ;
        }

        if (!settings.lockY)
        {
            cameraPosition.y = targetCameraPosition.y + movementOffset.y +
                                    master.cameraOffset.y;
        }

        cameraPosition.z = targetCameraPosition.z + movementOffset.z +
                                master.cameraOffset.z;

        master.Transform.position = cameraPosition;

        // Stored so the next frame's drop test and lerp start from this smoothed point.
        lastCameraTargetPosition = targetCameraPosition;
    }

    public override void Exit(GameCamera master)
    {
        movementOffset = Vector3.zero;
    }

    public override void Execute(GameCamera master)
    {
    }

    public override void ExecuteFixed(GameCamera master)
    {
    }
}
