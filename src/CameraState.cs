using UnityEngine;

public abstract class CameraState : State<GameCamera>
{
    /// <summary>
    /// The factor is deltaTime times timespan, e.g. 0.02*5 = 0.1 closes a tenth of the gap. Lerp
    /// clamps it, so a factor of 1 or more snaps.
    /// </summary>
    public override void ExecuteLate(GameCamera master)
    {
        //Only lerp the camera if time has passed since last execute
        if (Time.deltaTime != 0)
        {
            //Smooth Charge when characterofffset has changed
            master.cameraOffset = Vector3.Lerp(master.cameraOffset, master.newCameraOffset, Time.deltaTime * master.timespanOfCameraOffsetChange);
        }
    }
    
}
