using UnityEngine;

/// <summary>
/// On each lane point (tag "WayPoint", a trigger collider).
/// </summary>
public class WayPointCarScript : MonoBehaviour
{
    /// <summary>
    /// The crossroad lane this point leads into; set by the traffic controllers.
    /// </summary>
    [HideInInspector]
    public RoadLineScript CrossRoadObject;
    /// <summary>
    /// Pitch of the car body (degrees) while it drives from this point.
    /// </summary>
    public float angleCarDrive;
    public bool _IsUpSpeed;
    public bool _IsLowSpeedBeforeAction;
}
