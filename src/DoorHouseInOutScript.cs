/*
 * Moves the player through a door between two scene roots, city and house, switching which one is
 * active and placing the player at pointOut. Entering on foot with isIn set activates the house,
 * turns occlusion culling off and starts the talking coroutine chosen by doorNumberInGameMission.
 * Entering on foot otherwise returns to the city, restores culling and, for some door numbers,
 * advances the waypoint and swaps music. A player in a car is accepted at three doors during the
 * matching car mission, and SitOutFromCarAndCameInHouse then enters the house after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoorHouseInOutScript : MonoBehaviour {

    /// <summary>
    /// pointOut is the destination in every branch that moves the player, going in or out. pointIn
    /// is only passed on to the talking coroutines.
    /// </summary>
    public Transform pointIn;
    public Transform pointOut;
    public bool isIn;
	public GameControllerScript controlScript;

    public GameObject city;
    public GameObject house;
    /// <summary>
    /// Entry doors such as 1, 2 and 5 each start one Talking coroutine. Exit doors 4, 18, 24, 30
    /// and 38 set the waypoint to their own number. Doors 11, 27 and 35 also accept a player in a
    /// car.
    /// </summary>
    public int doorNumberInGameMission = 1;

    public Transform[] cameraPoints;

    void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Player" && !PlayerScript._IsCarControll) {
            gameObject.GetComponent<AudioSource>().Play();
		
            if(isIn) {
                // SetOffHouse yields right after activating the house, so the talking coroutine
                // below starts while the player is still at the door and the city is still active.
                StartCoroutine(SetOffHouse(other.gameObject));
                GameObject camera = GameObject.Find("Camera");
                if(camera) {
                    // The camera is found by the object name Camera and skipped if there is none.
                    camera.GetComponent<Camera>().useOcclusionCulling = false;
                }
#region Talkings
                // Door numbers map to talking coroutines in rising order: 5 starts Talking3, and
                // 36 starts Talking21. A number not listed starts no talk but still enters the
                // house.
                if(doorNumberInGameMission == 1) {
                    StartCoroutine(controlScript.Talking1(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 2) {
                    StartCoroutine(controlScript.Talking2(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 5) {
                    StartCoroutine(controlScript.Talking3(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 6) {
                    StartCoroutine(controlScript.Talking4(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 7) {
                    StartCoroutine(controlScript.Talking5(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 9) {
                    StartCoroutine(controlScript.Talking6(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 11) {
                    StartCoroutine(controlScript.Talking7(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 13) {
                    StartCoroutine(controlScript.Talking8(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 15) {
                    StartCoroutine(controlScript.Talking9(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 16) {
                    StartCoroutine(controlScript.Talking10(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 19) {
                    StartCoroutine(controlScript.Talking11(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 20) {
                    StartCoroutine(controlScript.Talking12(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 21) {
                    StartCoroutine(controlScript.Talking13(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 22) {
                    StartCoroutine(controlScript.Talking14(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 25) {
                    StartCoroutine(controlScript.Talking15(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 27) {
                    StartCoroutine(controlScript.Talking16(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 28) {
                    StartCoroutine(controlScript.Talking17(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 31) {
                    StartCoroutine(controlScript.Talking18(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 33) {
                    StartCoroutine(controlScript.Talking19(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 35) {
                    StartCoroutine(controlScript.Talking20(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
                else if(doorNumberInGameMission == 36) {
                    StartCoroutine(controlScript.Talking21(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
                }
#endregion
            }
            else {
                // Leaving takes one frame. The city is activated before the move and the house
                // hidden after it, whereas SetOffHouse spreads entry over 0.25 s.
                city.SetActive(true);
                other.gameObject.transform.position = pointOut.position;
                other.gameObject.transform.rotation = pointOut.rotation;
                house.SetActive(false);
                GameObject camera = GameObject.Find("Camera");
                if(camera) {
                    camera.GetComponent<Camera>().useOcclusionCulling = true;
                }
                // Leaving door 18, for example, calls SetNextWayPoint(18) and switches from the
                // talk track to the action track.
                if(doorNumberInGameMission == 4) {
                    controlScript.SetNextWayPoint(4);
                    controlScript._backTalk1.Stop();
                    controlScript._backAction.Play();
                }
                else if(doorNumberInGameMission == 18) {
                    controlScript.SetNextWayPoint(18);
                    controlScript._backTalk1.Stop();
                    controlScript._backAction.Play();
                }
                else if(doorNumberInGameMission == 24) {
                    controlScript.SetNextWayPoint(24);
                    controlScript._backTalk1.Stop();
                    controlScript._backAction.Play();
                }
                else if(doorNumberInGameMission == 30) {
                    controlScript.SetNextWayPoint(30);
                    controlScript._backTalk1.Stop();
                    controlScript._backAction.Play();
                }
                else if(doorNumberInGameMission == 38) {
                    controlScript.SetNextWayPoint(38);
                    controlScript._backTalk1.Stop();
                    controlScript._backAction.Play();
                }
            } 
            // Disabling the collider stops this door from firing again while it stays disabled,
            // whichever branch ran.
            if(gameObject.GetComponent<BoxCollider>()) {
				gameObject.GetComponent<BoxCollider>().enabled = false;
			}

            // A _CurrentStar of 3 or less is set to 1 and police cars are returned; a higher value
            // is kept. For example, 2 becomes 1 and 4 stays 4.
            if(PlayerScript._CurrentStar <= 3)
            {
                PlayerScript._CurrentStar = 1;
                other.gameObject.GetComponent<PlayerScript>().ReturnPoliceCarsFirstAdditional();
            }
		}

		else if(other.gameObject.tag == "Player" && PlayerScript._IsCarControll) {
			// In a car, doors 11, 27 and 35 respond only while MissionNumber is 8, 18 or 21
			// respectively. Any other door ignores a driving player.
			if(doorNumberInGameMission == 11) {
				if(other.gameObject.GetComponentInChildren<CarPlayerScript>())
				{
					if(other.gameObject.GetComponentInChildren<CarPlayerScript>().MissionNumber == 8)
					{
						StartCoroutine(SitOutFromCarAndCameInHouse(other.gameObject));
						// The collider is disabled at once so further contacts during the
						// coroutine's 4.2 s wait cannot start it again.
						gameObject.GetComponent<BoxCollider>().enabled = false;
					}
				}
			}
			else if(doorNumberInGameMission == 27) {
				if(other.gameObject.GetComponentInChildren<CarPlayerScript>()) {
					if(other.gameObject.GetComponentInChildren<CarPlayerScript>().MissionNumber == 18) {
						StartCoroutine(SitOutFromCarAndCameInHouse(other.gameObject));
						gameObject.GetComponent<BoxCollider>().enabled = false;
					}
				}
			}
			else if(doorNumberInGameMission == 35) {
				if(other.gameObject.GetComponentInChildren<CarPlayerScript>()) {
					if(other.gameObject.GetComponentInChildren<CarPlayerScript>().MissionNumber == 21) {
						StartCoroutine(SitOutFromCarAndCameInHouse(other.gameObject));
						gameObject.GetComponent<BoxCollider>().enabled = false;
					}
				}
			}
		}
	}


	     /// <summary>
	     /// Activates the house, waits 0.15 s, moves the player to pointOut, then waits 0.1 s more
	     /// before hiding the city. Both roots are active together for about 0.25 s.
	     /// </summary>
	     public IEnumerator SetOffHouse(GameObject player) {
		house.SetActive(true);
		yield return new WaitForSeconds(0.15f);
		player.transform.position = pointOut.position;
		player.transform.rotation = pointOut.rotation;
		yield return new WaitForSeconds(0.1f); 
		city.SetActive(false);
	}


	/// <summary>
	/// Car counterpart of the on-foot entry. It sets the car health, calls SitInCar on the object
	/// named MainPlayer and waits 4.2 s. It then plays the door sound and moves that player rather
	/// than carPlayer.
	/// </summary>
	public IEnumerator SitOutFromCarAndCameInHouse(GameObject carPlayer) {
		bool isMissionCompleted = false;
		PlayerScript playerS = GameObject.Find("MainPlayer").GetComponent<PlayerScript>();

        if(CarPlayerScript.isInTankNow)
        {
            CarPlayerScript.MissionCarHealth = 10000;
        }
        else
        {
            CarPlayerScript.MissionCarHealth = 100;
        }

		playerS.SitInCar();
		yield return new WaitForSeconds(4.2f);
		isMissionCompleted = true;
		gameObject.GetComponent<AudioSource>().Play();

					
		// With isIn false, the coroutine ends after the sound, with no scene swap and no move.
		if(isIn) {
			house.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			playerS.gameObject.transform.position = pointOut.position;
			playerS.gameObject.transform.rotation = pointOut.rotation;
			
			if(doorNumberInGameMission == 11) {
				if(isMissionCompleted) {
					StartCoroutine(controlScript.Talking7(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
				}
			}
			else if(doorNumberInGameMission == 27) {
				if(isMissionCompleted) {
					StartCoroutine(controlScript.Talking16(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
				}
			}
			else if(doorNumberInGameMission == 35) {
				if(isMissionCompleted) {
					StartCoroutine(controlScript.Talking20(pointOut.position, pointOut.rotation, pointIn.transform, house, city, cameraPoints));
				}
			}
			// The city is hidden 0.3 s after the house appears, once the talking coroutine has
			// started.
			yield return new WaitForSeconds(0.2f); 
			city.SetActive(false);
		}
	}
}
