/*
 * Moves a projectile along its forward axis and, each frame, raycasts the stretch just covered, so
 * a fast bullet cannot pass through a thin collider between frames. A hit on anything but the
 * player damages an enemy-tagged collider, pushes any rigidbody, spawns hitEffect along the
 * surface normal and removes the bullet. A bullet that hits nothing removes itself after time
 * seconds.
 */
using UnityEngine;

public class bulletScript : MonoBehaviour {

	
	public float Speed = 10f; 
    public float time = 10f;
    public float impactForce = 10f;
    public float damage = 30.25f;
    public string EnemyTag = "Zombie";
    public string playerTag = "Player";
    public Transform hitEffect;
    public LayerMask layers; 

	private Vector3 StartPoint; 
	private Vector3 NextPoint; 

	void Awake () { 
		// destroy after x seconds
	    Destroy(gameObject, time);
		StartPoint = transform.position; 
		NextPoint = transform.position; 
	}

	
	void Update () { 
		// forward movement
	   NextPoint += transform.forward * Speed * Time.deltaTime; 
		
		float distance = Vector3.Distance(StartPoint, NextPoint);
		RaycastHit hit;
		
		// Raycast reports only the nearest hit, so when that is the player, no impact happens this
		// frame, even if something lies behind.
		if (distance > 0 && Physics.Raycast(StartPoint, transform.forward, out hit, distance, layers) && hit.collider.tag != playerTag) { 
			if (hit.collider.tag == EnemyTag) {
				hit.collider.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
	        }
			if (hit.rigidbody != null) {
				hit.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
			}
			Instantiate(hitEffect, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
			Destroy(gameObject);
		}	

		transform.position = NextPoint; 
		StartPoint = NextPoint; 

	}

}
