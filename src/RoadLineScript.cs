using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lane: a road lane under TrafficController.roadLineParent or a walk lane under
/// TrafficPeopleController.walkLineParent. Its child transforms are its points, in order.
/// </summary>
public class RoadLineScript : MonoBehaviour
{
    /// <summary>
    /// The lane's points without the lane's own transform. Filled from the children when the lane
    /// wakes, unless the scene gave it.
    /// </summary>
    public Transform[] pointList;
    /// <summary>
    /// Lanes that end at this lane's start and lanes that start at this lane's end; the traffic
    /// controllers link them.
    /// </summary>
    [HideInInspector]
    public List<RoadLineScript> startRoadLineList = new List<RoadLineScript>();
    [HideInInspector]
    public List<RoadLineScript> finishRoadLineList = new List<RoadLineScript>();
    public int _DirectionMoving;
    public bool isBridge;
    public bool _IsMainRoad;
    /// <summary>
    /// Set by the traffic controller (1, 2, 3...).
    /// </summary>
    [HideInInspector]
    public int _ID;
    /// <summary>
    /// The _ID of the car now on this crossroad, set by CarScript.GoInCrossRoad.
    /// </summary>
    [HideInInspector]
    public int carIDOnCrossRoad;

    void Awake()
    {
        if (pointList == null || pointList.GetLength(0) == 0)
        {
            pointList = new Transform[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                pointList[i] = transform.GetChild(i);
            }
        }
    }
}
