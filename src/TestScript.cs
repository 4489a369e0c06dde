/*
 * Shows the live zombie count and the zone kill count in two UI texts, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestScript : MonoBehaviour {

    public Text textZomnCount;
    public Text textZomnKilledCount;

    void Update () {
        textZomnCount.text = ZombieScript._CurrentZombieCount.ToString();
        textZomnKilledCount.text = ZombieZoneScript._ZombieKilledInZoneCount.ToString();
	}
}
