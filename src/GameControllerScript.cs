using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Sits on the object "GameController". Holds the mission waypoint, the language and the save,
/// the background music, the menu/game canvas switch and the talk scenes in the houses.
/// </summary>
public class GameControllerScript : MonoBehaviour {

    /// <summary>
    /// 0 English, 1 Russian, 2 Spanish: the index into every TalkigsScript table.
    /// </summary>
    public static int _currentLang = 0;
    public static int _currentWayPoint = 0;
    public static bool _IsAdsDisabled = false;
    public static bool _IsZombieGame = false;
    private static bool _IsGameOver = false;

    public bool isZombieGame;

    public AudioSource _backAction;
    public AudioSource _backActionCar;
    public AudioSource _backTalk1;

    /// <summary>
    /// Mission targets, one per waypoint: the same objects as ArrowScript.target.
    /// </summary>
    public GameObject[] wayPoints;
    public PlayerScript playerScript;

    public GameObject canvasMenuMain;
    public GameObject canvasGame;
    /// <summary>
    /// The map's target marker (LangMapMenuScript.targetLocation), kept over the active target.
    /// </summary>
    public GameObject mapTargetLocation;

    private string savePath;

    void Awake() {
        _IsZombieGame = isZombieGame;
    }

    void Start() {
        savePath = Application.persistentDataPath + "/savedGamesgta1.gd";

        if(_IsGameOver) {
            // A new game after death: the player's carried statics go back to their start values.
            PlayerScript.currentHealth = 100;
            PlayerScript.currentBullets = 8;
            PlayerScript.currentBulletsRifle = 20;
            PlayerScript.currentBulletsMachineGan = 200;
            PlayerScript.currentMoney = 0;
            PlayerScript.additionalTime = 0.0f;
            PlayerScript._WeaponState = 0;
            PlayerScript._IsGotBat = false;
            PlayerScript._IsGotPistol = false;
            PlayerScript._IsGotRifle = false;
            PlayerScript._IsGotMachinGan = false;
            PlayerScript._IsBriefCaseInHand = false;
            PlayerScript._CurrentStar = 0;
            _currentWayPoint = 0;
            _IsGameOver = false;
        }
        else if(File.Exists(savePath)) {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(savePath, FileMode.Open);
            Character save = (Character)bf.Deserialize(file);
            file.Close();

            if(save._isActive && !save._isGameOver) {
                PlayerScript.currentHealth = save._health;
                PlayerScript.currentMoney = save._moneyCount;
                PlayerScript.currentBullets = save._bulletCount;
                PlayerScript.currentBulletsRifle = save._bulletCountRifle;
                PlayerScript._IsGotPistol = save._IsGotPistol;
                PlayerScript._IsGotBat = save._IsGotBat;
                PlayerScript._IsBriefCaseInHand = save._IsBriefCaseInHand;
                PlayerScript._CurrentStar = save._currentStar;
                // The save holds the play time; the clock adds Time.time, which goes on across scenes.
                PlayerScript.additionalTime = save._additionalTime - Time.time;
                _currentLang = save._currentLang;
                _IsAdsDisabled = save._IsAdsDisabled;
            }
        }

        _backAction.Play();
        SetNextWayPoint(_currentWayPoint);
    }

    public static void SetGameOver(bool isGameOver) {
        _IsGameOver = isGameOver;
    }

    /// <summary>
    /// Only target n stays active, so the arrow and the "TargetRadarPoint" under it follow. A
    /// scene without that target keeps its arrow and radar as they are.
    /// </summary>
    public void SetNextWayPoint(int n) {
        _currentWayPoint = n;
        ArrowScript.currentWayPoint = n;

        if(n < wayPoints.Length) {
            for(int i = 0; i < wayPoints.Length; i++) {
                wayPoints[i].SetActive(i == n);
            }
            playerScript.SetRadarPoint();
            Vector3 target = wayPoints[n].transform.position;
            mapTargetLocation.transform.position = new Vector3(target.x, mapTargetLocation.transform.position.y, target.z);
        }
        playerScript.SetMessageForMission();
    }

