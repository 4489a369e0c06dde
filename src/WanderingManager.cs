/*
 * Sends the target the position of a uniformly random wandering point; a target without
 * setNewWanderPos is silently ignored.
 */
using UnityEngine;

public class WanderingManager : MonoBehaviour {
	public Transform[] wanderingPoints;
	void getNewPos(GameObject target){
	target.SendMessage("setNewWanderPos",wanderingPoints[Random.Range(0,wanderingPoints.Length)].position,SendMessageOptions.DontRequireReceiver);
	}
}
