/*
 * Camera state with empty hooks, so the camera holds its last position while this state is
 * current.
 */
using UnityEngine;

public class CameraStateStatic : CameraState {

    public Transform target;

    public override void Init(GameCamera entity)
    {
    }

    public override void Enter(GameCamera entity)
    {
    }

    public override void Execute(GameCamera entity)
    {

        
    }

    public override void ExecuteFixed(GameCamera entity)
    {
    }

    /// <summary>
    /// Overrides without calling base, so cameraOffset stops easing toward newCameraOffset.
    /// </summary>
    public override void ExecuteLate(GameCamera entity)
    {
    }

    public override void Exit(GameCamera entity)
    {
    }


}
