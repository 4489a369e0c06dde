using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the player: markers for the nearby cars PlayerScript.SetRadarCarPoint tracks, shown only
/// while _IsShown (the player is on foot).
/// </summary>
public class RadarCarScript : RadarMarkersScript
{
    public static List<GameObject> trackedObjects = new List<GameObject>();
    public bool _IsShown = true;

    protected override List<GameObject> GetTrackedObjects()
    {
        return trackedObjects;
    }

    protected override bool IsShown()
    {
        return _IsShown;
    }
}
