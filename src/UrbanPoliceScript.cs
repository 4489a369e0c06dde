/*
 * Hides a police figure's three held props at start and lets callers snap the figure to either of
 * two stand-point transforms.
 */
using UnityEngine;

public class UrbanPoliceScript : MonoBehaviour {

    public Animator anim;
    public GameObject briefCase;
    public GameObject baseballBat;
    public GameObject pistol;
    public Transform standPoint1;
    public Transform standPoint0;
    // Use this for initialization
    void Start () {
        briefCase.SetActive(false);
        baseballBat.SetActive(false);
        pistol.SetActive(false);
        // This replaces any Animator assigned in the Inspector with the one on this object.
        anim = GetComponent<Animator>();
    }

    public void SetInPoint1()
    {
        // World position and rotation are copied, so parent transforms add no offset.
        transform.position = standPoint1.position;
        transform.rotation = standPoint1.rotation;
    }

    public void SetInPoint0()
    {
        transform.position = standPoint0.position;
        transform.rotation = standPoint0.rotation;
    }
}
