/*
 * Keeps every listed rigidbody kinematic, frozen and without collisions from Start onward, until
 * ActivateR hands them all back to full physics.
 */
using UnityEngine;

public class RigidbodyManager : MonoBehaviour {
	public Rigidbody[] Items;
	void Start () {
		foreach (Rigidbody child in Items) {
			child.isKinematic = true;
			child.detectCollisions = false;
			child.constraints = RigidbodyConstraints.FreezeAll;
		}
	}
	void ActivateR () {
		foreach (Rigidbody child in Items) {
			child.isKinematic = false;
			child.detectCollisions = true;
			child.constraints = RigidbodyConstraints.None;
		}
	
	}
}
