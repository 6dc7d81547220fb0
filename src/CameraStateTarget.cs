/*
 * Camera state that pins the rig to cameraTarget plus the shared offset on each late update.
 */
using UnityEngine;

public class CameraStateTarget : CameraState {

    public override void Init(GameCamera master)
    {
    }

    public override void Enter(GameCamera master)
    {
    }

    public override void Execute(GameCamera master)
    {
     
    }

    public override void ExecuteFixed(GameCamera master)
    {
       
    }

    public override void ExecuteLate(GameCamera master)
    {  
        // Runs first so the offset eased this frame is the one added below.
        base.ExecuteLate(master);

        //Set position
        master.Transform.position = master.cameraTarget.position + master.cameraOffset;

        
    }

    public override void Exit(GameCamera master)
    {
    }
}
