/*
 * Spinning money pickup. When the player enters on foot, it pays only once every listed gangster
 * is dead. Half a second later it credits moneyQuantity through the player's PlayerScript, hides
 * itself and, if gameScript is set, advances to nextWayPoint.
 */
using UnityEngine;
using System.Collections;

public class DollarPackScript : MonoBehaviour {

    public int moneyQuantity = 100;
    public GameControllerScript gameScript;
    public WalkinPersonScript[] _needKillGangsters;
    public bool needRotate = true;
    public int nextWayPoint;

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Player" && !PlayerScript._IsCarControll) {
            // A null or empty list skips the check. One living gangster aborts the pickup, and the
            // player must re-enter to try again.
            if(_needKillGangsters != null && _needKillGangsters.GetLength(0) > 0)
            {
                foreach (WalkinPersonScript gangScript in _needKillGangsters)
                {
                    if(gangScript.isDead == false)
                    {
                        return;
                    }
                }
            }

            StartCoroutine(TakeMoney(other));
		}
	}

    void Update()
    {
        if(needRotate)
        {
            transform.Rotate(0, 3, 0);
        }
    }

    public IEnumerator TakeMoney(Collider other) {
        yield return new WaitForSeconds(0.5f);
		other.gameObject.GetComponent<PlayerScript>().UpdateTextMoney(moneyQuantity, true);
        gameObject.SetActive(false);
        if(gameScript != null)
        {
            gameScript.SetNextWayPoint(nextWayPoint);
        }
    }
}
