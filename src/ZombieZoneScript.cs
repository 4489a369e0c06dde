using UnityEngine;

public class ZombieZoneScript : MonoBehaviour {

    /// <summary>
    /// Zombies killed in the zone: ZombieScript adds one at each death, TestScript shows it.
    /// </summary>
    public static int _ZombieKilledInZoneCount = 0;
}
