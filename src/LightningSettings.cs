using UnityEngine;

/// <summary>
/// Marks a lightning arc for the LightningManager, which draws the selected arc's settings.
/// </summary>
public class LightningSettings : MonoBehaviour
{
    public void DrawGUI()
    {
        GUI.TextArea(new Rect(Screen.width - 270, 35, 260, 25), name);
    }
}
