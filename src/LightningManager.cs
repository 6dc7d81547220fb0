using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This finds the lightning arcs in the scene
/// and then draws the debug GUI the user can use to tinker with settings on
/// the fly.
/// </summary>
public class LightningManager : MonoBehaviour
{
    
    // A list of lightning generators
    private List<LightningSettings> arcs;

    // Which one is selected
    private int selected;

    /// <summary>
    /// Arcs are gathered only once, so arcs created later never show in the toolbar.
    /// </summary>
    public void Start()
    {
        // Find our scripts
        arcs = (FindObjectsOfType(typeof(LightningSettings)) as LightningSettings[]).ToList();
    }

    /// <summary>
    /// Labels come from list index, so "Arc 0" is the first arc found.
    /// </summary>
    public void OnGUI()
    {
        // A 260 by 25 strip whose right edge sits 10 pixels from the screen edge.
        GUILayout.BeginArea(new Rect(Screen.width - 270, 5, 260, 25));
        // Print out a list of lightning optoins
        List < string > names = new List<string>();
        // Foreach lightning gerenator
        foreach(LightningSettings set in arcs)
        {
            // Add the name tot eh list
            names.Add("Arc " + arcs.IndexOf(set));
        }

        // Update selected based on this GUI
        selected = GUILayout.Toolbar(selected, names.ToArray());

        GUILayout.EndArea();

        // Draw debug GUI for the selected arc
        arcs[selected].DrawGUI();
    }
}
