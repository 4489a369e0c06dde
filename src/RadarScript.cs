using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a child of the player: markers for the points PlayerScript.SetRadarPoint tracks.
/// </summary>
public class RadarScript : RadarMarkersScript
{
    public static List<GameObject> trackedObjects = new List<GameObject>();

    protected override List<GameObject> GetTrackedObjects()
    {
        return trackedObjects;
    }
}