    public void SaveGame(bool isActive) {
        Character save = new Character();
        save._health = PlayerScript.currentHealth;
        save._moneyCount = PlayerScript.currentMoney;
        save._bulletCount = PlayerScript.currentBullets;
        save._bulletCountRifle = PlayerScript.currentBulletsRifle;
        save._IsGotPistol = PlayerScript._IsGotPistol;
        save._IsGotBat = PlayerScript._IsGotBat;
        save._IsBriefCaseInHand = PlayerScript._IsBriefCaseInHand;
        save._currentStar = PlayerScript._CurrentStar;
        save._additionalTime = Time.time + PlayerScript.additionalTime;
        save._currentLang = _currentLang;
        save._IsAdsDisabled = _IsAdsDisabled;
        save._isGameOver = _IsGameOver;
        save._isActive = isActive;

        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(savePath);
        bf.Serialize(file, save);
        file.Close();
    }

    /// <summary>
    /// The buttons of the select-language menu: 0 English, 1 Russian, 2 Spanish.
    /// </summary>
    public void SetLanguage(int lang) {
        _currentLang = lang;
        SaveGame(true);
        foreach(LangSelectMenuScript menu in canvasMenuMain.GetComponentsInChildren<LangSelectMenuScript>()) {
            menu.SetText();
        }
        playerScript.SetMessageForMission();
    }

    public void SwitchToMenuMain() {
        canvasMenuMain.SetActive(true);
        canvasGame.SetActive(false);
        canvasMenuMain.GetComponentInChildren<LangMainMenuScript>().SetText();
    }

    public void SwitchToGameMain() {
        canvasMenuMain.SetActive(false);
        canvasGame.SetActive(true);
    }

#region Talkings
    // Each talk belongs to one house door (DoorHouseInOutScript.doorNumberInGameMission).
    public IEnumerator Talking1(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(1, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking2(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(2, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking3(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(5, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking4(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(6, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking5(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(7, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking6(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(9, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking7(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(11, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking8(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(13, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking9(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(15, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking10(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(16, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking11(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(19, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking12(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(20, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking13(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(21, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking14(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(22, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking15(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(25, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking16(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(27, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking17(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(28, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking18(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(31, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking19(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(33, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking20(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(35, pos, rot, pointIn, house, city, cameraPoints);
    }

    public IEnumerator Talking21(Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        return Talking(36, pos, rot, pointIn, house, city, cameraPoints);
    }
#endregion

    /// <summary>
    /// Runs as a coroutine of the door, which stands outside the city and the house it switches
    /// off. The camera looks at the player from each camera point in turn, then the next waypoint
    /// comes. Doors 2, 16, 22, 28 and 36 lead on to the house's exit door, so the player stays
    /// inside; after the others the player is sent back to the city as an exit door does.
    /// </summary>
    private IEnumerator Talking(int doorNumber, Vector3 pos, Quaternion rot, Transform pointIn, GameObject house, GameObject city, Transform[] cameraPoints) {
        Transform cameraT = GameObject.Find("Camera").transform;
        Vector3 cameraLocalPosition = cameraT.localPosition;
        Quaternion cameraLocalRotation = cameraT.localRotation;

        _backAction.Stop();
        _backTalk1.Play();
        playerScript.joystickScript.enabled = false;
        playerScript.transform.position = pos;
        playerScript.transform.rotation = rot;
        // The camera rig follows the player into the house late in this frame; the shots come after it.
        yield return new WaitForEndOfFrame();

        foreach(Transform point in cameraPoints) {
            cameraT.position = point.position;
            cameraT.LookAt(playerScript.transform);
            yield return new WaitForSeconds(2.0f);
        }

        if(doorNumber != 2 && doorNumber != 16 && doorNumber != 22 && doorNumber != 28 && doorNumber != 36) {
            city.SetActive(true);
            playerScript.transform.position = pointIn.position;
            playerScript.transform.rotation = pointIn.rotation;
            house.SetActive(false);
            cameraT.GetComponent<Camera>().useOcclusionCulling = true;
            _backTalk1.Stop();
            _backAction.Play();
        }
        // Once the city is back on, so that the radar finds its car point.
        SetNextWayPoint(doorNumber + 1);

        cameraT.localPosition = cameraLocalPosition;
        cameraT.localRotation = cameraLocalRotation;
        playerScript.joystickScript.enabled = true;
    }
}
