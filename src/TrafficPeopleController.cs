/*
 * Spawns and recycles pooled pedestrians along walking lanes near the player, in the same way
 * TrafficController handles cars. Update acts on a tick every 0.5 s. The first tick starts
 * CountAllLines, which links nearby lanes, tags their waypoints and deactivates the people pool;
 * once it fills PeopleScriptList, later ticks proceed. Each tick hides people older than 6 s who
 * are out of view. It also calls ArisePeople while fewer than QuantityPeopleMax are out, at most
 * once every 5 s, and not while WalkinPersonScript.needRun is set; TankShoot sets that flag after
 * an explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficPeopleController : MonoBehaviour {
    
    /// <summary>
    /// Static pedestrian cap, which Update restores to 5 every 3 s.
    /// </summary>
    public static int QuantityPeopleMax = 5;

    public Transform PlayerTransform;
    public PlayerScript playerScr;
    public GameObject walkLineParent;
    public GameObject peopleListParentConteiner;
    [HideInInspector]
    RoadLineScript[] RoadLineScriptList;
    [HideInInspector]
    WalkinPersonScript[] PeopleScriptList;
    

    [HideInInspector]
    List<WalkinPersonScript> peopleForAriseList = new List<WalkinPersonScript>();
    List<WalkinPersonScript> currentPeopleList = new List<WalkinPersonScript>();
    List<WalkinPersonScript> currentPeopleForRemoveList = new List<WalkinPersonScript>();


    /// <summary>
    /// Spawn radius: ArisePeople needs a lane point closer than 120 units to the player.
    /// </summary>
    static float minDistance = 120f;


    float time;
    float time3;
    float timeWaitAfterArise = 6f;
    float timeBeforeNextArise = 4f;
    float timeArise;
    // Use this for initialization
    void Start () {
        // Delays the first tick until 2.5 s after start.
        time = Time.time + 2f;
    }
	
	// Update is called once per frame
	void Update () {
        
        if (time + 0.5f < Time.time) {
            // PeopleScriptList stays null until CountAllLines finishes.
            if (PeopleScriptList == null) {
                // Pushes the next tick 2.5 s ahead so that CountAllLines, after its 0.5 s wait,
                // can fill the lists.
                time = Time.time + 2f;
                StartCoroutine(CountAllLines());
                return;
            }
            // The loop runs backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = currentPeopleList.Count - 1; i >= 0; i--) {
                if (currentPeopleList[i].timeArise + timeWaitAfterArise < Time.time) {
                    // Unlike the car check, there is no health test: anyone past 6 s who is not
                    // visible as low poly, or is off-camera in low-poly mode, is deactivated, and
                    // no SetInActive call is made.
                    if ((!currentPeopleList[i].isVisibleLowPoly 
                        || (!currentPeopleList[i].IsVisibleCarInCamera() && currentPeopleList[i].isNowLowPoly))) {
                        currentPeopleList[i].gameObject.SetActive(false);
                        currentPeopleList[i].timeLastRemove = Time.time;
                        currentPeopleList.RemoveAt(i);
                    }
                }
            }
            // No new people appear while needRun is set, and this class never clears it.
            if (!WalkinPersonScript.needRun && currentPeopleList.Count < QuantityPeopleMax && (timeArise + 1f + timeBeforeNextArise < Time.time)) {
                ArisePeople();
            }
            if (time3 + 3f < Time.time) {
                QuantityPeopleMax = 5;
                time3 = Time.time;
            }
            time = Time.time;
        }
	}

    
    public IEnumerator CountAllLines()
    {
        // Same linking as in TrafficController, but with a flat 25 unit gap, no bridge rule, and
        // the CrossRoadObject of the linked waypoint set on every link, not only for main roads.
        yield return new WaitForSeconds(0.5f);
        RoadLineScriptList = walkLineParent.GetComponentsInChildren<RoadLineScript>();
        int id = 1;
        foreach (var item in RoadLineScriptList)
        {
            item._ID = id;
            id++;
            Transform[] points = item.GetComponentsInChildren<Transform>();
            // Index 0 is the lane's own transform, so the first waypoint is at index 1.
            Transform firstPoint = points[1];
            Transform lastPoint = points[points.GetLength(0) - 1];
            foreach (var nextItem in RoadLineScriptList) {
                if ( ((item._DirectionMoving + nextItem._DirectionMoving != 1 && item._DirectionMoving + nextItem._DirectionMoving != 5) || item._DirectionMoving == nextItem._DirectionMoving) ) {
                    Transform[] nextPoints = nextItem.GetComponentsInChildren<Transform>();
                    Transform nextFirstPoint = nextPoints[1];
                    Transform nextLastPoint = nextPoints[nextPoints.GetLength(0) - 1];
                    float d = Vector3.Distance(lastPoint.position, nextFirstPoint.position);
                    if (d < 25f) {
                        item.finishRoadLineList.Add(nextItem);
                            // A waypoint reached by several links keeps the lane visited last.
                            nextItem.pointList[0].gameObject.GetComponent<WayPointCarScript>().CrossRoadObject = item;
                    }
                    d = Vector3.Distance(firstPoint.position, nextLastPoint.position);
                    if (d < 25f) {
                        item.startRoadLineList.Add(nextItem);
                        nextItem.pointList[nextItem.pointList.GetLength(0) - 1].gameObject.GetComponent<WayPointCarScript>().CrossRoadObject = item;
                    }
                }
            }
        }
        int childCount = peopleListParentConteiner.transform.childCount;
        // Setting PeopleScriptList here is what lets Update leave its setup branch.
        PeopleScriptList = new WalkinPersonScript[childCount];
        if (childCount > 0) {
            for (int i = 0; i < childCount; i++) {
                // Each child needs a WalkinPersonScript at or below it, and every pooled person
                // starts inactive.
                PeopleScriptList[i] = peopleListParentConteiner.transform.GetChild(i).gameObject.GetComponentInChildren<WalkinPersonScript>();
                PeopleScriptList[i].timeLastRemove = Time.time;
                PeopleScriptList[i]._ID = i + 1;
                PeopleScriptList[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Places one random free person on the nearest walking lane within 120 units, or on a random
    /// predecessor lane when close enough. It changes nothing when no lane is in range or no one is
    /// free.
    /// </summary>
    void ArisePeople()
    {
        peopleForAriseList.Clear();
        for (int i = 0, arrayLength = PeopleScriptList.GetLength(0); i < arrayLength; i++)
        {
            if (!currentPeopleList.Contains(PeopleScriptList[i]) && ! currentPeopleForRemoveList.Contains(PeopleScriptList[i]))
            {
                peopleForAriseList.Add(PeopleScriptList[i]);
            }
        }
        if (peopleForAriseList.Count > 0)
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

            if (PlayerScript._IsCarControll) {
                isFromLaneEnd = false;
                for (int i = 0; i < arrayRoadLineLength; i++) {
                    // While the player drives, only lane starts in front of the player are
                    // considered.
                    if (!TrafficController.IsBehindPoint(RoadLineScriptList[i].pointList[0], PlayerTransform, 0)) {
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


            // currentDistance still equals 120 when no lane was closer, and then no one spawns.
            if (currentDistance < minDistance) {
                if ((currentDistance < WalkinPersonScript.distanceStartVisibleMesh) && RoadLineScriptList[nearestRoadLineID].startRoadLineList.Count > 0) {
                    // Measuring from lane starts, the predecessor lane is used whenever the nearest
                    // point is in range. Measuring from lane ends, it also requires the lane start
                    // to be within visible-mesh range.
                    if (!isFromLaneEnd
                        || isFromLaneEnd && WalkinPersonScript.distanceStartVisibleMesh >= Vector3.Distance(RoadLineScriptList[nearestRoadLineID].pointList[0].position, PlayerTransform.position)) {
                        int random = Random.Range(0, RoadLineScriptList[nearestRoadLineID].startRoadLineList.Count);
                        for (int i = 0; i < arrayRoadLineLength; i++) {
                            if (RoadLineScriptList[nearestRoadLineID].startRoadLineList[random].Equals(RoadLineScriptList[i])) {
                                nextNearestRoadLineID = i;
                                break;
                            }
                        }
                    }
                }
                int random1 = Random.Range(0, peopleForAriseList.Count);
                if (nextNearestRoadLineID < 0) {
                    // Same placement call as for cars: the nearest lane with null, or the
                    // predecessor with the nearest lane passed second.
                    peopleForAriseList[random1].SetCarOnRoadLine(RoadLineScriptList[nearestRoadLineID], null);
                } else {
                    peopleForAriseList[random1].SetCarOnRoadLine(RoadLineScriptList[nextNearestRoadLineID], RoadLineScriptList[nearestRoadLineID]);
                }
                
                // timeArise starts the 6 s window in which Update will not remove this person.
                peopleForAriseList[random1].timeArise = Time.time;
                peopleForAriseList[random1].timeLastInvisible = Time.time;
                currentPeopleList.Add(peopleForAriseList[random1]);
                peopleForAriseList.Clear();
                timeArise = Time.time;
            }
        }
    }


}
