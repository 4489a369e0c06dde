/*
 * Door trigger for the player that plays its sound, then either ends the final scene or teleports
 * the player. A final-scene door saves through controlScript, hides the player, the touch canvas
 * and the second child mesh renderer, then loads sceneNumberToJump by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DoorBuildingInOutScript : MonoBehaviour {

    public Transform pointIn;
    public Transform pointOut;
    public bool isIn;
    public int levelNumberToJump = 1;
    public bool isFinalSceneDoor;
    public int sceneNumberToJump;
	public GameControllerScript controlScript;

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Player") {
            gameObject.GetComponent<AudioSource>().Play();

            if(isFinalSceneDoor)
            {
                controlScript.SaveGame(true);
                other.gameObject.SetActive(false);
                GameObject.Find("EasyTouchControlsCanvas").SetActive(false);
                gameObject.GetComponentsInChildren<MeshRenderer>()[1].enabled = false;
                SceneManager.LoadScene(sceneNumberToJump);
            }
            else
            {
                // isIn records which side the player is on. Each entry flips it and sends the
                // player to the opposite point.
                if(isIn) {
                    isIn = false;
                    other.gameObject.transform.position = pointOut.position;
                }
                else {
                    isIn = true;
                    other.gameObject.transform.position = pointIn.position;
                }
            }
		}
	}
}
