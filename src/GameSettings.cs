/*
 * Groups the game's tunable values into serializable classes nested under one component, so they
 * show in the inspector as one tree. Game looks up this component in Awake and adds it at runtime
 * if it is missing. The field initializers are the defaults for a new component until they are
 * changed in the inspector.
 */
using UnityEngine;
using System;

[AddComponentMenu("Game/Manager/Settings")]
public class GameSettings : MonoBehaviour {

    public CameraSettings cameraSettings;
    public PlayerSettings playerSettings;
    public RenderingSettings   renderSettings;
    public InputSettings       inputSettings;
}

[Serializable]
public class InputSettings
{
    public GamepadSettings   Gamepad;
    public KeyboardSettings  Keyboard;
}

[Serializable]
public class GamepadSettings
{
    public KeyCode startButton  =   KeyCode.JoystickButton7;
    public KeyCode jumpButton   =   KeyCode.JoystickButton0;
    /// <summary>
    /// Drop uses the same button as jump, on the gamepad and on the keyboard.
    /// </summary>
    public KeyCode dropButton   =   KeyCode.JoystickButton0;
    public KeyCode useButton    =   KeyCode.JoystickButton1;
    public KeyCode switchButton =   KeyCode.JoystickButton2;
}

[Serializable]
public class KeyboardSettings
{
    public KeyCode startButton  =   KeyCode.Escape;
    public KeyCode jumpButton   =   KeyCode.Space;
    public KeyCode dropButton   =   KeyCode.Space;
    public KeyCode useButton    =   KeyCode.LeftShift;
    public KeyCode switchButton =   KeyCode.LeftControl;
}

[System.Serializable]
public class CameraSettings
{
    public GlobalNames.CamState startState;
    /// <summary>
    /// The default puts the camera 5 units up and 35 units back along negative z.
    /// </summary>
    public Vector3 cameraOffset = new Vector3(0,5,-35);

    public CharacterCameraSettings characterCamera;
}

[System.Serializable]
public class CharacterCameraSettings
{
    /// <summary>
    /// These are hidden from the inspector, so they keep their default of false unless a script
    /// sets them.
    /// </summary>
    [HideInInspector]
	public bool lockX;
    [HideInInspector]
	public bool lockY;

    public float movementOffsetSmoothingFactor   =   2;
    public float maxOffsetX                      =   15;
    public float SmoothingFactor                 =   10;
}

[System.Serializable]
public class RenderingSettings
{
    /// <summary>
    /// The fog start distance has to stay below the end distance.
    /// </summary>
    public float LinearFogStart = 30;
    public float LinearFogEnd = 150;
    /// <summary>
    /// The Vector4 converts implicitly to a Color, and each channel is divided by 255f to fit the 0
    /// to 1 range, for example 50/255 ≈ 0.196.
    /// </summary>
    public Color FogColor = new Vector4(50/255f,55/255f,55/255f, 1);
}

[System.Serializable]
public class PlayerSettings
{

    public ShadowCharacterSettings shadowSettings;
    public LightCharacterSettings lightSettings;

    public float killTime = 1.0f;
    public float timeHowLongDashIsAvailable = 0.7f;

    public float drShadowOffsetHead = 2.4f;
    public float drShadowOffsetFeet = 0.3f;
    public float mrLightOffsetHead = 2.4f;
    public float mrLightOffsetFeet = 0.3f;
    public float SwitchCooldown = 0.5f;
    public float SwitchCooldownParticles = 0.6f;
    public float SwitchParticleTime = 0.1f;
    public float dissolveStrength = 0.6f;

	public bool enableVibration = true;
	public float vibrationStrengh = 0.4f;
}

[System.Serializable]
public class ShadowCharacterSettings
{
    public float inAirControll = 10;
}

[System.Serializable]
public class LightCharacterSettings
{

}
