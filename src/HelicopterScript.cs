using UnityEngine;

/// <summary>
/// On the police helicopter (PlayerScript.helicopter), which PlayerScript switches on above 4
/// stars. While it is on it hangs over the player and fires at the player every few seconds.
/// </summary>
public class HelicopterScript : MonoBehaviour {

    public float height = 30f;
    public float timeBetweenShots = 3f;

    private PlayerScript playerScript;
    private float lastShot;

    void OnEnable() {
        lastShot = Time.time;
    }

    void Start() {
        playerScript = GameObject.Find("MainPlayer").GetComponent<PlayerScript>();
    }

    void Update() {
        transform.position = playerScript.transform.position + new Vector3(0f, height, 0f);
        if(!PlayerScript._IsDead && lastShot + timeBetweenShots < Time.time) {
            lastShot = Time.time;
            playerScript.StartCoroutine(playerScript.TakeBulletFromHelicopter(transform));
        }
    }
}
