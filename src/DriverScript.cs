/*
 * Animates a driver. Awake fires the Drive trigger, and DragFronCar fires PullOutCar, then 0.7 s
 * later pushes the Rigidbody to its local left and backward with impulses.
 */
using UnityEngine;
using System.Collections;

public class DriverScript : MonoBehaviour {

	private Animator anim;

	void Awake() {
		anim = GetComponent<Animator>();
        // The Animator is optional, here and in DragFronCar.
        if(anim)
        {
		    anim.SetTrigger("Drive");
        }
	}

	public void DragFronCar() {
		if(anim) anim.SetTrigger("PullOutCar");
		StartCoroutine(flyFromDoor());
	}

	public IEnumerator flyFromDoor () {
		yield return new WaitForSeconds(0.7f);
		GetComponent<Rigidbody>().AddForce(transform.right * -400f, ForceMode.Impulse);
		GetComponent<Rigidbody>().AddForce(transform.forward * -200f, ForceMode.Impulse);
        yield return null;
	}
}
