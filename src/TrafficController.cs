/*
 * Spawns and recycles pooled traffic cars near the player on a network of road lanes. Update acts
 * on a tick every 0.5 s. The first tick starts CountAllLines, which links lanes whose ends lie
 * close together and builds the deactivated car pool; once it fills CarScriptList, later ticks
 * proceed. Each tick hides cars that are at least 6 s old and out of view, calls AriseCar when
 * fewer than QuantityCars are out, and every 3 s sets QuantityCars from the number of active
 * full-detail pedestrians. AriseCar places a random free car on the lane nearest the player or on
 * a lane leading into it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficController : MonoBehaviour {
    
    /// <summary>
    /// This is a static car cap shared by all instances, and Update overwrites it every 3 s from
    /// the pedestrian count.
    /// </summary>
    public static int QuantityCars = 3;
    public Transform PlayerTransform;
    public PlayerScript playerScr;
    public GameObject roadLineParent;
    public GameObject carListParentConteiner;
    public GameObject peopleListParentConteiner;
    [HideInInspector]
    RoadLineScript[] RoadLineScriptList;
    [HideInInspector]
    CarScript[] CarScriptList;
    WalkinPersonScript[] PeopleScriptList;
    /// <summary>
    /// Counts the active pedestrians that are not in low-poly mode, refreshed every 3 s by Update.
    /// </summary>
    public static int QuantityPeopleLaunched = 0;

    [HideInInspector]
    List<CarScript> carForAriseList = new List<CarScript>();
    /// <summary>
    /// Cars that are out now; when Update deactivates a car it leaves this list and becomes free
    /// for AriseCar again.
    /// </summary>
    List<CarScript> currentCarList = new List<CarScript>();
    List<CarScript> currentCarForRemoveList = new List<CarScript>();


    /// <summary>
    /// Spawn radius: a lane point must be closer than 120 units to the player for AriseCar to place
    /// a car.
    /// </summary>
    static float minDistance = 120f;


    /// <summary>
    /// Time of the last tick; Update acts only once 0.5 s have passed since it.
    /// </summary>
    float time;
    float time3;
    /// <summary>
    /// Cars younger than 6 s are never removed, and spawns are at least 1 + 4 = 5 s apart.
    /// </summary>
    float timeWaitAfterArise = 6f;
    float timeBeforeNextArise = 4f;
    float timeArise;
    bool isAnyAccident = false;
    // Use this for initialization
    void Start () {
        // Delays the first tick until 2.5 s after start.
        time = Time.time + 2f;
    }
	
	// Update is called once per frame
	void Update () {
        
        if (time + 0.5f < Time.time) {
            // CarScriptList stays null until CountAllLines finishes.
            if (CarScriptList == null) {
                // Pushes the next tick 2.5 s ahead, which gives CountAllLines, with its 0.5 s
                // wait, time to fill the lists.
                time = Time.time + 2f;
                StartCoroutine(CountAllLines());
                return;
            }
            isAnyAccident = false;
            // The loop runs backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = currentCarList.Count - 1; i >= 0; i--) {
                if (currentCarList[i].timeArise + timeWaitAfterArise < Time.time) {
                    // A car is removed if it is not visible as low poly, or if it is off-camera in
                    // low-poly mode, unless it is a blowable car at zero health or less; such
                    // wrecks can go only through the first test.
                    if ((!currentCarList[i].isVisibleLowPoly 
                        || (!currentCarList[i].IsVisibleCarInCamera() && currentCarList[i].isNowLowPoly && (!currentCarList[i].isCanBlow  || (currentCarList[i].isCanBlow && currentCarList[i].currentCarHealth > 0))))) {
                        currentCarList[i].gameObject.SetActive(false);
                        currentCarList[i].timeLastRemove = Time.time;
                        currentCarList[i].SetInActive();
                        currentCarList.RemoveAt(i);
                    }
                }
            }
            // timeArise starts at 0, so a spawn can happen on the first full tick.
            if (currentCarList.Count < QuantityCars && (timeArise + 1f + timeBeforeNextArise < Time.time)) {
            
                             AriseCar();
            }


            if (time3 + 3f < Time.time) {
                PeopleScriptList = peopleListParentConteiner.GetComponentsInChildren<WalkinPersonScript>();
                if (PeopleScriptList != null) {
                    QuantityPeopleLaunched = 0;
                    for (int k = 0; k < PeopleScriptList.GetLength(0); k++) {
                        if (!PeopleScriptList[k].isNowLowPoly && PeopleScriptList[k].gameObject.activeInHierarchy) {
                            QuantityPeopleLaunched++;
                        }
                    }
                }
                // More people out means fewer cars: 0 people give 3, 1 or 2 give 2, and 3 or more
                // give 1. Driving adds one, so 2 people while driving give 3.
                if (QuantityPeopleLaunched == 0) {
                    QuantityCars = 3;
                } else if (QuantityPeopleLaunched < 3) {
                    QuantityCars = 2;
                } else if (QuantityPeopleLaunched < 4) {
                    QuantityCars = 1;
                } else {
                    QuantityCars = 1;
                }
                if (PlayerScript._IsCarControll) {
                    QuantityCars++;
                }
                time3 = Time.time;
            }
            time = Time.time;
        }
	}

    
    public IEnumerator CountAllLines()
    {
        // Waits 0.5 s before reading the lane hierarchy. After that, the work grows with the
        // square of the lane count, with one GetComponentsInChildren call per lane pair.
        yield return new WaitForSeconds(0.5f);
        RoadLineScriptList = roadLineParent.GetComponentsInChildren<RoadLineScript>();
        int id = 1;
        foreach (var item in RoadLineScriptList)
        {
            item._ID = id;
            id++;
            Transform[] points = item.GetComponentsInChildren<Transform>();
            // Index 0 is the lane's own transform, because GetComponentsInChildren includes the
            // object itself, so the first waypoint is at index 1.
            Transform firstPoint = points[1];
            Transform lastPoint = points[points.GetLength(0) - 1];
            if (item._IsMainRoad) {
                // Main-road lanes tag their own first waypoint and the facing waypoints of the
                // lanes they link to; a waypoint linked from several main roads keeps the lane
                // visited last.
                firstPoint.gameObject.GetComponent<WayPointCarScript>().CrossRoadObject = item;
            }
            foreach (var nextItem in RoadLineScriptList) {
                // Pairs whose _DirectionMoving values sum to 1 or 5 are not linked; for example 2
                // and 3 are skipped, while 2 and 2 are compared. Each lane is also compared with
                // itself.
                if ( ((item._DirectionMoving + nextItem._DirectionMoving != 1 && item._DirectionMoving + nextItem._DirectionMoving != 5) || item._DirectionMoving == nextItem._DirectionMoving) ) {
                    Transform[] nextPoints = nextItem.GetComponentsInChildren<Transform>();
                    Transform nextFirstPoint = nextPoints[1];
                    Transform nextLastPoint = nextPoints[nextPoints.GetLength(0) - 1];
                    float d = Vector3.Distance(lastPoint.position, nextFirstPoint.position);
                    // When this lane's end is near the other lane's start, the other lane becomes
                    // a successor. Two bridge lanes link up to 80 units apart instead of 25.
                    if ((d < 25f) || (item.isBridge && nextItem.isBridge && d < 80f)) {
                        item.finishRoadLineList.Add(nextItem);
                        if (item._IsMainRoad) {
                            nextItem.pointList[0].gameObject.GetComponent<WayPointCarScript>().CrossRoadObject = item;
                        }
                    }
                    d = Vector3.Distance(firstPoint.position, nextLastPoint.position);
                    if ((d < 25f) || (item.isBridge && nextItem.isBridge && d < 80f)) {
                        // When this lane's start is near the other lane's end, the other lane
                        // becomes a predecessor, which AriseCar may spawn on.
                        item.startRoadLineList.Add(nextItem);
                        if (item._IsMainRoad) {
                            nextItem.pointList[nextItem.pointList.GetLength(0) - 1].gameObject.GetComponent<WayPointCarScript>().CrossRoadObject = item;
                        }
                    }
                }
            }
        }
        int childCount = carListParentConteiner.transform.childCount;
        // Assigning CarScriptList marks setup as done for Update; nothing yields after this point,
        // so the array is complete before Update reads it.
        CarScriptList = new CarScript[childCount];
        if (childCount > 0) {
            for (int i = 0; i < childCount; i++) {
                // Each child of the container needs a CarScript at or below it, and every pooled
                // car starts inactive.
                CarScriptList[i] = carListParentConteiner.transform.GetChild(i).gameObject.GetComponentInChildren<CarScript>();
                CarScriptList[i].timeLastRemove = Time.time;
                CarScriptList[i]._ID = i + 1;
                CarScriptList[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Spawns at most one car per call. It picks a random free pooled car and places it relative to
    /// the nearest lane point within 120 units; it does nothing when no point is in range.
    /// </summary>
    void AriseCar()
    {
        carForAriseList.Clear();
        for (int i = 0, arrayLength = CarScriptList.GetLength(0); i < arrayLength; i++)
        {
            // A car is free when it is neither out nor in the remove list.
            if (!currentCarList.Contains(CarScriptList[i]) && ! currentCarForRemoveList.Contains(CarScriptList[i]))
            {
                carForAriseList.Add(CarScriptList[i]);
            }
        }
        if (carForAriseList.Count > 0)
        {
            float currentDistance = minDistance;
            float distance = 0;
            int nearestRoadLineID = 0;
            int nextNearestRoadLineID = -1;
            int arrayRoadLineLength = RoadLineScriptList.GetLength(0);
            bool isFromLaneEnd = true;
            // Half the time, lanes are measured by their last point instead of their first.
            if (Random.Range(0, 2) > 0) {
                isFromLaneEnd = false;
            }

            // While the player drives, only lane starts in front of the player count, using
            // IsBehindPoint with threshold 0.
            if (PlayerScript._IsCarControll) {
                isFromLaneEnd = false;
                for (int i = 0; i < arrayRoadLineLength; i++) {
                    if (!IsBehindPoint(RoadLineScriptList[i].pointList[0], PlayerTransform, 0)) {
                        distance = Vector3.Distance(RoadLineScriptList[i].pointList[0].position, PlayerTransform.position);
                        if (distance < currentDistance) {
                            currentDistance = distance;
                            nearestRoadLineID = i;
                        }
                    }
                }
            } else {
                for (int i = 0; i < arrayRoadLineLength; i++) {
                    if (isFromLaneEnd) {
                        distance = Vector3.Distance(RoadLineScriptList[i].pointList[RoadLineScriptList[i].pointList.GetLength(0) - 1].position, PlayerTransform.position);
                    } else {
                        distance = Vector3.Distance(RoadLineScriptList[i].pointList[0].position, PlayerTransform.position);
                    }
                    if (distance < currentDistance) {
                        currentDistance = distance;
                        nearestRoadLineID = i;
                    }
                }
            }


            // currentDistance still equals 120 when no lane was closer, and then nothing spawns.
            if (currentDistance < minDistance) {
                if ((currentDistance < CarScript.distanceStartVisibleMesh) && RoadLineScriptList[nearestRoadLineID].startRoadLineList.Count > 0) {
                    // With either measurement, the predecessor is used only when the nearest
                    // lane's first point is within CarScript.distanceStartVisibleMesh of the
                    // player.
                    if (!isFromLaneEnd && CarScript.distanceStartVisibleMesh >= Vector3.Distance(RoadLineScriptList[nearestRoadLineID].pointList[0].position, PlayerTransform.position)
                        || isFromLaneEnd && CarScript.distanceStartVisibleMesh >= Vector3.Distance(RoadLineScriptList[nearestRoadLineID].pointList[0].position, PlayerTransform.position)) {
                        int random = Random.Range(0, RoadLineScriptList[nearestRoadLineID].startRoadLineList.Count);
                        for (int i = 0; i < arrayRoadLineLength; i++) {
                            // Finds the index of the randomly chosen predecessor in
                            // RoadLineScriptList.
                            if (RoadLineScriptList[nearestRoadLineID].startRoadLineList[random].Equals(RoadLineScriptList[i])) {
                                nextNearestRoadLineID = i;
                                break;
                            }
                        }
                    }
                }
                int random1 = Random.Range(0, carForAriseList.Count);
                if (nextNearestRoadLineID < 0) {
                    // Without a predecessor, the car goes on the nearest lane with null as the
                    // second argument; otherwise it goes on the predecessor, with the nearest lane
                    // passed second.
                    carForAriseList[random1].SetCarOnRoadLine(RoadLineScriptList[nearestRoadLineID], null);
                } else {
                    carForAriseList[random1].SetCarOnRoadLine(RoadLineScriptList[nextNearestRoadLineID], RoadLineScriptList[nearestRoadLineID]);
                }
                
                // timeArise starts the 6 s window in which Update will not remove this car.
                carForAriseList[random1].timeArise = Time.time;
                carForAriseList[random1].timeLastInvisible = Time.time;
                currentCarList.Add(carForAriseList[random1]);
                carForAriseList.Clear();
                timeArise = Time.time;
            }
        }
    }

    /// <summary>
    /// Compares the raw dot product with dotThreshold, a length-scaled threshold, not degrees.
    /// With forward (0,0,1) and a point 10 units behind, the dot is -10 &lt; 0, so it returns true.
    /// </summary>
    public static bool IsBehindPoint(Transform point, Transform player, float dotThreshold) {
        // TransformDirection makes the test follow the player's facing rather than the world axes.
        Vector3 fwd = player.TransformDirection(Vector3.forward);
        Vector3 toOther = point.position - player.position;
        if (Vector3.Dot(fwd, toOther) < dotThreshold) {
            return true;
        } 
        return false;
    }
}
