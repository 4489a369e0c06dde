/*
 * Plain serializable class holding one weapon's settings, which Unity saves and shows in the
 * inspector when it is a field of a component.
 */
using UnityEngine;

[System.Serializable]
public class WeaponClass { 
	public GameObject gunModel;
	public Transform muzzlePoint;
	public Transform bullet;
	public Transform muzzleFlare;
	public bool automatic;
	public AudioClip shootSound;
	public Vector3 aimAdjust=Vector3.zero;
	public string gunShootState="GunShoot";
	public float holsterTime=1;
	public float pullTime=1;
}
