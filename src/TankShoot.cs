/*
 * Fires a tank shell from this object and handles what it hits. Fire starts a timed coroutine that
 * launches the shell with an impulse and kicks the tank body and head for recoil. If nothing was
 * hit, the coroutine then returns the shell to its saved local pose. While the shell's first box
 * collider is enabled, contacts with car, building, road or walking-people layers start StartBlow,
 * which freezes the shell, shows the explosion, pulses the second collider as a blast wave and
 * raises the wanted stars. Both coroutines share the static PlayerScript shooting flags and the
 * shell's collider state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankShoot : MonoBehaviour {

    Rigidbody rigBody;
    public Rigidbody tankBody;
    private Vector3 startPositoin;
    private Quaternion localRot;
    private BoxCollider boxCollider;
    public GameObject blowObject;
    public GameObject tankHeadObject;

    private Vector3 startPositoinHeadBeforeShoot;
    private Quaternion startRotHeadBeforeShoot;
    private AudioSource audioShoot;
    private AudioSource audioBlow;

    public GameObject tankMuzzle;

    private BoxCollider blowWave;

	// Use this for initialization
	void Start () {
        tankMuzzle.SetActive(false);
        rigBody = GetComponent<Rigidbody>();
        startPositoin = transform.localPosition;
        rigBody.isKinematic = true;
        // Component order matters: the first BoxCollider is the hit trigger and the second is the
        // blast wave, and the first and second AudioSource are the shot and explosion sounds;
        // fewer than two of either throws here.
        boxCollider = GetComponents<BoxCollider>()[0];
        boxCollider.enabled = false;
        blowWave = GetComponents<BoxCollider>()[1];
        blowWave.enabled = false;

        localRot = transform.localRotation;
        blowObject.SetActive(false);
        audioShoot = GetComponents<AudioSource>()[0];
        audioBlow = GetComponents<AudioSource>()[1];
    }

    public void Fire()
    {
        StartCoroutine(StartFire());
    }

    public IEnumerator StartFire()
    {

        audioShoot.Play();
        tankMuzzle.SetActive(true);
        // A random roll around the local forward axis varies the flash on each shot.
        tankMuzzle.transform.Rotate(Vector3.forward*Random.Range(0f,360f));

        PlayerScript.isJabbing = true;
        PlayerScript._IsJabStrikeShootNow = true;
        blowObject.SetActive(false);
        // The shell is reset to its saved pose first, since a previous hit leaves it where it
        // exploded.
        transform.localPosition = startPositoin;
        transform.localRotation = localRot;
        boxCollider.enabled = true;
        rigBody.isKinematic = false;
        rigBody.AddForce(-transform.up * 100f, ForceMode.Impulse);
        // The body gets a larger opposite push as recoil, and 0.2 s later a 2000 downward impulse
        // takes part of it back.
        tankBody.AddForce(transform.up * 3000f, ForceMode.Impulse);
        startPositoinHeadBeforeShoot = tankHeadObject.transform.localPosition;
        startRotHeadBeforeShoot = tankHeadObject.transform.localRotation;
        tankHeadObject.transform.position += transform.up * 0.05f;
        yield return new WaitForSeconds(0.05f);
        tankMuzzle.SetActive(false);
        yield return new WaitForSeconds(0.15f);
        tankHeadObject.transform.localPosition = startPositoinHeadBeforeShoot;
        tankHeadObject.transform.localRotation = startRotHeadBeforeShoot;
        tankBody.AddForce(-transform.up * 2000f, ForceMode.Impulse);
        yield return new WaitForSeconds(0.35f);
        yield return new WaitForSeconds(1f);
        // The collider is still enabled only when no impact happened; StartBlow disables it, so
        // after a hit nothing is reset here and blowObject stays shown until the next Fire.
        if (boxCollider.enabled)
        {
            rigBody.isKinematic = true;
            boxCollider.enabled = false;
            transform.localPosition = startPositoin;
            transform.localRotation = localRot;
            blowObject.SetActive(false);
        }
        // The flags clear 1.55 s after firing (0.05 + 0.15 + 0.35 + 1), whether or not the shell
        // hit.
        PlayerScript.isJabbing = false;
        PlayerScript._IsJabStrikeShootNow = false;
        audioShoot.Stop();
    }

    private void OnTriggerEnter(Collider other) {
        // StartBlow disables boxCollider, so later contacts from the same shot fail this check.
        if (PlayerScript.isJabbing && boxCollider.enabled) {
            if (other.gameObject.layer == LayerMask.NameToLayer("Car")) {
                StartCoroutine(StartBlow(other, true));
            } else if (other.gameObject.layer == LayerMask.NameToLayer("Building")
                    || other.gameObject.layer == LayerMask.NameToLayer("Road")
                    || other.gameObject.layer == LayerMask.NameToLayer("PeopleWalking")) {
                StartCoroutine(StartBlow(other, false));
            }
        }
    }

    public IEnumerator StartBlow(Collider other, bool isCar)
    {
        if (isCar)
        {
            blowObject.transform.position = transform.position;
            rigBody.isKinematic = true;
            boxCollider.enabled = false;
            blowObject.SetActive(true);
            audioBlow.Play();
            // BlowUp starts only for a car with health left, so a wreck is not blown again.
            if (other.gameObject.GetComponent<CarScript>().currentCarHealth > 0)
            {
                StartCoroutine(other.GetComponent<CarBlow>().BlowUp());
            }
            yield return new WaitForSeconds(0.25f);
            // The blast-wave collider is on for 0.25 s, starting 0.25 s after impact.
            blowWave.enabled = true;
            yield return new WaitForSeconds(0.25f);
            blowWave.enabled = false;
            transform.localPosition = startPositoin;
            transform.localRotation = localRot;
        }
        else
        {
            blowObject.transform.position = transform.position;
            rigBody.isKinematic = true;
            boxCollider.enabled = false;
            blowObject.SetActive(true);
            audioBlow.Play();
            yield return new WaitForSeconds(0.25f);
            blowWave.enabled = true;
            yield return new WaitForSeconds(0.25f);
            blowWave.enabled = false;
            transform.localPosition = startPositoin;
            transform.localRotation = localRot;
        }
        PlayerScript.lastTimeCrime = Time.time;
        WalkinPersonScript.needRun = true;
        // This only raises the star level to 2; a higher level is kept.
        if (PlayerScript._CurrentStar < 2) {
            PlayerScript._CurrentStar = 2;
        }
    }
}
